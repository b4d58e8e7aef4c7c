/*
 * Implements the EHLO, MAIL FROM and DATA steps of an SMTP session. EhloSmtpCommand sends the
 * greeting line that the logon builds for the destination host, then scans the reply for the
 * advertised SIZE limit and STARTTLS support. ConnectCommand starts from that EHLO reply.
 * MailFromCommand accepts the same four reply codes as RCPT. DataCommand sends DATA, then the
 * dot-stuffed body, then reads the final reply.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using DRADETEC.Net;

namespace DRADETEC.Smtp.Command
{
  /// <summary>
  /// SMTpのEHLOコマンドを送信するクラス
  /// </summary>
  internal class EhloSmtpCommand : SmtpCommand
  {
    /// <summary>
    /// サーバが受け付ける最大サイズ
    /// </summary>
    public int MaxSize { get { return _MaximumSize; } }
    /// <summary>
    /// STARTTLSのサポートを示す
    /// </summary>
    public bool StartTlsAdvertised { get { return _SupportTls; } }

    /// <summary>
    /// Reads _Param's current reply; ConnectCommand uses it as the start of the logon exchange.
    /// </summary>
    public string LastResponse { get { return _Param._Response; } }

    /// <summary>
    /// EhloSmtpCommandのコンストラクタ
    /// </summary>
    public EhloSmtpCommand(ISmtpLogon logon, string destinationHost)
      : base()
    {
      _Logon = logon;
      _DestinationHost = destinationHost;
    }

    #region SmtpCommand のオーバーライド

    /// <summary>
    /// Command
    /// </summary>
    protected override bool Execute()
    {
      bool ret;

      if (!DoCommand(_DestinationHost))
      {
        _IsError = true;
        ret = false;
      }
      else
      {
        SetMaximumSize(_Param._Response);
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// サーバとの接続を行います
    /// </summary>
    /// <param name="destinationHost"></param>
    private bool DoCommand(string destinationHost)
    {
      if (destinationHost == null)
      {
        _IsError = true;
        return false;
      }

      // When the logon returns a null greeting, nothing is sent and the step still reports
      // success.
      string greeting = _Logon.Greeting(destinationHost);
      if (greeting == null)
        return true;

      return Processing(greeting);
    }

    /// <summary>
    /// 最大サイズが<paramref name="response"/>に含まれているかを識別し、
    /// STARTTLSのサポートについて設定値を取得する。
    /// </summary>
    /// <param name="response"></param>
    private void SetMaximumSize(string response)
    {
      // The SIZE line may be a continuation line (250-) or the last line (250 ). The value is
      // parsed as a long and clamped, so 250-SIZE 5000000000 gives 2147483647. A reply with no
      // SIZE keyword also gives int.MaxValue.
      Match m = _RegexSIZE.Match(response);
      if (m.Success)
      {
        long i = Int64.Parse(m.Groups["SIZE"].Value);
        _MaximumSize = (int)Math.Min(i, int.MaxValue);
      }
      else
        _MaximumSize = int.MaxValue;

      // STARTTLS support is true only for a case-sensitive match of 250-STARTTLS or 250 STARTTLS
      // anywhere in the reply.
      m = _RegexSTARTTLS.Match(response);
      _SupportTls = m.Success;
    }
    #endregion

    /// <summary>
    /// レスポンスに含まれる最大サイズを検出する正規表現を保持します。
    /// </summary>
    private static readonly Regex _RegexSIZE = new Regex(@"250( |\-)SIZE *(?<SIZE>[\d]+)", RegexOptions.Compiled);
    /// <summary>
    /// レスポンスにSTARTTLSが含まれているか否かを検出する正規表現を保持します。
    /// </summary>
    private static readonly Regex _RegexSTARTTLS = new Regex(@"250( |\-)STARTTLS", RegexOptions.Compiled);

    private ISmtpLogon _Logon;
    private string _DestinationHost;
    private int _MaximumSize;
    private bool _SupportTls;
  }

  /// <summary>
  /// SMTpのMAILコマンドを送信するクラス
  /// </summary>
  internal class MailFromCommand : SmtpCommand
  {
    public MailFromCommand(string fromAddress)
      : base()
    {
      _FromAddress = fromAddress;
    }

    /// <summary>
    /// Command
    /// </summary>
    protected override bool Execute()
    {
      // The sender address is wrapped in angle brackets exactly as given.
      string packet = "MAIL FROM: <" + _FromAddress + ">";
      if (!Processing(packet))
      {
        _Detail = new CommandError(_Param, packet, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
        return false;
      }

      switch (_Param._Code)
      {
        case ReplyCode.OK:
        case ReplyCode.UserNotLocal:
        case ReplyCode.CannotVerifyUserWillAttemptDelivery:
        case ReplyCode.ExceededStorageAllocation:
          return true;

        default:
          _Detail = new CommandError(_Param, packet, "差出人登録に失敗しました。");
          return false;
      }
    }

    private string _FromAddress;
  }

  /// <summary>
  /// SMTpのDATAコマンドを送信するクラス
  /// </summary>
  internal class DataCommand : SmtpCommand
  {
    public DataCommand(Stream data)
      : base()
    {
      _Data = data;
    }

    /// <summary>
    /// Command
    /// </summary>
    protected override bool Execute()
    {
      string packet = "DATA";
      if (!Processing(packet))
      {
        _Detail = new CommandError(_Param, packet, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
        return false;
      }

      ReplyCode code = _Param._Code;
      // Only a StartMail reply lets the body be sent; any other reply stops before any data is
      // written.
      if (code != ReplyCode.StartMail)
      {
        _Detail = new CommandError(_Param, packet, "ヘッダーデータの送信に失敗しました。");
        return false;
      }

      if (!Processing(ConvertData(_Data)))
      {
        _Detail = new CommandError(_Param, packet, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
        return false;
      }

      // After the body, the reply to the terminating dot is read with a null packet. Its code
      // decides success, using the same four codes as MAIL and RCPT.
      _Param.Parse();
      base.Processing((string)null);
      switch (_Param._Code)
      {
        case ReplyCode.OK:
        case ReplyCode.UserNotLocal:
        case ReplyCode.CannotVerifyUserWillAttemptDelivery:
        case ReplyCode.ExceededStorageAllocation:
          return true;

        default:
          _Detail = new CommandError(_Param, packet, "本文の送信に失敗しました。");
          return false;
      }
    }

    #region privateメソッド

    /// <summary>
    /// 転送するデータを変換する
    /// </summary>
    /// <param name="stream"></param>
    private byte[] ConvertData(Stream stream)
    {
      // Reads from the stream's current Position up to its Length, so the stream must support both
      // and be positioned at the start of the message.
      BinaryReader br = new BinaryReader(stream);
      MemoryStream ms = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(ms);

      // isDot1 means the last byte was CR, and isDot2 means the next byte starts a line. Both
      // start true, so a dot as the very first byte is doubled too.
      bool isDot1 = true;
      bool isDot2 = true;
      while (stream.Position != stream.Length)
      {
        byte r = br.ReadByte();
        switch (r)
        {
          case 0x0d:
            isDot1 = true;
            break;

          case 0x0a:
            if (isDot1)
              isDot2 = true;
            break;

          // A dot at the start of a line is written twice, so a CR LF . b becomes a CR LF . . b.
          // The flags are then cleared, so '..' at a line start becomes '...', not '....'.
          case 0x2e:
            if (isDot2)
            {
              bw.Write((byte)0x2e);
              isDot1 = false;
              isDot2 = false;
            }
            break;

          default:
            isDot1 = false;
            isDot2 = false;
            break;
        }

        bw.Write(r);
      }
      // The CR LF . CR LF terminator is always appended, however the body ends.
      bw.Write(new byte[] { 0x0d, 0x0a, 0x2e, 0x0d, 0x0a });
      bw.Flush();

      return ms.ToArray();
    }
    #endregion

    private Stream _Data;
  }
}
