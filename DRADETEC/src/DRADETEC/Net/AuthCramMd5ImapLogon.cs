using System;
using DRADETEC.Net;
using Mail.Transport;

namespace DRADETEC.Net
{
	/// <summary>
	/// IMAPサーバーログオンを実現する クラス です
	/// </summary>
	public class AuthCramMd5ImapLogon : IImapLogon
	{
		/// <summary>
		/// ユーザーID
		/// </summary>
		private string userid;
		
		/// <summary>
		/// パスワード
		/// </summary>
		private string password;

		/// <summary>
		/// 認証処理のフェーズ番号
		/// </summary>
		private int phase;

		/// <summary>
		/// ログオンが完了したかどうか
		/// </summary>
		private bool logon;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="UserID">ユーザーID</param>
		/// <param name="Password">パスワード</param>
		public AuthCramMd5ImapLogon(string UserID, string Password)
		{
			this.userid = UserID;
			this.password = Password;
			this.phase = 0;
			this.logon = false;
		}

		#region IImapLogon メンバ

		/// <summary>
		/// 接続や認証時の応答を解析し、必要なデータ応答を行います。
		/// </summary>
		/// <param name="Receive">IMAPサーバーからの応答文字列</param>
		/// <param name="Send">IMAPサーバーへ送信する文字列を格納する変数</param>
		/// <param name="LogMessage">ログに表示する文字列が有る場合に格納する</param>
		/// <returns>
		/// 認証処理のための送受信を続ける必要がある場合は true を返します。
		/// 認証が完了した場合は false を返します。
		/// このときLogonプロパティがtrueを返すようになります。
		/// </returns>
		public bool Connection(string Receive, out string Send, out string LogMessage)
		{
			LogMessage = null;

			// Each call advances one step: send the command, answer the server challenge, then
			// take the final reply as the end of logon.
			switch (phase)
			{
				case 0:
					Send = "AUTHENTICATE CRAM-MD5";
					phase = 1;
					return true;

				case 1:
					// The challenge is taken as the second space-separated token of the server
					// line; a line with no space makes the index throw.
					CramMd5Calculator calculator = new CramMd5Calculator(Receive.Split(' ')[1].Trim(), userid, password);
					Send = calculator.ComputeResponse();
					phase = 2;
					return true;

				// The reply after the response is checked, and logon is set to true only when
				// the server answers OK.
				case 2:
					Send = null;
					phase = 3;
					// The tag is already cut from the final line, so its status is the first word.
					string[] lines = Receive.Trim().Split('\n');
					logon = string.Equals(lines[lines.Length - 1].Trim().Split(' ')[0], "OK", StringComparison.OrdinalIgnoreCase);
					return false;

				default:
					Send = null;
					return false;
			}
		}

		bool IImapLogon.Exit(string Receive, out string Send)
		{
			Send = "LOGOUT";
			return false;
		}
		void IImapLogon.Initialize()
		{
			this.logon = false;
			this.phase = 0;
		}
		bool IImapLogon.Logon
		{
			get { return this.logon; }
		}

		#endregion
	}
}
