using System.Windows.Forms;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// プログラムの動きそのものを扱う手順です。
	/// </summary>
	[種類]
	public class 基本 : ILanderoGlobalClass
	{
		/// <summary>
		/// プログラムが終わるまで待ちます。プログラムのウィンドウが開いている間、その操作やイベントを処理し続けます。
		/// </summary>
		[手順]
		public void 待機()
		{
			var context = new ApplicationContext();
			FormClosedEventHandler closed = delegate(object sender, FormClosedEventArgs e)
			{
				if (!IsAnyShown(sender))
				{
					context.ExitThread();
				}
			};
			// A window shown after the last one closed (by the same event procedure) keeps it waiting.
			while (IsAnyShown(null))
			{
				foreach (Form form in Application.OpenForms)
				{
					form.FormClosed -= closed;
					form.FormClosed += closed;
				}
				Application.Run(context);
			}
		}

		/// <summary>Whether a window of the program other than the given one is shown.</summary>
		private static bool IsAnyShown(object except)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form != except && form.Visible)
				{
					return true;
				}
			}
			return false;
		}
	}
}
