/*
 * Turns a parsed program model into an XML tree, written either to a file or to a string. The
 * constructor fills two dispatch tables keyed by phrase type: one maps statements and phrases to
 * writer methods, the other maps top-level code elements such as procedures, types and properties.
 * The public Generate walks a file's plugins, its entry statements and its code list. Each nested
 * statement or phrase is written by looking up its phrase type and calling the registered method,
 * which recurses back into the Generate overloads for its children. Types with no entry fall back
 * to a Container element for phrase containers, or to a Statement element holding the raw text.
 * All writing goes through one XmlWriter passed along, so each method must close every element it
 * opens before returning.
 */
using System.Xml;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using System;
using Landero.TypeModel;
using System.Collections.Generic;
using System.Text;

namespace Landero.Compiler {
    public partial class AstXmlGenerator {
        /// <summary>
        /// Handler signature shared by statement and phrase writers; each receives the element and
        /// the shared writer and emits its own XML.
        /// </summary>
        private delegate void StatementDelegate(IStatement statement, XmlWriter writer);
        /// <summary>
        /// Maps a phrase type to its writer for statements and phrases alike; both
        /// InitializeCodeStatementTable and InitializePhraseTable add to it, so the two methods
        /// share one key space.
        /// </summary>
        private DelegateList<StatementDelegate> generatorTable = new DelegateList<StatementDelegate>();
        private delegate void CodeElementDelegate(ICodeElement element, XmlWriter writer);
        /// <summary>
        /// Separate table for top-level code elements, consulted first by Generate(ICodeElement)
        /// before it falls back to the phrase or statement paths.
        /// </summary>
        private DelegateList<CodeElementDelegate> codeGeneratorTable = new DelegateList<CodeElementDelegate>();
        /// <summary>
        /// The tables must be filled before any Generate call; the static GenerateProcedureHeader
        /// relies on this by creating a new instance before writing.
        /// </summary>
        public AstXmlGenerator()
        {
            InitializeCodeStatementTable();
            InitializeCodeElementTable();
            InitializePhraseTable();
        }
        /// <summary>
        /// Several types share one writer, and some writers are empty, so those types produce no
        /// XML at all instead of reaching the Container or Statement fallback.
        /// </summary>
        private void InitializeCodeStatementTable()
        {
            generatorTable.Add(PhraseTypes.Sentence, GenerateSentenceInner);
            generatorTable.Add(PhraseTypes.StaticCall, GenerateStaticCall);
            generatorTable.Add(PhraseTypes.DynamicCall, GenerateDynamicCall);
            generatorTable.Add(PhraseTypes.WhileStatement, Generate繰り返し文);
            generatorTable.Add(PhraseTypes.IfStatement, Generate条件文);
            generatorTable.Add(PhraseTypes.SwitchStatement, Generate分岐文);
            generatorTable.Add(PhraseTypes.AssignStatement, Generate代入文);
            generatorTable.Add(PhraseTypes.AssignEventStatement, GenerateAssignEventStatement);
            generatorTable.Add(PhraseTypes.TryCatchStatement, GenerateTryCatchStatement);
            generatorTable.Add(PhraseTypes.SubjectQualifierStatement, Generate対象限定文);
            generatorTable.Add(PhraseTypes.AnnotationStatement, GenerateAnnotation);
            generatorTable.Add(PhraseTypes.ProcedureCall, GenerateProcedureCall);
            // ExitSentence and ReturnSentence map to empty writers; return values are written only
            // for PhraseTypes.Return, through Generate返戻文NF.
            generatorTable.Add(PhraseTypes.ExitSentence, GenerateExitSentence);
            generatorTable.Add(PhraseTypes.ReturnSentence, GenerateReturn);
            generatorTable.Add(PhraseTypes.ExitStatement, Generate抜け出す文);
            generatorTable.Add(PhraseTypes.VariableLocal, 変数生成文NF);
            generatorTable.Add(PhraseTypes.VariableGlobal, 変数生成文NF);
            // VariableDeclaration and VariableDefinition write nothing; a procedure's locals are
            // listed under 局所変数 by GenerateProcedure instead.
            generatorTable.Add(PhraseTypes.VariableDeclaration, Generate変数宣言文);
            generatorTable.Add(PhraseTypes.VariableDefinition, Generate変数宣言文);
            generatorTable.Add(PhraseTypes.ProcessAndAssign, Generate代入文NF);
            generatorTable.Add(PhraseTypes.Return, Generate返戻文NF);
            generatorTable.Add(PhraseTypes.CreateObject, GenerateCreateObject);
            generatorTable.Add(PhraseTypes.SetPropertyValue, GenerateSetPropertyValue);
            generatorTable.Add(PhraseTypes.ParseError, GenerateParseError);
            // IfHead, WhileHead and OtherwiseHead map to empty writers, which keeps these phrases
            // out of the Container fallback in Generate(IPhrase).
            generatorTable.Add(PhraseTypes.IfHead, GenerateContainer);
            generatorTable.Add(PhraseTypes.WhileHead, GenerateHeadPhrase); 
            generatorTable.Add(PhraseTypes.OtherwiseHead, GenerateHeadPhrase);
            generatorTable.Add(PhraseTypes.NotExpression, Generate否定条件式);
            generatorTable.Add(PhraseTypes.SendMessage, Generateレシーバ呼出句);
        }
        /// <summary>
        /// Public and private procedures share GenerateProcedure, so the output does not record
        /// visibility.
        /// </summary>
        private void InitializeCodeElementTable()
        {
            codeGeneratorTable.Add(PhraseTypes.PublicProcedure, GenerateProcedure);
            codeGeneratorTable.Add(PhraseTypes.PrivateProcedure, GenerateProcedure);
            codeGeneratorTable.Add(PhraseTypes.ConstructPart, GenerateConstruct);
            codeGeneratorTable.Add(PhraseTypes.NamespacePart, GenerateNamespacePart);
            codeGeneratorTable.Add(PhraseTypes.PropertyProcedure, GeneratePropertyProcedure);
        }

