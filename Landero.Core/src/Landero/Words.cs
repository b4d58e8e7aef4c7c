/*
 * Collects the literal text of Landero's syntax as const strings and static arrays, with no logic:
 * symbol sets, particles, pronouns, special variables, sentence-pattern words, loop and condition
 * words, truth values and attribute kinds. 開き括弧 and 閉じ括弧 are both 14 characters long and aligned
 * by index, pairing 「 with 」 and （ with ）. The straight double quote and ” sit at the same index
 * in both. Many words are prefixes or suffixes of others.
 */
namespace Landero
{
	/// <summary>
	/// Landero言語の助詞や予約語等を定義する文字列群です。
	/// </summary>
	/// <remarks>
	/// <seealso cref="LexicalAnalyzer"/>
	/// </remarks>
	static class Words
	{
		#region 記号類
		/// <summary> 2つの文節や項を区切るために用います。</summary>
		internal const string カンマ = "、，,";
		/// <summary> 小数点などを表します。</summary>
		internal const string ピリオド = ".．";

		/// <summary> ”。”は日付や時刻を表したり、手順の終わりを表すのに使われます。 </summary>
		internal const string 句点 = "。";

		/// <summary>
		/// Each of these symbol strings except 矢印 pairs a full-width form with its ASCII form. 米印,
		/// バツ and ドット have only a full-width form.
		/// </summary>
		internal const string アットマーク = "＠@";
		internal const string アンド = "＆&";
		internal const string シャープ = "＃#";

		internal const string 波 = "～~";
		internal const string 感嘆符 = "！!";
		internal const string 矢印 = "←↑→↓";
		internal const string コロン = "：:";
		internal const string 米印 = "※";

		/// <summary>
		/// × also appears in 演算子乗除, 演算子 and 真偽値.
		/// </summary>
		internal const string バツ = "×";
		internal const string ドット = "・";

		/// <summary>
		/// This is exactly 演算子加算, 演算子乗除 and 演算子剰余 joined in that order, so a change to one of the
		/// three needs the same change here.
		/// </summary>
		internal const string 演算子 = "＋+－-＊*×／/÷￥\\＾^％%";
		internal const string 演算子加算 = "＋+－-";
		/// <summary>
		/// Alongside ＊, *, ×, ／, / and ÷, this set holds the yen sign ￥ and the backslash.
		/// </summary>
		internal const string 演算子乗除 = "＊*×／/÷￥\\";
		internal const string 演算子剰余 = "＾^％%";


		#endregion
		#region 助詞等
		/// <summary> 日本語の助詞“が”を表す文字種です。 </summary>
		internal const string が = "が";
		/// <summary> 日本語の助詞“は”を表す文字種です。 </summary>
		internal const string は = "は";
		/// <summary> 日本語の助詞“の”を表す文字種です。 </summary>
		internal const string の = "の";
		/// <summary> 日本語の助詞“を”を表す文字種です。 </summary>
		internal const string を = "を";
		/// <summary> 日本語の助詞“で”を表す文字種です。 </summary>
		internal const string で = "で";
		/// <summary> 日本語の助詞“に”を表す文字種です。 </summary>
		internal const string に = "に";
		/// <summary> 日本語の助詞“へ”を表す文字種です。 </summary>
		internal const string へ = "へ";

		/// <summary>
		/// として is also the ending of 素材として, and という begins both という名前空間 and という属性.
		/// </summary>
		internal const string として = "として";
		internal const string という = "という";
		internal const string から = "から";
		internal const string まで = "まで";
		internal const string もの = "もの";
		internal const string ことを = "ことを";
		internal const string できる = "できる";

