// Stand-in for WebBrowserExt and WebBrowserExNavigatingEventArgs of the brirevo.Control library
// (not in the repo). Written from its callers, 018 ウェブブラウザ and 別ウィンドウが表示される情報, which
// find them through System.Windows.Forms. The IE ActiveX control does not exist here: this is
// WinForms' own WebBrowser with the one event its callers add.
using System;
using System.ComponentModel;

namespace System.Windows.Forms
{
	/// <summary>
	/// WebBrowser that announces a new window, with its address, before it opens.
	/// </summary>
	public class WebBrowserExt : WebBrowser
	{
		/// <summary>Raised before a new window opens; Cancel stops it.</summary>
		public event EventHandler<WebBrowserExNavigatingEventArgs> BeforeNewWindow;

		protected override void OnNewWindow(CancelEventArgs e)
		{
			base.OnNewWindow(e);
			if (BeforeNewWindow != null)
			{
				// WebBrowser's NewWindow carries no address; the status text holds the link
				// being followed.
				var args = new WebBrowserExNavigatingEventArgs(StatusText, string.Empty);
				BeforeNewWindow(this, args);
				e.Cancel |= args.Cancel;
			}
		}
	}

	/// <summary>
	/// Address and target frame of a navigation in a new window.
	/// </summary>
	public class WebBrowserExNavigatingEventArgs : CancelEventArgs
	{
		internal WebBrowserExNavigatingEventArgs(string url, string targetFrameName)
		{
			Url = url;
			TargetFrameName = targetFrameName;
		}

		public string Url { get; private set; }

		public string TargetFrameName { get; private set; }
	}
}
