/*
 * Exposes the target, arguments, description, icon and display mode of one wrapped shell link as
 * read-only properties.
 */
using System;
using Landero;

namespace プロデル.ファイル操作機能
{
	/// <summary>
	/// 「ショートカットファイル」の作成または開くで得たショートカットの内容です。
	/// </summary>
	public class ショートカットファイル情報 : ILanderoClass
	{
		private ShellLink link;

		public ショートカットファイル情報(ShellLink link)
		{
			this.link = link;
		}

		public String 対象ファイル名 {
			get { return link.TargetPath; }
		}

		public String 引数 {
			get { return link.Arguments; }
		}

		public String 説明 {
			get { return link.Description; }
		}

		public String アイコン {
			get { return link.IconFile; }
		}

		/// <summary>
		/// ショートカットファイル.初期状態enum has the values of ShellLinkDisplayMode.
		/// </summary>
		public ショートカットファイル.初期状態enum 初期状態 {
			// The cast keeps the underlying number, so a display mode value with no matching enum
			// name still comes through.
			get { return (ショートカットファイル.初期状態enum)link.DisplayMode; }
		}
	}
}
