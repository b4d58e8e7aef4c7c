using System;
using System.Text;
using DRADETEC.Net;

namespace DRADETEC.Net
{
	/// <summary>
	/// IMAPサーバーログオンを実現する クラス です
	/// </summary>
	public class AuthPlainImapLogon : IImapLogon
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
		public AuthPlainImapLogon(string UserID, string Password)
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

			// Same three steps as CRAM-MD5, but the credentials go in one line instead of
			// answering a challenge.
			switch (phase)
			{
				case 0:
					Send = "AUTHENTICATE PLAIN";
					phase = 1;
					return true;

				case 1:
					// The user ID is written twice, as both the authorization and the
					// authentication identity, with NUL separators; characters outside ASCII do
					// not survive the ASCII encoding.
					Send = Convert.ToBase64String(Encoding.ASCII.GetBytes(userid + "\0" + userid + "\0" + password));
					phase = 2;
					return true;

				case 2:
					Send = null;
					phase = 3;
					logon = IsOkResponse(Receive);
					if (!logon)
					{
						LogMessage = Receive;
					}
					return false;

				default:
					Send = null;
					return false;
			}
		}

		/// <summary>
		/// 応答の最終行が OK ステータスかどうかを判定します。
		/// </summary>
		private static bool IsOkResponse(string Receive)
		{
			if (Receive == null)
			{
				return false;
			}
			string[] lines = Receive.Trim().Split('\n');
			string[] words = lines[lines.Length - 1].Trim().Split(' ');
			return string.Compare(words[0], "OK", true) == 0
				|| (words.Length > 1 && string.Compare(words[1], "OK", true) == 0);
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