        /// <summary>
        /// Adds expression-level writers to the same generatorTable. Many types collapse to one
        /// element name: every operator type becomes Operator, both enum kinds become EnumValue,
        /// and BooleanConst and FalseConst both become 真偽値定数, so those distinctions survive only in
        /// the value text.
        /// </summary>
        private void InitializePhraseTable()
        {
            generatorTable.Add(PhraseTypes.StringLiteral,GenerateStringLiteral);
            generatorTable.Add(PhraseTypes.StringConst, GenerateStringConst);
            generatorTable.Add(PhraseTypes.LiteralPhrase, GenerateLiteralPhrase);
            generatorTable.Add(PhraseTypes.ArrayLiteral, GenerateArrayLiteral);
            generatorTable.Add(PhraseTypes.DictionaryConst, GenerateDictionaryConst);
            generatorTable.Add(PhraseTypes.KindWord, GenerateType);
            generatorTable.Add(PhraseTypes.CaseParticle, GenerateCaseParticle);
            generatorTable.Add(PhraseTypes.ProcedureVerbPhrase, GenerateProcedureVerbPhrase);
            generatorTable.Add(PhraseTypes.ReservedVerbPhrase, GenerateProcedureVerbPhrase);
            generatorTable.Add(PhraseTypes.RealObject, GenerateRealObject);
            generatorTable.Add(PhraseTypes.OpenCloseParticle, Generate囲い句);
            generatorTable.Add(PhraseTypes.MathExpressionPhrase, GenerateMathExpression);
            // Expressions are built as 二項演算式 (the formula phrase classes are no longer built).
            generatorTable.Add(PhraseTypes.二項演算式, GenerateMathExpression);
            generatorTable.Add(PhraseTypes.ConditionalExpressionPhrase, GenerateBooleanExpressionPhrase);
            generatorTable.Add(PhraseTypes.ComparisonExpressionPhrase, GenerateBooleanExpressionPhrase);
            generatorTable.Add(PhraseTypes.LogicalExpressionPhrase, GenerateBooleanExpressionPhrase);
            generatorTable.Add(PhraseTypes.Block, GenerateBlockPhrase);
            generatorTable.Add(PhraseTypes.NounAttributive, GenerateNounAttributive);
            generatorTable.Add(PhraseTypes.ProcedureCallPhrase, GenerateProcedureCall);
            generatorTable.Add(PhraseTypes.Vaiable, GenerateVariable);
            generatorTable.Add(PhraseTypes.IntegerConst, GenerateIntegerConst);
            generatorTable.Add(PhraseTypes.LongIntegerConst, GenerateLongIntegerConst);
            generatorTable.Add(PhraseTypes.BooleanConst, GenerateBooleanConst);
            generatorTable.Add(PhraseTypes.FalseConst, GenerateBooleanConst);
            generatorTable.Add(PhraseTypes.ParenthesisExpression, Generate囲い式);
            generatorTable.Add(PhraseTypes.BracketClosed, Generate囲い式);
            generatorTable.Add(PhraseTypes.BraceClosed, Generate囲い式);
            generatorTable.Add(PhraseTypes.BatuToken, GenerateBatuToken);
            generatorTable.Add(PhraseTypes.NullExp, GenerateNullValue);
            generatorTable.Add(PhraseTypes.CommaSeparatedPhrase, Generateカンマ区切り句);
            generatorTable.Add(PhraseTypes.AmpersandToken, GenerateAmpersandToken);
            generatorTable.Add(PhraseTypes.Operator, GenerateOperator);
            generatorTable.Add(PhraseTypes.CompareOperator, GenerateOperator);
            generatorTable.Add(PhraseTypes.EqualOperator, GenerateOperator);
            generatorTable.Add(PhraseTypes.NotEqualOperator, GenerateOperator);
            generatorTable.Add(PhraseTypes.ConcatOperator, GenerateOperator);
            generatorTable.Add(PhraseTypes.PowerOperator, GenerateOperator);
            generatorTable.Add(PhraseTypes.SystemEnumValue,GenerateEnumValue);
            generatorTable.Add(PhraseTypes.UserEnumValue, GenerateUserEnumValue);
            generatorTable.Add(PhraseTypes.IndexerAccess, GenerateIndexerAccess);
            generatorTable.Add(PhraseTypes.MethodPartAccess, GenerateMethodAccess);
            generatorTable.Add(PhraseTypes.FieldPartAccess, GenerateFieldAccess);
            generatorTable.Add(PhraseTypes.ArrayAccess, GenerateArrayAccess);
            // PhraseTypes.None maps to an empty writer, so untyped phrases are dropped rather than
            // reaching the Container or Statement fallback.
            generatorTable.Add(PhraseTypes.None, GenerateGeneric);
            generatorTable.Add(PhraseTypes.VerbDefStatement, GenerateVerbDefinition);
            // All six user complement types write the same 補語 wrapper around the container's child
            // phrases.
            generatorTable.Add(PhraseTypes.UserComplement, Generateユーザレシーバ補語句);
            generatorTable.Add(PhraseTypes.UserReceiverComplement, Generateユーザレシーバ補語句);
            generatorTable.Add(PhraseTypes.UserNounComplement, Generateユーザレシーバ補語句);
            generatorTable.Add(PhraseTypes.UserVerbComplement, Generateユーザレシーバ補語句);
            generatorTable.Add(PhraseTypes.UserKindComplement, Generateユーザレシーバ補語句);
            generatorTable.Add(PhraseTypes.UserOpenCloseComplement, Generateユーザレシーバ補語句);
            generatorTable.Add(PhraseTypes.BOOL_AND, GenerateBOOL_AND);
            generatorTable.Add(PhraseTypes.BOOL_OR, GenerateBOOL_OR);
            generatorTable.Add(PhraseTypes.BOOL_OR_WORD, GenerateBOOL_OR);
            generatorTable.Add(PhraseTypes.BOOL_NOT, GenerateBOOL_NOT);
            generatorTable.Add(PhraseTypes.BOOL_NOT_WORD, GenerateBOOL_NOT);
            // Plain and negated Japanese conditions share one writer, so the negation is visible
            // only through the child phrases.
            generatorTable.Add(PhraseTypes.日本語条件, Generate日本語条件式);
            generatorTable.Add(PhraseTypes.日本語否定条件, Generate日本語条件式);
            generatorTable.Add(PhraseTypes.TypeOfSentence, GenerateTypeOfSentence);
            generatorTable.Add(PhraseTypes.未知語, Generate未知語);
            generatorTable.Add(PhraseTypes.UnknownWord, Generate未知語);
            generatorTable.Add(PhraseTypes.SpecialPhrase, GenerateSpecialPhrase);
            generatorTable.Add(PhraseTypes.EmbeddedPhrase, GenerateEmbeddedPhrase);
            generatorTable.Add(PhraseTypes.EmbeddedExpression, GenerateEmbeddedPhrase);
            generatorTable.Add(PhraseTypes.KeywordPhrase, GenerateKeyword);
        }

