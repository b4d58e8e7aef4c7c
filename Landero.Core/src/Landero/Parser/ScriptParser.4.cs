/*
 * Parses the statement forms that open a body (event-handler assignments, もし conditional blocks
 * with else-if and else branches, 繰り返し loops, 分岐 case statements and 対象限定 target-scope blocks)
 * into statement model objects, and pushes types learned along the way onto variables. Every
 * parser reads a shared ParseCursor token by token; Clone and CopyStateFrom save and restore a
 * position so a failed attempt can rewind before it reports an error or tries another reading.
 * Block bodies are read line by line through ScanIndentForStatements and TrySplitStatements until
 * a block-end form is read, and each body has a StatementScope or ExpressionScope. That scope must
 * get UndeclareInner and NumberInnerVariables once the body is closed, and ApplyScopeEnd when the
 * body returned a value.
 */
using System;
using System.Collections.Generic;
using App.Delegates;
using Converters;
using KeywordRules;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.TypeModel;
using Resources;
using Rules;

namespace Landero.Parser
{
    public sealed partial class ScriptParser
	{

		/// <summary>
		/// Pushes type q onto the variable behind phrase p. For a member access, q is not used: the
		/// receiver variable is given the member's declaring type instead. Any other phrase kind is
		/// left unchanged.
		/// </summary>
		private void ApplyTypeToPhrase2(IPhrase p, PType q)
		{
			if (p is IVariableToken)
			{
				this.MergeVariableType((p as IVariableToken).Variable, q);
				return;
			}
			if (p is ObjectAccessPhrase)
			{
				ObjectAccessPhrase r = p as ObjectAccessPhrase;
				this.ApplyTypeToMemberAccess(r);
			}
		}

		/// <summary>
		/// Types the receiver only when it is a plain variable token. The type comes from the
		/// member's declaring type, for a setting-item property, a field variable, or a member name
		/// that resolves to exactly one member. The call goes back through ApplyTypeToPhrase2, so
		/// it ends in MergeVariableType.
		/// </summary>
		private void ApplyTypeToMemberAccess(ObjectAccessPhrase p)
		{
			if (p.ReceiverPhrase is IVariableToken && p.MemberPhrase is 設定項目名字句)
			{
				this.ApplyTypeToPhrase2(p.ReceiverPhrase, ((IPMemberInfo)(p.MemberPhrase as 設定項目名字句).PropertyInfo).DeclaringType);
				return;
			}
			if (p.ReceiverPhrase is IVariableToken && p.MemberPhrase is IVariableToken)
			{
				PVariable q = (p.MemberPhrase as IVariableToken).Variable;
				if (q is IPField)
				{
					this.ApplyTypeToPhrase2(p.ReceiverPhrase, (q as IPField).DeclaringType);
					return;
				}
			}
			else if (p.ReceiverPhrase is IVariableToken && p.MemberPhrase is メンバ名字句)
			{
				MemberNameTokenFactory r = (p.MemberPhrase as メンバ名字句).GetMemberFactory();
				// With zero or several candidate members the declaring type is ambiguous, so
				// nothing is merged.
				if (r.MemberCount() == 1)
				{
					IPMemberInfo s = r.GetSingleMember();
					this.ApplyTypeToPhrase2(p.ReceiverPhrase, s.DeclaringType);
				}
			}
		}