		/// <summary>
		/// である and であり differ only in their last character.
		/// </summary>
		internal const string である = "である";
		internal const string であり = "であり";
		internal const string について = "について";
		internal const string に対して = "に対して";
		internal const string によって = "によって";
		#endregion
		#region 改行
		/// <summary>  改行はCRLFと決めます。LF単独のものもOKにします。
		/// </summary>
		internal static readonly string[] 改行 = new string[] { "\r\n", "\n" };
		#endregion
		#region スペース
		/// <summary> スペースと見なされる文字は半角・全角スペースとタブとします。 </summary>
		internal static readonly char[] スペース = new char[] { ' ', '　', '\t' };
		#endregion
		#region 注釈
		/// <summary>一行注釈の文字列です。</summary>
		internal static readonly string[] 一行注釈 = new string[] { "ーー", "’", "'", "//", "／／" };
		#endregion
		#region 特別変数
		/// <summary>
		/// そ and こ are the first characters of それ, それら and これ. 代名詞 lists それ, これ, 自分, 継承元 and それら
		/// but not そ or こ. 特別変数 lists イベント, 発生元, この時 and エラー情報.
		/// </summary>
		internal const string それ = "それ";
		internal const string それら = "それら";
		internal const string これ = "これ";
		internal const string そ = "そ";
		internal const string こ = "こ";
		internal const string 自分 = "自分";
		internal const string 継承元 = "継承元";
		internal const string 発生元 = "発生元";

		internal const string イベント = "イベント";
		internal const string この時 = "この時";

		internal const string エラー情報 = "エラー情報";

		/// <summary>VB.NET風に終わり処理を表します。</summary>
		internal static readonly string[] 終わり予約語 = new string[] { "終わり", "おわり" };

		/// <summary> 自分変数として認識される語の配列です。 </summary>
		internal static readonly string[] 代名詞 = new string[] {
			"それ", "これ", "自分", "継承元","それら"
		};

		/// <summary> 特別変数として認識される語の配列です。 </summary>
		internal static readonly string[] 特別変数 = new string[] {
			"イベント","発生元","この時","エラー情報"
		};

		#endregion
		#region 文型
		internal const string 利用 = "利用";
		internal const string 参照 = "参照";
		internal const string 受け継ぐ = "受け継ぐ";
		internal const string 継承 = "継承";
		internal const string 実装 = "実装";

		internal const string 発生 = "発生";
		internal const string 対応 = "対応";
		internal const string 持つ = "持つ";
		internal const string 追加 = "追加";
		internal const string 返す = "返す";
		/// <summary>
		/// 抜ける and 抜け出す share the stem 抜け.
		/// </summary>
		internal const string 抜ける = "抜ける";
		internal const string 抜け出す = "抜け出す";
		internal const string 続ける = "続ける";
		internal const string 宣言 = "宣言";
		internal const string 分岐 = "分岐";

		//文型助詞
		internal const string 手順 = "手順";

		/// <summary>
		/// Every entry from の手順 through を作る手順 ends in 手順. の手順 is also the ending of 時の手順 and
		/// かどうかの手順.
		/// </summary>
		internal const string の手順 = "の手順";
		internal const string 時の手順 = "時の手順";
		internal const string かどうかを判定する手順 = "かどうかを判定する手順";
		internal const string かどうかの手順 = "かどうかの手順";

		internal const string を求める手順 = "を求める手順";
		internal const string を取得する手順 = "を取得する手順";
		internal const string を設定する手順 = "を設定する手順";
		internal const string を作る手順 = "を作る手順";

		/// <summary>
		/// 終わり is also an entry of 終わり予約語 and the ending of 分岐終わり and 繰り返し終わり.
		/// </summary>
		internal const string 終わり = "終わり";
		internal const string とは = "とは";
		internal const string はじめ = "はじめ";
		internal const string とする = "とする";
		internal const string にする = "にする";

		internal const string して = "して";
		internal const string って = "って";

		internal const string という名前空間 = "という名前空間";
		internal const string という属性 = "という属性";

		//役割の文型助詞
		internal const string 設定項目 = "設定項目";
		internal const string 取得する = "取得する";
		internal const string 設定する = "設定する";

		internal const string 作る = "作る";
		internal const string 貼る = "貼る";
		internal const string 変える = "変える";
		internal const string 代入 = "代入";
		internal const string 入れる = "入れる";
		internal const string 設定値 = "設定値";
		internal const string ください = "ください";
		internal const string くれ = "くれ";

		internal const string いる = "いる";
		/// <summary>
		/// たもの is the ending of したもの.
		/// </summary>
		internal const string したもの = "したもの";
		internal const string たもの = "たもの";

		//省略可能な助詞
		internal const string する = "する";

		/// <summary>
		/// をする ends with する, as do 取得する and 設定する.
		/// </summary>
		internal const string をする = "をする";
		internal const string ない = "ない";

