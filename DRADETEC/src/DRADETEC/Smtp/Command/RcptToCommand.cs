/*
 * Sends the SMTP RCPT TO command for one recipient address. It fails on a timeout or on any reply
 * code outside OK_250 to OK_253, and the error message names the recipient.
 */
using System;

namespace DRADETEC.Smtp.Command
{
    internal class RcptToCommand : CommandBase
    {
        /// <summary>
        /// This returns the address exactly as it was given, including any line breaks that Execute
        /// removes.
        /// </summary>
        internal string RecipientAddress
        {
            get { return _recipient; }
        }

        public RcptToCommand(string mailAddress)
            : base()
        {
            _recipient = mailAddress;
        }

        /// <summary>
        /// あて先登録
        /// </summary>
        protected override bool Execute()
        {
            // Carriage returns and line feeds are removed so the command stays on one line. A null
            // address is sent as "RCPT TO: <>".
            string command = "RCPT TO: <" + (_recipient ?? "").Replace("\r", "").Replace("\n", "") + ">";
            if (!M_SendCommand(command))
            {
                _commandErrorStatus = new CommandErrorStatus(_serverStatus, command, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
                return false;
            }

            // Only the codes OK_250, OK_251, OK_252 and OK_253 let the recipient through.
            switch (this._serverStatus.Response)
            {
                case eNumRESPONSE.OK_250:
                case eNumRESPONSE.OK_251:
                case eNumRESPONSE.OK_252:
                case eNumRESPONSE.OK_253:
                    break;

                default:
                    // The message uses the unchanged _recipient value, not the stripped text that
                    // was sent.
                    string message = string.Format("あて先登録に失敗しました。 Address = {0}", _recipient);
                    _commandErrorStatus = new CommandErrorStatus(_serverStatus, command, message);
                    return false;
            }

            return true;

        }
    }
}
