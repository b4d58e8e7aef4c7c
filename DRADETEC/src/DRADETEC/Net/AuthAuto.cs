/*
 * Picks an SMTP authentication mechanism from the EHLO reply, then forwards every later step to
 * the chosen ISmtpLogon. The first Connection call parses the AUTH line and creates the delegate.
 * Initialize drops the delegate so the next call detects the mechanism again.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace DRADETEC.Net {
	/// <summary>
	/// 自動認証を実装する認証クラスを表します。
	/// </summary>
	public class AuthAuto : ISmtpLogon {
		private string _UserID;
		private string _Password;
		private ISmtpLogon _Logon;

		/// <summary>
		/// 指定されたパラメータで <see cref="AuthAuto"/> クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="UserID">ユーザー ID。</param>
		/// <param name="Password">パスワード。</param>
		public AuthAuto(string UserID, string Password) {
			_UserID = UserID;
			_Password = Password;

			_Logon = null;
		}

		string ISmtpLogon.Greeting(String ServerLastMessage){
			return "EHLO " + Dns.GetHostName();
		}

		bool ISmtpLogon.Connection(string ServerLastMessage, out string CommandResult, out string SendText) {
			if (_Logon == null) {
				// Captures the mechanism list after "250 AUTH" or "250-AUTH" up to the line end.
				// With no such line, _Logon stays null, so Logon reports false and the next call
				// parses again.
				Regex reg = new Regex("250[ \\-]AUTH[ =](?<auth>.*)\r\n",RegexOptions.IgnoreCase);

				Match m = reg.Match(ServerLastMessage);
				if(!m.Success) {
					CommandResult = null;
					SendText = null;
					return false;
				}

				string[] authes = m.Groups["auth"].Value.Split(' ');
				bool IsLogin = false, IsPlain = false, IsCramMd5 = false;
				foreach(string auth in authes) {
					switch(auth.ToLower()) {
						case "login":
							IsLogin = true;
							break;
						case "plain":
							IsPlain = true;
							break;
						case "cram-md5":
							IsCramMd5 = true;
							break;
					}
				}

				//認証方法判定
				_Logon = new NoAuthLogon();
				// Later checks overwrite earlier ones, giving the order CRAM-MD5, then PLAIN, then
				// LOGIN; a reply of "250-AUTH LOGIN PLAIN" selects AuthPlain. If none of these is
				// listed, NoAuthLogon remains, which ends at once with Logon true.
				if(IsLogin) {
					_Logon = new AuthLogin(_UserID, _Password);
				}
				if(IsPlain) {
					_Logon = new AuthPlain(_UserID, _Password);
				}
				if(IsCramMd5) {
					_Logon = new AuthCramMd5(_UserID, _Password);
				}
			}

			return _Logon.Connection(ServerLastMessage, out CommandResult, out SendText);
		}

		bool ISmtpLogon.Logon {
			get {
				if (_Logon == null) return false;
				else return _Logon.Logon;
			}
		}

		void ISmtpLogon.Initialize() {
			_Logon = null;
		}
	}

	//認証を行わない認証クラス
	internal class NoAuthLogon : ISmtpLogon {
		string ISmtpLogon.Greeting(String ServerLastMessage) {
			return "EHLO " + Dns.GetHostName();
		}

		bool ISmtpLogon.Connection(string ServerLastMessage, out string CommandResult, out string SendText) {
			CommandResult = null;
			SendText = null;
			return false;
		}

		bool ISmtpLogon.Logon {
			get { return true; }
		}

		void ISmtpLogon.Initialize() {
		}
	}
}
