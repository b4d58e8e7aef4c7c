/*
 * Implements SMTP steps that each send one line and judge the reply, plus ConnectCommand, which
 * drives a multi-step logon exchange. Each Execute sends its line through the base Processing.
 * When nothing comes back, it records a timeout CommandError in _Detail; otherwise it reads the
 * reply code from _Param. ConnectCommand starts from the last reply held by an EhloSmtpCommand, so
 * that command must have executed first.
 */
using System.Text.RegularExpressions;
using DRADETEC.Net;

namespace DRADETEC.Smtp.Command
{
  /// <summary>
  /// SMTpのRCPTコマンドを送信するクラス
  /// </summary>
  internal class RcptToCommand : SmtpCommand
  {
    internal string Address { get { return _ToAddress; } }

    public RcptToCommand(string toAddress)
      : base()
    {
      _ToAddress = toAddress;
    }

    /// <summary>
    /// Command
    /// </summary>
    protected override bool Execute()
    {
      // The address is placed between angle brackets exactly as given, with no checking.
      string packet = "RCPT TO: <" + _ToAddress + ">";
      if (!Processing(packet))
      {
        _Detail = new CommandError(_Param, packet, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
        return false;
      }

      // RCPT counts as accepted for OK, UserNotLocal, CannotVerifyUserWillAttemptDelivery and
      // ExceededStorageAllocation. Any other code stores an error that names the address.
      switch (_Param._Code)
      {
        case ReplyCode.OK:
        case ReplyCode.UserNotLocal:
        case ReplyCode.CannotVerifyUserWillAttemptDelivery:
        case ReplyCode.ExceededStorageAllocation:
          return true;

        default:
          _Detail = new CommandError(_Param, packet, string.Format("あて先登録に失敗しました。 Address = {0}", _ToAddress));
          return false;
      }
    }

    private string _ToAddress;
  }

  /// <summary>
  /// SMTpのRSETコマンドを送信するクラス
  /// </summary>
  internal class ResetCommand : SmtpCommand
  {
    public ResetCommand() : base() { }

    /// <summary>
    /// Command
    /// </summary>
    protected override bool Execute()
    {
      string packet = "RSET";
      if (!Processing(packet))
      {
        _Detail = new CommandError(_Param, packet, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
        return false;
      }

      // RSET accepts the same four codes as RCPT and MAIL; any other code is reported as a failed
      // reset.
      switch (_Param._Code)
      {
        case ReplyCode.OK:
        case ReplyCode.UserNotLocal:
        case ReplyCode.CannotVerifyUserWillAttemptDelivery:
        case ReplyCode.ExceededStorageAllocation:
          return true;

        default:
          _Detail = new CommandError(_Param, packet, "通信を初期化できませんでした。");
          return false;
      }
    }
  }

  /// <summary>
  /// SMTpのQUITコマンドを送信するクラス
  /// </summary>
  internal class QuitCommand : SmtpCommand
  {
    public QuitCommand() : base() { }

    /// <summary>
    /// Command
    /// </summary>
    protected override bool Execute()
    {
      string response = null;
      string packet = "QUIT";
      if (Processing(packet))
      {
        response = _Param._Response;
      }
      else
      {
        _Detail = new CommandError(_Param, packet, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
        return false;
      }

      // QUIT checks no reply code: any response string counts as success, and a null response
      // fails without setting _Detail.
      if (response == null)
        return false;

      return true;
    }
  }

  /// <summary>
  /// SMTpのSTARTTLSコマンドを送信するクラス
  /// </summary>
  internal class StartTlsCommand : SmtpCommand
  {
    public StartTlsCommand() : base() { }

    /// <summary>
    /// Command
    /// </summary>
    protected override bool Execute()
    {
      string response = null;
      string packet = "STARTTLS";
      if (Processing(packet))
      {
        response = _Param._Response;
      }
      else
      {
        _Detail = new CommandError(_Param, packet, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
        return false;
      }

      // STARTTLS is judged the same way as QUIT, so the reply code is not checked here.
      if (response == null)
        return false;

      return true;
    }
  }

  /// <summary>
  /// SMTPサーバとの接続を行うクラス
  /// </summary>
  internal class ConnectCommand : SmtpCommand
  {
    public ConnectCommand(ISmtpLogon logon, EhloSmtpCommand ehlo)
      : base()
    {
      _Logon = logon;
      _Ehlo = ehlo;
    }

    /// <summary>
    /// Runs the logon exchange from the EHLO reply; the caller reads the outcome from the
    /// logon's Logon property.
    /// </summary>
    protected override bool Execute()
    {
      return DoConnect(_Ehlo.LastResponse);
    }

    /// <summary>
    /// サーバのレスポンスに応じて接続処理を繰り返します
    /// </summary>
    /// <param name="response"></param>
    private bool DoConnect(string response)
    {
      // Each round hands the latest server reply to the logon, which supplies the next packet and
      // parameter. When the logon has nothing more to send, the exchange ends with true; a null
      // reply ends the loop with false.
      while (response != null)
      {
        string packet, param;
        if (!_Logon.Connection(response, out packet, out param))
          return true;

        _Param.Parse();
        if (!Processing(packet, param))
        {
          _Detail = new CommandError(_Param, string.Empty, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
          return false;
        }
        // The new reply feeds the next round of the logon exchange.
        response = _Param._Response;
      }

      return false;
    }

    private static readonly Regex _RegexSIZE = new Regex(@"250( |\-)SIZE *(?<SIZE>[\d]+)", RegexOptions.Compiled);
    private static readonly Regex _RegexSTARTTLS = new Regex(@"250( |\-)STARTTLS", RegexOptions.Compiled);

    private ISmtpLogon _Logon;
    private EhloSmtpCommand _Ehlo;
  }
}
