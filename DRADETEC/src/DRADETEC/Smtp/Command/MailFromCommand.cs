/*
 * Sends the SMTP MAIL FROM command with the sender address in angle brackets. Carriage returns and
 * line feeds are removed from the address first, so the command stays on one line, and a null
 * address becomes "<>". A failed send is reported as a timeout. Only the reply codes OK_250 to
 * OK_253 count as success.
 */
using System;

namespace DRADETEC.Smtp.Command
{
    internal class MailFromCommand : CommandBase
    {
        /// <summary>
        /// 差出人登録
        /// </summary>
        public MailFromCommand(string mailaddress)
        {
            _mailaddress = mailaddress;
        }

        /// <summary>
        /// 差出人登録 MAIL
        /// </summary>
        /// <returns>
        /// 成功=true
        /// 失敗=false
        /// </returns>
        protected override bool Execute()
        {
            //差出人登録
            string command = "MAIL FROM: <" + (_mailaddress ?? "").Replace("\r", "").Replace("\n", "") + ">";
            // When M_SendCommand returns false, an error status with a timeout message is recorded
            // and the command fails.
            if (!M_SendCommand(command))
            {
                _commandErrorStatus = new CommandErrorStatus(_serverStatus, command,"サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
                return false;
            }

            // Every reply code other than OK_250, OK_251, OK_252 and OK_253 is treated as a
            // rejected sender.
            eNumRESPONSE response = this._serverStatus.Response;
            switch (response)
            {
                case eNumRESPONSE.OK_250:
                case eNumRESPONSE.OK_251:
                case eNumRESPONSE.OK_252:
                case eNumRESPONSE.OK_253:
                    break;
                default:
                    // The error status keeps the server status and the exact command text that was
                    // sent.
                    _commandErrorStatus = new CommandErrorStatus(_serverStatus, command,"差出人登録に失敗しました。");
                    return false;
            }

            return true;
        }
    }
}
