using System;
using System.Collections.Generic;
using System.Linq;
using App.Delegates;
using Converters;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.TypeModel;
using Rules;

namespace Landero.Parser
{
    /// <summary>
    /// 解析器の状態と、ファイル全体の解析の流れを表します。
    /// </summary>
    public sealed partial class ScriptParser
    {
        #region 構築

        /// <summary>
        /// コードを生成するための情報 (空白、改行、文末の記号) も残す解析器を構築します。
        /// </summary>
        public ScriptParser()
            : this(false)
        {
        }

        /// <summary>
        /// 解析器を構築します。
        /// </summary>
        /// <param name="notGenerateCode">実行するだけで、コードを書き戻すための情報を残さない場合は true。</param>
        public ScriptParser(bool notGenerateCode)
        {
            this.NotGenerateCode = notGenerateCode;
        }

        #endregion

        #region フィールド

        /// <summary>
        /// When true, whitespace, line breaks and sentence ends are skipped instead of being kept
        /// in the code lists.
        /// </summary>
        private readonly bool NotGenerateCode;

        private ScriptErrorHandler errorHandler;

        /// <summary>
        /// The grammar revision named by the file's revision annotation; without one the newest
        /// grammar is read.
        /// </summary>
        private int ampersandMinLevel = int.MaxValue;

        /// <summary>
        /// Set by the file's annotation; verbs of a type then stay registered after the type's
        /// scope ends.
        /// </summary>
        private bool containsAnnotation;

        /// <summary>
        /// The stack of the call after a colon: a clause in て there ends that call (「機械：6を二乗して、…」).
        /// </summary>
        private PhraseStack receiverPhrases;

        /// <summary>
        /// Set while the call after a colon is the value of a complement (「コンソールへ機械：…したものを表示する」): it ends at its 「…したもの」.
        /// </summary>
        private bool receiverInComplement;

        /// <summary>
        /// The word before the colon, the receiver of the call after it (「一覧：行を加える」).
        /// </summary>
        private IPhrase receiverWord;

        /// <summary>
        /// Types and unknown words met while a file is parsed are queued here and resolved once
        /// the whole file is read; both are null outside a file parse (a runtime parse queues nothing).
        /// </summary>
        private List<PendingTypeEntry> pendingTypeFixes;
        private List<UnknownTokenEntry> unknownTokens;

        /// <summary>
        /// Value types set from outside to a field of a 種類 written further down, before its starting value typed it.
        /// </summary>
        private readonly List<KeyValuePair<フィールド変数定義, PType>> fieldSetsBeforeDeclaration = new List<KeyValuePair<フィールド変数定義, PType>>();

        /// <summary>
        /// Library files referred to while the declarations are read; each is parsed before the
        /// bodies of the referring file.
        /// </summary>
        private readonly Stack<LibraryLoader> loadedLibraries = new Stack<LibraryLoader>();

        /// <summary>
        /// The files whose parse has begun and not ended: the file and the libraries it is reached through.
        /// </summary>
        private readonly List<LanderoFile> filesInParse = new List<LanderoFile>();

        private readonly Dictionary<PType, TypeKindTokenFactory> typeWrappers = new Dictionary<PType, TypeKindTokenFactory>();
        private readonly Dictionary<IPPropertyInfo, PropertyNameTokenFactory> propertyWrappers = new Dictionary<IPPropertyInfo, PropertyNameTokenFactory>();
        private readonly Dictionary<PVariable, VariableTokenFactory> variableAdapterCache = new Dictionary<PVariable, VariableTokenFactory>();

        /// <summary>
        /// 定型句として読む語と、その句です。
        /// </summary>
        private readonly Dictionary<string, IPhrase> fixedPhrases = new Dictionary<string, IPhrase>();

        /// <summary>
        /// Token kinds the cursor is re-read as at each place; each list holds the kinds the code
        /// right after that place tests for.
        /// </summary>
        private static readonly Type[] phraseStopTypes = new Type[] { typeof(設定項目名字句), typeof(フィールド名字句), typeof(メンバ名字句), typeof(変数字句), typeof(イベント手順名字句), typeof(形式補語字句) };
        private static readonly Type[] memberStopTypes = new Type[] { typeof(設定項目名字句), typeof(変数字句), typeof(イベント手順名字句) };
        private static readonly Type[] complementSkipTypes = new Type[] { typeof(形式補語字句) };
        private static readonly Type[] complementRereadTypes = new Type[] { typeof(種類字句), typeof(変数字句), typeof(設定項目名字句) };
        private static readonly Type[] nounProcedureTypes = new Type[] { typeof(名詞手順名字句) };
        private static readonly Type[] skipTypes = new Type[] { typeof(単位数詞字句) };

