/*
 * Sends the SMTP QUIT command. It succeeds when a reply arrives that carries a message, and the
 * reply code is not checked.
 */
namespace DRADETEC.Smtp.Command
{
    internal class QuitCommand : CommandBase
    {
        public QuitCommand()
            : base()
        {
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <returns>
        /// レスポンスに従って、
        /// 成功=true
        /// 失敗=false
        /// </returns>
        protected override bool Execute()
        {

            string message = null;
            //終了
            string command = "QUIT";
            // The server message is read only after a successful send, because a failed send
            // returns early.
            if (M_SendCommand(command))
            {
                message = _serverStatus.Message;
            }
            else
            {
                _commandErrorStatus = new CommandErrorStatus(_serverStatus, command,"サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
                return false;
            }

            // A null message gives false without setting _commandErrorStatus, unlike the timeout
            // branch above.
            if (message == null)
            {
                return false;
            }

            return true;
        }
    }
}
