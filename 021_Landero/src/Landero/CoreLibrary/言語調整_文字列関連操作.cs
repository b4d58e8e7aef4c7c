namespace RaldeFen.言語調整
{
	/// <summary>
	/// The text table 文字列関連操作 reads its literals from. The table is not in this project, so
	/// its text is lost: every entry yields the marker of its name, made in Resources.StringTable.Marker.
	/// </summary>
	internal static class 言語調整_文字列関連操作
	{
		private static string Lost(string entry)
		{
			return global::Resources.StringTable.Marker("言語調整_文字列関連操作." + entry);
		}

		internal static string 空 { get { return Lost("空"); } }
		internal static string 全角スペース { get { return Lost("全角スペース"); } }
		internal static string 半角スペース { get { return Lost("半角スペース"); } }
		internal static string 指定書式で文字化_置換前 { get { return Lost("指定書式で文字化_置換前"); } }
		internal static string 指定書式で文字化_置換後 { get { return Lost("指定書式で文字化_置換後"); } }
		internal static string 桁を指定して詰め_置換前 { get { return Lost("桁を指定して詰め_置換前"); } }
		internal static string 指定書式パーセント_置き換え前 { get { return Lost("指定書式パーセント_置き換え前"); } }
		internal static string 指定書式通貨_置き換え前 { get { return Lost("指定書式通貨_置き換え前"); } }
		internal static string 区切り文字_スラッシュ { get { return Lost("区切り文字_スラッシュ"); } }
		internal static string 区切り文字_コロン { get { return Lost("区切り文字_コロン"); } }
		internal static string 区切り文字_ハイフン { get { return Lost("区切り文字_ハイフン"); } }
		internal static string 文字数エラー { get { return Lost("文字数エラー"); } }
		internal static string ルーチン名_CRLF { get { return Lost("ルーチン名_CRLF"); } }
		internal static string ルーチン名_LF { get { return Lost("ルーチン名_LF"); } }
	}
}