        /// <summary>
        /// ブロックを閉じる語 (終わり、もし終わり、繰り返し終わり、監視終わり、分岐終わり) と、分岐の文を始める「分岐」、ファイルを参照する「参照」です。
        /// </summary>
        private static readonly 動詞語[] BlockEndVerbs = new 動詞語[]
        {
            new 予約動詞語(ReservedVerbs.終わり, Words.終わり予約語[0], null),
            new 予約動詞語(ReservedVerbs.終わり, Words.終わり予約語[1], null),
            new 予約動詞語(ReservedVerbs.もし終わり, CharacterTables.IfEndWord, null),
            new 予約動詞語(ReservedVerbs.繰り返し終わり, Words.繰り返し終わり, null),
            new 予約動詞語(ReservedVerbs.監視終わり, CharacterTables.WatchEndWord, null),
            new 予約動詞語(ReservedVerbs.分岐終わり, Words.分岐終わり, null),
            new 予約動詞語(ReservedVerbs.分岐, Words.分岐, null, CharacterTables.YoutteWord, CharacterTables.AboutWord),
            new 予約動詞語(ReservedVerbs.参照, Words.参照, null, CharacterTables.WoParticle),
        };

        /// <summary>
        /// 解析の後で解決する記録に付ける印です。
        /// </summary>
        internal interface IParseItem
        {
        }

        #endregion

        #region ファイルの解析

        /// <summary>
        /// ファイルを解析します。一巡目で宣言 (種類、手順、設定項目、名前空間、利用・参照) を読み、
        /// 参照したライブラリを解析してから、二巡目で本体と最上位の文を読みます。
        /// </summary>
        internal bool ParseFile(LibraryLoader loader, PluginManager plugins)
        {
            LanderoFile file = loader.File;
            this.filesInParse.Add(file);
            FileContext document = new FileContext(this, loader, plugins);
            ScopeRegistry registry = loader.Matcher().KeywordRules();
            // A referred library is parsed inside the parse of the file that refers to it, so the
            // outer file's queues are kept and given back at the end.
            List<PendingTypeEntry> outerTypeFixes = this.pendingTypeFixes;
            List<UnknownTokenEntry> outerUnknownTokens = this.unknownTokens;
            this.pendingTypeFixes = new List<PendingTypeEntry>();
            this.unknownTokens = new List<UnknownTokenEntry>();

            // The block words come first: 「参照」 is also a verb of 中間コード, and the first word written wins.
            foreach (動詞語 verb in BlockEndVerbs)
            {
                this.WriteVerbSymbols(registry, verb);
            }
            foreach (IPNamespace standard in PluginManager.GetStandards())
            {
                file.References.Add(standard);
                this.WriteNamespaceSymbols(registry, standard, document);
            }

            // The reserved verbs (作る, 返す, 繰り返す ...) and the block-end words are words of the
            // language, not of any type, so they are written into the file's registry here.
            foreach (動詞語 verb in file.References.VerbList)
            {
                if (verb is 予約動詞語)
                {
                    this.WriteVerbSymbols(registry, verb);
                }
            }

            this.ParseScript(document);

            while (this.loadedLibraries.Count > 0)
            {
                LibraryLoader library = this.loadedLibraries.Pop();
                this.ParseFile(library, plugins);
                // The referred file's procedures were taken out of the shared registry at its end.
                this.WriteTypeSymbols(library.File.Global, registry, document);
            }

            // The 種類 of the file are known by name in the whole file (「ポチは犬」 in the entry code).
            foreach (Construct construct in file.Constructs.Values)
            {
                if (construct != file.Global)
                {
                    // 「動物を継承する」 read before 動物 was known names its base by the word only.
                    PType inherited;
                    if (construct.InheritType == null && construct.InheritTypePhrase != null && file.Constructs.TryGetValue(construct.InheritTypePhrase.ActualText, out inherited))
                    {
                        construct.継承型 = inherited;
                    }
                    this.WriteFileConstruct(construct, registry, file);
                }
            }
            this.WriteTypeSymbols(file.Global, registry, document);
            this.ParseFileBody(document, loader);
            this.ClearTypeSymbols(file.Global, registry, document);

            this.ResolvePendingTypes();
            this.ResolveUnknownTokens();
            this.pendingTypeFixes = outerTypeFixes;
            this.unknownTokens = outerUnknownTokens;
            this.filesInParse.Remove(file);
            return true;
        }

