using System;
using System.Text.RegularExpressions;

namespace DRADETEC.Net
{
	/// <summary>
	/// IMAPサーバーログオンを実現する クラス です
	/// </summary>
	public class BasicImapLogon : IImapLogon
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
		public BasicImapLogon(string UserID, string Password)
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
		/// 認証が完了した場合や応答が異常な場合は false を返します。
		/// 認証が完了したときはLogonプロパティがtrueを返すようになります。
		/// </returns>
		public bool Connection(string Receive, out string Send, out string LogMessage)
		{
			LogMessage = null;

			// Any reply containing "OK" anywhere, in any case, counts as success, so the check is
			// a substring match and not a status parse.
			Regex regex = new Regex("OK");
			if (!regex.IsMatch(Receive.ToUpper()))
			{
				Send = null;
				return false;
			}

			switch (phase)
			{
				case 0:
					Send = "LOGIN " + Quote(userid) + " " + Quote(password);
					// The log copy masks the password so the send log never holds it in clear
					// text.
					LogMessage = "LOGIN " + Quote(userid) + " ********";
					phase = 1;
					return true;

				case 1:
					Send = null;
					phase = 2;
					logon = true;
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

		/// <summary>
		/// IMAPの引用符付き文字列にして返します
		/// </summary>
		private static string Quote(string value)
		{
			if (value == null)
			{
				value = string.Empty;
			}

			// CR and LF are dropped before escaping, so a value cannot end the command line early;
			// backslash is doubled before quotes are escaped so the added escapes are not escaped
			// again.
			value = value.Replace("\r", string.Empty).Replace("\n", string.Empty);
			return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}
	}
}
