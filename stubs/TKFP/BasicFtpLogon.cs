// Stand-in for TKFP.Net.BasicFtpLogon (FTP library not in the repo and served by no registry).
// Written from the caller, 013 FTPクライアント: user name and password sent with USER / PASS.
namespace TKFP.Net
{
	public class BasicFtpLogon
	{
		public BasicFtpLogon(string userName, string password)
		{
			UserName = userName;
			Password = password;
		}

		internal string UserName { get; private set; }

		internal string Password { get; private set; }
	}
}