        /// <summary>
        /// 二巡目: 一巡目で記録した宣言の行ではその本体を読み、それ以外の文はファイルの開始手順に加えます。
        /// </summary>
        private void ParseFileBody(FileContext document, LibraryLoader loader)
        {
            ParseCursor cursor = loader.Matcher().CreateCursor(loader.Source());
            cursor.TryAdvance();
            this.ParseComment(cursor, null);
            Construct global = document.CurrentFile().Global;
            ProcedureScope entryScope = null;
            while (!cursor.IsEnd())
            {
                // Blank lines and indentation go to the entry procedure once it exists, before that
                // to the global construct's code list.
                ICodeElementCollection codes = entryScope == null ? (ICodeElementCollection)global.CodeList : entryScope.procedure.Statements;
                int state = this.ScanIndentForStatements(cursor, codes);
                if (state >= 0)
                {
                    continue;
                }
                ExecutionContext declaration = loader.GetContext(cursor);
                if (declaration is ConstructScope2)
                {
                    this.ParseConstructBody(declaration as ConstructScope2, cursor);
                    // The body's end took its 種類's (and base 種類') names and verbs out; the statements after it still use them.
                    foreach (Construct known in document.CurrentFile().Constructs.Values)
                    {
                        if (known != global)
                        {
                            this.WriteFileConstruct(known, loader.Matcher().KeywordRules(), document.CurrentFile());
                        }
                    }
                }
                else if (declaration is ProcedureScope)
                {
                    global.CodeList.Add((declaration as ProcedureScope).procedure);
                    this.ParseProcedureBody(declaration as ProcedureScope, cursor);
                }
                else if (declaration is PropertyScope)
                {
                    this.ParsePropertyBody(declaration as PropertyScope, cursor);
                    global.CodeList.Add((declaration as PropertyScope).propertyProcedure);
                }
                else if (declaration is FileContext && (declaration as FileContext).namespacePart != null)
                {
                    this.ParseNamespaceBody((declaration as FileContext).namespacePart, declaration, cursor);
                }
                else if (cursor.IsPhraseType(PhraseTypes.米印字句))
                {
                    // Annotations were applied while the declarations were read.
                    this.ParseAnnotation(cursor);
                }
                else
                {
                    if (entryScope == null)
                    {
                        Procedure entry = global.EntryCode ?? global.CreateFixedProcedure(Procedure.ProcedureKinds.はじめ);
                        entryScope = new ProcedureScope(entry, document);
                        entryScope.DeclareLocals();
                    }
                    if (this.IsSentenceEnd(cursor))
                    {
                        if (!NotGenerateCode)
                        {
                            entryScope.procedure.Statements.Add(cursor.CurrentToken());
                        }
                        cursor.TryAdvance();
                    }
                    else if (!this.TrySplitStatements(entryScope.procedure.Statements, cursor, entryScope))
                    {
                        // A line that gives no statement is passed over, so the rest of the file
                        // is still read.
                        while (!cursor.IsEnd() && !cursor.IsLineBreak())
                        {
                            cursor.TryAdvance();
                        }
                    }
                }
            }
            if (entryScope != null)
            {
                entryScope.UndeclareLocals();
            }
        }

