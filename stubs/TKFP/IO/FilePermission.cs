// Stand-in for the permission of a file of TKFP.IO (FTP library not in the repo and served by no
// registry). Written from the caller, 013 FTPクライアント, which reads PermissionCode.
namespace TKFP.IO
{
	public class FilePermission
	{
		internal FilePermission(int code)
		{
			PermissionCode = code;
		}

		/// <summary>Unix mode as its three octal digits read as a number ("rw-r--r--" is 644); 0 when the listing shows none.</summary>
		public int PermissionCode { get; private set; }
	}
}