		/// <summary>
		/// Guesses a container type for an indexed variable p from the type of its index q. It only
		/// does this when p's type is not already an array, and when the variable is missing, not
		/// statically typed, or has no explicit type. A numeric index makes p a Flex array; a 文字列
		/// index makes it a 辞書. An index of any other type, or of unknown type, leaves p unchanged.
		/// </summary>
		private void InferVariableArrayType(IPhrase p, IPhrase q, PType r)
		{
			PTypeArray s = p.GetPType() as PTypeArray;
			if (s == null && p is IVariableToken)
			{
				PVariable t = (p as IVariableToken).Variable;
				PType u = q.GetPType();
				if (u != null)
				{
					if (t == null || t.GetTypingMode() != TypingMode.Static || !t.HasExplicitType())
					{
						if (u.IsNumberType)
						{
							s = PTypeArray.GetInstance(null, PTypeArray.ArrayKind.Flex);
							this.MergeVariableType(t, s);
						}
						else if (u.PrimitiveType == PPrimitiveType.文字列)
						{
							this.MergeVariableType(t, PluginManager.GetLanderoType(typeof(辞書)));
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false, with s null, when the cursor is not on 時の手順; the cursor is then left
		/// where it was. A true return means s holds a statement, which may be a parse error. A
		/// false return after the keyword may still carry an error statement in s.
		/// </summary>
		private bool ParseEventAssignment(ParseCursor p, IPhrase q, IVariableStore r, out IStatement s)
		{
			if (!p.IsKeyword(Keywords.時の手順))
			{
				s = null;
				return false;
			}
			PhraseCollection t = new PhraseCollection();
			t.Add(q);
			t.Add(p.CurrentToken());
			// Saved at the keyword, so a failed particle phrase or handler name can rewind the
			// whole attempt.
			ParseCursor u = p.Clone();
			p.TryAdvance();
			if (!this.ParseParticlePhrase(p, t))
			{
				p.CopyStateFrom(u);
				s = null;
				return false;
			}
			// The keyword and particle were read, but no handler follows them, so an error
			// statement is returned as the result.
			if (ScriptParser.IsStatementEnd(p))
			{
				s = this.CreateParseErrorPhrase(StringTable.GetString504(), ParseErrorPhrase.DefaultDetail, r, t.ToArray());
				return true;
			}
			IPhrase v;
			Procedure w;
			IPhrase x;
			IPhrase y;
			PType z;
			IPEvent aa;
			// A literal here is an inline block handler; it has no named Procedure, so w stays
			// null and no procedure is marked as an event handler.
			if (p.IsSecondaryKind(NodeKind.Literal))
			{
				if (!this.ParseBlockPhrase(p, out v, r))
				{
					s = this.CreateParseErrorPhrase(StringTable.GetString505(), ParseErrorPhrase.DefaultDetail, r, t.ToArray());
					return false;
				}
				w = null;
			}
			else
			{
				// Saved at the start of the handler name so that, when the name is not a known
				// procedure, the same tokens can be parsed again as a noun phrase.
				ParseCursor ab = p.Clone();
				Landero.Model.IdentName ac;
				if (!this.TryParseIdentName(p, out ac, ParamKind.Head, Array.Empty<Keywords>()))
				{
					p.CopyStateFrom(u);
					s = this.CreateParseErrorPhrase(StringTable.GetString506(), ParseErrorPhrase.DefaultDetail, r, t.ToArray());
					return false;
				}
				if (r.TryGetProcedure(ac.Name, out w))
				{
					v = new 名前句(ac);
				}
				else
				{
					p.CopyStateFrom(ab);
					if (ScriptParser.IsStatementEnd(p))
					{
						v = null;
					}
					else if (!this.ParseNounPhrase(p, out v, r, false))
					{
						s = this.CreateParseErrorPhrase(StringTable.GetString507(), ParseErrorPhrase.DefaultDetail, r, t.ToArray());
						return true;
					}
					// A static call names its procedure directly; any other phrase is looked up by
					// its full text in the variable store.
					if (v is StaticCallExpression)
					{
						w = ((v as StaticCallExpression).MethodInfo as Procedure);
					}
					else if (v != null)
					{
						r.TryGetProcedure(v.ActualText, out w);
					}
				}
				// A handler that resolves to no procedure is kept as an error phrase, so the
				// statement is still built and the error is shown at the handler.
				if (w == null)
				{
					v = this.CreateParseErrorPhrase(StringTable.GetString508(), StringTable.GetString509(), r, new IPhrase[]
					{
						v
					});
				}
			}
			t.Add(v);
			// The event target q is turned into receiver plus member where it can be. A
			// DynamicCallExpression is converted only when it has more than two phrases.
			if (q is Sentence)
			{
				q = new ObjectAccessPhrase((q as Sentence).Phrases);
			}
			else if (q is DynamicCallExpression)
			{
				DynamicCallExpression ad = q as DynamicCallExpression;
				if (ad.Phrases.Length > 2)
				{
					q = new ObjectAccessPhrase(ad.Phrases);
				}
			}
			if (q is ObjectAccessPhrase)
			{
				ObjectAccessPhrase ae = q as ObjectAccessPhrase;
				x = ae.ReceiverPhrase;
				y = ae.MemberPhrase;
				z = x.GetPType();
			}
			else
			{
				// With no receiver, the event is looked up on the type that r.DefaultConstruct()
				// returns, by the member's text.
				x = null;
				y = q;
				z = r.DefaultConstruct();
			}
			if (w != null)
			{
				w.Kind = Procedure.ProcedureKinds.EventHandle;
			}
			if (z != null)
			{
				// When no event of that name is found, or the receiver type is unknown, aa is null
				// and the statement is still built.
				z.TryGetEvent(y.ActualText, out aa);
			}
			else
			{
				aa = null;
			}
			s = new AssignEventStatement(t.ToArray(), x, y.ActualText, aa, v, w);
			return true;
		}

		/// <summary>
		/// Collects the keyword token, plus any commas and whitespace after it, into the header
		/// before the condition is parsed. A statement end inside that run is an error, because the
		/// condition is missing.
		/// </summary>
		private IStatement ParseIfStatement(ParseCursor p, IProcedureContext q)
		{
			ParseCursor r = p.Clone();
			PhraseCollection s = new PhraseCollection();
			s.Add(p.CurrentToken());
			while (p.TryAdvance())
			{
				if (ScriptParser.IsStatementEnd(p))
				{
					return this.CreateParseErrorPhrase(StringTable.GetString510(), StringTable.GetString511(), (IVariableStore)q, s.ToArray());
				}
				if (!p.IsPhraseType(PhraseTypes.カンマ字句) && !p.IsWhiteSpace())
				{
					break;
				}
				s.Add(p.CurrentToken());
			}
			// BuildCaseIf takes the header tokens in s and clears s itself. If no condition can be
			// read, the error spans from the saved keyword position r up to the boundary.
			CaseIf t = this.ParseCaseCondition(s, p, (IVariableStore)q);
			if (t == null)
			{
				string u = StringTable.GetString512();
				return this.CollectErrorUntilBoundary(p, r, (IVariableStore)q, StringTable.GetString513(), u);
			}
			s.Clear();
			return this.ParseIfBlock(p, q, t);
		}

		/// <summary>
		/// Parses the branches after the first condition. w marks the single-line form, where the
		/// condition is not followed by a line break. x records that a block end was read, and y
		/// that an else branch was seen. z starts true and is cleared as soon as a branch's scope
		/// closes without HasReturnedValue; it is tested when each branch is left. Each branch gets
		/// its own StatementScope aa.
		/// </summary>
		private IStatement ParseIfBlock(ParseCursor p, IProcedureContext q, CaseIf r)
		{
			もし文 s = new もし文(r.Range);
			s.CaseList.Add(r);
			PhraseCollection t = new PhraseCollection();
			ParseCursor u = p.Clone();
			StatementCollection v = r.Statements;
			this.TryGetEmpty(p, v);
			bool w = !p.IsLineBreak();
			s.IsSingleLine = w;
			bool x = false;
			bool y = false;
			bool z = true;
			StatementScope aa = new StatementScope((IVariableStore)q, s);
			while (!p.IsEnd())
			{
				if (!this.TryGetEmpty(p, v))
				{
					if (p.IsLineBreak())
					{
						// In the single-line form a line break ends the if, unless the next line
						// starts with 他でもし, or with 他なら or でなければ followed by more content. An else
						// keyword that stands alone on the next line, with nothing after it, ends
						// the if here.
						if (w)
						{
							ParseCursor ab = p.Clone();
							ab.TryAdvance();
							if (ab.CurrentCursor().IsKeyword(Keywords.他なら) || ab.CurrentCursor().IsKeyword(Keywords.でなければ))
							{
								ScriptParser.SkipTrivia(ab);
								ab.TryAdvance();
								ParseCursor ac = ab.CurrentCursor();
								if (!ac.IsPhraseType(PhraseTypes.開き括弧字句) && !ac.IsPhraseType(PhraseTypes.カンマ字句) && !ac.IsKeyword(Keywords.もし) && ScriptParser.IsStatementEnd(ac))
								{
									break;
								}
							}
							else if (!ab.CurrentCursor().IsKeyword(Keywords.他でもし))
							{
								break;
							}
							else
							{
								ScriptParser.SkipTrivia(ab);
								ab.TryAdvance();
							}
						}
						// Line breaks and the indentation that follows them are kept as tokens in
						// the current branch, so the source layout can be rebuilt.
						v.Add(p.CurrentToken());
						if (!p.TryAdvance())
						{
							break;
						}
						if (p.IsPhraseType(PhraseTypes.空白字句))
						{
							v.Add(new Landero.Model.インデント空白((Landero.Model.空白字句)p.CurrentToken()));
							p.TryAdvance();
						}
					}
					else
					{
						ブロック終了文 ad;
						// Both the explicit もし終わり verb and a trailing block end close the last
						// branch. Its scope is checked for a returned value before the loop exits.
						if (this.TryReadBlockEnd(p, ReservedVerbs.もし終わり, Landero.Model.Statement.BlockTypes.もし, s, out ad))
						{
							if (z && !aa.HasReturnedValue())
							{
								z = false;
							}
							x = true;
							s.BlockEnd = ad;
							break;
						}
						ブロック終了文 ae;
						if (this.TryReadTrailingBlockEnd(p, Landero.Model.Statement.BlockTypes.もし, s, out ae))
						{
							if (z && !aa.HasReturnedValue())
							{
								z = false;
							}
							x = true;
							s.BlockEnd = ae;
							break;
						}
						// A literal, or another block's end verb, is left unread for the enclosing
						// parser.
						if (p.IsTokenKind(NodeKind.Literal) || this.IsBlockEndVerb(p))
						{
							break;
						}
						// Else branch. A NotConditionEndToken must be followed by なら; if it is
						// not, an error is recorded and parsing goes on. A second else aborts the
						// whole statement, with an error that spans from position u, just after
						// the first condition.
						if (p.IsKeyword(Keywords.他なら) || p.IsKeyword(Keywords.でなければ) || p.IsToken<NotConditionEndToken>())
						{
							PhraseCollection af = new PhraseCollection();
							CaseIfElse ag;
							if (p.IsToken<NotConditionEndToken>())
							{
								ParseCursor ah = p.Clone();
								af.Add(p.CurrentToken());
								p.TryAdvance();
								if (!p.IsKeyword(Keywords.なら))
								{
									this.CreateErrorPhrase(p, ah, StringTable.GetString514(), StringTable.GetString515(), (IVariableStore)q);
								}
							}
							if (y)
							{
								string ai = StringTable.GetString516();
								return this.CollectErrorUntilBoundary(p, u, (IVariableStore)q, StringTable.GetString517(), ai);
							}
							af.Add(p.CurrentToken());
							// The else keyword and any commas after it on the same line form the
							// else header.
							while (p.TryAdvance())
							{
								if (!p.IsPhraseType(PhraseTypes.カンマ字句) || p.IsLineBreak())
								{
									break;
								}
								af.Add(p.CurrentToken());
							}
							ag = new CaseIfElse(af.ToArray());
							v = ag.Statements;
							s.ElseCase = ag;
							y = true;
							if (z && !aa.HasReturnedValue())
							{
								z = false;
							}
							// The previous branch's variables go out of scope before the else
							// branch gets a fresh scope.
							aa.UndeclareInner();
							aa = new StatementScope((IVariableStore)q, s);
							// In the multi-line form the loop starts over to read the lines of the
							// else body. In the single-line form control falls through to
							// TrySplitStatements, which reads the else statement on the same line.
							if (!w)
							{
								continue;
							}
						}
						else if (p.IsKeyword(Keywords.他でもし))
						{
							ParseCursor aj = p.Clone();
							t.Add(p.CurrentToken());
							p.TryAdvance();
							this.CollectLeadingTrivia(p, t);
							if (p.IsPhraseType(PhraseTypes.カンマ字句))
							{
								t.Add(p.CurrentToken());
								p.TryAdvance();
								this.CollectLeadingTrivia(p, t);
							}
							// A failed else-if condition does not end the if. An error statement
							// is added to the current branch, and parsing goes on in that same
							// branch.
							r = this.ParseCaseCondition(t, p, (IVariableStore)q);
							if (r == null)
							{
								t.Clear();
								string ak = StringTable.GetString512();
								IStatement al = this.CollectErrorUntilBoundary(p, aj, (IVariableStore)q, StringTable.GetString518(), ak);
								v.Add(al);
								continue;
							}
							if (z && !aa.HasReturnedValue())
							{
								z = false;
							}
							aa.UndeclareInner();
							aa = new StatementScope((IVariableStore)q, s);
							v = r.Statements;
							s.CaseList.Add(r);
							continue;
						}
						if (!this.TrySplitStatements(v, p, aa))
						{
							break;
						}
					}
				}
			}
			// A multi-line if that reaches other input without any block end is reported, unless
			// that input is another block's end verb.
			if (!w && !x && !p.IsEnd() && !this.IsBlockEndVerb(p))
			{
				this.ReportParseError(StringTable.GetString519(), StringTable.GetString520(), (IVariableStore)q, s);
			}
			// Marks the enclosing procedure context with ReturnedValue when z is still true after
			// every branch check.
			if (z)
			{
				q.ApplyScopeEnd(ScopeEnds.ReturnedValue);
			}
			if (aa != null)
			{
				aa.UndeclareInner();
			}
			// Only the scope of the last branch open at this point supplies ScopeVariables and is
			// numbered.
			s.ScopeVariables = aa.innerVariables;
			aa.NumberInnerVariables();
			return s;
		}

		/// <summary>
		/// Returns null, without building a case, when no colon phrase can be read as the
		/// condition; callers turn that into an error.
		/// </summary>
		private CaseIf ParseCaseCondition(PhraseCollection p, ParseCursor q, IVariableStore r)
		{
			PhraseStack s = this.NewPhraseStack();
			IPhrase t;
			if (this.ParseColonPhrase(q, s, out t, r, false, false, true))
			{
				return this.BuildCaseIf(p, t, q, s, r);
			}
			return null;
		}

		/// <summary>
		/// Finishes a condition q. It reads an optional なら or でなければ (the latter sets the negated
		/// flag v), then any trailing commas on the same line. p holds the header tokens and is
		/// cleared after the CaseIf copies them.
		/// </summary>
		private CaseIf BuildCaseIf(PhraseCollection p, IPhrase q, ParseCursor r, PhraseStack s, IVariableStore t)
		{
			PhraseCollection u = new PhraseCollection();
			this.CollectLeadingTrivia(r, u);
			bool v = r.IsKeyword(Keywords.でなければ);
			bool w = r.IsKeyword(Keywords.なら) || v;
			bool x = w;
			if (!x)
			{
				x = this.IsConditionalPhrase(q);
			}
			// Phrases left on the stack are joined with q into a Sentence. If that sentence has a
			// Former part, the condition becomes a 複文条件句 that compares with OperatorTypes.Equal;
			// otherwise the stack is folded by WrapWithPhrase.
			if (s.Count > 0)
			{
				s.Push(q);
				PhraseCollection y = this.ReversePhraseStack(s);
				Sentence z = Sentence.Parse(y, t);
				if (z != null && z.Former != null)
				{
					q = new 複文条件句(z.Former, q, OperatorTypes.Equal, y.ToArray());
					s.Clear();
				}
				else
				{
					q = null;
					this.WrapWithPhrase(ref q, s, t);
				}
			}
			// When neither a keyword nor a conditional phrase was found, the rest of the line up
			// to なら or でなければ becomes an error phrase. If a line break comes first, the cursor is
			// rewound and null is returned.
			if (!x)
			{
				ParseCursor aa = r.Clone();
				PhraseCollection ab = new PhraseCollection();
				ab.Add(q);
				while (!r.IsEnd())
				{
					if (r.IsLineBreak())
					{
						r.CopyStateFrom(aa);
						return null;
					}
					if (r.IsKeyword(Keywords.なら))
					{
						w = true;
						break;
					}
					if (r.IsKeyword(Keywords.でなければ))
					{
						v = true;
						break;
					}
					ab.Add(r.CurrentToken());
					r.TryAdvance();
				}
				q = this.CreateParseErrorPhrase(StringTable.GetString521(), StringTable.GetString522(), t, ab.ToArray());
			}
			if (w)
			{
				u.Add(r.CurrentToken());
				r.TryAdvance();
			}
			// Commas after the keyword belong to the case header; a line break stops the run even
			// when it is on a comma.
			do
			{
				if (!r.IsPhraseType(PhraseTypes.カンマ字句) || r.IsLineBreak())
				{
					break;
				}
				u.Add(r.CurrentToken());
			}
			while (r.TryAdvance());
			CaseIf ac = new CaseIf(p.ToArray(), q, u.ToArray(), v);
			p.Clear();
			return ac;
		}

		/// <summary>
		/// Loop kind is chosen from the complements in this order: the TimesWord complement
		/// (Count), まで (ToNumber), DuringWord or AsLongAsWord (While), UntilWord or
		/// UntilBecomesWord (Until), for-each, and then Infinity. Infinity applies when there are
		/// no complements or there is a を or GetString30 particle complement; any other shape is an
		/// error.
		/// </summary>
		private IStatement ParseLoopStatement(IComplementsExpression p, bool q, ブロック句 r, ParseCursor s, IVariableStore t)
		{
			繰り返し文 u = new 繰り返し文(p);
			// それぞれ繰り返す and a のすべての complement make a for-each loop as the particle forms do.
			q = q || u.ContainsVerb(ReservedVerbs.それぞれ繰り返す) || u.HasComplement(PParticle.Create(CharacterTables.AllOfWord));
			// Having both an end value and a count is reported, and the count branch below still
			// wins.
			if (u.HasComplement(PParticle.まで) && u.HasComplement(PParticle.Create(CharacterTables.TimesWord)))
			{
				this.ReportParseError(StringTable.GetString523(), StringTable.GetString524(), t, (IStatement)p);
			}
			u.LoopCount = null;
			u.EndValue = null;
			IPhrase v = null;
			IPhrase w;
			if (u.TryGetComplement(PParticle.Create(CharacterTables.TimesWord), out w))
			{
				if (w == null)
				{
					this.ReportParseError(StringTable.GetString525(), StringTable.GetString526(), t, (IStatement)p);
				}
				u.LoopCount = w;
				u.ForLoopType = 繰り返し文.ForTypes.Count;
			}
			else if (u.TryGetComplement(PParticle.まで, out w))
			{
				if (w == null)
				{
					this.ReportParseError(StringTable.GetString527(), StringTable.GetString528(), t, (IStatement)p);
				}
				u.EndValue = w;
				u.ForLoopType = 繰り返し文.ForTypes.ToNumber;
			}
			else if (u.TryGetComplement(PParticle.Create(CharacterTables.DuringWord), out w))
			{
				if (w == null)
				{
					this.ReportParseError(StringTable.GetString529(), StringTable.GetString530(), t, (IStatement)p);
				}
				u.Condition = w;
				u.ForLoopType = 繰り返し文.ForTypes.While;
			}
			else if (u.TryGetComplement(PParticle.Create(CharacterTables.AsLongAsWord), out w))
			{
				if (w == null)
				{
					this.ReportParseError(StringTable.GetString531(), StringTable.GetString532(), t, (IStatement)p);
				}
				u.Condition = w;
				u.ForLoopType = 繰り返し文.ForTypes.While;
			}
			else if (u.TryGetComplement(PParticle.Create(CharacterTables.UntilWord), out w) || u.TryGetComplement(PParticle.Create(CharacterTables.UntilBecomesWord), out w))
			{
				if (w == null)
				{
					this.ReportParseError(StringTable.GetString533(), StringTable.GetString534(), t, (IStatement)p);
				}
				u.Condition = w;
				u.ForLoopType = 繰り返し文.ForTypes.Until;
			}
			else if (q)
			{
				if (p is Sentence)
				{
					(p as Sentence).SetParticles(new IPParticle[]
					{
						PParticle.を
					});
				}
				u.ForLoopType = 繰り返し文.ForTypes.Each;
				// それ in the body is the element (the engine sets it before each pass).
				this.SetItReference(t, null);
				// In the AllOfWord form, the AllOfWord complement is the collection and the
				// AboutWord complement is the loop variable v. Otherwise the を complement is the
				// collection.
				if (u.TryGetComplement(PParticle.Create(CharacterTables.AllOfWord), out w))
				{
					u.IterateArray = w;
					if (u.IterateArray == null)
					{
						this.ReportParseError(StringTable.GetString535(), StringTable.GetString536(), t, (IStatement)p);
					}
					if (!u.TryGetComplement(PParticle.Create(CharacterTables.AboutWord), out v))
					{
						this.ReportParseError(StringTable.GetString537(), StringTable.GetString538(), t, (IStatement)p);
					}
				}
				else if (!u.TryGetComplement(PParticle.を, out u.IterateArray))
				{
					this.ReportParseError(StringTable.GetString539(), StringTable.GetString540(), t, (IStatement)p);
				}
			}
			else if (u.ComplementCount == 0 || u.TryGetComplement(PParticle.を, out w) || u.TryGetComplement(PParticle.Create(StringTable.GetString30()), out w))
			{
				u.ForLoopType = 繰り返し文.ForTypes.Infinity;
			}
			else
			{
				this.ReportParseError(StringTable.GetString541(), StringTable.GetString542(), t, (IStatement)p);
			}
			// x records that the を complement is the counter, which rules out using it as the body
			// block further down.
			bool x = false;
			// CountBound is the direction of counting: 1 for カウント and 増やす, -1 for 減らす, and 0 when
			// only the integer literals later on can decide it. Counting with 増やす or 減らす turns an
			// otherwise infinite loop into a Count loop.
			if (u.ContainsVerb(ReservedVerbs.カウント))
			{
				u.CountBound = 1;
				if (u.TryGetComplement((IPParticle)PParticle.へ, out v))
				{
					u.UsesCountVariable = true;
				}
			}
			else if (u.ContainsVerb(ReservedVerbs.増やす))
			{
				u.CountBound = 1;
				if (u.TryGetComplement(PParticle.を, out v))
				{
					u.UsesCountVariable = true;
					x = true;
					if (u.ForLoopType == 繰り返し文.ForTypes.Infinity)
					{
						u.ForLoopType = 繰り返し文.ForTypes.Count;
					}
				}
			}
			else if (u.ContainsVerb(ReservedVerbs.減らす))
			{
				u.CountBound = -1;
				if (u.TryGetComplement(PParticle.を, out v))
				{
					u.UsesCountVariable = true;
					x = true;
					if (u.ForLoopType == 繰り返し文.ForTypes.Infinity)
					{
						u.ForLoopType = 繰り返し文.ForTypes.Count;
					}
				}
			}
			else
			{
				u.CountBound = 0;
				if (v == null && u.TryGetComplement((IPParticle)PParticle.へ, out v))
				{
					// In a for-each loop, the へ complement is the element variable rather than a
					// counter.
					u.UsesCountVariable = !q;
				}
			}
			// Counter type defaults to a long integer, falls back to the count or end value's
			// number type, and finally to 整数 when neither is numeric or its kind is known only
			// when run (数値: 「表のRowCount－1」, as 「表のRowCount」 gives 整数).
			PType y = 長整数.DeclaredType;
			StatementScope z;
			if (v != null)
			{
				if (囲い句.IsSuitable(v))
				{
					v = PPhrase.GetActual(v);
				}
				// The declared name is added to the cursor's keyword rules so that the body can
				// resolve it.
				if (v is 変数宣言句)
				{
					変数宣言句 ad = v as 変数宣言句;
					s.Matcher.KeywordRules().Add((IPhraseResolver)this.GetVariableAdapter(ad.Variable), ad.Text);
				}
				else if (v is 二項演算式)
				{
					this.ReportParseError(StringTable.GetString543(), StringTable.GetString544(), t, (IStatement)v);
				}
				u.CountVariable = v;
				y = v.GetPType();
				if (!global::Landero.TypeModel.PType.IsNumber(y))
				{
					y = null;
				}
			}
			if (y == null)
			{
				if (u.LoopCount != null)
				{
					y = u.LoopCount.GetPType();
				}
				if (u.EndValue != null)
				{
					y = u.EndValue.GetPType();
				}
				// A fraction to start from or to step by counts in fractions (「iへ0から1まで0.25ずつ」).
				PType[] fractions = { 浮動小数.DeclaredType, 倍浮動小数.DeclaredType, 固定小数.DeclaredType };
				if ((u.TryGetComplement(PParticle.から, out IPhrase from) && Array.IndexOf(fractions, PPhrase.GetActual(from)?.GetPType()) != -1)
					|| (u.TryGetComplement(PParticle.Create(CharacterTables.EachWord), out IPhrase step) && Array.IndexOf(fractions, PPhrase.GetActual(step)?.GetPType()) != -1))
				{
					y = 倍浮動小数.DeclaredType;
				}
				if (y == null || !global::Landero.TypeModel.PType.IsNumber(y) || y.PrimitiveType == PPrimitiveType.数値)
				{
					y = 整数.DeclaredType;
				}
			}
			u.CounterPType = y;
			z = new StatementScope(t);
			if (v != null)
			{
				// A counter that is not yet a variable token is parsed as a write target in the
				// loop scope z. A counting loop gives it the counter type; a for-each loop gives
				// it the element type. The header phrase is then replaced by the resolved
				// variable.
				if (!(v is IVariableToken))
				{
					IPhrase ae = v;
					PVariable af = this.ParseWriteReceiver(ae, null, false, out v, z);
					if (af != null)
					{
						if (u.UsesCountVariable)
						{
							af.InferType(y);
						}
						else if (q && u.IterateArray != null)
						{
							PType ag = u.GetIterateType();
							// An element type not known (a データ行 of 行一覧) is inferred too on a new variable, so that 「欄(「点」)を50とする」
							// in the body does not make it a 辞書.
							if (ag != null || af.ValueType == null)
							{
								af.InferType(ag);
							}
						}
						p.Replace(ae, v);
						u.CountVariable = v;
					}
				}
				else if (u.UsesCountVariable)
				{
					this.ApplyTypeToPhrase2(v, y);
				}
				else if (q)
				{
					// Binding each element is an assignment: an element type not known drops a guessed type as 「X=…」 does.
					this.ApplyTypeToPhrase2(v, u.GetIterateType());
				}
			}
			if (u.TryGetComplement(PParticle.から, out w))
			{
				u.InitValue = w;
			}
			else
			{
				u.InitValue = null;
			}
			if (u.TryGetComplement(PParticle.Create(CharacterTables.EachWord), out w))
			{
				u.Steps = PPhrase.GetActual(w);
				if (u.Steps == null)
				{
					this.ReportParseError(StringTable.GetString545(), StringTable.GetString528(), t, u);
				}
			}
			else
			{
				u.Steps = null;
			}
			// When the direction is still open and both ends are integer literals, the loop counts
			// up only if start is less than end. For example, 10から1まで gives aa=10 and ab=1, so the
			// bound is -1; equal ends also give -1.
			if (u.CountBound == 0 && u.InitValue != null && 数値字句.TryGetInteger(u.InitValue, out int aa) && u.EndValue != null && 数値字句.TryGetInteger(u.EndValue, out int ab))
			{
				u.CountBound = ((aa < ab) ? 1 : -1);
			}
			u.ScopeVariables = z.innerVariables;
			// A loop that is neither counting nor for-each keeps no counter variable.
			if (!u.UsesCountVariable && u.ForLoopType != 繰り返し文.ForTypes.Each)
			{
				u.UsesCountVariable = false;
				u.CountVariable = null;
			}
			// Decides whether the body is a block phrase in the header or the indented lines that
			// follow. A GetString30 complement or a given block r means a block phrase. A を
			// complement used as the counter, no を complement at all, or a for-each loop means
			// indented lines. Any other を complement is taken as the body block.
			if (u.HasComplement(PParticle.Create(StringTable.GetString30())) || r != null)
			{
				u.UsesBlockPhrase = true;
			}
			else if (x || !u.HasComplement(PParticle.を))
			{
				u.UsesBlockPhrase = false;
			}
			else if (q)
			{
				u.UsesBlockPhrase = false;
			}
			else
			{
				u.UsesBlockPhrase = true;
			}
			// A counter declared in the header is added to the outer store t. The phrase is then
			// rebound to a fresh variable of the same name and type in the loop scope.
			if (u.CountVariable is 変数宣言句)
			{
				PVariable ai = (u.CountVariable as 変数宣言句).Variable;
				t.AddVariable(ai);
				PVariable aj = z.CreateVariable(ai.Name, ai.ValueType, true);
				(u.CountVariable as 変数宣言句).SetVariable(aj);
			}
			StatementCollection ac = u.Statements;
			if (!u.UsesBlockPhrase)
			{
				bool ak = false;
				while (!s.IsEnd())
				{
					// Body lines are read until 終わり, 繰り返し終わり or a trailing block end, when the
					// scan result is positive. Otherwise a literal, or a line that cannot be split
					// into statements, stops the body.
					int al = this.ScanIndentForStatements(s, ac);
					if (al != 0)
					{
						if (al > 0)
						{
							if (this.TryMatchVerb(s, ReservedVerbs.終わり))
							{
								ak = true;
								break;
							}
							ブロック終了文 am;
							if (this.TryReadBlockEnd(s, ReservedVerbs.繰り返し終わり, Landero.Model.Statement.BlockTypes.繰り返し, u, out am))
							{
								ac.BlockEnd = am;
								ak = true;
								break;
							}
							if (this.TryReadTrailingBlockEnd(s, Landero.Model.Statement.BlockTypes.繰り返し, u, out am))
							{
								ak = true;
								ac.BlockEnd = am;
								break;
							}
						}
						else if (s.IsTokenKind(NodeKind.Literal) || !this.TrySplitStatements(ac, s, z))
						{
							break;
						}
					}
				}
				// A body that stops before the input ends, without any block end, is reported as
				// unclosed.
				if (!ak && !s.IsEnd())
				{
					this.ReportParseError(StringTable.GetString546(), StringTable.GetString547(), t, u);
				}
			}
			else
			{
				if (r == null)
				{
					IPhrase an;
					// Without a given block, the body comes from the header's GetString30
					// complement, falling back to its を complement, when that complement is a
					// ブロック句.
					if (!((IComplementOwner)u.Header).TryGetPhrase(PParticle.Create(StringTable.GetString30()), out an))
					{
						((IComplementOwner)u.Header).TryGetPhrase(PParticle.を, out an);
					}
					if (an is ブロック句)
					{
						r = (ブロック句)an;
					}
				}
				if (r != null)
				{
					ac.AddRange(r.Statements);
				}
			}
			// The loop scope must be closed and numbered before a returned value in the body is
			// passed on as a scope end.
			z.UndeclareInner();
			z.NumberInnerVariables();
			if (z.HasReturnedValue())
			{
				z.ApplyScopeEnd(ScopeEnds.ReturnedValue);
			}
			return u;
		}

		/// <summary>
		/// The branch subject is the YoutteWord or AboutWord phrase of the sentence; without one,
		/// the whole sentence becomes an error. Statements before the first case label go into the
		/// branch statement's own list.
		/// </summary>
		private IStatement ParseBranchStatement(Sentence p, ParseCursor q, IProcedureContext r)
		{
			IPhrase s;
			if (!p.TryGetPhrase(CharacterTables.YoutteWord, out s) && !p.TryGetPhrase(CharacterTables.AboutWord, out s))
			{
				return this.CreateParseErrorPhrase(StringTable.GetString548(), StringTable.GetString549(), (IVariableStore)r, new IPhrase[]
				{
					p
				});
			}
			Landero.Model.Statement.分岐文 t = new Landero.Model.Statement.分岐文(s, p);
			t.Range = s.Range;
			ICodeElementCollection u = t.Statements;
			bool v = false;
			while (!q.IsEnd())
			{
				int w = this.ScanIndentForStatements(q, u);
				if (w != 0)
				{
					Landero.Model.Statement.SwitchCaseBase x = null;
					ParseCursor y;
					PhraseCollection z;
					if (w > 0)
					{
						ブロック終了文 aa;
						if (this.TryReadBlockEnd(q, ReservedVerbs.分岐終わり, Landero.Model.Statement.BlockTypes.分岐, t, out aa))
						{
							v = true;
							t.Statements.Add(aa);
							break;
						}
						if (this.TryReadTrailingBlockEnd(q, Landero.Model.Statement.BlockTypes.分岐, t, out aa))
						{
							v = true;
							t.Statements.Add(aa);
							break;
						}
						// A bare 終わり verb stops the case list without setting v, unlike the 分岐終わり
						// and trailing block-end forms.
						if (this.TryMatchVerb(q, ReservedVerbs.終わり))
						{
							break;
						}
						// その他の場合 opens the else case; it is both stored as ElseCase and added to
						// the case list.
						if (IsKeywordPhrase(q, Keywords.その他の場合))
						{
							x = new Landero.Model.Statement.SwitchCaseBase(q.CurrentToken());
							t.ElseCase = x;
							t.AddCase(x);
							u = x.Statements;
							q.TryAdvance();
							continue;
						}
					}
					else
					{
						// Reads comma-separated operands up to の場合 as a case label. A line that
						// starts with a statement end or もし, or any operand that fails to parse,
						// rewinds the cursor, and the line is then parsed as statements of the
						// current case.
						y = q.Clone();
						z = new PhraseCollection();
						while (!q.IsEnd())
						{
							if (ScriptParser.IsStatementEnd(q))
							{
								q.CopyStateFrom(y);
								break;
							}
							if (q.CurrentCursor().IsKeyword(Keywords.もし))
							{
								break;
							}
							IPhrase ab;
							if (!this.ParseSwitchOperand(q, out ab, (IVariableStore)r))
							{
								q.CopyStateFrom(y);
								break;
							}
							z.Add(ab);
							if (!q.CurrentCursor().IsPhraseType(PhraseTypes.カンマ字句))
							{
								break;
							}
							this.CollectLeadingTrivia(q, z);
							z.Add(q.CurrentToken());
							q.TryAdvance();
						}
						if (q.IsKeyword(Keywords.の場合))
						{
							IPhrase ac;
							// Several operands become one カンマ列挙句, so a single case can match any
							// of them.
							if (z.Count > 1)
							{
								ac = new カンマ列挙句(z.ToArray());
							}
							else
							{
								ac = z.GetCombinedPhrase();
							}
							z.Clear();
							x = new Landero.Model.Statement.SwitchCase(ac, q.CurrentToken());
						}
						else
						{
							q.CopyStateFrom(y);
						}
						// Input that ends here stops the statement before any case label read on
						// this line is added.
						if (q.IsEnd())
						{
							break;
						}
						if (x != null)
						{
							t.AddCase(x);
							u = x.Statements;
							q.TryAdvance();
							// Rest of the label line, up to a line break or comma: sentence-end
							// tokens are skipped, and any other token is stored in the case as an
							// error.
							while (!q.IsEnd())
							{
								if (!this.TryGetEmpty(q, u))
								{
									if (q.IsLineBreak() || q.IsPhraseType(PhraseTypes.カンマ字句))
									{
										break;
									}
									if (this.IsSentenceEnd(q))
									{
										q.TryAdvance();
									}
									else
									{
										x.Statements.Add(this.CreateParseErrorPhrase(StringTable.GetString550(), StringTable.GetString551(), (IVariableStore)r, new IPhrase[]
										{
											q.CurrentToken()
										}));
										q.TryAdvance();
									}
								}
							}
						}
						else if (!this.TrySplitStatements(u, q, r))
						{
							break;
						}
					}
				}
			}
			// A branch that stops before the input ends, without a 分岐終わり or trailing block end, is
			// reported as unclosed.
			if (!v && !q.IsEnd())
			{
				this.ReportParseError(StringTable.GetString552(), StringTable.GetString553(), (IVariableStore)r, t);
			}
			return t;
		}

		/// <summary>
		/// The target expression's type gives an ExpressionScope, and the names of the type's
		/// members are registered on the cursor. Body lines can then use those members by name
		/// until the block end.
		/// </summary>
		private 対象限定文 ParseTargetScopeStatement(実補語句 p, ParseCursor q, IVariableStore r)
		{
			IPhrase aa = p.Expression;
			PhraseCollection s = this.NewPhraseCollection();
			s.Add(p);
			s.Add(q.CurrentToken());
			q.TryAdvance();
			ExpressionScope t = new ExpressionScope(r);
			PType u = aa.GetPType();
			t.TargetType = u;
			List<IPMemberInfo> v = new List<IPMemberInfo>();
			if (u != null)
			{
				u.CollectMembers(v);
				this.RegisterMemberNames(q, v);
			}
			対象限定文 w = new 対象限定文(aa, s.ToArray(), t.innerVariables);
			StatementCollection x = w.Statements;
			while (!q.IsEnd())
			{
				int y = this.ScanIndentForStatements(q, x);
				if (y != 0)
				{
					if (y > 0)
					{
						ブロック終了文 z;
						if (this.TryReadBlockEnd(q, ReservedVerbs.終わり, Landero.Model.Statement.BlockTypes.対象限定, w, out z))
						{
							x.BlockEnd = z;
							break;
						}
						if (this.TryReadTrailingBlockEnd(q, Landero.Model.Statement.BlockTypes.対象限定, w, out z))
						{
							x.BlockEnd = z;
							break;
						}
					}
					else if (!this.TrySplitStatements(x, q, t))
					{
						break;
					}
				}
			}
			// Unregistering must follow the body, so that member names do not leak into the
			// statements after this block. Nothing was registered when the type is unknown.
			if (u != null)
			{
				this.UnregisterMemberNames(q, v);
			}
			// A body that stops with input remaining and no block end is reported, unless that
			// input is another block's end verb.
			if (x.BlockEnd == null && !q.IsEnd() && !this.IsBlockEndVerb(q))
			{
				this.ReportParseError(StringTable.GetString554(), StringTable.GetString555(), r, w);
			}
			t.NumberInnerVariables();
			return w;
		}
	}
}
