namespace brirevo
{
	/// <summary>
	/// クラス: process-wide values the dialogs start from; 保存画面 opens in the current directory.
	/// </summary>
	internal static class クラス
	{
		internal static string カレントディレクトリ
		{
			get { return System.Environment.CurrentDirectory; }
		}
	}
}
