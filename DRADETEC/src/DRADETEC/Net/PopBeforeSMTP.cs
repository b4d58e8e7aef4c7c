using System.Net;

namespace DRADETEC.Net
{
	/// <summary>
	/// POP before SMTP 認証を実装する認証クラスを表します。
	/// </summary>
	/// <remarks>
	/// The POP3 logon runs in Initialize, which the SMTP client calls before it connects; the SMTP
	/// session itself then sends no AUTH command.
	/// </remarks>
	public class PopBeforeSMTP : ISmtpLogon
	{
		private PopClient _PopClient;
		private bool _LoginOk;

		/// <summary>
		/// 指定された POP クライアントで <see cref="PopBeforeSMTP"/> クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="PopClient">ログオンに使う POP クライアント</param>
		public PopBeforeSMTP(PopClient PopClient)
		{
			_PopClient = PopClient;
			_LoginOk = false;
		}

		string ISmtpLogon.Greeting(string ServerLastMessage)
		{
			return "EHLO " + Dns.GetHostName();
		}

		bool ISmtpLogon.Connection(string ServerLastMessage, out string CommandResult, out string SendText)
		{
			CommandResult = null;
			SendText = null;
			return false;
		}

		bool ISmtpLogon.Logon
		{
			get { return _LoginOk; }
		}

		void ISmtpLogon.Initialize()
		{
			_LoginOk = _PopClient.Connect();
			_PopClient.Close();
		}
	}
}
