/*
 * Parses the bodies of namespaces, constructs, procedures and properties from a ParseCursor into
 * the statement model, and classifies single statements. Each body parser first skips the rest of
 * its header line. It then loops on ScanIndentForStatements: a result of 0 just continues, a
 * positive result is where a 終わり block end or an annotation is tried, and a negative result is
 * where declarations, nested procedures or statements are read. Construct bodies register the
 * type's names, verbs, properties and fields with WriteTypeSymbols before their loop and remove
 * them with ClearTypeSymbols after it, so those two calls stay paired. ParseStatement reads one
 * verb phrase and chooses assignment, conditional, loop, branch, scope or error output from what
 * follows it.
 */
namespace Landero.Parser
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	using TypeModel;
	using Model;
	using Model.Phrase;
	using Model.Statement;

	using pd = Resources.StringTable;
	using App.Delegates;
	using Rules;
	using Converters;
	using KeywordRules;

	public sealed partial class ScriptParser
	{
		/// <summary>
		/// The key the compiler encrypts a script with when it embeds it in a program, and the one
		/// the loaders decrypt it with. The original value is not in the repository, so this value
		/// was chosen here, once.
		/// </summary>
		public static readonly string PID = "Landero.ScriptParser.PID.2026";

		/// <summary>
		/// Builds an annotation from the 米印 token onward, accumulating every consumed token's text
		/// in sb. If the statement ends after the name part, the value is null. Otherwise one more
		/// token is consumed, and the value is either a comment token's RemarkText or the text up
		/// to the next whitespace.
		/// </summary>
		private アノテーション文 ParseAnnotation(ParseCursor sorc)
		{
			StringBuilder sb = new StringBuilder();
			Token token = sorc.CurrentToken();
			sb.Append(token.Text);
			sorc.TryAdvance();
			// c is the annotation's name part; it goes both into the full text and into its own
			// argument of the result.
			string c = sorc.ReadUntilBoundary();
			sb.Append(c);
			sorc.TryAdvance();
			String s;
			CodeRange rng;
			if (IsStatementEnd(sorc))
			{
				s = null;
				// This range is built from the start and a length, so it covers the marker plus
				// the name; a one-character marker and a two-character name give length 3.
				rng = new CodeRange(token.Range.Start, sb.Length);
			}
			else {
				sb.Append(sorc.CurrentToken().Text);
				sorc.TryAdvance();
				if (sorc.IsPhraseType(PhraseTypes.コメント字句))
				{
					コメント字句 c1 = sorc.CurrentToken() as コメント字句;
					sb.Append(c1.Text);
					s = c1.RemarkText;
					// In this case the range is only the comment token's own range, not a range
					// starting at the marker.
					rng = c1.Range;
					sorc.TryAdvance();
				}
				else {
					s = sorc.ReadUntilWhitespace();
					sb.Append(s);
					sorc.TryAdvance();
					Token te = sorc.CurrentToken();
					CodePosition rngEnd;
					// When the cursor has run past the last token, the end is computed from the
					// cursor's line and column shifted by the value's length.
					if (te == null)
					{
						rngEnd = new CodePosition(sorc.Line(), sorc.ColumnInLine() + s.Length, sorc.Source.Length);
					}
					else {
						rngEnd = te.Range.End;
					}
					rng = new CodeRange(token.Range.Start, rngEnd);
				}
			}
			return new アノテーション文(sb.ToString(), c, s, rng);
		}

		/// <summary>
		/// Only acts on a SharpSymbolToken. It consumes every token up to and including the first
		/// line break, or up to the end of input. With a null collection the tokens are still
		/// consumed, but nothing is recorded.
		/// </summary>
		private void ParseComment(ParseCursor sorc, StatementCollection statements)
		{
			if (!sorc.IsToken<SharpSymbolToken>())
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			while (!sorc.IsEnd())
			{
				if (sorc.IsLineBreak())
				{
					sb.Append(sorc.CurrentToken().Text);
					sorc.TryAdvance();
					break;
				}
				sb.Append(sorc.CurrentToken().Text);
				sorc.TryAdvance();
			}
			if (statements != null)
			{
				コメント字句 ce = new コメント字句(sb.ToString());
				statements.Add(ce);
			}
		}

		private void ParseNamespaceBody(NamespacePart part, ExecutionContext op, ParseCursor sorc)
		{
			// TryAdvance runs before the test, so the current header token is always skipped, and
			// skipping stops at a statement end or a whitespace phrase.
			while (sorc.TryAdvance())
			{
				if (IsStatementEnd(sorc) || sorc.IsPhraseType(PhraseTypes.空白字句))
				{
					break;
				}
			}
			CodeElementCollection cl = part.CodeList;
			while (!sorc.IsEnd())
			{
				Int32 state = ScanIndentForStatements(sorc, cl);
				if (state == 0)
				{
					continue;
				}
				if (state > 0)
				{
					// For a namespace the block end is stored in CodeList itself; constructs and
					// procedures keep it in BlockEnd instead.
					if (this.TryReadBlockEnd(sorc, ReservedVerbs.終わり, BlockTypes.名前空間, part, out ブロック終了文 be))
					{
						cl.Add(be);
						break;
					}
				}
				else {
					if (sorc.IsPhraseType(PhraseTypes.句点字句))
					{
						cl.Add(sorc.CurrentToken());
						sorc.TryAdvance();
					}
					else {
						// A token that is neither a block end nor a full stop is recorded as a
						// parse error, and the cursor moves past it.
						cl.Add(this.CreateParseErrorPhrase(pd.GetString367(), ParseErrorPhrase.C, op, new IPhrase[] { sorc.CurrentToken() }));
						sorc.TryAdvance();
					}
				}
			}
		}

		/// <summary>
		/// Skips the header up to the とは keyword. If more of the header follows とは on the same
		/// line, it skips to the line break. WriteTypeSymbols makes the type's members resolvable
		/// while the body is parsed, and ClearTypeSymbols removes them once the loop ends, whether
		/// it ended by a block end or at the end of input.
		/// </summary>
		private void ParseConstructBody(ConstructScope2 constructScope, ParseCursor sorc)
		{
			Construct cns = constructScope.DefaultConstruct();
			CodeElementCollection cl = cns.CodeList;
			cl.Indent = null;
			while (!sorc.IsEnd())
			{
				if (sorc.IsKeyword(Keywords.とは))
				{
					sorc.TryAdvance();
					if (!IsStatementEnd(sorc.CurrentCursor()))
					{
						// 「Xとは、Yを継承する」: the clause was read in pass 1; the body starts on the next line.
						while (!sorc.IsEnd() && !sorc.IsLineBreak())
						{
							sorc.TryAdvance();
						}
					}
					break;
				}
				sorc.TryAdvance();
			}
			this.WriteTypeSymbols(cns, constructScope.GetVariableTable().KeywordRules(), constructScope);
			while (!sorc.IsEnd())
			{
				Int32 state = ScanIndentForStatements(sorc, cl);
				if (state == 0)
				{
					continue;
				}
				if (state > 0)
				{
					if (this.TryReadBlockEnd(sorc, ReservedVerbs.終わり, BlockTypes.種類, cns, out ブロック終了文 be))
					{
						cns.BlockEnd = be;
						break;
					}
					if (sorc.IsPhraseType(PhraseTypes.米印字句))
					{
						アノテーション文 c1 = this.ParseAnnotation(sorc);
						cl.Add(c1);
					}
				}
				else {
					// The script file maps the cursor to a context; procedure and property headers
					// yield their own scopes, and other content is handled below.
					ExecutionContext cs = constructScope.ScriptFile().GetContext(sorc);
					if (cs is ProcedureScope)
					{
						ProcedureScope procedureScope = cs as ProcedureScope;
						Landero.Model.Procedure pro = procedureScope.procedure;
						// A procedure whose verb name matches a variable declared in the construct
						// raises a script error, but it is still added and its body is still
						// parsed.
						if (cns.FindVariableDeclaration(pro.VerbName) != null)
						{
							this.RaiseScriptError(pd.GetString368(), pro.VerbName + pd.GetString369(), pro.HeaderRange, constructScope);
						}
						cl.Add(pro);
						this.ParseProcedureBody(procedureScope, sorc);
					}
					else if (cs is PropertyScope)
					{
						PropertyScope propertyScope = cs as PropertyScope;
						this.ParsePropertyBody(propertyScope, sorc);
						cl.Add(propertyScope.propertyProcedure);
					}
					else if (this.IsSentenceEnd(sorc))
					{
						// Sentence ends are recorded only while code is generated; the cursor
						// moves past them either way.
						if (!NotGenerateCode)
						{
							cl.Add(sorc.CurrentToken());
						}
						sorc.TryAdvance();
					}
					else {
						this.ParseDeclaration(cns, constructScope, sorc);
					}
				}
			}
			this.ClearTypeSymbols(cns, constructScope.GetVariableTable().KeywordRules(), constructScope);
		}

		private Boolean IsSentenceEnd(ParseCursor sorc)
		{
			return sorc.IsPhraseType(PhraseTypes.句点字句) || sorc.IsPhraseType(PhraseTypes.ピリオド字句);
		}

		/// <summary>
		/// Passes false, so it only peeks and the cursor's position is not moved.
		/// </summary>
		private Boolean IsBlockEndVerb(ParseCursor sorc)
		{
			return this.TryReadVerbPhraseCore(sorc, ReservedVerbs.終わり, false, out 動詞字句 v2) && v2.Verb.IsMatch(ReservedVerbs.終わり);
		}

		private Boolean TryMatchVerb(ParseCursor sorc, ReservedVerbs op)
		{
			Landero.Model.動詞字句 v = null;
			return this.TryReadVerbPhraseCore(sorc, op, false, out v) && v.Verb.IsMatch(op);
		}

		/// <summary>
		/// Passes true, so on success the cursor moves past the verb. The verb is wrapped with the
		/// block type and the container it closes.
		/// </summary>
		private Boolean TryReadBlockEnd(ParseCursor sorc, ReservedVerbs op, BlockTypes b, IStatementContainer s, out ブロック終了文 e)
		{
			動詞字句 v;
			if (this.TryReadVerbPhraseCore(sorc, op, true, out v))
			{
				e = new ブロック終了文(v, b, s);
				return true;
			}
			e = null;
			return false;
		}

		private Boolean TryReadVerbPhrase(ParseCursor sorc, ReservedVerbs op, out 動詞字句 v)
		{
			return this.TryReadVerbPhraseCore(sorc, op, true, out v);
		}

		/// <summary>
		/// Looks ahead on a separate cursor for a verb token that matches op. Kana-suffix tokens
		/// after the verb are folded into one combined verb phrase, and that phrase must be
		/// followed by a statement end. On success the original cursor's current token is replaced
		/// by the verb. When i is true, the cursor also takes the look-ahead's position; when it is
		/// false, it stays where it was.
		/// </summary>
		private Boolean TryReadVerbPhraseCore(ParseCursor sorc, ReservedVerbs op, Boolean i, out 動詞字句 v)
		{
			ParseCursor src = sorc.MatchAhead<動詞字句>();
			if (src == null)
			{
				v = null;
				return false;
			}
			v = src.CurrentToken() as 動詞字句;
			if (!v.Verb.IsMatch(op))
			{
				v = null;
				return false;
			}
			// If the verb is the last token, it is accepted here without the reserved-verb check
			// made at the end.
			if (!src.TryAdvance())
			{
				sorc.SetCurrentToken(v);
				if (i)
				{
					sorc.CopyStateFrom(src);
				}
				return true;
			}
			if (IsKanaSuffix(src))
			{
				PhraseCollection c = new PhraseCollection();
				c.Add(v);
				do
				{
					if (!IsKanaSuffix(src))
					{
						break;
					}
					c.Add(src.CurrentToken());
				}
				while (src.TryAdvance());
				// The combined phrase keeps the matched verb's Verb but takes its text and range
				// from all the folded tokens.
				v = new 動詞字句(c.ToString(), v.Verb, c.GetRange());
			}
			if (IsStatementEnd(src.CurrentCursor()))
			{
				sorc.SetCurrentToken(v);
				if (i)
				{
					sorc.CopyStateFrom(src);
				}
			}
			else {
				// A verb followed by anything other than a statement end is rejected, and sorc is
				// left unchanged.
				return false;
			}
			// The cursor was already updated above, so a matching verb that is not reserved still
			// moves it when i is true, even though the result is false.
			return v.Verb is Landero.TypeModel.予約動詞語;
		}

		/// <summary>
		/// Treats the そして keyword as a trailing block end. Commas and whitespace after it are
		/// absorbed into one combined phrase; if none follow, the keyword token alone forms the
		/// block end.
		/// </summary>
		private Boolean TryReadTrailingBlockEnd(ParseCursor sorc, BlockTypes b, IStatementContainer s, out ブロック終了文 e)
		{
			if (sorc.IsKeyword(Keywords.そして))
			{
				Token token = sorc.CurrentToken();
				sorc.TryAdvance();
				PhraseCollection ou = null;
				while (sorc.IsPhraseType(PhraseTypes.カンマ字句) ||
					 sorc.IsWhiteSpace())
				{
					if (ou == null)
					{
						ou = new PhraseCollection(new IPhrase[] { token });
					}
					ou.Add(sorc.CurrentToken());
					sorc.TryAdvance();
				}
				if (ou == null)
				{
					e = new ブロック終了文(token, b, s);
				}
				else {
					e = new ブロック終了文(ou.GetCombinedPhrase(), b, s);
				}
				return true;
			}
			else {
				e = null;
				return false;
			}
		}

		private void WriteTypeSymbols(PType ptype, ScopeRegistry sa, IVariableStore op)
		{
			// An incomplete type registers nothing, and neither does its base type.
			if (!ptype.IsComplete)
			{
				return;
			}
			if (!ptype.IsTemporary)
			{
				sa.Add(this.GetTypeWrapper(ptype), ptype.Name);
			}
			PType b = ptype.InheritType;
			if (b != null)
			{
				// The base type is registered before this type's own verbs, properties and fields.
				this.WriteTypeSymbols(b, sa, op);
			}
			VerbCollection vl = op.CurrentFile().References.VerbList;
			// The type's verbs are added to the file's references before the verbs of each method
			// are looked up in that file's VerbList.
			op.CurrentFile().References.AddVerbs(ptype);
			foreach (手順定義 m in ptype.Methods)
			{
				foreach (動詞語 v in vl.GetVerbs(m))
				{
					this.WriteVerbSymbols(sa, v);
				}
			}
			foreach (IPPropertyInfo pid in ptype.Properties)
			{
				// Every name of the property is a word ([設定項目("今", "今日")]).
				sa.AddPhraseName(this.GetPropertyWrapper(pid), pid.Names);
			}
			if (ptype.Fields != null)
			{
				foreach (IPField f in ptype.Fields)
				{
					// Variables are registered through the cached adapter and other fields through
					// a new FieldNameTokenFactory; ClearTypeSymbols removes them by those same
					// factory types.
					if (f is PVariable)
					{
						sa.Add(this.GetVariableAdapter(f as PVariable), f.Name);
					}
					else {
						sa.Add(new FieldNameTokenFactory(f), f.Name);
					}
				}
			}
			if (ptype is Construct)
			{
				foreach (PVariable o in (ptype as Construct).StaticVariables)
				{
					sa.Add(this.GetVariableAdapter(o), o.Name);
				}
			}
		}

		/// <summary>
		/// Undoes WriteTypeSymbols in reverse order: static variables, fields, property names and
		/// verbs first, then the base type, then this type's name.
		/// </summary>
		private void ClearTypeSymbols(PType ptype, ScopeRegistry sa, IVariableStore op)
		{
			if (ptype is Construct)
			{
				foreach (PVariable o in (ptype as Construct).StaticVariables)
				{
					sa.RemoveTyped<VariableTokenFactory>(o.Name);
				}
			}
			if (ptype.Fields != null)
			{
				foreach (IPField f in ptype.Fields)
				{
					if (f is PVariable)
					{
						sa.RemoveTyped<VariableTokenFactory>(f.Name);
					}
					else {
						sa.RemoveTyped<FieldNameTokenFactory>(f.Name);
					}
				}
			}
			foreach (IPPropertyInfo pid in ptype.Properties)
			{
				sa.RemoveTypedPhrase<PropertyNameTokenFactory>(pid.Names);
			}
			VerbCollection vl = op.CurrentFile().References.VerbList;
			foreach (手順定義 m in ptype.Methods)
			{
				foreach (動詞語 v in vl.GetVerbs(m))
				{
					this.ClearVerbSymbols(sa, v, containsAnnotation);
				}
			}
			PType b = ptype.InheritType;
			if (b != null)
			{
				this.ClearTypeSymbols(b, sa, op);
			}
			sa.RemoveTyped<TypeKindTokenFactory>(ptype.Name);
		}

		/// <summary>
		/// Caches one adapter per variable, so every registration of the same variable uses the
		/// same adapter object.
		/// </summary>
		internal VariableTokenFactory GetVariableAdapter(PVariable variable)
		{
			if (!this.variableAdapterCache.TryGetValue(variable, out VariableTokenFactory va))
			{
				va = new VariableTokenFactory(variable);
				this.variableAdapterCache.Add(variable, va);
			}
			return va;
		}

		/// <summary>
		/// Raises one script error for each other procedure in the construct that has the same
		/// signature. It then checks the parameters for repeated particles and names. Locals are
		/// declared for the span of the body only and are undeclared at the end.
		/// </summary>
		private void ParseProcedureBody(ProcedureScope procedureScope, ParseCursor sorc)
		{
			Landero.Model.Procedure pro = procedureScope.procedure;
			String sn = pro.GetSignature(false);
			foreach (Landero.Model.Procedure o in procedureScope.DefaultConstruct().Procedures)
			{
				if (o != pro && o.GetSignature(false) == sn)
				{
					this.RaiseScriptError(pd.GetString370(), pd.GetString371() + o.GetSignatureString() + pd.GetString372(), pro.HeaderRange, procedureScope);
				}
			}
			// cup tracks particle texts. cuv is shared by variable parameters and formal
			// complements, so a variable and a formal complement with the same name also clash.
			Dictionary<String, Boolean> cup = new Dictionary<String, Boolean>();
			Dictionary<String, Boolean> cuv = new Dictionary<String, Boolean>();
			foreach (IComplement c in pro.Complements)
			{
				if (c is UserParticleParameter)
				{
					UserParticleParameter c1 = c as UserParticleParameter;
					if (cup.ContainsKey(c1.Particle.Text))
					{
						this.RaiseScriptError(pd.GetString373(), pd.GetString374() + c1.Particle.Text + pd.GetString375(), pro.HeaderRange, procedureScope);
					}
					else {
						cup.Add(c1.Particle.Text, true);
					}
				}
				if (c is IVariableParameter)
				{
					IVariableParameter c2 = c as IVariableParameter;
					if (cuv.ContainsKey(c2.Variable.Name))
					{
						this.RaiseScriptError(pd.GetString376(), pd.dg() + c2.Variable.Name + pd.GetString375(), pro.HeaderRange, procedureScope);
					}
					else {
						cuv.Add(c2.Variable.Name, true);
					}
				}
				if (c is 形式補語定義)
				{
					形式補語定義 c3 = c as 形式補語定義;
					if (cuv.ContainsKey(c3.NamePart))
					{
						this.RaiseScriptError(pd.dH(), pd.dh() + c3.NamePart + pd.GetString375(), pro.HeaderRange, procedureScope);
					}
					else {
						cuv.Add(c3.NamePart, true);
					}
				}
			}
			while (sorc.TryAdvance())
			{
				// Header tokens of an unknown secondary kind are resolved by choosing their next
				// match, and skipping stops at the statement end.
				if (sorc.IsSecondaryKind(NodeKind.Unknown))
				{
					sorc.TryMatchNextChoice(true);
				}
				else if (IsStatementEnd(sorc.CurrentCursor()))
				{
					break;
				}
			}
			procedureScope.DeclareLocals();
			StatementCollection cl = pro.Statements;
			cl.Indent = null;
			while (!sorc.IsEnd())
			{
				Int32 state = ScanIndentForStatements(sorc, cl);
				if (state == 0)
				{
					continue;
				}
				if (state > 0)
				{
					if (this.TryReadBlockEnd(sorc, ReservedVerbs.終わり, BlockTypes.手順, pro, out ブロック終了文 be))
					{
						cl.BlockEnd = be;
						break;
					}
					if (sorc.IsPhraseType(PhraseTypes.米印字句))
					{
						アノテーション文 c1 = this.ParseAnnotation(sorc);
						pro.Statements.Add(c1);
					}
				}
				else {
					// A false result from splitting ends the body. On success, a block end may
					// follow on the same line.
					if (!this.TrySplitStatements(cl, sorc, procedureScope))
					{
						break;
					}
					if (this.TryReadBlockEnd(sorc, ReservedVerbs.終わり, BlockTypes.手順, pro, out ブロック終了文 be))
					{
						cl.BlockEnd = be;
						break;
					}
				}
			}
			// Only PLocalVariable entries are numbered, counting in list order; for [local a,
			// other b, local c], a gets 0 and c gets 1.
			Int32 si = 0;
			foreach (PVariable o in pro.LocalVariables)
			{
				if (o is PLocalVariable)
				{
					((PLocalVariable)o).aok = si++;
				}
			}
			procedureScope.UndeclareLocals();
		}

		private void ParsePropertyBody(PropertyScope propertyScope, ParseCursor sorc)
		{
			// Skips the rest of the property header line.
			while (sorc.TryAdvance())
			{
				if (IsStatementEnd(sorc.CurrentCursor()))
				{
					break;
				}
			}
			PropertyProcedure property = propertyScope.propertyProcedure;
			CodeElementCollection cl = property.CodeList;
			while (!sorc.IsEnd())
			{
				Int32 state = ScanIndentForStatements(sorc, cl);
				if (state == 0)
				{
					continue;
				}
				if (state > 0)
				{
					if (this.TryReadBlockEnd(sorc, ReservedVerbs.終わり, BlockTypes.設定項目, property, out ブロック終了文 be))
					{
						cl.Add(be);
						break;
					}
				}
				else {
					// Nested procedures inside a property are added to its code list and parsed in
					// full. Full stops are kept, and any other token becomes a parse error and is
					// skipped.
					ExecutionContext cs = propertyScope.ScriptFile().GetContext(sorc);
					if (cs is ProcedureScope)
					{
						ProcedureScope procedureScope = cs as ProcedureScope;
						cl.Add(procedureScope.procedure);
						this.ParseProcedureBody(procedureScope, sorc);
					}
					else if (sorc.IsPhraseType(PhraseTypes.句点字句))
					{
						cl.Add(sorc.CurrentToken());
						sorc.TryAdvance();
					}
					else {
						cl.Add(this.CreateParseErrorPhrase(pd.dI(), ParseErrorPhrase.C, propertyScope, new IPhrase[] { sorc.CurrentToken() }));
						sorc.TryAdvance();
					}
				}
			}
		}

		private IStatement ParseStatement(ParseCursor sorc, IProcedureContext bps)
		{
			PhraseStack elementStack = this.NewPhraseStack();
			Boolean cl;
			IStatement st;
			// ParseVerbPhrase leaves the complements it read on elementStack and returns the final
			// phrase in cp. Its Boolean result gates the は, とは and comparison branches below.
			cl = this.ParseVerbPhrase(sorc, elementStack, out IPhrase cp, bps, false, true, true);
			if (elementStack.Count != 0 && sorc.CurrentCursor().IsKeyword(Keywords.とする))
			{
				// The stack is reversed into source order, and cp, trivia, the keyword and any
				// okurigana are appended; the にする branch below follows the same steps.
				PhraseCollection l = this.ReversePhraseStack(elementStack);
				if (cp != null)
				{
					l.Add(cp);
				}
				this.CollectLeadingTrivia(sorc, l);
				l.Add((IPhrase)sorc.CurrentToken());
				sorc.TryAdvance();
				this.ReadOkurigana(l, sorc);
				st = this.ParseVerbAssignment(elementStack, cp, l, bps);
			}
			else if (elementStack.Count != 0 && sorc.CurrentCursor().IsKeyword(Keywords.にする))
			{
				PhraseCollection l = this.ReversePhraseStack(elementStack);
				if (cp != null)
				{
					l.Add(cp);
				}
				this.CollectLeadingTrivia(sorc, l);
				l.Add((IPhrase)sorc.CurrentToken());
				sorc.TryAdvance();
				this.ReadOkurigana(l, sorc);
				st = this.ParseVerbAssignment(elementStack, cp, l, bps);
			}
			else if (sorc.CurrentCursor().IsKeyword(Keywords.なら) || (sorc.CurrentCursor().IsKeyword(Keywords.でなければ) && !this.IsIfStatementBlock(bps)))
			{
				PhraseCollection l = new PhraseCollection();
				CaseIf sf = this.BuildCaseIf(l, cp, sorc, elementStack, bps);
				if (sf != null)
				{
					st = this.ParseIfBlock(sorc, bps, sf);
				}
				else {
					st = null;
				}
			}
			else if (this.IsConditionalPhrase(cp))
			{
				PhraseCollection l = new PhraseCollection();
				CaseIf sf = this.BuildCaseIf(l, cp, sorc, elementStack, bps);
				if (sf != null)
				{
					st = this.ParseIfBlock(sorc, bps, sf);
				}
				else {
					st = null;
				}
			}
			else if (this.IsVerbPhraseOf<付帯連用形動詞字句>(cp))
			{
				IComplementsExpression ne = (cp is ProcedureCallExpression) ? (cp as ProcedureCallExpression).Expression as IComplementsExpression : cp as IComplementsExpression;
				if (ne == null)
				{
					elementStack.Push(cp);
					ne = new ComplementContainer(elementStack.ToPhraseCollection().ToArray(), null);
				}
				st = this.ParseLoopStatement(ne, false, cp as ブロック句, sorc, bps);
			}
			else if (cp is Sentence && (cp as Sentence).PVerb.IsMatch(ReservedVerbs.分岐))
			{
				st = this.ParseBranchStatement(cp as Sentence, sorc, bps);
			}
			else if (this.PeekVerbPhrase<付帯連用形動詞字句>(elementStack))
			{
				IPhrase ie = elementStack.Pop();
				IComplementsExpression ne = null;
				if (ie is 複文句)
				{
					ie = (ie as 複文句).Expression;
				}
				if (ie is ProcedureCallExpression)
				{
					ne = (ie as ProcedureCallExpression).Expression as IComplementsExpression;
				}
				if (ne != null)
				{
					st = this.ParseLoopStatement(ne, false, cp as ブロック句, sorc, bps);
				}
				else {
					if (cp != null)
					{
						elementStack.Push(cp);
					}
					return this.BuildIncompleteStatement(elementStack, bps);
				}
			}
			else {
				if (IsStatementEnd(sorc.CurrentCursor()))
				{
					// At a statement end, a top complement marked by the times, until,
					// until-becomes or during particle makes a loop, with false passed as the
					// flag.
					if (this.PeekParticle(elementStack, PParticle.Create(CharacterTables.TimesWord)) ||
						  this.PeekParticle(elementStack, PParticle.Create(CharacterTables.UntilWord)) ||
						  this.PeekParticle(elementStack, PParticle.Create(CharacterTables.UntilBecomesWord)) ||
						  this.PeekParticle(elementStack, PParticle.Create(CharacterTables.DuringWord)))
					{
						if (cp != null)
						{
							elementStack.Push(cp);
						}
						ComplementContainer ne = new ComplementContainer(elementStack.ToPhraseCollection().ToArray(), null);
						return this.ParseLoopStatement(ne, false, cp as ブロック句, sorc, bps);
					}
				}
				// A count other than 1 here means at least 2, since PeekParticle is false on an
				// empty stack. This check also accepts AboutWord and passes true.
				if (elementStack.Count != 1 && cp != null)
				{
					if (this.PeekParticle(elementStack, PParticle.Create(CharacterTables.TimesWord)) ||
						 this.PeekParticle(elementStack, PParticle.Create(CharacterTables.UntilWord)) ||
						 this.PeekParticle(elementStack, PParticle.Create(CharacterTables.DuringWord)) ||
						 this.PeekParticle(elementStack, PParticle.Create(App.Delegates.CharacterTables.AboutWord)))
					{
						elementStack.Push(cp);
						ComplementContainer ne = new ComplementContainer(elementStack.ToPhraseCollection().ToArray(), null);
						return this.ParseLoopStatement(ne, true, cp as ブロック句, sorc, bps);
					}
				}
				if (cp == null)
				{
					if (this.PeekParticle(elementStack, PParticle.Create(App.Delegates.CharacterTables.AboutWord)) ||
						 this.PeekParticle(elementStack, PParticle.Create(pd.di())))
					{
						// A single complement with no verb becomes a target scope statement;
						// several complements become a loop.
						if (elementStack.Count == 1)
						{
							実補語句 ih = elementStack.Pop() as 実補語句;
							return this.ParseTargetScopeStatement(ih, sorc, bps);
						}
						else {
							ComplementContainer ne = new ComplementContainer(elementStack.ToPhraseCollection().ToArray(), null);
							return this.ParseLoopStatement(ne, true, null, sorc, bps);
						}
					}
				}
				if (IsStatementEnd(sorc.CurrentCursor()))
				{
					// A line with neither complements nor a phrase yields null; a lone phrase
					// becomes a phrase statement; leftover complements make an incomplete
					// statement.
					if (elementStack.Count == 0)
					{
						if (cp != null)
						{
							return this.ToPhraseStatement(cp, bps);
						}
						else {
							return null;
						}
					}
					if (cp != null)
					{
						elementStack.Push(cp);
					}
					return this.BuildIncompleteStatement(elementStack, bps);
				}
				if (sorc.IsPhraseType(PhraseTypes.コロン字句))
				{
					if (cp != null)
					{
						elementStack.Push(cp);
					}
					this.ParseReceiverPhrase(sorc, elementStack, out IPhrase ic, false, bps, true);
					st = ic;
				}
				else if (!this.ParseEventAssignment(sorc, cp, bps, out st))
				{
					if (sorc.IsKeyword(Keywords.は助詞) & cl)
					{
						if (cp != null)
						{
							elementStack.Push(cp);
						}
						st = this.ParseAssignmentStatement(elementStack, sorc, bps);
					}
					else if (sorc.IsKeyword(Keywords.とは) & cl)
					{
						if (elementStack.Count > 0)
						{
							// Combines the last stacked phrase, up to whitespace, with cp and
							// returns the result as the statement.
							PhraseCollection rc = this.CreatePhraseCollection(new IPhrase[] { elementStack.PopUntilWhiteSpace() });
							if (cp != null)
							{
								rc.Add(cp);
							}
							cp = rc.GetCombinedPhrase();
						}
						st = cp;
					}
					else if (sorc.CurrentCursor().IsToken<等価比較演算子字句>() & cl)
					{
						if (cp != null)
						{
							elementStack.Push(cp);
						}
						st = this.ParseDescriptiveStatement(elementStack, sorc, bps);
					}
					else if (IsElseClause(sorc.CurrentCursor()))
					{
						// Before an else clause, the phrases read so far are returned as they are,
						// so the caller can handle the clause.
						if (elementStack.Count > 0)
						{
							return elementStack.GetCombined();
						}
						else {
							return cp;
						}
					}
					else {
						// Fallback: the rest of the sentence is gathered into one parse error.
						// Keywords, terminators, colons and comparison operators are pushed raw,
						// verb phrases are parsed, and tokens that cannot be parsed are pushed and
						// skipped.
						PhraseCollection d = elementStack.ToPhraseCollection();
						if (cp != null)
							d.Add(cp);
						while (!sorc.IsEnd())
						{
							if (sorc.IsLineBreak() || this.IsSentenceBoundary(sorc))
							{
								break;
							}
							if (IsTerminator(sorc.CurrentCursor()) || sorc.CurrentCursor().IsPhraseType(PhraseTypes.コロン字句) || sorc.CurrentCursor().IsToken<IKeywordToken>() || sorc.CurrentCursor().IsToken<等価比較演算子字句>())
							{
								elementStack.Push(sorc.CurrentToken() as IPhrase);
								sorc.TryAdvance();
							}
							else {
								IPhrase phrase;
								if (this.ParseVerbPhrase(sorc, elementStack, out phrase, bps, false, false, true))
								{
									if (elementStack.Count > 0)
									{
										d.AddRange(elementStack.ToPhraseCollection());
									}
									if (phrase != null)
									{
										d.Add(phrase);
									}
								}
								else {
									elementStack.Push(sorc.CurrentToken() as IPhrase);
									sorc.TryAdvance();
									continue;
								}
							}
							if (sorc.IsEnd() || sorc.IsLineBreak() || this.IsSentenceBoundary(sorc) || IsStatementEnd(sorc.CurrentCursor()))
							{
								break;
							}
							elementStack.Push(sorc.CurrentToken() as IPhrase);
							sorc.TryAdvance();
						}
						// A single container is unwrapped so the error covers its inner phrases.
						if (d.Count == 1 && d[0] is IPhraseContainer)
						{
							d = this.CreatePhraseCollection((d[0] as IPhraseContainer).Phrases);
						}
						st = this.CreateParseErrorPhrase(pd.dJ(), pd.dj(), bps, d.ToArray());
					}
				}
			}
			return st;
		}

		private Boolean IsVerbPhraseOf<T>(IPhrase phrase)
		{
			// A verb standing alone (「繰り返す」 with no complement) is its own verb token.
			return phrase is T || phrase is IVerbTokenOwner && (phrase as IVerbTokenOwner).動詞字句 is T;
		}

		private Boolean IsSentenceBoundary(ParseCursor sorc)
		{
			// A literal token also counts as a boundary, in addition to a full stop or a period.
			return this.IsSentenceEnd(sorc) || sorc.IsSecondaryKind(NodeKind.Literal) || sorc.IsTokenKind(NodeKind.Literal);
		}

		/// <summary>
		/// True only inside a statement scope whose statement is a single-line もし.
		/// </summary>
		private Boolean IsIfStatementBlock(IProcedureContext context)
		{
			StatementScope t = context as StatementScope;
			if (t == null)
			{
				return false;
			}
			もし文 ifStatement = t.GetStatement as もし文;
			if (ifStatement == null)
			{
				return false;
			}
			return ifStatement.IsSingleLine;
		}

		private Boolean IsConditionalPhrase(IPhrase phrase)
		{
			if (phrase is IVerbTokenOwner)
			{
				return (phrase as IVerbTokenOwner).動詞字句 is 仮定形動詞字句;
			}
			else if (phrase is 判断冒頭句)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Compares only the particle text of a 実補語句 on top of the stack; any other top phrase
		/// gives false.
		/// </summary>
		private Boolean PeekParticle(PhraseStack os, IPParticle pp)
		{
			if (os.Count == 0)
			{
				return false;
			}
			IPhrase l = os.Peek();
			if (os.Count > 0 && l is 実補語句)
			{
				実補語句 r = l as 実補語句;
				if (pp.Text == r.Particle.Text)
				{
					return true;
				}
			}
			return false;
		}

		private Boolean PeekVerbPhrase<T>(PhraseStack os)
		{
			if (os.Count == 0)
			{
				return false;
			}
			IPhrase l = os.Peek();
			return this.IsVerbPhraseOf<T>(l);
		}

		private void ReadOkurigana(PhraseCollection pc, ParseCursor sorc)
		{
			// Consumes consecutive okurigana tokens into pc, stopping at the first other token or
			// at the end of input.
			while (sorc.IsPhraseType(PhraseTypes.送りがな字句))
			{
				pc.Add(sorc.CurrentToken());
				if (!sorc.TryAdvance())
				{
					break;
				}
			}
		}

		/// <summary>
		/// Pops from the top and inserts at the front, so the result is in source order. Containers
		/// are flattened one level, with each particle and verb turned into an error phrase; a
		/// container [X, を, verb] becomes [X, error, error].
		/// </summary>
		private IStatement BuildIncompleteStatement(PhraseStack os, IVariableStore op)
		{
			PhraseCollection rs = new PhraseCollection();
			while (os.Count > 0)
			{
				IPhrase v = os.Pop();
				if (v is ParseErrorPhrase)
				{
					rs.Insert(0, v);
					continue;
				}
				else if (v is IPhraseContainer)
				{
					IPhrase[] ip = (v as IPhraseContainer).Phrases;
					List<IPhrase> li = new List<IPhrase>();
					for (Int32 i = 0; i < ip.Length; i++)
					{
						IPhrase c = ip[i];
						if (c is 助詞字句)
						{
							助詞字句 c1 = c as 助詞字句;
							li.Add(this.CreateParseErrorPhrase(pd.dK(), pd.GetString374() + c1.Text + pd.dk(),
									op, new IPhrase[] { ip[i] }));
						}
						else if (c is 動詞字句)
						{
							li.Add(this.CreateParseErrorPhrase(pd.dL(), ParseErrorPhrase.c,
									op, new IPhrase[] { c }));
						}
						else {
							li.Add(c);
						}
					}
					rs.InsertRange(0, li);
				}
				else {
					rs.Insert(0, v);
				}
			}
			return new IncompleteStatement(pd.dl(), rs.ToArray());
		}
	}
}
