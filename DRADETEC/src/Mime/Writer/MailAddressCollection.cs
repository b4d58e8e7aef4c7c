using System.Text.RegularExpressions;

using System.Collections;

namespace DRADETEC.Writer
{
    /// <summary>
    /// メールアドレスのcollectionクラス。
    /// The mail address of the collection class.
    /// </summary>
    public class MailAddressCollection : CollectionBase
    {
        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        public MailAddressCollection()
            : base()
        {
            // Validation is on by default; MailWriter.MailAddressValidate switches it.
            this.validate = true;
        }

        /// <summary>
        /// メールアドレスの追加
        /// Add the mail address
        /// </summary>
        /// <param name="Address">メールアドレス The mail address</param>
        public void Add(string Address)
        {
            if (this.validate && !IsAddressPattern(Address))
                throw new StringIsNotMailAddressException("設定した文字列[" + Address + "]はメールアドレスとして認識できません。");
            this.List.Add(Address);
        }

        /// <summary>
        /// 複数のメールアドレスの追加
        /// Multiple of the mail address of the additional
        /// </summary>
        /// <param name="Address">メールアドレス The mail address</param>
        public void AddRange(params string[] AddressList)
        {
            // Each address is checked just before it is added, so when one throws, the earlier
            // ones stay in the list.
            foreach(string Address in AddressList)
            {
                if (this.validate && !IsAddressPattern(Address))
                    throw new StringIsNotMailAddressException("設定した文字列[" + Address + "]はメールアドレスとして認識できません。");
                this.List.Add(Address);
            }
        }

        /// <summary>
        /// 指定したメールアドレスを削除する
        /// It removes the specified mail address
        /// </summary>
        /// <param name="Address">削除したいメールアドレス Removing mail address that you want to</param>
        public void Remove(string Address)
        {
            // The loop walks backwards so RemoveAt does not shift entries still to be checked.
            // Every exact, case-sensitive match is removed.
            for (int i = this.List.Count - 1; 0 <= i; i--)
                if (((string)this.List[i]).Equals(Address))
                    this.List.RemoveAt(i);
        }

        /// <summary>
        /// 文字列がメールアドレスかどうかの判定
        /// Judgment whether the string is mail address
        /// </summary>
        /// <param name="Address">判定したい文字列 String that you wish to determine</param>
        /// <returns>メールアドレスかどうか Email address, or not</returns>
        public static bool IsAddressPattern(string Address)
        {
            return regex.IsMatch(Address);
        }

        /// <summary>
        /// メールアドレスのバリデーションを行うか
        /// Whether to do the validation of the email address
        /// </summary>
        internal bool ValidateAddresses
        {
            get { return this.validate; }
            set { this.validate = value; }
        }

        /// <summary>
        /// メールアドレスか判定する正規表現
        /// Is regular expression to determine whether an email address
        /// </summary>
        private static Regex regex = new Regex("^" + MimeConstants.MailAddressPattern + "$", RegexOptions.Compiled);

        /// <summary>
        /// メールアドレスのバリデーションを行うか
        /// Whether to do the validation of the email address
        /// </summary>
        private bool validate;
    }
} // DRADETEC.Writer
