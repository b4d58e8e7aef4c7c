using System.Drawing;

namespace Landero.WinControl
{
	/// <summary>
	/// The icons windows show when a script sets none: the application icon (a window whose Icon is
	/// still this one takes the script's 「プロデル」 resource icon in SetHost) and the icon of the
	/// error marks. Each is made once, so comparing a window's Icon with it tells whether the
	/// default is still set.
	/// </summary>
	public static class ResourceIcons
	{
		private static Icon appIcon;
		private static Icon errorIcon;

		public static Icon GetAppIcon()
		{
			if (appIcon == null)
			{
				appIcon = (Icon)SystemIcons.Application.Clone();
			}
			return appIcon;
		}

		public static Icon GetErrorIcon()
		{
			if (errorIcon == null)
			{
				errorIcon = (Icon)SystemIcons.Error.Clone();
			}
			return errorIcon;
		}
	}
}
