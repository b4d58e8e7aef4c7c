/*
 * Flow-layout panel that can find a child by its control name, returning false when the name is
 * absent or the child is not an ILanderoClass, and can list its children as a copied snapshot; the
 * container name is the control's own Name.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

namespace Landero.WinControl
{
	[説明("複数の部品をまとめることができる部品です。"), 種類(typeof(パネルベース), DocUrl = "/wincontrol/flowlayoutpanel.htm"),
	コード出力("", false), ToolboxItem(false), ToolboxBitmap(typeof(FlowLayoutPanel))]
	public class 自動配置パネル : FlowLayoutPanel, ILanderoClass, IObjectContainer, IObjectCollection
	{
		public 自動配置パネル() : base() { }

		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
			if (this.Controls.ContainsKey(key))
				value = this.Controls[key] as ILanderoClass;
			else
				value = null;
			return value != null;
		}

		[非生成]
		public object[] 子部品一覧
		{
			get
			{
				object[] result = new object[this.Controls.Count];
				this.Controls.CopyTo(result, 0);
				return result;
			}
		}

		string IObjectContainer.Name { get { return this.Name; } }
	}
}
