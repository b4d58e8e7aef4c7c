/*
 * Runs SMTP AUTH CRAM-MD5 as a step counter: send the command, answer the 334 challenge with the
 * computed response, then read 235 as success. Step 3 is terminal, so further calls return false
 * until Initialize resets it.
 */
using System;
using System.Net;

namespace DRADETEC.Net{
	/// <summary>
	/// CRAM-MD5 認証を実装する認証クラスを表します。
	/// </summary>
	public class AuthCramMd5 : ISmtpLogon{
		private string _UserID;
		private string _Password;

		private int _LogonStep;
		private bool _LoginOk;

		/// <summary>
		/// 指定されたパラメータで <see cref="AuthCramMd5"/> クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="UserID">ユーザー ID。</param>
		/// <param name="Password">パスワード。</param>
		public AuthCramMd5(string UserID, string Password){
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
					CommandResult = "AUTH CRAM-MD5";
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

					//サーバ識別文字列を抽出し、パスワードをキーにしたハッシュ値を返す
					Mail.Transport.CramMd5Calculator cd = new Mail.Transport.CramMd5Calculator(ServerLastMessage.Split(' ')[1].Trim(), _UserID, _Password);

					CommandResult = cd.ComputeResponse();
					SendText = null;
					_LogonStep = 2;
					return true;

				case 2:
					// Only a 235 reply sets _LoginOk; any other reply ends the exchange with Logon
					// false.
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
	}
}
