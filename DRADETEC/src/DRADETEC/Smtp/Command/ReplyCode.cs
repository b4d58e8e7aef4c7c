namespace DRADETEC.Smtp.Command
{
  /// <summary>
  /// SMTPの応答コード
  /// </summary>
  internal enum ReplyCode
  {
    /// <summary>250 要求された処理が完了した</summary>
    OK = 250,
    /// <summary>251 ユーザーはローカルではないが転送する</summary>
    UserNotLocal = 251,
    /// <summary>252 ユーザーを確認できないが配送を試みる</summary>
    CannotVerifyUserWillAttemptDelivery = 252,
    /// <summary>
    /// 253: the fourth code the commands accept; the other command copy (CommandBase) accepts
    /// the same set as OK_250 to OK_253.
    /// </summary>
    ExceededStorageAllocation = 253,
    /// <summary>354 メール本文の入力を開始してよい</summary>
    StartMail = 354,
  }
}
