using System.Windows.Forms;

namespace Landero.WinControl
{
	public partial class カスタムウィンドウ部品
	{
		/// <summary>
		/// Creates the part named by 部品名 and, when it is a control, pastes it on this part under
		/// 名前 (as ウィンドウ and タブページ do); 貼る with a part name comes here.
		/// </summary>
		[説明("部品を作成して、ウィンドウ部品上に表示します")]
		[自分へ]
		[部品生成]
		public ILanderoValue 作る([というAttribute][省略] PVariableName 名前, [をAttribute] PTypeName 部品名)
		{
			var value = 部品名.CreateObject<ILanderoValue>(名前);
			if (value is IPManagedValue)
			{
				var control = (value as IPManagedValue).ManagedObject as Control;
				if (control != null)
				{
					貼る(名前, control);
				}
			}
			return value;
		}
	}
}