        /// <summary>
        /// ファイルの種類の名前と手順の動詞を、ファイル全体で使えるように登録します。
        /// </summary>
        private void WriteFileConstruct(Construct construct, ScopeRegistry registry, LanderoFile file)
        {
            registry.Add(this.GetTypeWrapper(construct), construct.Name);
            file.References.AddVerbs(construct);
            foreach (手順定義 method in construct.Methods)
            {
                foreach (動詞語 verb in file.References.VerbList.GetVerbs(method))
                {
                    this.WriteVerbSymbols(registry, verb);
                    // In a referred file the word is read as the verb the referring file wrote first (a plug-in's 初期化する): the
                    // procedure joins it, or a window 種類's はじめ calling its 初期化する found only the plug-ins' (#117).
                    registry.Find<VerbRule>(verb.FullName)?.Verb.AddOverload(method);
                }
            }
        }

        /// <summary>
        /// 後から宣言された種類の名前で、保留した種類を決めます。
        /// </summary>
        private void ResolvePendingTypes()
        {
            foreach (PendingTypeEntry entry in this.pendingTypeFixes)
            {
                PType type = this.ResolvePTypeByName(entry.Name, entry.Context.CurrentFile());
                if (type != null && !PType.IsVariant(type))
                {
                    entry.PendingType.SetPendingType(type);
                }
            }
        }

        /// <summary>
        /// 未知語のうち、後から宣言された変数の名前であるものをその変数にします。
        /// </summary>
        private void ResolveUnknownTokens()
        {
            foreach (UnknownTokenEntry entry in this.unknownTokens)
            {
                PVariable variable;
                if (this.TryFindVariable(entry.Context, entry.Token.Text, out variable))
                {
                    entry.Token.SetActualVariable(variable);
                }
            }
        }

        #endregion

        #region 記号の登録

        /// <summary>
        /// 名前空間の種類の名前とその手順の動詞を登録します。広域種類は設定項目なども登録します。
        /// </summary>
        private void WriteNamespaceSymbols(ScopeRegistry sa, IPNamespace ns, IVariableStore op)
        {
            // Reading a type's members may load more types into the namespace, so a copy of the
            // list is walked.
            foreach (PType type in new List<PType>(ns.Types.Values))
            {
                if (type.IsGlobalClass)
                {
                    this.WriteTypeSymbols(type, sa, op);
                    continue;
                }
                // The members of other types are reached through a receiver, so only the type name
                // and the verbs are registered, as WriteTypeSymbols does for them.
                sa.Add(this.GetTypeWrapper(type), type.Name);
                ReferenceCollection references = op.CurrentFile().References;
                references.AddVerbs(type);
                foreach (手順定義 method in type.Methods)
                {
                    foreach (動詞語 verb in references.VerbList.GetVerbs(method))
                    {
                        this.WriteVerbSymbols(sa, verb);
                        // A plug-in a referred file uses joins the verb the referring file wrote first (「データ表として」取得).
                        sa.Find<VerbRule>(verb.FullName)?.Verb.AddOverload(method);
                    }
                }
            }
        }

