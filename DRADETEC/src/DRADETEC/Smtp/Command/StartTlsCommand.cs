namespace DRADETEC.Smtp.Command
{
    internal class StartTlsCommand : CommandBase
    {
        public StartTlsCommand()
            : base()
        {
        }

        /// <summary>
        /// 暗号化開始
        /// </summary>
        /// <returns>
        /// レスポンスに従って、
        /// 成功=true
        /// 失敗=false
        /// </returns>
        protected override bool Execute()
        {

            string message = null;

            string command = "STARTTLS";
            // Success needs a reply message and the 220 reply code; any other code is a refused upgrade.
            if (M_SendCommand(command))
            {
                message = _serverStatus.Message;
            }
            else
            {
                _commandErrorStatus = new CommandErrorStatus(_serverStatus, command, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
                return false;
            }

            // No error status is recorded on this path, so callers see false with no message.
            if (message == null)
            {
                return false;
            }

            if (_serverStatus.Response != eNumRESPONSE.OK_220)
            {
                _commandErrorStatus = new CommandErrorStatus(_serverStatus, command, "暗号化を開始できませんでした。");
                return false;
            }

            return true;
        }
    }
}
