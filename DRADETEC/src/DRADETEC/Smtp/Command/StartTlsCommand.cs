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
            // Success depends only on getting a non-null reply message, not on the reply code.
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

            return true;
        }
    }
}
