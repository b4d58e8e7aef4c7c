/*
 * Declares printer settings as a PrintDocument that subclasses store, plus a step that copies
 * those settings onto a given PrintDocument.
 */
using System.Windows.Forms;
using System.Drawing.Printing;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// プリンタ情報を表します。
	/// </summary>
	public abstract class プリンタ情報 : ILanderoClass
	{
		protected プリンタ情報()
		{
		}
		public abstract System.Drawing.Printing.PrintDocument Document { get;set; }
		public abstract void ApplySetting(PrintDocument printDocument);
	}
}
