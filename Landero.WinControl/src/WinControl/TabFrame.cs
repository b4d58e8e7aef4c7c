/*
 * Lets a script put tab pages and other parts into a tab control, remove them by name or by
 * reference, clear them, and look them up by key. 作る builds the part from its type name and, when
 * the value wraps a Control, hands it to 貼る, which sets its Name and adds it to Controls. Removal
 * and lookup both go through that Name.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Landero.WinControl
{
	/// <summary>
	/// タブフレーム: the frame that holds タブページ items (a tab control); each page finds its
	/// frame through タブページ.親. Pages are made, put and removed as the other containers
	/// (フレーム, パネル) do with their parts.
	/// </summary>
	[説明("複数のタブページを切り替えて表示する部品です。")]
	[種類(DocUrl = "/wincontrol/tabframe.htm")]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(TabControl))]
	public class タブフレーム : TabControl, ILanderoClass, IObjectContainer, IObjectCollection
	{
		public タブフレーム()
		{
		}

		[説明("タブページを作成して、タブフレームに貼り付けます")]
		[自分へ][部品生成]
		public ILanderoValue 作る([というAttribute, 省略]PVariableName 名前, [をAttribute]PTypeName 部品名)
		{
			// The part is created under 名前 first; only a value that wraps a Control is pasted, and
			// any other value is returned as it is.
			var r = 部品名.CreateObject<ILanderoValue>(名前);
			if (r is IPManagedValue)
			{
				var c = (r as IPManagedValue).ManagedObject as Control;
				if (c != null) 貼る((string)名前, c);
			}
			return r;
		}

		[説明("タブページを貼り付けます")]
		[自分へ]
		public void 貼る([としてAttribute, 省略]string 名前, [をAttribute]Control 部品)
		{
			// When the frame is sited in a designer, the part also joins the site's container,
			// under 名前 when one is given.
			if (this.Site != null)
			{
				if (名前 == null)
					this.Site.Container.Add(部品);
				else
					this.Site.Container.Add(部品, 名前);
			}
			if (名前 != null) 部品.Name = 名前;
			this.Controls.Add(部品);
			部品.Show();
		}

		[説明("タブフレームから指定したタブページを消します")]
		[自分から]
		public void 消す([をAttribute]string 名前)
		{
			// A name that no child carries throws instead of being ignored.
			if (this.Controls.ContainsKey(名前))
				this.Controls.RemoveByKey(名前);
			else
				throw new LanderoException(エラー文.部品が含まれていないエラー_名前_が());
		}

		[説明("タブフレームから指定したタブページを消します")]
		[自分から]
		public void 消す([をAttribute]Control 部品)
		{
			if (this.Controls.Contains(部品))
				this.Controls.Remove(部品);
			else
				throw new LanderoException(エラー文.部品が含まれていないエラー_オブジェクト_が());
		}

		[説明("タブフレームからすべてのタブページを消します")]
		[自分を][動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			this.Controls.Clear();
		}

		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
			if (this.Controls.ContainsKey(key))
				value = this.Controls[key] as ILanderoClass;
			else
				value = null;
			// A control under the key that is not an ILanderoClass gives false with a null value.
			return value != null;
		}

		[説明("この部品へ追加されたタブページの一覧を返します")]
		[非生成]
		public object[] 子部品一覧
		{
			get
			{
				var os = new object[this.Controls.Count];
				this.Controls.CopyTo(os, 0);
				return os;
			}
		}

		string IObjectContainer.Name { get { return this.Name; } }
	}
}
