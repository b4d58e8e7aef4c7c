namespace Landero.Parser
{
	/// <summary>
	/// 構文解析で使用する記号や予約語の文字列を定義します。
	/// </summary>
	internal static class RepeatVerbSpelling
	{
		/// <summary>
		/// 読点に対応する句読点の文字列です。
		/// </summary>
		internal const string CommaVariants = "、，,";

		/// <summary>
		/// 終止符に対応する句読点の文字列です。
		/// </summary>
		internal const string PeriodVariants = ".．";

		/// <summary>
		/// 句点に対応する句読点の文字列です。
		/// </summary>
		internal const string IdeographicFullStop = "。";

		/// <summary>
		/// アンパサンドの類似文字を表す文字列です。
		/// </summary>
		internal const string AmpersandVariants = "＆&";

		/// <summary>
		/// シャープの類似文字を表す文字列です。
		/// </summary>
		internal const string HashVariants = "＃#";

		/// <summary>
		/// チルダの類似文字を表す文字列です。
		/// </summary>
		internal const string TildeVariants = "～~";

		/// <summary>
		/// 引用符に対応する文字列です。
		/// </summary>
		internal const string QuoteVariants = "“”\"";

		/// <summary>
		/// 感嘆符に対応する文字列です。
		/// </summary>
		internal const string ExclamationVariants = "！!";

		/// <summary>
		/// 矢印に対応する文字列です。
		/// </summary>
		internal const string ArrowVariants = "←↑→↓";

		/// <summary>
		/// コロンに対応する文字列です。
		/// </summary>
		internal const string ColonVariants = "：:";

		/// <summary>
		/// 注釈に対応する文字列です。
		/// </summary>
		internal const string ReferenceMark = "※";

		/// <summary>
		/// 乗算に対応する文字列です。
		/// </summary>
		internal const string MultiplySign = "×";

		/// <summary>
		/// 中点に対応する文字列です。
		/// </summary>
		internal const string MiddleDot = "・";

		/// <summary>
		/// 演算子に対応する文字列です。
		/// </summary>
		internal const string ArithmeticOperators = "＋+－-＊*×／/÷￥\\＾^％%";

		/// <summary>
		/// 加減算の演算子に対応する文字列です。
		/// </summary>
		internal const string AdditiveOperators = "＋+－-";

		/// <summary>
		/// 乗除算の演算子に対応する文字列です。
		/// </summary>
		internal const string MultiplicativeOperators = "＊*×／/÷￥\\";

		/// <summary>
		/// べき乗と剰余の演算子に対応する文字列です。
		/// </summary>
		internal const string PowerAndModuloOperators = "＾^％%";

		/// <summary>
		/// The Windows sequence "\r\n" is listed before "\n" so that it is matched as a single
		/// separator.
		/// </summary>
		internal static readonly string[] LineSeparators = new string[]{"\r\n", "\n"};

		/// <summary>
		/// 空白文字として扱う文字の一覧です。
		/// </summary>
		internal static readonly char[] WhitespaceChars = new char[]{' ', '\u3000', '\t'};

		/// <summary>
		/// 行末に影響するコメント記号の文字列の配列です。
		/// </summary>
		internal static readonly string[] CommentMarkers = new string[]{"ーー", "’", "'", "//", "／／"};

		/// <summary>
		/// が（主格助詞）
		/// </summary>
		internal const string GaSubjectParticle = "が";

		/// <summary>
		/// の（連体助詞）
		/// </summary>
		internal const string NoPossessiveParticle = "の";

		/// <summary>
		/// を（目的格助詞）
		/// </summary>
		internal const string WoObjectParticle = "を";

		/// <summary>
		/// に（到達点を指定するもの）
		/// </summary>
		internal const string NiParticle = "に";

		/// <summary>
		/// へ
		/// </summary>
		internal const string HeDirectionParticle = "へ";

		/// <summary>
		/// 「として」を表す連語
		/// </summary>
		internal const string AsParticle = "として";

		/// <summary>
		/// 「という」を表す連語
		/// </summary>
		internal const string ToIuParticle = "という";

		/// <summary>
		/// から
		/// </summary>
		internal const string KaraParticle = "から";

		/// <summary>
		/// まで
		/// </summary>
		internal const string MadeParticle = "まで";

		internal const string MonoNoun = "もの";

		/// <summary>
		/// ことを
		/// </summary>
		internal const string KotoWoParticle = "ことを";

		/// <summary>
		/// それ
		/// </summary>
		internal const string ItPronoun = "それ";

		/// <summary>
		/// これ
		/// </summary>
		internal const string ThisPronoun = "これ";

		/// <summary>
		/// 自分
		/// </summary>
		internal const string SelfKeyword = "自分";

		/// <summary>
		/// 継承元
		/// </summary>
		internal const string BaseKeyword = "継承元";

		/// <summary>
		/// である
		/// </summary>
		internal const string DeAruCopula = "である";

		/// <summary>
		/// について
		/// </summary>
		internal const string AboutParticle = "について";

		/// <summary>
		/// に対して
		/// </summary>
		internal const string TowardParticle = "に対して";

		/// <summary>
		/// によって
		/// </summary>
		internal const string ByParticle = "によって";

		/// <summary>
		/// 利用
		/// </summary>
		internal const string UseKeyword = "利用";

		/// <summary>
		/// 受け継
		/// </summary>
		internal const string InheritStem = "受け継";

		/// <summary>
		/// 継承
		/// </summary>
		internal const string InheritKeyword = "継承";

		/// <summary>
		/// 実装
		/// </summary>
		internal const string ImplementKeyword = "実装";

		/// <summary>
		/// 「持つ」を表す動詞句
		/// </summary>
		internal const string HaveKeyword = "持つ";

		/// <summary>
		/// 返す
		/// </summary>
		internal const string ReturnKeyword = "返す";

		/// <summary>
		/// 抜ける
		/// </summary>
		internal const string ExitKeyword = "抜ける";

		/// <summary>
		/// 宣言
		/// </summary>
		internal const string DeclareKeyword = "宣言";

		/// <summary>
		/// 手順
		/// </summary>
		internal const string ProcedureKeyword = "手順";

		/// <summary>
		/// の手順
		/// </summary>
		internal const string ProcedureOfKeyword = "の手順";

		/// <summary>
		/// 時の手順
		/// </summary>
		internal const string WhenProcedureKeyword = "時の手順";

		/// <summary>
		/// かどうかを判定する手順
		/// </summary>
		internal const string JudgeProcedureKeyword = "かどうかを判定する手順";

		/// <summary>
		/// を求める手順
		/// </summary>
		internal const string ComputeProcedureKeyword = "を求める手順";

		/// <summary>
		/// を取得する手順
		/// </summary>
		internal const string GetProcedureKeyword = "を取得する手順";

		/// <summary>
		/// を設定する手順
		/// </summary>
		internal const string SetProcedureKeyword = "を設定する手順";

		/// <summary>
		/// を作る手順
		/// </summary>
		internal const string CreateProcedureKeyword = "を作る手順";

		/// <summary>
		/// 終わり
		/// </summary>
		internal const string EndKeyword = "終わり";

		/// <summary>
		/// とは
		/// </summary>
		internal const string DefinitionKeyword = "とは";

		/// <summary>
		/// はじめ
		/// </summary>
		internal const string StartKeyword = "はじめ";

		/// <summary>
		/// とする
		/// </summary>
		internal const string AssumeKeyword = "とする";

		/// <summary>
		/// であり
		/// </summary>
		internal const string AndCopulaKeyword = "であり";

		/// <summary>
		/// 「して」を表す動詞句
		/// </summary>
		internal const string ShiteKeyword = "して";

		/// <summary>
		/// 「って」を表す動詞句
		/// </summary>
		internal const string TteKeyword = "って";

		/// <summary>
		/// という名前空間
		/// </summary>
		internal const string NamespaceDeclarationKeyword = "という名前空間";

		/// <summary>
		/// という属性
		/// </summary>
		internal const string AttributeDeclarationKeyword = "という属性";

		/// <summary>
		/// 設定項目
		/// </summary>
		internal const string SettingItemKeyword = "設定項目";

		/// <summary>
		/// 取得する
		/// </summary>
		internal const string GetKeyword = "取得する";

		/// <summary>
		/// 設定する
		/// </summary>
		internal const string SetKeyword = "設定する";

		/// <summary>
		/// 作る
		/// </summary>
		internal const string CreateKeyword = "作る";

		/// <summary>
		/// 設定値
		/// </summary>
		internal const string SettingValueKeyword = "設定値";

		/// <summary>
		/// 分岐
		/// </summary>
		internal const string BranchKeyword = "分岐";

		/// <summary>
		/// によって分岐
		/// </summary>
		internal const string BranchByKeyword = "によって分岐";

		/// <summary>
		/// について分岐
		/// </summary>
		internal const string BranchAboutKeyword = "について分岐";

		/// <summary>
		/// の場合
		/// </summary>
		internal const string CaseKeyword = "の場合";

		/// <summary>
		/// 他の場合
		/// </summary>
		internal const string OtherCaseKeyword = "他の場合";

		/// <summary>
		/// その他の場合
		/// </summary>
		internal const string OtherwiseCaseKeyword = "その他の場合";

		/// <summary>
		/// 分岐終わり
		/// </summary>
		internal const string BranchEndKeyword = "分岐終わり";

		/// <summary>
		/// 繰り返（語幹）
		/// </summary>
		internal const string RepeatStem = "繰り返";

		/// <summary>
		/// 繰り返し終わり
		/// </summary>
		internal const string RepeatEndKeyword = "繰り返し終わり";

		/// <summary>
		/// しながら
		/// </summary>
		internal const string WhileKeyword = "しながら";

		/// <summary>
		/// ずつ
		/// </summary>
		internal const string StepKeyword = "ずつ";

		/// <summary>
		/// の間
		/// </summary>
		internal const string DuringKeyword = "の間";

		/// <summary>
		/// になるまで
		/// </summary>
		internal const string UntilKeyword = "になるまで";

		/// <summary>
		/// 回
		/// </summary>
		internal const string TimesKeyword = "回";

		/// <summary>
		/// のすべての
		/// </summary>
		internal const string AllOfKeyword = "のすべての";

		/// <summary>
		/// もし
		/// </summary>
		internal const string IfKeyword = "もし";

		/// <summary>
		/// なら
		/// </summary>
		internal const string NaraKeyword = "なら";

		/// <summary>
		/// ならば
		/// </summary>
		internal const string NaraBaKeyword = "ならば";

		/// <summary>
		/// 他で
		/// </summary>
		internal const string ElseKeyword = "他で";

		/// <summary>
		/// その他で
		/// </summary>
		internal const string OtherwiseKeyword = "その他で";

		/// <summary>
		/// でなければ
		/// </summary>
		internal const string ElseIfNotKeyword = "でなければ";

		/// <summary>
		/// でない
		/// </summary>
		internal const string NotKeyword = "でない";

		/// <summary>
		/// 指示語の一覧です。
		/// </summary>
		internal static readonly string[] SelfReferenceWords = new string[]{"それ", "これ", "自分", "継承元"};

		/// <summary>
		/// ブロックの終わりを表す語の一覧です。
		/// </summary>
		internal static readonly string[] BlockEndWords = new string[]{"終わり", "おわり"};

		/// <summary>
		/// 繰り返しを表す語の一覧です。
		/// </summary>
		internal static readonly string[] RepeatWords = new string[]{"繰り返す", "繰り返せ", "それぞれ繰り返す"};

		/// <summary>
		/// 助詞や連語の一覧です。
		/// </summary>
		internal static readonly string[] ParticleWords = new string[]{"を", "へ", "に", "から", "まで", "のすべての", "について", "しながら", "になるまで", "ことを", "ずつ", "して", "の間", "間", "回"};

		/// <summary>
		/// 「かつ」などの接続語の一覧です。
		/// </summary>
		internal static readonly string[] ConjunctionWords = new string[]{"かつ", "または", "あるいは"};

		/// <summary>
		/// 比較を表す語の一覧です。
		/// </summary>
		internal static readonly string[] ComparisonWords = new string[]{"以上", "以下", "より上", "より大きい", "未満", "より小さい", "より下"};

		/// <summary>
		/// 主題を表す「は」と区切り文字の組み合わせの一覧です。
		/// </summary>
		internal static readonly string[] SubjectParticleWords = new string[]{"は、", "は，", "は\u3000", "は "};

		/// <summary>
		/// 真偽値を表す語の一覧です。
		/// </summary>
		internal static string[] BooleanLiteralWords = new string[]{"○", "×", "真", "偽", "オン", "オフ", "◯"};

		/// <summary>
		/// 開始記号の文字列です。
		/// </summary>
		internal const string OpenBracketChars = "「｢（(［[｛{『【“”\"";

		/// <summary>
		/// 終了記号の文字列です。
		/// </summary>
		internal const string CloseBracketChars = "」｣）)］]｝}』】“”\"";

		/// <summary>
		/// 等号に対応する文字列です。
		/// </summary>
		internal const string EqualSigns = "＝=";

		/// <summary>
		/// 比較演算子に対応する文字列です。
		/// </summary>
		internal const string ComparisonOperators = "<＜≦>＞≧=＝≠!！";

		/// <summary>
		/// 「無」を表す文字列です。
		/// </summary>
		internal const string NoneKeyword = "無";

		/// <summary>
		/// 序数を表す文字列です。
		/// </summary>
		internal const string OrdinalSuffix = "番目";
	}
}
