// Stand-in for the enumerations of TKFP.Net (FTP library not in the repo and served by no
// registry). Written from the caller, 013 FTPクライアント, whose script enums mirror them
// (リストコマンドタイプ, AuthenticationMode).
namespace TKFP.Net
{
	/// <summary>Who opens the data connection.</summary>
	public enum ConnectionModes
	{
		Active,
		Passive
	}

	/// <summary>The command a directory listing is read with.</summary>
	public enum ListType
	{
		LIST
	}

	/// <summary>TLS on the control connection: none, implicit (from connect), or asked for with AUTH SSL / AUTH TLS.</summary>
	public enum AuthenticationProtocols
	{
		None,
		Implicit,
		ExplicitSsl,
		ExplicitTls
	}

	/// <summary>TYPE of a file transfer.</summary>
	public enum TransferTypes
	{
		Binary,
		Ascii
	}
}
