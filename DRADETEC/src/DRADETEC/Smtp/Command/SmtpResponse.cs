namespace DRADETEC.Smtp.Command
{
  /// <summary>
  /// SMTPサーバーの応答
  /// </summary>
  internal class SmtpResponse
  {
    /// <summary>
    /// 応答の全文 (複数行なら全行)。応答が無ければ null
    /// </summary>
    internal string _Response;

    /// <summary>
    /// 応答コード
    /// </summary>
    internal ReplyCode _Code;

    /// <summary>
    /// Takes the code from the first three digits of the last line of _Response; with no
    /// response, or no number there, the code stays as it was.
    /// </summary>
    internal void Parse()
    {
      if (_Response == null)
        return;

      string[] lines = _Response.TrimEnd('\r', '\n').Split('\n');
      string last = lines[lines.Length - 1];
      int code;
      if (last.Length >= 3 && int.TryParse(last.Substring(0, 3), out code))
        _Code = (ReplyCode)code;
    }
  }
}