        /// <summary>
        /// 動詞をその活用形ごとに、その形の字句を作る規則で登録します。
        /// </summary>
        private void WriteVerbSymbols(ScopeRegistry sa, 動詞語 verb)
        {
            // 繰り返す opens a loop block: ParseStatement knows it by its 付帯連用形動詞字句.
            if (verb.IsMatch(ReservedVerbs.繰り返す) || verb.IsMatch(ReservedVerbs.それぞれ繰り返す))
            {
                sa.Add(new AttendantVerbRule(verb), verb.FullName);
            }
            else if (verb.Overloads.IsNounForm)
            {
                sa.Add(new NounProcedureTokenFactory(verb), verb.FullName);
            }
            else
            {
                sa.Add(new VerbRule(verb), verb.FullName);
            }
            // 「取得」 and 「取得する」 are one verb (VerbCollection keys both by the stem): a procedure named
            // without する keeps its name as a word.
            string noun = verb.FullName.EndsWith(Words.する) ? verb.FullName.Substring(0, verb.FullName.Length - Words.する.Length) : null;
            if (!string.IsNullOrEmpty(noun) && verb.GetMethodInfos().Any(method => method.Verbs.Contains(noun)))
            {
                sa.Add(new VerbRule(verb), noun);
            }
            if (verb.EndName != verb.FullName)
            {
                sa.Add(new VerbRule(verb), verb.EndName);
            }
            // The words a procedure name holds before its verb (「値だけ」取得, 「書庫ファイルとして」開く) are
            // formal complements: ParseVerbPhrase takes them by their 形式補語字句.
            foreach (手順定義 method in verb.GetMethodInfos())
            {
                foreach (IComplement complement in method.Complements)
                {
                    if (complement is 形式補語定義)
                    {
                        sa.Add(ComplementTokenFactory.Instance, (complement as 形式補語定義).NamePart);
                    }
                    else if (complement is 実補語定義 && (complement as 実補語定義).Particle != null)
                    {
                        // A particle a plug-in declares ([助詞("型の")]) is read as a particle; a one-letter one is a
                        // counter word after a number (「10日」), which stays part of a word it stands in (誕生日).
                        // Words already known are left as they are.
                        List<string> names = new List<string>();
                        (complement as 実補語定義).Particle.AddNamesTo(names);
                        foreach (string name in names)
                        {
                            if (!sa.Contains(name))
                            {
                                sa.Add(name.Length > 1 ? (IPhraseResolver)ParticleRule.Default : UnitNumeralRule.Default, name);
                            }
                        }
                    }
                    // The counter word of an ordinal ([序数詞("行", "を")]: 「2行を」) stays part of a word it stands in
                    // (二行目, 行番号) as a one-letter particle does; right after a number it is read as a counter word, also
                    // where it is a particle already (文字 of [文字] and of 文字列's [自分序数詞("文字", "から")]).
                    if (complement is OrdinalComplement && !sa.Contains<助数詞字句>((complement as OrdinalComplement).MeasureParticle))
                    {
                        if (!sa.Contains((complement as OrdinalComplement).MeasureParticle))
                            sa.Add(UnitNumeralRule.Default, (complement as OrdinalComplement).MeasureParticle);
                        sa.Add(CounterRule.Default, (complement as OrdinalComplement).MeasureParticle);
                    }
                }
            }
            if (verb.TermName != null)
            {
                sa.Add(new ContinuativeVerbRule(verb), verb.TermName);
            }
            if (verb.NotTerm != null)
            {
                sa.Find<VerbNegativeRule>(verb.NotTerm)?.Join(verb);
                sa.Add(new VerbNegativeRule(verb), verb.NotTerm);
            }
            if (verb.ThingName != null)
            {
                // The first verb written with this 「…たもの」 is read, with the procedures of all (FindToken).
                sa.Find<NominalizedVerbRule>(verb.ThingName)?.Join(verb);
                sa.Add(new NominalizedVerbRule(verb), verb.ThingName);
            }
        }

        /// <summary>
        /// WriteVerbSymbols で登録した動詞を外します。keep が true の場合は残します。
        /// </summary>
        private void ClearVerbSymbols(ScopeRegistry sa, 動詞語 verb, bool keep)
        {
            if (keep)
            {
                return;
            }
            sa.RemoveIfType<VerbRule>(verb.FullName);
            if (verb.EndName != verb.FullName)
            {
                sa.RemoveIfType<VerbRule>(verb.EndName);
            }
            if (verb.TermName != null)
            {
                sa.RemoveIfType<VerbRule>(verb.TermName);
            }
            if (verb.NotTerm != null)
            {
                sa.RemoveIfType<VerbRule>(verb.NotTerm);
            }
            if (verb.ThingName != null)
            {
                sa.RemoveIfType<VerbRule>(verb.ThingName);
            }
        }

        /// <summary>
        /// 実行中の文脈から見える変数を登録します。
        /// </summary>
        private void WriteScopeSymbols(ScriptScope scope, ScopeRegistry sa)
        {
            List<PVariable> variables = new List<PVariable>();
            scope.CollectCallees(variables);
            foreach (PVariable variable in variables)
            {
                sa.Add(this.GetVariableAdapter(variable), variable.Name);
            }
        }

        /// <summary>
        /// WriteScopeSymbols で登録した変数を外します。
        /// </summary>
        private void ClearScopeSymbols(ScriptScope scope, ScopeRegistry sa)
        {
            List<PVariable> variables = new List<PVariable>();
            scope.CollectCallees(variables);
            foreach (PVariable variable in variables)
            {
                sa.RemoveTyped<VariableTokenFactory>(variable.Name);
            }
        }

        #endregion

        #region 補助

