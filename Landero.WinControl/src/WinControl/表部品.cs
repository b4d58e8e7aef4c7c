/*
 * A grid control whose 一覧 property reads and writes all cell contents as a jagged string array.
 * Writing clears the rows, widens the grid with unnamed columns to fit the longest row, then fills
 * the rows in order and numbers their headers from 1.
 */
using System;
using System.ComponentModel;
using system = System;
namespace Landero.WinControl {
	[ToolboxItem(false)]
	public class 表部品 : system.Windows.Forms.DataGridView, ILanderoClass {
	public 表部品() {
		this.ShowEditingIcon = false;
	}
	public string[][] 一覧 {
		get {
			var m = new string[this.Rows.Count][];
			var i = 0;
			foreach(system.Windows.Forms.DataGridViewRow r in this.Rows) {
				var s = new string[this.Columns.Count];
				var t = 0;
				foreach(system.Windows.Forms.DataGridViewCell c in r.Cells) {
					// Convert.ToString turns a null cell value into an empty string.
					s[t] = Convert.ToString(c.Value);
					t = t + 1;
				}
				m[i] = s;
				i = i + 1;
			}
			return m;
		}
		set {
			this.Rows.Clear();
			var m = value.Length;
			var r = this.ColumnCount;
			for(var i=0; i<m; i = i + 1) {
				// Only rows wider than the current column count add columns; e.g. rows of lengths
				// 2 and 3 on an empty grid add 2 columns, then 1.
				for(var s=r; s<value[i].Length; s = s + 1) {
					if(s >= r) {
						this.Columns.Add("","");
					}
				}
				r = this.ColumnCount;
			}
			for(var i=0; i<value.Length; i = i + 1) {
				this.Rows.Add();
				var row = this.Rows[i];
				for(var j=0; j<value[i].Length; j = j + 1) {
					if(j>=this.ColumnCount) {
						this.Columns.Add("","");
					}
					row.Cells[j].Value = value[i][j];
				}
				// The header shows the row's 1-based position.
				row.HeaderCell.Value = (i + 1).ToString();
			}
		}
	}
	}
}
