/*
 * Sends the SMTP RSET command. It succeeds only when the reply code is one of OK_250 to OK_253,
 * and a failed send is recorded as a timeout.
 */
namespace DRADETEC.Smtp.Command
{
    internal class ResetCommand : CommandBase
    {


        public ResetCommand()
            : base()
        {
        }



        /// <summary>
        /// 通信を初期化
        /// </summary>
        protected override bool Execute()
        {
            string command = "RSET";
            // When the send fails, an error status is recorded and no reply code is checked.
            if (!M_SendCommand(command))
            {
                _commandErrorStatus = new CommandErrorStatus(_serverStatus, command, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
                return false;
            }

            // Any reply code other than OK_250, OK_251, OK_252 and OK_253 means the reset failed.
            switch (this._serverStatus.Response)
            {
                case eNumRESPONSE.OK_250:
                case eNumRESPONSE.OK_251:
                case eNumRESPONSE.OK_252:
                case eNumRESPONSE.OK_253:
                    break;

                default:
                    _commandErrorStatus = new CommandErrorStatus(_serverStatus, command, "通信を初期化できませんでした。");
                    return false;
            }

            return true;
        }
    }
}