		internal const string の場合 = "の場合";

		/// <summary>
		/// 他の場合 is the ending of その他の場合, just as 他でもし below ends その他でもし.
		/// </summary>
		internal const string 他の場合 = "他の場合";
		internal const string その他の場合 = "その他の場合";
		internal const string 分岐終わり = "分岐終わり";

		/// <summary>
		/// This stem appears in 繰り返し終わり and in every word of 繰り返す. Every word except それぞれ繰り返す
		/// begins with it.
		/// </summary>
		internal const string 繰り返 = "繰り返";
		internal const string 繰り返し終わり = "繰り返し終わり";
		/// <summary> 繰り返し条件です。 </summary>
		internal const string しながら = "しながら";

		/// <summary> 繰り返しを表す語の配列です。 </summary>
		internal static readonly string[] 繰り返す = new string[] { "繰り返す", "繰り返せ", "繰り返し", "それぞれ繰り返す" };

		/// <summary>
		/// These are sixteen loop particles, and each one repeats a constant of the same text in
		/// this class. に comes ahead of になるまで, which begins with it.
		/// </summary>
		internal static readonly string[] 繰り返す助詞 = new string[] { "を", "へ", "に", "から", "まで", "のすべての", "について", "しながら", "になるまで", "となるまで", "ことを", "ずつ", "して", "限り", "間", "回" };

		/// <summary> 繰り返しの刻み幅です。 </summary>
		internal const string ずつ = "ずつ";
		/// <summary> 繰り返し条件です。 </summary>
		internal const string 限り = "限り";
		/// <summary> 繰り返し条件です。 </summary>
		internal const string になるまで = "になるまで";
		/// <summary> 繰り返し条件です。 </summary>
		internal const string となるまで = "となるまで";
		/// <summary> 繰り返す回数です。</summary>
		internal const string 回 = "回";


		/// <summary> すべて、それぞれ、のすべての </summary>
		internal const string のすべての = "のすべての";
		/// <summary> 繰り返し条件です。 </summary>
		internal const string 間 = "間";

		/// <summary> 配列の値にアクセスするための値です。 </summary>
		internal const string すべて = "すべて";
		/// <summary> 配列の値にアクセスするための値です。 </summary>
		internal const string それぞれ = "それぞれ";

		/// <summary>
		/// なら is the start of ならば.
		/// </summary>
		internal const string もし = "もし";
		internal const string なら = "なら";
		internal const string ならば = "ならば";

		internal const string 他でもし = "他でもし";
		internal const string その他でもし = "その他でもし";
		internal const string でなければ = "でなければ";
		internal const string でない = "でない";

		/// <summary> 括弧の開き文字群です。</summary>
		internal const string 開き括弧 = "「｢（(［[｛{『【“”\"〈";
		/// <summary> 括弧の閉じ文字群です。</summary>
		internal const string 閉じ括弧 = "」｣）)］]｝}』】””\"〉";

		/// <summary> 等号として認識される文字群です。</summary>
		internal const string 等号演算子 = "＝=";

		/// <summary>
		/// These are seven endings: 以上, 以下 and 未満, plus four より forms, より上, より大きい, より小さい and より下.
		/// </summary>
		internal static readonly string[] 条件末尾 = new string[] { "以上", "以下", "より上", "より大きい", "未満", "より小さい", "より下" };
		/// <summary>
		/// This set holds the full-width and ASCII forms of &lt;, &gt;, = and !, plus ≦, ≧ and ≠.
		/// Both characters of 等号演算子 and both of 感嘆符 are in it.
		/// </summary>
		internal const string 比較演算子 = "<＜≦>＞≧=＝≠!！";

		internal static readonly string[] 接続詞 = new string[] { "かつ", "または", "あるいは" };
		#endregion
		#region 真偽値
		/// <summary> 真偽値として認識される文字群です。 </summary>
		internal static string[] 真偽値 = new string[] { "○", "×", "真", "偽", "オン", "オフ", "◯", "〇", };
		#endregion
		#region 属性の型
		internal const string 無 = "無";
		internal const string 素材として = "素材として";
		internal const string ネット型 = "ネット型";
		internal const string 固定配列 = "固定配列";
		#endregion
	}
}
