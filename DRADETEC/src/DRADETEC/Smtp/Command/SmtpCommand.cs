using System.IO;
using System.Text;
using DRADETEC.Net;
using Mail.Transport;

namespace DRADETEC.Smtp.Command
{
  /// <summary>
  /// SMTPのコマンドを送受信するクラスの基本クラス
  /// </summary>
  /// <remarks>
  /// Runs on the connection's send thread. Processing writes a command line (or raw data) and
  /// reads the reply into _Param; a failed step leaves its reason in _Detail.
  /// </remarks>
  internal abstract class SmtpCommand : ISessionEvents
  {
    /// <summary>
    /// 最後に受信した応答
    /// </summary>
    internal SmtpResponse _Param;

    /// <summary>
    /// 失敗した時の詳細
    /// </summary>
    internal CommandError _Detail;

    /// <summary>
    /// コマンドが失敗したか
    /// </summary>
    internal bool _IsError;

    private StreamLineReader _Reader;

    protected SmtpCommand()
      : base(false, false)
    {
      _Param = new SmtpResponse();
    }

    /// <summary>
    /// Command
    /// </summary>
    protected abstract bool Execute();

    protected override void ClearData()
    {
      _Param = new SmtpResponse();
      _Detail = null;
      _IsError = false;
    }

    protected override void OnExecute()
    {
      _Reader = new StreamLineReader(abh);
      if (!Execute())
        _IsError = true;
    }

    /// <summary>
    /// <paramref name="packet"/>を送信し(null なら送信しない)、応答を読み取ります。
    /// </summary>
    protected bool Processing(string packet)
    {
      return Processing(packet, null);
    }

    /// <summary>
    /// <paramref name="packet"/>を送信し、応答を読み取ります。
    /// <paramref name="logText"/>が null でなければ、ログには packet の代わりにそれを残します。
    /// </summary>
    protected bool Processing(string packet, string logText)
    {
      try
      {
        if (packet != null)
        {
          byte[] bytes = Encoding.UTF8.GetBytes(packet + "\r\n");
          abh.Write(bytes, 0, bytes.Length);
          abh.Flush();
          SendMessage(new MessageArgs((logText ?? packet) + "\r\n", MessageTypes.Send));
        }
        return ReadReply();
      }
      catch (IOException)
      {
        return false;
      }
    }

    /// <summary>
    /// データをそのまま送信します。応答は読み取りません。
    /// </summary>
    protected bool Processing(byte[] data)
    {
      try
      {
        abh.Write(data, 0, data.Length);
        abh.Flush();
        SendMessage(new MessageArgs(string.Format("({0} bytes)\r\n", data.Length), MessageTypes.Send));
        return true;
      }
      catch (IOException)
      {
        return false;
      }
    }

    /// <summary>
    /// Reads one reply: lines whose fourth character is '-' continue it, e.g. "250-SIZE" then
    /// "250 HELP". _Param._Response keeps every line with its CRLF.
    /// </summary>
    private bool ReadReply()
    {
      StringBuilder reply = new StringBuilder();
      string line;
      do
      {
        line = _Reader.ReadLine();
        if (line == null)
        {
          _Param._Response = null;
          return false;
        }
        jk(new MessageArgs(line, MessageTypes.Receive));
        reply.Append(line);
      }
      while (line.Length >= 4 && line[3] == '-');

      _Param._Response = reply.ToString();
      _Param.Parse();
      return true;
    }
  }
}
