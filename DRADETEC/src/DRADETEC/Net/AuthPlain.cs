/*
 * Runs SMTP AUTH PLAIN by sending the bare command first and the credentials only after the
 * server's 334 prompt, then reading 235 as success. Step 3 is terminal until Initialize resets it.
 */
using System;
using System.Text;

namespace DRADETEC.Net{
	/// <summary>
	/// PLAIN 認証を実装する認証クラスを表します。
	/// </summary>
	public class AuthPlain : ISmtpLogon{
		/// <summary>
		/// 指定されたパラメータで <see cref="AuthPlain"/> クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="UserID">ユーザー ID。</param>
		/// <param name="Password">パスワード。</param>
		public AuthPlain(string UserID, string Password){
			_UserID = UserID;
			_Password = Password;
			_LogonStep = 0;
			_LoginOk = false;
		}

		string ISmtpLogon.Greeting(String ServerLastMessage){
			return "EHLO " + System.Net.Dns.GetHostName();
		}

		bool ISmtpLogon.Connection(string ServerLastMessage, out string CommandResult, out string SendText){
			switch(_LogonStep){
				case 0:
					CommandResult = "AUTH PLAIN";
					SendText = null;
					_LogonStep = 1;
					return true;

				case 1:
					//エラーメッセージがあれば自動的にsenderを抜ける
					if(!ServerLastMessage.StartsWith("334")){
						CommandResult = null;
						SendText = null;
						_LogonStep = 3;
						return false;
					}

					// Joins authorization ID, authentication ID and password with NUL bytes, using
					// the user ID for both IDs, then Base64-encodes the ASCII bytes. User "a" and
					// password "b" give the 5 bytes a,0,a,0,b and the string "YQBhAGI=".
					CommandResult = Convert.ToBase64String(Encoding.ASCII.GetBytes(_UserID + "\0" + _UserID + "\0" + _Password));
					SendText = null;
					_LogonStep = 2;
					return true;

				case 2:
					// Only a 235 reply sets _LoginOk.
					if(ServerLastMessage.StartsWith("235")){
						CommandResult = null;
						SendText = null;
						_LogonStep = 3;
						_LoginOk = true;
					} else {
						CommandResult = null;
						SendText = null;
						_LogonStep = 3;
					}
					return false;

				default:
					CommandResult = null;
					SendText = null;
					return false;
			}
		}

		bool ISmtpLogon.Logon {
			get { return _LoginOk; }
		}

		void ISmtpLogon.Initialize() {
			_LogonStep = 0;
			_LoginOk = false;
		}
		
		private string _UserID;
		private string _Password;

		private int _LogonStep;
		private bool _LoginOk;

	}
}
