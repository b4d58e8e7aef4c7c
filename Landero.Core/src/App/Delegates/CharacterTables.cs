/*
 * Holds the fixed vocabulary of the Japanese-language syntax as constants: punctuation sets that
 * list full-width and ASCII forms of the same symbol together, single-kana particles, and longer
 * keywords and procedure-heading suffixes, many of which contain one another. The static arrays
 * further down take their entries from StringTable instead of literals. C# runs their initializers
 * in declaration order on the first use of the class, and each array's length is set by its
 * initializer.
 */
using Landero.RuntimeModel;
using Resources;

namespace App.Delegates
{
    /// <summary>
    /// The const members are compiled into every site that reads them, while the array fields are
    /// read from this class at run time.
    /// </summary>
    static class CharacterTables
    {
        /// <summary>
        /// Three characters, one per form: ideographic comma, full-width comma and ASCII comma.
        /// </summary>
        internal const string CommaChars = "、，,"; // 、，,

        /// <summary>
        /// Only the ASCII and full-width periods; the ideographic full stop is the separate
        /// IdeographicStop constant.
        /// </summary>
        internal const string PeriodChars = ".．";
        internal const string IdeographicStop = "。";
        internal const string AtSignChars = "＠@";
        internal const string AmpersandChars = "＆&";
        internal const string HashChars = "＃#";
        internal const string TildeChars = "～~";
        internal const string ExclamationChars = "！!";
        /// <summary>
        /// Four arrows in the order left, up, right, down.
        /// </summary>
        internal const string ArrowChars = "←↑→↓";
        internal const string ColonChars = "：:";
        internal const string ReferenceMarkNote = "※";
        internal const string MultiplySign = "×";
        internal const string MiddleDot = "・";
        internal const string PlusChars = "＋+";
        /// <summary>
        /// Five characters: full-width hyphen-minus, ASCII hyphen-minus, the minus sign, the en
        /// dash and the em dash.
        /// </summary>
        internal const string MinusChars = "－-−–—";
        /// <summary>
        /// Also contains ×, the same character as MultiplySign, so the multiplication sign appears
        /// in two constants.
        /// </summary>
        internal const string AsteriskChars = "＊*×";
        /// <summary>
        /// Besides the full-width and ASCII slash, it holds the division sign ÷.
        /// </summary>
        internal const string SlashChars = "／/÷";
        /// <summary>
        /// Pairs the full-width yen sign with the ASCII backslash, since Japanese encodings show
        /// the backslash code as a yen sign.
        /// </summary>
        internal const string BackslashChars = "￥\\";
        internal const string PercentChars = "％%";
        internal const string CaretChars = "＾^";
        /// <summary>
        /// These logic constants hold math symbols: not, and, two forms of or, two forms of xor,
        /// and the single-character much-less and much-greater signs.
        /// </summary>
        internal const string NotSymbols = "￢";
        internal const string AndSymbol = "∧";
        internal const string OrSymbols = "∨∥";
        internal const string XorSymbols = "⊕⊻";
        internal const string LessLessSymbol = "≪";
        internal const string GreaterGreaterSymbol = "≫";
        /// <summary>
        /// Each particle here is one kana, so it also occurs inside many longer words below, as の
        /// does in ProcedureOfWord and CaseWord.
        /// </summary>
        internal const string GaParticle = "が";
        internal const string HaParticle = "は";
        internal const string NoParticle = "の";
        internal const string ToParticle = "と";
        internal const string WoParticle = "を";
        internal const string DeParticle = "で";
        internal const string NiParticle = "に";
        internal const string HeParticle = "へ";
        internal const string AsParticle = "として";
        internal const string ToIuParticle = "という";
        internal const string KaraParticle = "から";
        internal const string MadeParticle = "まで";
        internal const string MonoWord = "もの";
        internal const string KotoWoWord = "ことを";
        internal const string DekiruWord = "できる";
        internal const string DearuWord = "である";
        internal const string DeariWord = "であり";
        internal const string AboutWord = "について";
        internal const string TaishiteWord = "に対して";
        internal const string YoutteWord = "によって";
        internal const string SoreWord = "それ";
        internal const string SoreraWord = "それら";
        internal const string KoreWord = "これ";
        /// <summary>
        /// SoWord and KoWord are the one-kana starts of SoreWord, SoreraWord, KoreWord and
        /// KochiraWord, and SoreWord is itself the start of SoreraWord.
        /// </summary>
        internal const string SoWord = "そ";
        internal const string KoWord = "こ";
        internal const string KochiraWord = "こちら";
        internal const string SelfWord = "自分";
        internal const string InheritSourceWord = "継承元";
        internal const string RaiseSourceWord = "発生元";
        internal const string EventWord = "イベント";
        internal const string KonoTokiWord = "この時";
        internal const string ErrorWord = "エラー";
        internal const string VariableWord = "変数";
        internal const string UseWord = "利用";
        internal const string ReferenceWord = "参照";
        internal const string InheritVerbWord = "受け継ぐ";
        internal const string InheritanceWord = "継承";
        internal const string ImplementWord = "実装";
        internal const string RaiseWord = "発生";
        internal const string CorrespondWord = "対応";
        internal const string HaveWord = "持つ";
        internal const string AddWord = "追加";
        internal const string ReturnWord = "返す";
        internal const string ExitWord = "抜ける";
        internal const string BreakOutWord = "抜け出す";
        internal const string ContinueWord = "続ける";
        internal const string DeclareWord = "宣言";
        internal const string BranchWord = "分岐";
        /// <summary>
        /// Every procedure-heading suffix from ProcedureOfWord to CreateProcedureWord ends with
        /// this word; WhenProcedureWord and WhenProcedureKanaWord differ only in writing 時 or とき.
        /// </summary>
        internal const string ProcedureWord = "手順";
        internal const string ProcedureOfWord = "の手順";
        internal const string WhenProcedureWord = "時の手順";
        internal const string WhenProcedureKanaWord = "ときの手順";
        internal const string JudgeProcedureWord = "かどうかを判定する手順";
        internal const string WhetherProcedureWord = "かどうかの手順";
        internal const string GetValueProcedureWord = "を求める手順";
        internal const string AcquireProcedureWord = "を取得する手順";
        internal const string SetValueProcedureWord = "を設定する手順";
        internal const string CreateProcedureWord = "を作る手順";
        /// <summary>
        /// BranchEndWord, RepeatEndWord, IfEndWord and WatchEndWord all end with this word.
        /// </summary>
        internal const string EndWord = "終わり";
        /// <summary>
        /// Begins with the same kana as ToParticle.
        /// </summary>
        internal const string DefinitionWord = "とは";
        internal const string BeginWord = "はじめ";
        internal const string AssumeWord = "とする";
        internal const string MakeWord = "にする";
        internal const string ShiteWord = "して";
        internal const string TteWord = "って";
        /// <summary>
        /// Both this and AttributeWord begin with the text of ToIuParticle.
        /// </summary>
        internal const string NamespaceWord = "という名前空間";
        internal const string AttributeWord = "という属性";
        internal const string SettingItemWord = "設定項目";
        internal const string AcquireWord = "取得する";
        internal const string ConfigureWord = "設定する";
        internal const string CreateWord = "作る";
        internal const string PasteWord = "貼る";
        internal const string ChangeWord = "変える";
        internal const string AssignWord = "代入";
        internal const string InsertWord = "入れる";
        internal const string SettingValueWord = "設定値";
        internal const string PleaseWord = "ください";
        internal const string GiveWord = "くれ";
        internal const string ExistWord = "いる";
        /// <summary>
        /// These nest: DidThingWord ends with ThingWord, which ends with MonoWord.
        /// </summary>
        internal const string DidThingWord = "したもの";
        internal const string ThingWord = "たもの";
        /// <summary>
        /// The same two kana end AcquireWord, ConfigureWord and DoObjectWord.
        /// </summary>
        internal const string DoWord = "する";
        internal const string CauseWord = "させる";
        internal const string DoObjectWord = "をする";
        internal const string IsWord = "です";
        internal const string NotWord = "ない";
        internal const string HonorificOWord = "お";
        internal const string HonorificGoWord = "ご";
        /// <summary>
        /// CaseWord, OtherCaseWord and AnyOtherCaseWord nest, each longer one ending with the
        /// shorter, so text ending in その他の場合 also ends in the other two.
        /// </summary>
        internal const string CaseWord = "の場合";
        internal const string OtherCaseWord = "他の場合";
        internal const string AnyOtherCaseWord = "その他の場合";
        internal const string BranchEndWord = "分岐終わり";
        /// <summary>
        /// A stem without its final kana, so it is the common start of 繰り返す, 繰り返し and
        /// RepeatEndWord.
        /// </summary>
        internal const string RepeatWord = "繰り返";
        internal const string RepeatEndWord = "繰り返し終わり";
        internal const string WhileWord = "ながら";
        internal const string EachWord = "ずつ";
        internal const string AsLongAsWord = "限り";
        /// <summary>
        /// UntilWord and UntilBecomesWord differ only in the first kana, に or と.
        /// </summary>
        internal const string UntilWord = "になるまで";
        internal const string UntilBecomesWord = "となるまで";
        internal const string TimesWord = "回";
        internal const string AllOfWord = "のすべての";
        internal const string DuringWord = "間";
        internal const string AllWord = "すべて";
        internal const string EachOneWord = "それぞれ";
        /// <summary>
        /// IfWord starts IfEndWord; ElseIfWord is ElseWord followed by IfWord, and OtherElseIfWord
        /// puts その in front of ElseIfWord.
        /// </summary>
        internal const string IfWord = "もし";
        internal const string ThenWord = "なら";
        internal const string ElseWord = "他で";
        internal const string ElseIfWord = "他でもし";
        internal const string OtherElseIfWord = "その他でもし";
        internal const string OtherwiseWord = "でなければ";
        internal const string IfEndWord = "もし終わり";
        internal const string AndThenWord = "そして";
        /// <summary>
        /// Ends with NotWord.
        /// </summary>
        internal const string NotBeWord = "でない";
        /// <summary>
        /// OpenBracketChars and CloseBracketChars are both 14 characters long, and the character at
        /// each index closes the one at the same index, e.g. index 0 pairs 「 with 」; the double
        /// quote sits at index 12 in both strings.
        /// </summary>
        internal const string OpenBracketChars = "「｢（(［[｛{『【“”\"〈";
        internal const string CloseBracketChars = "」｣）)］]｝}』】””\"〉";
        internal const string EqualsChars = "＝=";
        /// <summary>
        /// ASCII and full-width forms of &lt;, &gt;, = and !, plus ≦, ≧ and ≠; the exclamation
        /// marks are also in ExclamationChars.
        /// </summary>
        internal const string ComparisonChars = "<＜≦>＞≧=＝≠!！";
        internal const string WatchEndWord = "監視終わり";
        internal const string NoneWord = "無";
        internal const string AsMaterialWord = "素材として";
        internal const string NetTypeWord = "ネット型";
        /// <summary>
        /// Each array-kind word from ArrayShapeWord to VariableLengthArrayWord contains this word.
        /// </summary>
        internal const string ArrayWord = "配列";
        internal const string ArrayShapeWord = "配列形";
        internal const string FixedArrayWord = "固定配列";
        internal const string FixedLengthArrayWord = "固定長配列";
        internal const string MultiDimArrayWord = "多次元配列";
        internal const string VariableLengthArrayWord = "可変長配列";
        internal const string ObjectWord = "物";
        internal const string ResultWord = "結果";


