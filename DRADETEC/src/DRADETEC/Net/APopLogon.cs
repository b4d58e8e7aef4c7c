/*
 * Performs POP3 APOP logon as a small state machine driven by the server's replies. The first +OK
 * greeting yields an APOP command built from its timestamp and the password. The next +OK marks
 * the logon as done. Connection returns true only while it hands back a command to send, and
 * Initialize rewinds to the first step.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace DRADETEC.Net{

	/// <summary>
	/// APOP 認証を実装する認証クラスを表します。
	/// </summary>
	public class APopLogon : IPopLogon{
		private string _UserID;
		private string _Password;

		private int _LogonStep;
		private bool _LoginOk;

		/// <summary>
		/// 指定されたパラメータで <see cref="APopLogon"/> クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="UserID">ユーザー ID。</param>
		/// <param name="Password">パスワード。</param>
		public APopLogon(string UserID, string Password){
			_UserID = UserID;
			_Password = Password;
			_LogonStep = 0;
			_LoginOk = false;
		}

		bool IPopLogon.Connection(string ServerLastMessage, out string CommandResult){
			//エラーメッセージがあれば自動的にsenderを抜ける
			if(!ServerLastMessage.ToUpper().StartsWith("+OK")){
				CommandResult = null;
				return false;
			}

			switch(_LogonStep){
				case 0:
					int start = ServerLastMessage.LastIndexOf('<');
					int end = ServerLastMessage.LastIndexOf('>');

					if(start==-1 || end==-1) {
						CommandResult = null;
						_LogonStep = 0;
						_LoginOk = false;
						return false;
					}
					// Keeps both brackets, which the digest needs: for "+OK ready <abc>", start is
					// 10 and end is 14, giving the 5 characters "<abc>".
					string stamp = ServerLastMessage.Substring(start, end - start + 1);

					//ハッシュ関数MD5を使用する
					MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

					string digest = BitConverter.ToString(md5.ComputeHash(Encoding.ASCII.GetBytes(stamp + _Password))).ToLower().Replace("-","");

					//戻り値
					CommandResult = "APOP " + _UserID + " " + digest;

					_LogonStep = 1;
					_LoginOk = false;
					return true;

				case 1:
					CommandResult = null;
					_LogonStep = 0;
					_LoginOk = true;
					return false;

				default:
					CommandResult = null;
					return false;
			}
		}
		bool IPopLogon.Exit(string ServerLastMessage, out string CommandResult){
			CommandResult = "QUIT";
			return false;
		}
		void IPopLogon.Initialize() {
			_LoginOk = false;
			_LogonStep = 0;
		}
		bool IPopLogon.Logon {
			get { return _LoginOk; }
		}
	}
}
