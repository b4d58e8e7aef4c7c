/*
 * Creates or opens shortcut files through ShellLink and returns each one wrapped in ショートカットファイル情報.
 * The enum gives script-facing names to the link's initial window state. Both creating overloads
 * reject a null shortcut path with LanderoException 104, but only the first accepts an empty one,
 * and in that case it builds the link without writing it to disk.
 */
using System;
using Landero;

namespace プロデル.ファイル操作機能
{
	[種類("ショートカットファイル", DocUrl="/file/shoutcut.htm")]
	[要求動作(RequireActions.CanNotExpandTouten)]
	public class ショートカットファイル : ILanderoStaticClass, ILanderoClass
	{
		#region 列挙型定義
		[列挙体(typeof(ShellLink.ShellLinkDisplayMode))]
		public enum 初期状態enum {
			標準 = 1,
			最大化 = 3,
			最小化 = 7
		}
		#endregion
	
		#region メソッド
		[動詞("作成")]
		[自分("として")]
		public static ショートカットファイル情報 作成([を]String 対象ファイル名, [で][省略]String 引数,
		                             [へ][省略]String ショートカットファイル名)
		{
			if (ショートカットファイル名 == null) {
				throw new LanderoException(104, new object[]{Resources.StringPool.GetString4()});
			}
			
			ShellLink newShortcut = new ShellLink();
			newShortcut.TargetPath = 対象ファイル名;
			newShortcut.Arguments = 引数;
			
			// For example, null has already thrown above, an empty string skips Save and returns
			// an unsaved link, and any other text saves the link to that path.
			if (!String.IsNullOrEmpty(ショートカットファイル名))
				newShortcut.Save(ショートカットファイル名);
			
			return new ショートカットファイル情報(newShortcut);
		}

		[動詞("作成")]
		public static ショートカットファイル情報 作成([を]String 対象ファイル名, [へ]String ショートカットファイル名,
		                              [として][省略]String 説明, [で][省略]String アイコン)
		{
			if (ショートカットファイル名 == null) {
				throw new LanderoException(104, new object[]{Resources.StringPool.GetString4()});
			}
			
			ShellLink newShortcut = new ShellLink() {
			                          	TargetPath=対象ファイル名, 
			                          	Description=説明, 
			                          	IconFile=アイコン
			                         };
			// This overload saves the link every time and does not set Arguments.
			newShortcut.Save(ショートカットファイル名);
			
			return new ショートカットファイル情報(newShortcut);
		}

		[動詞("開く")]
		[自分("として")]
		public static ショートカットファイル情報 開く([を]String ファイル名)
		{
			return new ショートカットファイル情報(new ShellLink(ファイル名));
		}
		#endregion
	}
}
