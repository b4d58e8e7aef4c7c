/*
 * Reads the server's opening banner and keeps it as ServerResponse; success requires a non-null
 * reply.
 */
using DRADETEC.Net;

namespace DRADETEC.Smtp.Command
{
  /// <summary>
  /// サーバからの応答を読み取ります
  /// </summary>
  internal class ReadGreetingCommand : SmtpCommand
  {
    /// <summary>
    /// サーバから取得したバナー
    /// </summary>
    public string ServerResponse { get { return _Banner; } }

    public ReadGreetingCommand() : base() { }

    /// <summary>
    /// Command
    /// </summary>
    protected override bool Execute()
    {
      // The cast picks the string overload of Processing rather than the byte[] one that
      // DataCommand uses.
      if (base.Processing((string)null))
      {
        _Banner = _Param._Response;
        return (_Banner != null);
      }
      _Detail = new CommandError(_Param, string.Empty, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
      return false;
    }

    private string _Banner;
  }
}
