/*
 * Public exception for an SMTP command the server refused, built from the internal CommandError;
 * its message becomes the exception message.
 */
using System;
using DRADETEC.Smtp.Command;

namespace DRADETEC.Smtp
{
  /// <summary>
  /// SMTPサーバーがコマンドを受け付けなかった時に発生する例外です。
  /// </summary>
  public class CommandResponseException : Exception
  {
    /// <summary>
    /// サーバーの応答コードを取得します。
    /// </summary>
    public readonly int ResponseNumber;

    /// <summary>
    /// サーバーの応答を取得します。
    /// </summary>
    public readonly string ReceiveMessage;

    internal CommandResponseException(CommandError detail)
      : base(detail.Message)
    {
      ResponseNumber = detail.Code;
      // Null when the server sent no response.
      ReceiveMessage = detail.Response;
    }
  }
}
