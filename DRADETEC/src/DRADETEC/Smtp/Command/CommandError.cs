/*
 * Holds the details of a failed SMTP command: the reply code and text from the last server
 * response, the command sent, and an error message.
 */
namespace DRADETEC.Smtp.Command
{
  /// <summary>
  /// SMTPのコマンドが失敗した時の詳細
  /// </summary>
  internal class CommandError
  {
    /// <summary>応答コード</summary>
    internal readonly int Code;
    /// <summary>サーバーの応答 (無ければ null)</summary>
    internal readonly string Response;
    /// <summary>送信したコマンド</summary>
    internal readonly string Packet;
    /// <summary>エラーメッセージ</summary>
    internal readonly string Message;

    public CommandError(SmtpResponse param, string packet, string message)
    {
      // Cast back to int, so a code outside ReplyCode's named values keeps its number.
      Code = (int)param._Code;
      Response = param._Response;
      Packet = packet;
      Message = message;
    }
  }
}
