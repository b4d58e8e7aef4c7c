using System;
using DRADETEC.Net;

namespace DRADETEC.Net
{
	/// <summary>
	/// POPサーバーログオンを実現する クラス です。
	/// </summary>
	public class BasicPopLogon : IPopLogon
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
		public BasicPopLogon(string UserID, string Password)
		{
			this.userid = UserID;
			this.password = Password;
			this.phase = 0;
			this.logon = false;
		}

		#region IPopLogon メンバ

		/// <summary>
		/// 接続や認証時の応答を解析し、必要なデータ応答を行います。
		/// </summary>
		/// <param name="Receive">POPサーバーからの応答文字列</param>
		/// <param name="Send">POPサーバーへ送信する必要のある文字列</param>
		/// <returns>
		/// 接続や認証を行うための送受信が必要な場合には、trueを返します。
		/// 認証エラーが起こった場合は false を返します。
		/// 認証が完了した場合はfalseを返します。
		/// このときLogonプロパティがtrueを返すようになります。
		/// </returns>
		bool IPopLogon.Connection(string Receive, out string Send)
		{
			// Every step requires a "+OK" reply; one failed reply ends the logon with logon still
			// false.
			if (!Receive.ToUpper().StartsWith("+OK"))
			{
				Send = null;
				return false;
			}

			switch (phase)
			{
				case 0:
					Send = "USER " + userid;
					phase = 1;
					return true;
				
				case 1:
					// The password is sent unquoted after USER was accepted.
					Send = "PASS " + password;
					phase = 2;
					return true;

				case 2:
					Send = null;
					phase = 3;
					logon = true;
					return false;

				default:
					Send = null;
					return false;
			}
		}

		bool IPopLogon.Exit(string Receive, out string Send)
		{
			Send = "QUIT";
			return false;
		}
		void IPopLogon.Initialize()
		{
			this.logon = false;
			this.phase = 0;
		}
		bool IPopLogon.Logon
		{
			get { return this.logon; }
		}

		#endregion
	}
}