        /// <summary>
        /// This writes one file's model to fullPath as tab-indented UTF-8 XML under a single
        /// LanderoCodeModel root, creating or replacing the file.
        /// </summary>
        public bool Compile(LanderoFile rdr, string fullPath) {
            var settings = new XmlWriterSettings {
                Encoding = Encoding.UTF8,
                Indent = true,
                IndentChars = "\t",
            };
            var writer = XmlWriter.Create(fullPath, settings);
            writer.WriteStartElement("LanderoCodeModel");
            Generate(rdr, writer);
            writer.WriteEndElement();
            writer.Close();
            // The result is always true; failures surface as exceptions from the writer or the
            // model, not as a false return.
            return true;
        }

        /// <summary>
        /// Writes several files' models into one shared LanderoCodeModel root in list order, with
        /// no per-file wrapper, so the output does not mark where one file ends. An empty list
        /// yields just the empty root.
        /// </summary>
        public bool Compile(List<LanderoFile> list, string fullPath) {
            var settings = new XmlWriterSettings {
                Encoding = Encoding.UTF8,
                Indent = true,
                IndentChars = "\t",
            };
            var writer = XmlWriter.Create(fullPath, settings);
            writer.WriteStartElement("LanderoCodeModel");
            foreach (var item in list) {
                Generate(item, writer);
            }
            writer.WriteEndElement();
            writer.Close();
            return true;
        }

        /// <summary>
        /// Writes one file's content without a root element, so the caller supplies the enclosing
        /// element. Output order is 利用 elements for plugins, then はじめ for the entry statements,
        /// then each code element.
        /// </summary>
        public void Generate(LanderoFile rdr, XmlWriter writer) {
            if (rdr == null) throw new ArgumentNullException("rdr");
            StatementCollection list = rdr.Global.EntryCode.Statements;
            // The inner scan does not depend on the current plugin; it checks whether the entry
            // statements contain any 使う文 at all. If one is present, no 利用 element is written for
            // any plugin; otherwise one is written per plugin, so two plugins and no 使う文 give two
            // 利用 elements.
            foreach (PluginReference item in rdr.Plugins) {
                bool found = false;
                for (int i = 0; i < list.Count; i++) {
                    var st = list[i] as IStatement;
                    if (st is 使う文) {
                        found = true;
                        break;
                    }
                }
                if (!found) {
                    writer.WriteStartElement("利用");
                    writer.WriteAttributeString("value", item.FileName);
                    writer.WriteEndElement();
                }
            }

            // はじめ is written only if the list had statements before removal; if every entry
            // statement was a 使う文, an empty はじめ element results.
            if (list.Count != 0) {
                for (int i = 0; i < list.Count; i++) {
                    var st = list[i] as IStatement;
                    if (st is 使う文) {
                        // The post-decrement steps back after a removal so the next pass
                        // re-examines the slot the following item shifted into. For example, in
                        // [A, 使う, 使う, B], removing index 1 sets i to 0, the loop advances to 1,
                        // and it finds the second 使う文 there.
                        list.RemoveAt(i--);
                    }
                }
                writer.WriteStartElement("はじめ");
                // Goes through the StatementCollection overload, which also skips VerbDefStatement
                // entries.
                Generate(list, writer);
                writer.WriteEndElement();
            }

            var codelist = rdr.Global.CodeList;
            if (codelist.Count != 0) {
                for (int i = 0; i < codelist.Count; i++) {

                    var codeElement = codelist[i];
                    // Receiver-function procedures are dropped by the empty branch and verb
                    // definitions by continue. Everything else dispatches through
                    // Generate(ICodeElement).
                    if (codeElement is FixedProcedure &&
                        (codeElement as Procedure).Kind == Procedure.ProcedureKinds.ReceiverFunction) {
                        // レシーバ関数化済みの手順は出力しない(PO-769)
                    } else if (codeElement.PhraseType == PhraseTypes.VerbDefStatement) {
                        continue;
                    } else {
                        Generate(codeElement, writer);
                    }
                }
            }
        }

        /// <summary>
        /// Writes each element of a nested code list, such as a type's or property's body, skipping
        /// verb definitions as the top-level loop does.
        /// </summary>
        private void Generate(CodeElementCollection codeList, XmlWriter writer)
        {
            foreach (var ce in codeList)
            {
                if (ce.PhraseType == PhraseTypes.VerbDefStatement) continue;
                Generate(ce, writer);
            }
        }

        /// <summary>
        /// Phrase dispatch: a null phrase writes nothing; a registered type uses its writer; an
        /// unregistered container becomes a Container element wrapping its children recursively;
        /// anything else becomes a Statement element carrying the phrase text. Registration is
        /// checked before the container test, so registering a container type replaces the
        /// recursive fallback.
        /// </summary>
        private void Generate(IPhrase phrase, XmlWriter writer)
        {
            if (phrase == null) return;
            StatementDelegate deleg;
            if (generatorTable.TryGetValue(phrase.PhraseType, out deleg))
            {
                deleg(phrase, writer);
                return;
            }

            if (phrase is IPhraseContainer)
            {
                writer.WriteStartElement("Container");
                Generate((phrase as IPhraseContainer).Phrases, writer);
                writer.WriteEndElement();
                return;
            }
            writer.WriteElementString("Statement", phrase.Text);
        }