        /// <summary>
        /// Two entries read from StringTable when the type is initialized; unlike the constants
        /// above, they are not compile-time values, so they cannot appear in switch labels or
        /// attribute arguments.
        /// </summary>
        internal static readonly string[] SeparatorStrings = new string[]
        {
            StringTable.GetString0(), StringTable.GetString1()
        };

        /// <summary>
        /// ASCII space, the full-width ideographic space, and tab.
        /// </summary>
        internal static readonly char[] WhitespaceChars = new char[]
        {
            ' ', '　', '\t'
        };

        /// <summary>
        /// readonly fixes only the reference; the five elements of this array, like those of the
        /// arrays below, can still be overwritten.
        /// </summary>
        internal static readonly string[] MarkerSymbols = new string[]
        {
            StringTable.GetString2(), StringTable.GetString3(), StringTable.GetString4(), StringTable.GetString5(), StringTable.GetString6()

        };
        /// <summary>
        /// Six entries.
        /// </summary>
        internal static readonly string[] MathSymbols = new string[]
        {
            StringTable.GetString7(), StringTable.GetString8(), StringTable.GetString9(), StringTable.GetString10(), StringTable.GetString11(), StringTable.GetString12()
        };
        /// <summary>
        /// Four entries.
        /// </summary>
        internal static readonly string[] ArithmeticSymbols = new string[]
        {
            StringTable.GetString13(), StringTable.GetString14(), StringTable.GetString15(), StringTable.GetString16()
        };
        /// <summary>
        /// Four entries.
        /// </summary>
        internal static readonly string[] LogicSymbols = new string[]
        {
            StringTable.GetString17(), StringTable.GetString18(), StringTable.GetString19(), StringTable.GetString20()
        };
        /// <summary>
        /// Fifteen entries, the largest group.
        /// </summary>
        internal static readonly string[] ParticleWords = new string[]
        {
            StringTable.GetString21(), StringTable.GetString22(), StringTable.GetString23(), StringTable.GetString24(), StringTable.GetString25(), StringTable.GetString26(), StringTable.GetString27(), StringTable.GetString28(), StringTable.GetString29(), StringTable.GetString30(), StringTable.GetString31(), StringTable.GetString32(), StringTable.GetString33(), StringTable.GetString34(), StringTable.GetString35()
        };
        /// <summary>
        /// Three entries.
        /// </summary>
        internal static readonly string[] ScopeWords = new string[]
        {
            StringTable.GetString36(), StringTable.GetString37(), StringTable.GetString38()
        };
        /// <summary>
        /// Six entries.
        /// </summary>
        internal static readonly string[] VerbWords = new string[]
        {
            StringTable.GetString39(), StringTable.GetString40(), StringTable.GetString41(), StringTable.GetString42(), StringTable.GetString43(), StringTable.GetString44()
        };
        /// <summary>
        /// Eight entries; this field is not readonly, so the array reference itself can be replaced
        /// as well.
        /// </summary>
        internal static string[] PronounWords = new string[]
        {
            StringTable.GetString45(), StringTable.GetString46(), StringTable.GetString47(), StringTable.GetString48(), StringTable.GetString49(), StringTable.GetString50(), StringTable.GetString51(), StringTable.GetString52()
        };
    }
}
