namespace RaldeFen.言語調整
{
	/// <summary>
	/// The text table 文字列関連操作 reads its literals from. The table is not in this project: each
	/// entry holds the text its name and its use in 文字列関連操作 fix (the pieces of the composite
	/// format 「{0:書式}」, the standard formats D, P and C, the separators tried in turn, the line
	/// ends). The message 文字数エラー is lost: it yields the marker of its name, made in
	/// Resources.StringTable.Marker.
	/// </summary>
	internal static class 言語調整_文字列関連操作
	{
		private static string Lost(string entry)
		{
			return global::Resources.StringTable.Marker("言語調整_文字列関連操作." + entry);
		}

		internal static string 空 { get { return ""; } }
		internal static string 全角スペース { get { return "\u3000"; } }
		internal static string 半角スペース { get { return " "; } }
		internal static string 指定書式で文字化_置換前 { get { return "{0:"; } }
		internal static string 指定書式で文字化_置換後 { get { return "}"; } }
		internal static string 桁を指定して詰め_置換前 { get { return "{0:D"; } }
		internal static string 指定書式パーセント_置き換え前 { get { return "P"; } }
		internal static string 指定書式通貨_置き換え前 { get { return "C"; } }
		internal static string 区切り文字_スラッシュ { get { return "/"; } }
		internal static string 区切り文字_コロン { get { return ":"; } }
		internal static string 区切り文字_ハイフン { get { return "-"; } }
		internal static string 文字数エラー { get { return Lost("文字数エラー"); } }
		internal static string ルーチン名_CRLF { get { return "\r\n"; } }
		internal static string ルーチン名_LF { get { return "\n"; } }
	}
}
