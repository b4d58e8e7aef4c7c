/*
 * Wraps an Excel Workbooks COM collection and keeps a list of ブック wrappers built from it. Refresh
 * adds one wrapper per open workbook. Contains searches the live COM collection rather than the
 * list. Dispose clears the list and releases the COM collection, after which Workbooks is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic.CompilerServices;

namespace Landero.Office.エクセル
{
	public class WorkbookCollection : List<ブック>, IDisposable
	{

		private readonly エクセル excelApp;

		public Workbooks Workbooks;

		public WorkbookCollection(エクセル ExcelApp, Workbooks Books)
		{
			this.excelApp = ExcelApp;
			this.Workbooks = Books;
		}

		public bool Contains(string key)
		{
			IEnumerator enumerator = null;
			try
			{
				enumerator = this.Workbooks.GetEnumerator();
				while (enumerator.MoveNext())
				{
					// Binary, case-sensitive match on the full path, so "C:\a.xlsx" does not match
					// "c:\A.xlsx".
					if (Operators.CompareString(((Workbook)enumerator.Current).FullName, key, false) == 0)
					{
						return true;
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			return false;
		}

		public new void Clear()
		{
			List<ブック>.Enumerator enumerator = base.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					// Each wrapper is disposed before the list is emptied.
					enumerator.Current.Dispose();
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			base.Clear();
		}

		public void Refresh()
		{
			IEnumerator enumerator = null;
			try
			{
				enumerator = this.Workbooks.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Workbook current = (Workbook)enumerator.Current;
					// Existing entries are kept, so a second call adds another wrapper for each
					// workbook unless Clear runs first.
					base.Add(new ブック(this.excelApp, current));
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// Once Workbooks is null, further Dispose calls do nothing.
			if (this.Workbooks != null)
			{
				if (disposing)
				{
					this.Clear();
					if (System.Runtime.InteropServices.Marshal.IsComObject(this.Workbooks)) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(this.Workbooks);
					this.Workbooks = null;
				}
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