        /// <summary>
        /// Writes each phrase in order with no wrapping element; null entries are skipped by the
        /// single-phrase overload, but the array itself must be non-null.
        /// </summary>
        private void Generate(IPhrase[] phrases, XmlWriter writer)
        {
            for (int i = 0; i < phrases.Length; i++)
            {
                Generate(phrases[i], writer);
            }
        }

        /// <summary>
        /// The type argument is not used; every phrase becomes a Phrase element with its text in
        /// value, whatever type is passed.
        /// </summary>
        private void Generate(IPhrase phrase, CodePartsType type, XmlWriter writer)
        {
            writer.WriteStartElement("Phrase");
            writer.WriteAttributeString("value", phrase.Text);
            writer.WriteEndElement();
        }
        private void Generate(IPhrase[] phrases, CodePartsType type, XmlWriter writer)
        {
            for(int i=0;i<phrases.Length;i++)
            {
                Generate(phrases[i], type, writer);
            }
        }
        #region Section
        /// <summary>
        /// Writes a type definition as 種類 with its name, nesting its members through the code-list
        /// overload; the cast assumes the element is a Construct.
        /// </summary>
        internal void GenerateConstruct(ICodeElement element, XmlWriter writer)
        {
            var procKind = element as Construct;
            writer.WriteStartElement("種類");
            writer.WriteAttributeString("名前", procKind.Name);
            Generate(procKind.CodeList, writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A namespace part becomes an empty 名前空間 element carrying only its name; nothing inside it
        /// is visited.
        /// </summary>
        internal void GenerateNamespacePart(ICodeElement element, XmlWriter writer)
        {
            NamespacePart nspart = element as NamespacePart;
            writer.WriteStartElement("名前空間");
            writer.WriteAttributeString("名前", nspart.Name);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Dispatch order is codeGeneratorTable first, then the IPhrase path, then the IStatement
        /// path. An element that matches none of these writes nothing.
        /// </summary>
        private void Generate(ICodeElement element, XmlWriter writer) {
            CodeElementDelegate deleg;
            if (codeGeneratorTable.TryGetValue(element.PhraseType, out deleg)) {
                deleg(element, writer);
                return;
            }
            if (element is IPhrase) {
                Generate(element as IPhrase, writer);
                return;
            }
            if (element is IStatement) {
                var statement = element as IStatement;
                Generate(statement, writer);
                return;
            }
        }
        /// <summary>
        /// Unlike the phrase path, this fallback has no container recursion; unregistered
        /// statements keep only their text.
        /// </summary>
        private void Generate(IStatement statement, XmlWriter writer)
        {
            StatementDelegate deleg;
            if (generatorTable.TryGetValue(statement.PhraseType, out deleg))
            {
                deleg(statement, writer);
                return;
            }
            writer.WriteElementString("Statement", statement.Text);
        }

        /// <summary>
        /// Layout is 手順 with UniqueName, then the 定義 header, then 局所変数 listing each local as 変数宣言,
        /// then the body statements directly inside 手順. 型 is added only when a local's ValueType is
        /// set, and an empty local list still yields an empty 局所変数 element.
        /// </summary>
        internal void GenerateProcedure(ICodeElement element, XmlWriter writer)
        {
            var proc = element as Procedure;
            writer.WriteStartElement("手順");
            writer.WriteAttributeString("名前", proc.UniqueName);
            GenerateProcedureHeader(proc, writer);
            writer.WriteStartElement("局所変数");
            foreach (var item in proc.LocalVariables)
            {
                writer.WriteStartElement("変数宣言");
                writer.WriteAttributeString("名前", item.Name);

                if (item.ValueType != null)
                {
                    writer.WriteAttributeString("型", item.ValueType.Name);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            var statements=proc.Statements;
            Generate(statements, writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A property is written as 属性 with a lowercase name attribute, where other definitions use
        /// 名前, and its code list is nested inside.
        /// </summary>
        internal void GeneratePropertyProcedure(ICodeElement element, XmlWriter writer) {
            var prop = element as PropertyProcedure;
            writer.WriteStartElement("属性");
            writer.WriteAttributeString("name", prop.Name);
            Generate(prop.CodeList, writer);
            writer.WriteEndElement();

        }

        /// <summary>
        /// Serializes only a procedure's header to a string. The writer is flushed rather than
        /// closed, which is enough because the header method closes its own 定義 element before
        /// returning.
        /// </summary>
        public static string GenerateProcedureHeader(Procedure procedure) {
            StringBuilder sb = new StringBuilder();
            XmlWriter w = XmlWriter.Create(sb);

            AstXmlGenerator gen = new AstXmlGenerator();
            gen.GenerateProcedureHeader(procedure, w);
            w.Flush();
            return sb.ToString();
        }

        /// <summary>
        /// PO-436 手順のヘッダを、Getuyoの手順Preview（プロパティ）画面に表示するため、XMLでシリアライズ
        /// </summary>
        private void GenerateProcedureHeader(Procedure procedure, XmlWriter writer)
        {
            // When HeaderPhrases is null, only the verb name is stored in value and no complements
            // are written. Otherwise value is omitted and the children come from Complements, so
            // HeaderPhrases serves only as the gate.
            writer.WriteStartElement("定義");
            if (procedure.HeaderPhrases == null)
            {
                writer.WriteAttributeString("value", procedure.VerbName);
                writer.WriteEndElement();
                return;
            }
            // Only 実補語句 and 形式補語定義 complements are written; others are skipped. For an actual
            // complement, the particle and argument text become 助詞 and 引数名, and 型 is added only
            // when a type resolves.
            foreach (var item in procedure.Complements) {
                if (item is 実補語句) {
                    var c = item as 実補語句;
                    writer.WriteStartElement("実補語");
                    writer.WriteAttributeString("助詞", c.Particle.ActualText);
                    writer.WriteAttributeString("引数名", c.Expression.ActualText);
                    if (c.Expression.GetPType() != null) {
                        writer.WriteAttributeString("型", c.Expression.GetPType().Name);
                    }
                    writer.WriteEndElement();
                }
                else if (item is 形式補語定義) {
                    var c = item as 形式補語定義;
                    writer.WriteStartElement("形式補語");
                    writer.WriteAttributeString("内容", c.NamePart );
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Serializes a statement collection to a string through a writer over the StringBuilder.
        /// Nothing wraps the statements, and Close flushes the writer before the text is read.
        /// </summary>
        public string GenerateString(StatementCollection statements, int startLineIndex)
        {
            StringBuilder sb = new StringBuilder();
            var settings = new XmlWriterSettings
            {
                Encoding = Encoding.UTF8,
                Indent = true,
                IndentChars = "\t",
            };
            var writer = XmlWriter.Create(sb);
            Generate(statements, writer);
            writer.Close();

            return sb.ToString();
        }
        /// <summary>
        /// Walks statements in order, skipping verb definitions. Phrases go through the phrase
        /// dispatch, including its container fallback; other statements go through the IStatement
        /// dispatch.
        /// </summary>
        internal void Generate(StatementCollection statements, XmlWriter writer)
        {
            for (int i = 0; i < statements.Count; i++)
            {
                var element = statements[i];
                if (element.PhraseType == PhraseTypes.VerbDefStatement) continue;
                if (element is IPhrase)
                {
                    Generate(element as IPhrase, writer);
                }
                else
                {
                    Generate(element, writer);
                }
            }
        }
        #endregion

        #region IStatement sorting
        /// <summary>
        /// Writes a header's phrases flat. Actual complements are unpacked recursively so their
        /// inner parts appear directly; particles become Particle; verbs whose Verb is a reserved
        /// verb word become Verb; the rest go through normal dispatch. For example, a 実補語句 holding
        /// an expression and a particle yields the expression's element followed by a Particle
        /// element, with no 実補語 wrapper.
        /// </summary>
        private void GenerateSentencePhrases(IPhrase[] phrases, XmlWriter writer) {
            for (int i = 0; i < phrases.Length; i++) {
                var phrase = phrases[i];
                if (phrase is 実補語句) {
                    GenerateSentencePhrases((phrase as 実補語句).Phrases, writer);
                }
                else if (phrase is 助詞字句) {
                    writer.WriteStartElement("Particle");
                    writer.WriteAttributeString("value", phrases[i].Text);
                    writer.WriteEndElement();
                }
                else if (phrase is 動詞字句
                    && ((phrase as 動詞字句).Verb is 予約動詞語)) {
                    writer.WriteStartElement("Verb");
                    writer.WriteAttributeString("value", phrases[i].Text);
                    writer.WriteEndElement();
                }
                else {
                    Generate(phrases[i], writer);
                }
            }
        }

        /// <summary>
        /// Writes into the element the caller has already opened: either the child phrases or, when
        /// Phrases is null, a 内容 attribute. The attribute case requires that no child content has
        /// been written yet, which holds in both callers because they call this right after
        /// WriteStartElement.
        /// </summary>
        private void GenerateSentence(IStatement element, XmlWriter writer) {
            var sent = element as Sentence;
            if (sent.Phrases != null) {
                Generate(sent.Phrases,writer);
            }
            else {
                writer.WriteAttributeString("内容", element.Text);
            }
        }
        /// <summary>
        /// 静的呼び出し文 holds the called expression under Expression, and the resolved method's unique
        /// name and declaring type name under MethodInfo.
        /// </summary>
        private void GenerateStaticCall(IStatement element, XmlWriter writer) {
            var call = element as StaticCallExpression;
            writer.WriteStartElement("静的呼び出し文");
            writer.WriteStartElement("Expression");
            Generate((IPhrase)call.Expression, writer);
            writer.WriteEndElement();
            writer.WriteStartElement("MethodInfo");
            writer.WriteAttributeString("name", call.MethodInfo.UniqueName);
            writer.WriteAttributeString("type", call.MethodInfo.DeclaringType.Name);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        /// <summary>
        /// Only the expression is written inside 動的呼び出し文; no method information is recorded.
        /// </summary>
        private void GenerateDynamicCall(IStatement element, XmlWriter writer) {
            var call = element as DynamicCallExpression;
            var pList = call.Phrases;
            writer.WriteStartElement("動的呼び出し文");
            Generate((IPhrase)call.Expression, writer);
            writer.WriteEndElement();
        }
        /// <summary>
        /// 生成文 and 設定文 both hold the prototype sentence's content directly, without the 文 element
        /// that GenerateSentenceInner adds.
        /// </summary>
        private void GenerateCreateObject(IStatement element, XmlWriter writer) {
            var createExp = element as CreateObjectExpression;
            writer.WriteStartElement("生成文");
            GenerateSentence(createExp.Prototype as Sentence, writer);
            writer.WriteEndElement();
        }
        private void GenerateSetPropertyValue(IStatement element, XmlWriter writer) {
            var seterExp = element as SetPropertyValueStatement;
            writer.WriteStartElement("設定文");
            GenerateSentence(seterExp.Prototype as Sentence, writer);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Only the call's text is kept, as the name attribute; arguments are not broken down.
        /// </summary>
        private void GenerateProcedureCall(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("ProcedureCall");
            writer.WriteAttributeString("name", element.Text);
            writer.WriteEndElement();
        }
        private void GenerateExitSentence(IStatement element, XmlWriter writer) {
        }
        private void GenerateReturn(IStatement element, XmlWriter writer) {
        }
        /// <summary>
        /// 返戻文 wraps the returned phrase, written through the usual dispatch.
        /// </summary>
        private void Generate返戻文NF(IStatement element, XmlWriter writer) {
            var ReturnSentence = (element as 返す文);
            writer.WriteStartElement("返戻文");
            Generate(ReturnSentence.ReturnPhrase, writer);
            writer.WriteEndElement();
        }
        private void Generate抜け出す文(IStatement element, XmlWriter writer) {
            var ExitSentence = element as 抜け出す文;
            writer.WriteElementString("Exit",ExitSentence.Text);
        }
        /// <summary>
        /// Variable phrases become 変数宣言 in the same shape GenerateProcedure uses for locals: the
        /// name always, and 型 only when a ValueType is known.
        /// </summary>
        private void 変数生成文NF(IStatement element, XmlWriter writer) {
            var createVar = element as 変数宣言句;
            writer.WriteStartElement("変数宣言");
            writer.WriteAttributeString("名前", createVar.Variable.Name);
            if (createVar.Variable.ValueType != null) {
                writer.WriteAttributeString("型", createVar.Variable.ValueType.Name);
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// とする holds the target under 変数 and the assigned value under 式.
        /// </summary>
        private void Generate代入文NF(IStatement element, XmlWriter writer) {
            var assign = element as 変える文;
            var list = assign.Phrases;
            writer.WriteStartElement("とする");
            writer.WriteStartElement("変数");
            Generate(assign.対象, writer);
            writer.WriteEndElement();
            writer.WriteStartElement("式");
            Generate(assign.内容, writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Parse errors are written as their child phrases with no wrapper, so erroneous code
        /// appears inline among the surrounding elements.
        /// </summary>
        private void GenerateParseError(IStatement element, XmlWriter writer) {
            var errorStatements = element as ParseErrorPhrase;
            Generate(errorStatements.Phrases, writer);
        }

        private void GenerateContainer(IStatement element, XmlWriter writer) {
            return;
        }

        private void GenerateHeadPhrase(IStatement element, XmlWriter writer) {
        }

        private void Generate否定条件式(IStatement element, XmlWriter writer) {
            var notExp = element as 否定条件句;
            writer.WriteStartElement("否定条件式");
            Generate(notExp.式句, writer);
            writer.WriteEndElement();
        }

        private void Generateレシーバ呼出句(IStatement element, XmlWriter writer) {
            var ls = element as レシーバ呼出句;
            writer.WriteStartElement("レシーバ文");
            writer.WriteStartElement("レシーバ");
            Generate(ls.Receiver, writer);
            writer.WriteEndElement();
            writer.WriteStartElement("文");
            Generate((IPhrase)ls.Prototype, writer);
            writer.WriteEndElement();
            writer.WriteEndElement();

        }
        /// <summary>
        /// The cast to IPhraseContainer assumes every registered user complement type is a
        /// container.
        /// </summary>
        private void Generateユーザレシーバ補語句(IStatement element, XmlWriter writer) {
            var ls = element as IUserParameter;
            writer.WriteStartElement("補語");
            Generate((ls as IPhraseContainer).Phrases, writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The header phrases are written flat, before and outside the 繰り返す element, so a reader
        /// finds the loop condition in the siblings preceding 繰り返す rather than inside it.
        /// </summary>
        private void Generate繰り返し文(IStatement element, XmlWriter writer) {
            var whileStatement = element as 繰り返し文;
            var header = whileStatement.Header;
            GenerateSentencePhrases(header.Phrases, writer);
            writer.WriteStartElement("繰り返す");
            Generate(whileStatement.Statements, writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each case becomes a もし child with 条件 and 文リスト, in list order. The else branch, when
        /// present, comes last as そうでなければ. A もし文 with no cases and no else is written as an empty
        /// もし文.
        /// </summary>
        private void Generate条件文(IStatement element, XmlWriter writer) {
            var ifStatement = element as もし文;
            writer.WriteStartElement("もし文");
            var caseList = ifStatement.CaseList;
            for (int i = 0; i < caseList.Count; i++) {
                var caseIf = caseList[i];
                writer.WriteStartElement("もし");
                writer.WriteStartElement("条件");
                Generate(caseIf.Condition, writer);
                writer.WriteEndElement();
                writer.WriteStartElement("文リスト");
                Generate(caseIf.Statements, writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            if (ifStatement.ElseCase != null) {
                var elseCase = ifStatement.ElseCase;
                writer.WriteStartElement("そうでなければ");
                Generate(elseCase.Statements, writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// No element wraps the whole switch. The header phrases are written flat, then each case
        /// becomes a SwitchCase element with its label text and statements. For a SwitchCase, its
        /// CasePhrase is written just before its element, while other SwitchCaseBase kinds get only
        /// the element. Non-case items dispatch normally.
        /// </summary>
        private void Generate分岐文(IStatement element, XmlWriter writer) {
            var switchStatements = element as 分岐文;
            GenerateSentencePhrases(switchStatements.Sentence.Phrases, writer);
            var list = switchStatements.Statements;
            for (int i = 0; i < list.Count; i++) {
                var item = list[i];
                if (item is SwitchCaseBase) {
                    var switchCase = item as SwitchCaseBase;
                    if (switchCase is SwitchCase) {
                        Generate((switchCase as SwitchCase).CasePhrase, writer);
                    }
                    writer.WriteStartElement("SwitchCase");
                    writer.WriteAttributeString("value", switchCase.CaseLabel.Text);
                    Generate(switchCase.Statements, writer);
                    writer.WriteEndElement();
                    continue;
                }
                Generate(item, writer);
            }
        }

        /// <summary>
        /// 代入 holds the left side under 左 and the right side under 右.
        /// </summary>
        private void Generate代入文(IStatement element, XmlWriter writer) {
            var assignStatement = element as 代入文;
            writer.WriteStartElement("代入");
            writer.WriteStartElement("左");
            Generate(assignStatement.Left, writer);
            writer.WriteEndElement();
            writer.WriteStartElement("右");
            Generate(assignStatement.Right, writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        /// <summary>
        /// 例外監視 holds the guarded statements under コード and the handler statements under 発生した場合.
        /// </summary>
        private void GenerateTryCatchStatement(IStatement element, XmlWriter writer) {
            var tryCatchStmt = element as TryCatchStatement;
            writer.WriteStartElement("例外監視");
            writer.WriteStartElement("コード");
            Generate(tryCatchStmt.TryStatements, writer);
            writer.WriteEndElement();
            writer.WriteStartElement("発生した場合");
            Generate(tryCatchStmt.CatchStatements, writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// No wrapper is written: the qualifier phrases come first, then the statements.
        /// </summary>
        private void Generate対象限定文(IStatement element, XmlWriter writer) {
            var ls = element as 対象限定文;
            Generate(ls.Phrases, writer);
            Generate(ls.Statements, writer);
        }

        private void GenerateAnnotation(IStatement element, XmlWriter writer) {
            var annotation = element as アノテーション文;
            writer.WriteStartElement("Annotation");
            writer.WriteAttributeString("value", annotation.Text);
            writer.WriteEndElement();
        }

        private void Generate変数宣言文(IStatement element, XmlWriter writer) {
        }

        /// <summary>
        /// Keyword tokens go through the typed overload and become Phrase elements; other phrases
        /// dispatch normally, with no wrapper around the statement.
        /// </summary>
        private void GenerateAssignEventStatement(IStatement element, XmlWriter writer) {
            IPhrase[] list = (element as AssignEventStatement).Phrases;
            for (int i = 0; i < list.Length; i++) {
                if (list[i] is Landero.Parser.KeywordToken) {
                    Generate(list[i], CodePartsType.Annotation, writer);
                    continue;
                }
                Generate(list[i], writer);
            }
        }

        /// <summary>
        /// String literals use Text here, and string constants use ActualText below; both produce
        /// 文字列 with 値, so the output does not tell them apart.
        /// </summary>
        private void GenerateStringLiteral(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("文字列");
            writer.WriteAttributeString("値", element.Text);
            writer.WriteEndElement();
        }

        private void GenerateStringConst(IStatement element, XmlWriter writer) {
            var stringConst = element as 文字列定数句;
            writer.WriteStartElement("文字列");
            writer.WriteAttributeString("値", stringConst.ActualText);
            writer.WriteEndElement();
        }

        private void GenerateArrayLiteral(IStatement element, XmlWriter writer) {
            var arrayPhrases = (element as 配列句).Phrases;
            // skip first and last braces
            writer.WriteStartElement("配列定数");
            // Commas are dropped as well. For example, phrases {, 1, ",", 2, } of length 5 visit
            // indices 1 to 3 and write only 1 and 2. An array with fewer than three phrases yields
            // an empty 配列定数.
            for (int i = 1; i < arrayPhrases.Length - 1; i++) {
                if (arrayPhrases[i].PhraseType == PhraseTypes.CommaToken) {
                    continue;
                }
                Generate(arrayPhrases[i], writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Dictionary constants write every child, delimiters included, with no wrapper of their
        /// own.
        /// </summary>
        private void GenerateDictionaryConst(IStatement element, XmlWriter writer) {
            var dicPhrases = (element as 辞書定数句).Phrases;
            for (int i = 0; i < dicPhrases.Length; i++) {
                Generate(dicPhrases[i], writer);
            }
        }

        /// <summary>
        /// A kind word becomes 型 when GetPType resolves a type; otherwise it becomes Unknown. Both
        /// keep the source text.
        /// </summary>
        private void GenerateType(IStatement element, XmlWriter writer) {
            if ((element as 種類字句).GetPType() != null) {
                writer.WriteStartElement("型");
                writer.WriteAttributeString("名前", element.Text);
                writer.WriteEndElement();
                return;
            }
            writer.WriteStartElement("Unknown");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        private void GenerateCaseParticle(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("助詞");
            writer.WriteAttributeString("内容", element.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Procedure verbs and reserved verbs both become 動詞, so the output does not record which
        /// kind it was.
        /// </summary>
        private void GenerateProcedureVerbPhrase(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("動詞");
            writer.WriteAttributeString("名前", element.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// 実補語 carries the particle text as an attribute and the expression as a child.
        /// </summary>
        private void GenerateRealObject(IStatement element, XmlWriter writer) {
            var ro = element as 実補語句;
            writer.WriteStartElement("実補語");
            writer.WriteAttributeString("助詞", ro.Particle.ActualText);
            Generate(ro.Expression, writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The 型 attribute records the runtime class name of the phrase, so different expression
        /// classes stay distinguishable although they share 算術式. The children are written in order,
        /// including operators through their own entries.
        /// </summary>
        private void GenerateMathExpression(IStatement element, XmlWriter writer) {
            var exp = element as 二項演算式;
            writer.WriteStartElement("算術式");
            writer.WriteAttributeString("型", element.GetType().Name);
            Generate(((IPhraseContainer)exp).Phrases, writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Same shape as the arithmetic writer, under 条件式, for conditional, comparison and logical
        /// expressions.
        /// </summary>
        private void GenerateBooleanExpressionPhrase(IStatement element, XmlWriter writer) {
            var exp = element as 二項演算式;
            writer.WriteStartElement("条件式");
            writer.WriteAttributeString("型", element.GetType().Name);
            Generate(((IPhraseContainer)exp).Phrases, writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// OpenCloseParticle phrases become 形式補語, with ActualText in 値.
        /// </summary>
        private void Generate囲い句(IStatement element, XmlWriter writer) {
            var parenExp = element as 形式補語字句;
            writer.WriteStartElement("形式補語");
            writer.WriteAttributeString("値", parenExp.ActualText);
            writer.WriteEndElement();
        }

        private void GenerateNounAttributive(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("NounAttributive");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        private void GenerateVariable(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("変数");
            writer.WriteAttributeString("名前", element.Text);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Handles the Sentence type by wrapping its content in 文; when Phrases is null, the text
        /// goes into a 内容 attribute on 文.
        /// </summary>
        private void GenerateSentenceInner(IStatement element, XmlWriter writer) {
            var sent = element as Sentence;
            writer.WriteStartElement("文");
            if (sent.Phrases != null) {
                Generate(sent.Phrases, writer);
            } else {
                writer.WriteAttributeString("内容", element.Text);
            }
            writer.WriteEndElement();
        }

        private void GenerateIntegerConst(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("整数定数");
            writer.WriteAttributeString("値", element.Text);
            writer.WriteEndElement();
        }

        private void GenerateLongIntegerConst(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("長整数定数");
            writer.WriteAttributeString("値", element.Text);
            writer.WriteEndElement();
        }

        private void GenerateBooleanConst(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("真偽値定数");
            writer.WriteAttributeString("値", element.Text);
            writer.WriteEndElement();
        }

        private void GenerateBatuToken(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("BatuToken");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Null values carry no text; an empty 無 element marks them.
        /// </summary>
        private void GenerateNullValue(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("無");
            writer.WriteEndElement();
        }

        /// <summary>
        /// The phrases are written flat with no wrapper, so the list shape appears only through
        /// sibling order.
        /// </summary>
        private void Generateカンマ区切り句(IStatement element, XmlWriter writer) {
            var phrases = (element as カンマ列挙句).Phrases;
            foreach (var phrase in phrases) {
                Generate(phrase, writer);
            }
        }

        private void GenerateAmpersandToken(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("AmpersandToken");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        private void GenerateOperator(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("Operator");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        private void GenerateEnumValue(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("EnumValue");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// User enum values share the EnumValue element with system enum values.
        /// </summary>
        private void GenerateUserEnumValue(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("EnumValue");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// 配列アクセス holds the receiver under 式 and the index under 添字.
        /// </summary>
        private void GenerateIndexerAccess(IStatement element, XmlWriter writer) {
            var indexerAccess = element as IndexerAccessPhrase;
            writer.WriteStartElement("配列アクセス");
            writer.WriteStartElement("式");
            Generate(indexerAccess.ReceiverPhrase, writer);
            writer.WriteEndElement();
            writer.WriteStartElement("添字");
            Generate(indexerAccess.MemberPhrase, writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Member access is recorded by the resolved PropertyInfo's name and declaring type name,
        /// not by its source phrases.
        /// </summary>
        private void GenerateMethodAccess(IStatement element, XmlWriter writer) {
            var objAccess = element as 設定項目アクセス句;
            var list = objAccess.Phrases;
            writer.WriteStartElement("設定項目アクセス");
            writer.WriteStartElement("対象");
            Generate(objAccess.ReceiverPhrase, writer);
            writer.WriteEndElement();
            writer.WriteStartElement("設定項目");
            writer.WriteAttributeString("name", objAccess.PropertyInfo.Name);
            writer.WriteAttributeString("type", objAccess.PropertyInfo.DeclaringType.Name);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Field access is recorded the same way from FieldVariable, under 種類変数アクセス.
        /// </summary>
        private void GenerateFieldAccess(IStatement element, XmlWriter writer) {
            var objAccess = element as フィールドアクセス句;
            var list = objAccess.Phrases;
            writer.WriteStartElement("種類変数アクセス");
            writer.WriteStartElement("対象");
            Generate(objAccess.ReceiverPhrase, writer);
            writer.WriteEndElement();
            writer.WriteStartElement("変数");
            writer.WriteAttributeString("name", objAccess.FieldVariable.Name);
            writer.WriteAttributeString("type", objAccess.FieldVariable.DeclaringType.Name);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Array access reuses the 設定項目アクセス element name but writes all its child phrases instead
        /// of 対象 and 設定項目 children.
        /// </summary>
        private void GenerateArrayAccess(IStatement element, XmlWriter writer) {
            var list = (element as ObjectAccessPhrase).Phrases;
            writer.WriteStartElement("設定項目アクセス");
            for (int i = 0; i < list.Length; i++) {
                Generate(list[i], writer);
            }
            writer.WriteEndElement();
        }

        private void GenerateGeneric(IStatement element, XmlWriter writer) {
        }

        /// <summary>
        /// Verb definitions write nothing here; the list walkers also skip them before dispatch.
        /// </summary>
        private void GenerateVerbDefinition(IStatement element, XmlWriter writer) {
        }

        /// <summary>
        /// A block wraps its statements in コード文, written through the StatementCollection overload.
        /// </summary>
        private void GenerateBlockPhrase(IStatement element, XmlWriter writer) {
            var tmpPhrase = element as ブロック句;
            writer.WriteStartElement("コード文");
            Generate(tmpPhrase.Statements, writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// AND, OR and NOT, in both symbol and word forms, all become ConditionOperator with their
        /// source text.
        /// </summary>
        private void GenerateBOOL_AND(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("ConditionOperator");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }
        private void GenerateBOOL_OR(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("ConditionOperator");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        private void GenerateBOOL_NOT(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("ConditionOperator");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Drops the first and last child, the enclosing marks. For example, a parenthesised a+b
        /// with phrases "(", expression, ")" writes only the expression inside 囲い. Parentheses,
        /// brackets and braces all share this writer.
        /// </summary>
        private void Generate囲い式(IStatement element, XmlWriter writer) {
            var enclosed = element as 囲い句;
            writer.WriteStartElement("囲い");
            var phrases = enclosed.Phrases;
            for (int i = 1; i < phrases.Length - 1; i++) {
                Generate(phrases[i], writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// 条件文 wraps all child phrases of the Japanese condition in order.
        /// </summary>
        private void Generate日本語条件式(IStatement element, XmlWriter writer) {
            var condition = element as 日本語条件句;
            writer.WriteStartElement("条件文");
            foreach (var item in condition.Phrases) {
                Generate(item, writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Shares the 条件式 name with boolean expressions, but has 式 and 型 children and no 型
        /// attribute.
        /// </summary>
        private void GenerateTypeOfSentence(IStatement element, XmlWriter writer) {
            var conditionPhrase = element as TypeOfCondition;
            writer.WriteStartElement("条件式");
            writer.WriteStartElement("式");
            Generate(conditionPhrase.LeftPhrase, writer);
            writer.WriteEndElement();
            writer.WriteStartElement("型");
            Generate(conditionPhrase.RightPhrase, writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// An unknown word with no resolved phrase keeps its text in Unknown; when a resolved
        /// phrase is attached, that phrase is written in its place through normal dispatch.
        /// </summary>
        private void Generate未知語(IStatement element, XmlWriter writer) {
            var p = element as 未知語字句;
            if (p.ActualPhrase == null) {
                writer.WriteElementString("Unknown", element.Text);
                return;
            }
            Generate(p.ActualPhrase, writer);
        }

        /// <summary>
        /// Keywords keep only their source text in value.
        /// </summary>
        private void GenerateKeyword(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("Keyword");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }
        #endregion
    }
}