        /// <summary>
        /// 「それ」が指す句を文脈に記録します。
        /// </summary>
        private void SetItReference(IVariableStore context, IItReferedPhrase phrase)
        {
            if (context is IReferredPhraseHolder)
            {
                (context as IReferredPhraseHolder).Phrase = phrase;
            }
        }

        /// <summary>
        /// 文末に一つだけ残った句を文にします。予約動詞の文はその特別な文に、ほかの句はそのまま文になり、
        /// 後の文の「それ」はこの句を指します。
        /// </summary>
        private IStatement ToPhraseStatement(IPhrase phrase, IVariableStore context)
        {
            // A sentence of a reserved verb (返す, 抜ける, 続ける, 使う, 発生) is its own statement.
            var special = SpecialStatement.Create(phrase, context);
            if (special != null)
            {
                // 「Xを返す」 makes a procedure with no declared return type one that returns a value.
                if (special is 返す文 && (special as 返す文).ReturnPhrase != null && (context as IProcedureContext)?.GetProcedure?.ReturnRequest == Procedure.ReturnRequestType.None)
                    (context as IProcedureContext).GetProcedure.SetReturnRequest(Procedure.ReturnRequestType.Required);
                return special;
            }
            // 「犬をポチとして作る」 that no procedure of 作る takes (a 種類 of the script) makes a new object.
            if (phrase is Sentence && (phrase as Sentence).PVerb != null && (phrase as Sentence).PVerb.IsMatch(ReservedVerbs.作る))
            {
                CreateObjectExpression creation = new CreateObjectExpression(null, phrase as Sentence, context);
                // The name given (ポチ) is a variable of the file from here on, typed by the 種類.
                IPhrase name = creation.NamePhrase;
                if (name != null && !(name is IVariableToken))
                {
                    IPhrase release;
                    if (this.ParseWriteReceiver(name, creation.CreateTypePhrase, false, out release, context) != null)
                    {
                        (phrase as Sentence).Replace(name, release);
                    }
                }
                return creation;
            }
            // A verb standing alone is a call without complements.
            if (phrase is 動詞字句)
            {
                this.ResolvePrototype(ref phrase, context);
            }
            if (phrase is IItReferedPhrase)
            {
                this.SetItReference(context, phrase as IItReferedPhrase);
            }
            return phrase;
        }

        /// <summary>
        /// 「作る」の手順呼び出しを、物を作る式にします。文でない呼び出しは null です。
        /// </summary>
        private IPhrase ToCreateSentence(ProcedureCallExpression call, IVariableStore context)
        {
            IPrototypeSentence sentence = call.Expression as IPrototypeSentence;
            if (sentence == null)
            {
                return null;
            }
            return new CreateObjectExpression(call, sentence, context);
        }

        /// <summary>
        /// 「XをYとする」「XをYにする」を読みます。「を」の補語の中身を対象に、とする・にするの直前の句を内容にした
        /// 変える文を作ります。対象がまだ変数でなければ、その名前の変数を作ります。
        /// </summary>
        private IStatement ParseVerbAssignment(PhraseStack complements, IPhrase content, PhraseCollection phrases, IVariableStore context)
        {
            実補語句 targetComplement = null;
            foreach (IPhrase item in complements)
            {
                実補語句 complement = item as 実補語句;
                if (complement != null && PParticle.を.Contains(complement.Particle.Text))
                {
                    targetComplement = complement;
                    break;
                }
            }
            if (targetComplement == null || content == null)
            {
                if (content != null)
                {
                    complements.Push(content);
                }
                return this.BuildIncompleteStatement(complements, context);
            }
            IPhrase target = targetComplement.Expression;
            // An element of an element (「A(1)(2)」) is walked down to the element it is taken from.
            IPhrase element = target;
            while (element is MathFunctionStylePhrase && !(element is MathIndexerAccessPhrase)) { element = (element as MathFunctionStylePhrase).FunctionName; }
            // A member of an object (「ポチの名前」) or a property of the 種類 (the window's 内容) is written through
            // the object, not made a variable; so is an element (「A(2)」, 「Aの3番目」), which makes no variable.
            if (!(target is IVariableToken) && !(target is ObjectAccessPhrase) && !(target is 設定項目名字句) && !(element is MathIndexerAccessPhrase) && !(target is 主序数詞句))
            {
                IPhrase release;
                if (this.ParseWriteReceiver(target, content, true, out release, context) != null)
                {
                    targetComplement.Replace(target, release);
                    target = release;
                }
            }
            this.MergeVariableType(target, content);
            return new 変える文(target, content, phrases.ToArray());
        }

