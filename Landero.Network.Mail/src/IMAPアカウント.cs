
/*
 * Bundles one IMAP receiving server and one sending server into a single account. 送る passes a
 * message to the sending server's 通信, and 受信 asks the IMAP server for mail and casts the result to
 * a mailbox.
 */
namespace Landero.Network.Mail
{
    public class IMAPアカウント : ILanderoClass
    {
        IMAPサーバ 受信用;
        送信サーバ 送信用;

        /// <summary>
        /// Both servers start as fresh default instances, and the properties below can swap either
        /// one before sending or receiving.
        /// </summary>
        public IMAPアカウント()
        {
            受信用 = new Landero.Network.Mail.IMAPサーバ();
            送信用 = new Landero.Network.Mail.送信サーバ();
        }

        [動詞("送る", "送信")]
        [自分("から")]
        public bool 送る([を]送信メール メール)
        {
            return 送信用.通信(メール);
        }

        [動詞("受信", "受け取る")]
        [自分("から")]
        public IMAPメールボックス 受信()
        {
            // The cast throws InvalidCastException if the server's 受信 returns anything other than
            // an IMAPメールボックス.
            return (IMAPメールボックス)受信用.受信();
        }

        public IMAPサーバ 受信サーバ
        {
            set { 受信用 = value; }
            get { return 受信用; }
        }

        public 送信サーバ 送信サーバ
        {
            set { 送信用 = value; }
            get { return 送信用; }
        }
    }
}
