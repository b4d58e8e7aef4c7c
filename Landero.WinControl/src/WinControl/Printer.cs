using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing.Printing;

namespace Landero.WinControl
{
	[メインスレッド]
	public class プリンタ : ILanderoStaticClass, ILanderoClass
	{
		PrintDocument _printDocument = new PrintDocument();

		public プリンタ()
		{
		}

		public string プリンタ名
		{
			get
			{
				return _printDocument.PrinterSettings.PrinterName;
			}
			set
			{
				_printDocument.PrinterSettings.PrinterName = value;
			}
		}

		public PrintController PrintController
		{
			get
			{
				return _printDocument.PrintController;
			}
		}

		public PrinterSettings PrinterSettings
		{
			get
			{
				return _printDocument.PrinterSettings;
			}
		}

		/// <summary>
		/// The document this printer's settings live in; ページ設定画面 edits it.
		/// </summary>
		[除外]
		public PrintDocument Document
		{
			get
			{
				return _printDocument;
			}
		}

		[除外]
		public void ApplySetting(PrintDocument printDocument)
		{
			// The settings and controller objects are assigned to the target document directly;
			// they are not copied.
			printDocument.PrinterSettings = _printDocument.PrinterSettings;
			printDocument.PrintController = _printDocument.PrintController;
		}
	}
}
