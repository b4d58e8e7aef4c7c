using System.Text;

namespace DRADETEC
{
    /// <summary>
    /// 定数を定義するクラス。
    /// This class defines the constants.
    /// </summary>
    internal class MimeConstants
    {
        /// <summary>
        /// 初期化
        /// Initialization
        /// </summary>
        static MimeConstants()
        {
            // The static constructor runs once before first use, so the address pattern is
            // complete before the address regex reads MailAddressPattern.
            CharsetName = "iso-2022-jp";
            DefaultEncoding = Encoding.GetEncoding(CharsetName);
            // The tab follows each ";" in built header values, so the next parameter sits after a
            // tab on the same header line.
            ParameterSeparator = "\t";
            NewLine = "\r\n";
            // The template allows a dot-separated local part or a quoted string, then "@" and a
            // domain of at least two labels.
            addressPattern = "^([_MAS_]+(\\.[_MAS_]+)*|_MASQ_)@[\\w-]+(\\.[\\w-]+)+";
            addressPattern = addressPattern.Replace("_MAS_", AddressChars);
            // "_MASQ_" does not contain "_MAS_", so the earlier Replace leaves it intact for this
            // one.
            addressPattern = addressPattern.Replace("_MASQ_", QuotedAddressChars);
        }

        /// <summary>
        /// 文字コードの名前
        /// The name of the character encoding
        /// </summary>
        internal static string CharsetName;

        /// <summary>
        /// Charsets.Default(JIS)の文字コード
        /// Character encoding of Charsets.Default(JIS)
        /// </summary>
        internal static Encoding DefaultEncoding;

        /// <summary>
        /// タブ
        /// Tab
        /// </summary>
        internal static string ParameterSeparator;

        /// <summary>
        /// 改行
        /// Line feed
        /// </summary>
        internal static string NewLine;

        /// <summary>
        /// ドット以外のメールアドレスに使用可能な文字
        /// Characters that can be used for the email address other than the dots
        /// </summary>
        private const string AddressChars = "\\w!#\\$%&'\\*\\+\\-/=\\?\\^_`\\{\\|\\}\\~";

        /// <summary>
        /// "で囲んだメールアドレスで使用可能な文字
        /// Characters that can be used in the email address enclosed "
        /// </summary>
        private const string QuotedAddressChars = "\"([\\w!#\\$%&'\\*\\+\\-/=\\?\\^_`\\{\\|\\}\\~\\(\\)\\<\\>\\[\\]:;@\\.]|\\\\ |\\\\\"|\\\\\\\\)*\"";

        /// <summary>
        /// メールアドレスの正規表現のひな形
        /// Mail address of the regular expression of the template
        /// </summary>
        private static string addressPattern;

        /// <summary>
        /// メールアドレスの正規表現
        /// Regular expression of the mail address
        /// </summary>
        internal static string MailAddressPattern
        {
            get { return addressPattern; }
        }
    }
} // DRADETEC
