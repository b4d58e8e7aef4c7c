using System;
using Landero;

namespace プロデル.ファイル操作機能
{
	/// <summary>
	/// 書庫ファイルに格納された一つの項目です（Classic書庫項目 と 標準Zip書庫項目）。Classic書庫項目 is a
	/// 種類 through this interface alone, so it carries ILanderoClass.
	/// </summary>
	public interface 書庫項目型 : ILanderoClass
	{
		string 名前 { get; }

		string ファイル名 { get; }

		string CRC値 { get; }

		long 元ファイルサイズ { get; }

		long 圧縮後ファイルサイズ { get; }

		short 圧縮率 { get; }

		DateTime 作成日 { get; }

		string 属性 { get; }

		string 格納モード { get; }

		[自分を]
		void 削除();
	}
}
