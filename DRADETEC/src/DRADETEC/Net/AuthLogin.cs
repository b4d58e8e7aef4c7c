/*
 * Runs SMTP AUTH LOGIN in steps: send the command, answer the first 334 prompt with the user ID
 * and the second with the password, then read 235 as success. Step 4 is terminal and is also where
 * any unexpected reply lands. Initialize rewinds to step 0.
 */
using System;
using System.Text;
using System.Net;

namespace DRADETEC.Net {
	/// <summary>
	/// LOGIN 認証を実装する認証クラスを表します。
	/// </summary>
	public class AuthLogin : ISmtpLogon{
		private string _UserID;
		private string _Password;

		private int _LogonStep;
		private bool _LoginOk;

		/// <summary>
		/// 指定されたパラメータで <see cref="AuthLogin"/> クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="UserID">ユーザー ID。</param>
		/// <param name="Password">パスワード。</param>
		public AuthLogin(string UserID, string Password){
			_UserID = UserID;
			_Password = Password;
			_LogonStep = 0;
			_LoginOk = false;
		}

		string ISmtpLogon.Greeting(String ServerLastMessage){
			return "EHLO " + Dns.GetHostName();
		}

		bool ISmtpLogon.Connection(string ServerLastMessage, out string CommandResult, out string SendText){
			switch(_LogonStep){
				case 0:
					CommandResult = "AUTH LOGIN";
					SendText = null;
					_LogonStep = 1;
					return true;

				case 1:
					//エラーメッセージがあれば自動的にsenderを抜ける
					if(!ServerLastMessage.StartsWith("334")){
						CommandResult = null;
						SendText = null;
						_LogonStep = 4;
						return false;
					}

					// The user ID goes as Base64 of its ASCII bytes, so "user" is sent as
					// "dXNlcg=="; the ASCII encoder substitutes characters outside its range
					// before encoding.
					CommandResult = Convert.ToBase64String(Encoding.ASCII.GetBytes(_UserID));
					SendText = null;
					_LogonStep = 2;
					return true;

				case 2:
					//エラーメッセージがあれば自動的にsenderを抜ける
					if(!ServerLastMessage.StartsWith("334")){
						CommandResult = null;
						SendText = null;
						_LogonStep = 4;
						return false;
					}

					//パスワードを送る(Base64形式)
					CommandResult = Convert.ToBase64String(Encoding.ASCII.GetBytes(_Password));
					SendText = null;
					_LogonStep = 3;
					return true;

				case 3:
					// Success needs a 235 reply; anything else ends the exchange with Logon false.
					if(ServerLastMessage.StartsWith("235")){
						CommandResult = null;
						SendText = null;
						_LogonStep = 4;
						_LoginOk = true;
					}else{
						CommandResult = null;
						SendText = null;
						_LogonStep = 4;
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
	}
}
