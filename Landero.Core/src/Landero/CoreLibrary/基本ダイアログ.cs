/*
 * Script procedures that each fetch a dialog object from the scope with GetStaticObject and show
 * it. Each returns the dialog's 結果 when 表示 returns true, or null when it returns false.
 */
namespace Landero.CoreLibrary
{
	/// <summary>
	/// 基本ダイアログの種類を表します。
	/// </summary>
	[メインスレッドAttribute()]
	[種類Attribute("基本ダイアログ")]
	public class 基本ダイアログ : ILanderoGlobalClass
    {
		#region 手順
		/// <summary>
		/// 開くファイルを選択手順を実行します。
		/// </summary>
		[手順名("開くファイルを","選択")]
		public string 開くファイルを選択( IScope scope)
		{
			var dlg = scope.GetStaticObject<開く画面>();
			if (dlg.表示())
			{
				return dlg.結果;
			}
			// Null marks the case where 表示 returned false.
			return null;
		}

		/// <summary>
		/// 保存するファイルを選択手順を実行します。
		/// </summary>
		[手順名("保存するファイルを", "選択")]
		public string 保存するファイルを選択(IScope scope)
		{
			var dlg = scope.GetStaticObject<保存画面>();
			if (dlg.表示())
			{
				return dlg.結果;
			}
			return null;
		}

		/// <summary>
		/// フォルダを選択手順を実行します。
		/// </summary>
		[手順名("フォルダを", "選択")]
		public string フォルダを選択(IScope scope)
		{
			var dlg = scope.GetStaticObject<フォルダ選択画面>();
			if (dlg.表示())
			{
				return dlg.結果;
			}
			return null;
		}

		#endregion
    }
}
