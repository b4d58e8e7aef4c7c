namespace Landero.WinControl.Strip
{
	/// <summary>
	/// The string table バー部品.CreateFromName switches on. Its text is not in the repo. The part
	/// names it holds stand in plain form as the members of バー部品名列挙体, which CreateFromKind
	/// switches on case by case in the same order, so each such entry is the member's name. The
	/// entries with no plain copy (the two halves of the unknown-part message and a second
	/// separator name) are lost: each yields the marker of its number (Lost), so they still differ.
	/// </summary>
	internal static class GStr
	{
		private const string Lost = "[GStr#";

		public const string s0103 = nameof(バー部品名列挙体.ボタン);
		public const string s0111 = nameof(バー部品名列挙体.ボタン部品);
		public const string s0787 = nameof(バー部品名列挙体.メニュー付きボタン);
		public const string s0788 = nameof(バー部品名列挙体.メニュー付きボタン部品);
		public const string s0789 = nameof(バー部品名列挙体.メニューボタン);
		public const string s0790 = nameof(バー部品名列挙体.メニューボタン部品);
		public const string s0791 = nameof(バー部品名列挙体.メニュー項目);
		public const string s0273 = nameof(バー部品名列挙体.ラベル);
		public const string s0312 = nameof(バー部品名列挙体.ラベル部品);
		public const string s0792 = nameof(バー部品名列挙体.プログレスバー);
		public const string s0793 = nameof(バー部品名列挙体.プログレスバー部品);
		public const string s0570 = nameof(バー部品名列挙体.区切り線);
		public const string s0607 = Lost + "0607]";
		public const string s0794 = nameof(バー部品名列挙体.境界線);
		public const string s0040 = nameof(バー部品名列挙体.区切り線部品);
		public const string s0439 = nameof(バー部品名列挙体.選択リスト);
		public const string s0440 = nameof(バー部品名列挙体.選択リスト部品);
		public const string s0803 = nameof(バー部品名列挙体.項目);
		public const string s0805 = nameof(バー部品名列挙体.状況ラベル);
		public const string s0806 = nameof(バー部品名列挙体.状況ラベル部品);
		public const string s0275 = nameof(バー部品名列挙体.テキスト);
		public const string s0276 = nameof(バー部品名列挙体.テキスト部品);
		public const string s1573 = Lost + "1573]";
		public const string s1294 = Lost + "1294]";
	}
}