        /// <summary>
        /// 「…を持つ」の文の「を」の句に書かれた名前 (読点で並べたものはそれぞれ) を、種類の欄として宣言します。
        /// 文はそのまま返します。
        /// </summary>
        private IStatement AddFieldsFromSentence(FieldAccessTypes access, Sentence sentence, ExecutionContext context)
        {
            IPhrase names;
            if (sentence.TryGetPhrase(PParticle.を, out names))
            {
                IPhrase[] items = names is カンマ列挙句 ? (names as カンマ列挙句).GetElements() : new IPhrase[] { names };
                Construct construct = context.DefaultConstruct();
                foreach (IPhrase item in items)
                {
                    if (PPhrase.IsWhiteSpace(item) || item.PhraseType == PhraseTypes.カンマ字句 || construct.FieldVariables.Contains(item.ActualText))
                    {
                        continue;
                    }
                    フィールド変数定義 field = new フィールド変数定義(item.ActualText, null, AccessModifiers.None, access, construct);
                    construct.FieldVariables.Add(field);
                    context.DeclareVariable(field);
                }
            }
            return sentence;
        }

        /// <summary>
        /// 代入先の受け手の種類を、代入する値の種類から決めます。
        /// </summary>
        private void MergeReceiverType(IAssignablePhrase target, IPhrase value, IVariableStore context)
        {
            this.ApplyTypeToPhrase2(target, value.GetPType());
        }

        /// <summary>
        /// 初期値を与える等号を読みます。
        /// </summary>
        private static bool TryReadAssignToken(ParseCursor cursor, out Token token)
        {
            if (!cursor.IsToken<等価比較演算子字句>())
            {
                token = null;
                return false;
            }
            token = cursor.CurrentToken();
            cursor.TryAdvance();
            return true;
        }

        /// <summary>
        /// 文の指示語 (等号など) を読みます。
        /// </summary>
        private static void ReadDirective(ParseCursor cursor, out Token directive)
        {
            directive = cursor.CurrentToken();
            cursor.TryAdvance();
        }

        /// <summary>
        /// ブロック句が始まるかを調べます。
        /// </summary>
        private static bool IsBlockOpen(ParseCursor cursor)
        {
            return cursor.IsSecondaryKind(NodeKind.Literal);
        }

        /// <summary>
        /// 助詞「は」が句を終えるかを調べます。すぐ後にひらがなや送りがなが続く「は」は語の一部です。
        /// </summary>
        private static bool IsParticleEnd(ParseCursor cursor)
        {
            if (!cursor.IsKeyword(Keywords.は助詞))
            {
                return false;
            }
            ParseCursor next = cursor.Clone();
            if (!next.TryAdvance())
            {
                return true;
            }
            return !next.IsToken<ひらがな字句>() && !next.IsPhraseType(PhraseTypes.送りがな字句);
        }

        /// <summary>
        /// 辞書や属性の並びで、名前と値を分ける記号 (コロン) かを調べます。等号と SymbolOperatorToken は呼び出し側が調べます。
        /// </summary>
        private static bool TestIfOfStatement(ParseCursor cursor)
        {
            return cursor.IsPhraseType(PhraseTypes.コロン字句);
        }

        /// <summary>
        /// 種類の名前の後の字句が種類を終えるか (初期値の等号、読点、である、とする、空白) を調べます。
        /// </summary>
        private static bool IsTypeContinuation(ParseCursor cursor)
        {
            return cursor.IsToken<等価比較演算子字句>() || cursor.IsPhraseType(PhraseTypes.カンマ字句) || cursor.IsKeyword(Keywords.である)
                || cursor.IsKeyword(Keywords.とする) || cursor.IsWhiteSpace();
        }

        /// <summary>
        /// 欄の宣言が、初期値の等号で終わるかを調べます。
        /// </summary>
        private static bool IsDeclarationEnd(ParseCursor cursor)
        {
            return cursor.IsToken<等価比較演算子字句>();
        }

        #endregion
    }
}
