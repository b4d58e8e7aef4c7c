/*
 * Describes a script procedure through its verb and its complement list, and derives from them
 * signature strings, display strings and overload-matching results. Subclasses supply Complements
 * and the other abstract properties. Most members read Complements again on each call.
 * GetSignature instead builds its string once per mode and keeps it in sig or sigForInterface.
 * MatchPrototype, MatchAsReceiver and MatchLenient all run MatchProc with different receiver
 * flags, while IsMatch ranks a call given as .NET particle names and types. GetDisplayString,
 * GetSignatureString and GetDeclearString all build their text through AppendParticlesStrings.
 */
using App.Delegates;
using Landero.Model;
using Resources;
using Rules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace Landero.TypeModel
{
	/// <summary>
	/// 手順の情報と振る舞いを提供する抽象クラスです。
	/// </summary>
	[種類("手順定義", DocUrl = "/core/reflection/defprocedure.htm")]
	public abstract class 手順定義 : IPMemberInfo, ILanderoClass
	{
		/// <summary>
		/// Cache for GetSignature(false); null until the first such call, and never cleared
		/// afterwards.
		/// </summary>
		private string sig;
		/// <summary>
		/// Cache for GetSignature(true), kept separately because that mode leaves the declaring
		/// type's name out of self complements.
		/// </summary>
		private string sigForInterface;

		#region 手順の情報

		/// <summary>
		/// アクセス修飾子を取得します。
		/// </summary>
		public abstract Landero.Model.AccessModifiers Modifier { get; }

		/// <summary>
		/// 補語定義一覧を取得します。
		/// </summary>
		public abstract IComplement[] Complements { get; }

		/// <summary>
		/// 戻り値の有無を表す値を取得します。
		/// </summary>
		public abstract bool HasReturnValue { get; }

		/// <summary>
		/// 戻り値の型を取得します。
		/// </summary>
		public abstract PType ReturnValueType { get; }

		/// <summary>
		/// 戻り値を利用する必要性を表す値を取得します。
		/// </summary>
		public abstract bool MustUseReturnValue { get; }

		/// <summary>
		/// 自分の型を取得します。
		/// </summary>
		public abstract PType DeclaringType { get; }

		/// <summary>
		/// 手順を実行するのに利用する動詞を取得します。
		/// </summary>
		public abstract string Verb { get; }

		/// <summary>
		/// 基本的な活用の一覧を取得します。
		/// </summary>
		public abstract IPName Verbs { get; }

		/// <summary>
		/// 省略可能な助詞のPParticle型を取得します。
		/// </summary>
		public abstract IPParticle DefaultParticle { get; }

		/// <summary>
		/// の形かどうかを表す値を取得します。
		/// </summary>
		public abstract bool IsNounForm { get; }

		/// <summary>
		/// 手順のインタフェース実装メンバの名前として公開されるシグネチャを取得します。
		/// </summary>
		/// <param name="forInterface">インタフェースに公開するかどうか。</param>
		public string GetSignature(bool forInterface)
		{
			// Built on the first call for each mode and kept in sig or sigForInterface. Complements,
			// UniqueName and HasReturnValue are read only then.
			string cached = forInterface ? sigForInterface : sig;
			if (cached == null)
			{
				StringBuilder builder = new StringBuilder();

				IComplement[] comp = this.Complements;
				// With a null or empty complement list, the signature is only UniqueName plus the
				// return marker.
				if (comp != null && comp.Length > 0)
				{
					List<string> sorted = new List<string>();
					for (int i = 0; i < comp.Length; i++)
					{
						IComplement complement = comp[i];
						// In interface mode a self complement contributes a fixed prefix and its
						// particle only. Implementations in different types therefore produce the
						// same string, while the other mode embeds DeclaringType.FullName.
						if (complement is ISelfComplement)
						{
							ISelfComplement self = complement as ISelfComplement;
							if (forInterface)
								sorted.Add(StringTable.LoadString892() + (self as 実補語定義型).Particle.Text);
							else
								sorted.Add(StringTable.LoadString893() + DeclaringType.FullName + StringTable.GetMemberSeparator() + (self as 実補語定義型).Particle.Text);
						}
						else if (complement is 実補語定義)
						{
							実補語定義 def = complement as 実補語定義;
							// An untyped real complement contributes its bare particle text; a
							// typed one is prefixed with its parameter type's full name.
							if (def.ParamType == null)
								sorted.Add(def.Particle.Text);
							else
								sorted.Add(StringTable.LoadString893() + def.ParamType.FullName + StringTable.GetMemberSeparator() + def.Particle.Text);
						}
						else if (complement is UserSingleParameter)
							sorted.Add(i.ToString());
					}
					// Parts are sorted so the same set of complements yields the same signature
					// whatever their declared order. A UserSingleParameter contributes its index,
					// so its position still matters. Complement kinds not handled above contribute
					// nothing.
					sorted.Sort();
					foreach (string part in sorted)
					{
						builder.Append(part);
						// Every part, including the last, is followed by the separator, so
						// UniqueName always comes after a separator when any part exists.
						builder.Append(StringTable.GetString79());
					}
				}
				builder.Append(this.UniqueName);

				// The trailing marker separates two procedures that differ only in whether they
				// return a value.
				if (this.HasReturnValue)
					builder.Append(StringTable.GetString69());

				cached = builder.ToString();
				if (forInterface)
					sigForInterface = cached;
				else
					sig = cached;
			}

			return cached;
		}

		/// <summary>
		/// 駆動に利用する助詞の一覧を取得します。
		/// </summary>
		public string[] GetParticles()
		{
			// There is no null check here, so Complements must be non-null when this is called.
			IComplement[] comp = this.Complements;
			List<string> particles = new List<string>(comp.Length);
			for (int i = 0; i < comp.Length; i++)
			{
				IComplement c = comp[i];
				// A real complement that is not attributive adds all of its particle names, since
				// one complement can answer to several. A formal complement adds its name part,
				// and every other kind adds nothing.
				if (c is  実補語定義 && !(c is IAttributiveComplement))
				{
					(c as  実補語定義).Particle.AddNamesTo(particles);
				}
				else if (c is 形式補語定義)
				{
					形式補語定義 _c = c as 形式補語定義;
					particles.Add(_c.NamePart);
				}
			}

			return particles.ToArray();
		}

		#endregion

		#region マッチ判定

		/// <summary>
		/// Neither receiver flag is set, so a missing complement can never be filled from a
		/// receiver.
		/// </summary>
		internal MatchCandidate MatchPrototype(IProcedurePrototype prototype, PType receiver)
		{
			return MatchProc(prototype, receiver, false, false, null);
		}

		/// <summary>
		/// Both flags are set and the caller's explicit receiver is passed on, so one missing
		/// complement can be supplied by that receiver.
		/// </summary>
		internal MatchCandidate MatchAsReceiver(IProcedurePrototype prototype, PType receiver, PType explicitReceiver)
		{
			return MatchProc(prototype, receiver, true, true, explicitReceiver);
		}

		/// <summary>
		/// The receiver is offered to complement matchers, but the call does not count as
		/// receiver-driven unless its sentence has a former part.
		/// </summary>
		internal MatchCandidate MatchLenient(IProcedurePrototype prototype, PType receiver)
		{
			return MatchProc(prototype, receiver, true, false, null);
		}

		/// <summary>
		/// Starts at PerfectMatch and walks the complements in order, lowering State and
		/// accumulating matchCount, Weight and Order. At the end, the number of matched complements
		/// must equal the prototype's ComplementCount.
		/// </summary>
		private MatchCandidate MatchProc(IProcedurePrototype prototype, PType receiver, bool recAvailable, bool recIsReceiver, PType explicitReceiver)
		{
			bool hasSelfCompl = false;

			MatchCandidate info;
			info = new MatchCandidate();
			info.State = MatchState.PerfectMatch;
			// Procedures of the global class are flagged so they rank ahead of the others.
			info.HasPriority = DeclaringType.IsGlobalClass;

			int matchCount = 0;
			int missingCount = 0;

			Landero.Model.Sentence sentence = prototype.BaseSentence;
			// A sentence with a former part supplies the explicit receiver and switches receiver
			// mode on, which the Missing branch below relies on.
			if (!recIsReceiver && sentence != null)
				if (sentence.Former != null)
				{
					explicitReceiver = sentence.Former.GetPType();
					recIsReceiver = true;
				}

			foreach (IComplement c in this.Complements)
			{
				// An extension-style parameter ends matching at once with Match, skipping the
				// remaining complements and all final checks.
				if (c is Landero.Model.ProcedureExtendSingleParameter)
				{
					info.State = MatchState.Match;
					return info;
				}
				else if (c is ISimpleComplement)
				{
					// A simple complement the call does not contain is a mismatch and stops the
					// loop.
					if (!((IComplementOwner)prototype).Contains(c))
					{
						info.State = MatchState.Mismatch;
						break;
					}

					PType type = prototype.GetParameterType(c);
					MatchLevels level = (c as ISimpleComplement).MatchType(type);
					// Matched and Positive count; Perfect counts and also adds weight. Any other
					// level counts nothing, which the final count comparison then catches.
					if (level == MatchLevels.Matched || level == MatchLevels.Positive)
						matchCount++;
					else if (level == MatchLevels.Perfect)
					{
						matchCount++;
						info.Weight++;
					}
				}
				else if (!(c is ExtendParameter) && info.State != MatchState.Mismatch)
				{
					if (c is ISelfComplement)
						hasSelfCompl = true;

					MatchLevels subresult;
					// A complement without its own matcher is Passed, which falls through every
					// branch below and changes nothing.
					if (c is IComplementMatch)
						subresult = (c as IComplementMatch).Match(prototype, receiver, recAvailable);
					else
						subresult = MatchLevels.Passed;
					// True only when the call wrote an ordinal phrase for this complement and the
					// complement accepts that ordinal.
					bool ordinalWritten = c is IOrdinalComplement && prototype.TryGetPhrase(c, out IPhrase ordinal) && ordinal is 序数詞句 && (c as IOrdinalComplement).Match(ordinal as 序数詞句);
					// An element of a receiver written for [自分]の【…】へ (「カードの1へ」) ranks as a written ordinal does, over a
					// procedure taking 「カードの1」 whole as its receiver (an index of カード, #130).
					ordinalWritten |= c is SelfAttributiveIndicatorComplement && subresult != MatchLevels.Mismatched && prototype.TryGetPhrase(c, out IPhrase element) && element is ObjectAccessPhrase;
					if (ordinalWritten)
						info.HasOrdinal = true;

					// A receiver given before the call (「T：…」) fills the self complement but is no
					// complement the call wrote, so it is not counted against the call's complements;
					// a call with no other complement (「T：開始する」) has no sentence and wrote none. A complement the call wrote
					// with the self complement's particle is another one (「ショートカットファイル：…を「説明」として作成」),
					// except the column of a receiver's ordinal or element, written after ： (「果物：2列へ」, 「果物：「品」へ」), also when
					// the receiver's type is known only at run time (「R：「名前」へ」 on a データ行).
					bool receiverCall = prototype is Landero.Model.レシーバ呼出句 || prototype is Converters.ProcedureInvocation && ((Converters.ProcedureInvocation)prototype).GetExpression() is Landero.Model.レシーバ呼出句;
					// Every non-self complement counts as written; only self complements go
					// through the receiver rules described above.
					bool written = !(c is ISelfComplement) || !(prototype is Landero.Model.レシーバ呼出句)
						&& (sentence == null ? prototype.ComplementCount > 0 : sentence.Contains(c))
						|| receiverCall && (ordinalWritten || c is SelfAttributiveIndicatorComplement && prototype.TryGetPhrase(c, out IPhrase _));
					// Only written complements add to matchCount and Assignable. A matched self
					// complement excludes the candidate even when it was not written.
					if (subresult == MatchLevels.Matched)
					{
						if (written) matchCount++;
						if (written) info.Assignable++;
						if (c is ISelfComplement)
							info.IsExcluded = true;
					}
					else if (subresult == MatchLevels.Perfect)
					{
						if (written) matchCount++;
						if (c is ISelfComplement)
							info.IsExcluded = true;
						info.Weight++;
					}
					else if (subresult == MatchLevels.ReceiverPassed)
					{
						// The receiver was taken as passed: the candidate is excluded but nothing
						// is counted.
						info.IsExcluded = true;
					}
					else if (subresult == MatchLevels.Positive)
					{
						// Positive counts whether or not it was written, and lowers the state to
						// Match.
						matchCount++;
						info.State = MatchState.Match;
					}
					else if (subresult == MatchLevels.Mismatched)
					{
						info.State = MatchState.Mismatch;
						break;
					}
					else if (subresult == MatchLevels.Missing)
					{
						// A missing complement is tolerated only in receiver mode, and only once.
						// Otherwise the state becomes Mismatch, but the loop goes on so later
						// simple complements are still counted.
						missingCount++;
						if (!recIsReceiver || missingCount > 1)
						{
							info.State = MatchState.Mismatch;
						}
						else
						{
							実補語定義 rc = c as 実補語定義;
							if (rc.IsLiteral)
							{
								// A literal complement is checked against the prototype's literal.
								// When it does not mismatch, the state is lowered to Match.
								if (rc.MatchLiteralType(prototype) == MatchLevels.Mismatched)
								{
									info.State = MatchState.Mismatch;
									continue;
								}
								else
									info.State = MatchState.Match;
							}
							else
							{
								// A variant parameter accepts any receiver and goes straight to
								// the Order increment. Otherwise the explicit receiver's type must
								// coerce to the parameter type: Perfect adds weight, Matched
								// lowers to Match, and anything else mismatches and skips Order.
								if (PType.IsVariant(rc.ParamType) == false)
								{
									if (rc.ParamType != null && explicitReceiver != null)
									{
										switch (PType.CoerceMatchType(rc.ParamType, explicitReceiver))
										{
											case MatchLevels.Perfect:
												info.Weight++;
												break;
											case MatchLevels.Matched:
												info.State = MatchState.Match;
												break;
											default:
												info.State = MatchState.Mismatch;
												continue;
										}
									}
									else
									{
										// In receiver mode with no explicit receiver, the
										// complement is passed over without changing State or
										// Order. Without receiver mode it is a mismatch.
										if (recIsReceiver && explicitReceiver == null)
											continue;
										info.State = MatchState.Mismatch;
										continue;
									}
								}
							}

							// Marks that the one missing complement was filled from the receiver.
							info.Order++;
						}
					}
				}
			}

			// IsPartial is set when the call's use of a return value agrees with whether this
			// procedure has one.
			if (prototype.UseReturnValue == this.HasReturnValue)
				info.IsPartial = true;

			bool b = info.State != MatchState.Mismatch;
			if (b)
			{
				// Without a self complement, and outside the global class, the declaring type
				// itself must accept the receiver.
				if (!hasSelfCompl && !this.DeclaringType.IsGlobalClass)
					b = this.DeclaringType.IsAssignable(receiver);

				// A procedure whose value must be used is rejected when the call discards it.
				if (this.MustUseReturnValue && !prototype.UseReturnValue)
					b = false;

				// For example, if the call wrote two complements and only one matched here, 1 != 2
				// and the result is Mismatch.
				if (b)
					b = matchCount == prototype.ComplementCount;

				if (!b)
					info.State = MatchState.Mismatch;
			}

			// Order grows by matchCount even for a mismatched candidate.
			info.Order += matchCount;

			// Outside receiver mode, exactly one missing complement reports MissingOne instead of
			// Mismatch, whatever else failed.
			if (!recIsReceiver && !b && missingCount == 1)
				info.State = MatchState.MissingOne;

			return info;
		}

		/// <summary>
		/// Every formal complement of this procedure must appear in the call, and the count must
		/// equal the call's FormalComplementCount, so a call that names an extra form fails. Other
		/// complement kinds are ignored.
		/// </summary>
		internal bool MatchesFormalComplements(IProcedurePrototype prototype)
		{
			bool match = true;
			int matchCount = 0;

			foreach (IComplement c in this.Complements)
			{
				if (c is 形式補語定義)
				{
					if (((IComplementOwner)prototype).Contains(c))
						matchCount++;
					else
					{
						match = false;
						break;
					}
				}
			}

			if (match)
				match = matchCount == prototype.FormalComplementCount;

			return match;
		}

		#endregion

		#region 表示用の文字列

		/// <summary>
		/// この手順の説明文字列を取得します。
		/// </summary>
		public virtual string GetDescription()
		{
			// The base has no description; overriding types may supply one.
			return null;
		}

		/// <summary>
		/// この手順の補語定義の一覧の文字列を取得します。
		/// </summary>
		public string GetParticlesStrings()
		{
			StringBuilder builder = new StringBuilder();
			this.AppendParticlesStrings(builder, true);
			return builder.ToString();
		}

		/// <summary>
		/// この手順の補語定義の一覧の文字列を構成する文字列を指定のビルダに追加します。
		/// </summary>
		public void AppendParticlesStrings(StringBuilder builder, bool showVariableName)
		{
			// A null complement list appends nothing, and null entries are skipped.
			IComplement[] comp = this.Complements;
			if (comp == null)
				return;

			// A self complement is not written in place. It is remembered and inserted at the
			// front after the loop; if there are several, the last one is used.
			ISelfComplement selfComplement = null;
			for (int i = 0; i < comp.Length; i++)
			{
				IComplement c = comp[i];
				if (c != null)
				{
					// Ordinal and attributive-indicator self complements are written where they
					// stand, prefixed by the declaring type's short name.
					if (c is SelfOrdinalComplement)
					{
						SelfOrdinalComplement ordinal = c as SelfOrdinalComplement;
						builder.Append(StringTable.LoadString893() + this.DeclaringType.Name + StringTable.GetMemberSeparator());
						builder.Append(StringTable.GetString144());
						AppendComplementString(builder, ordinal, showVariableName);
						builder.Append(ordinal.OrdinalParticle.Text);
					}
					else if (c is SelfAttributiveIndicatorComplement)
					{
						SelfAttributiveIndicatorComplement ai = c as SelfAttributiveIndicatorComplement;
						builder.Append(StringTable.LoadString893() + this.DeclaringType.Name + StringTable.GetMemberSeparator());
						builder.Append(StringTable.GetString144());
						AppendComplementString(builder, ai, showVariableName);
						builder.Append(ai.Particle.Text);
					}
					else if (c is ISelfComplement)
						selfComplement = c as ISelfComplement;
					else if (c is 形式補語定義)
					{
						形式補語定義 fm = c as 形式補語定義;
						builder.Append(fm.NamePart);
						builder.Append(StringTable.GetFormalSuffix());
					}
					else if (c is ExtendParameter)
						continue;
					else if (c is ProcedureExtendSingleParameter)
						continue;
					else if (c is 実補語定義)
					{
						実補語定義 complement = c as 実補語定義;
						// A complement that may be left out is wrapped between two marker strings.
						if (!complement.IsEssential)
							builder.Append(StringTable.LoadString894());
						AppendComplementString(builder, complement, showVariableName);
						builder.Append(complement.Particle.Text);
						if (!complement.IsEssential)
							builder.Append(StringTable.LoadString895());
					}
					else if (c is PTypeManagedParameter)
					{
						PTypeManagedParameter mp = c as PTypeManagedParameter;
						builder.Append(mp.Info.Name);
					}
					else if (c is UserSingleParameter)
						continue;
					else
						throw new InvalidOperationException();
				}
			}

			if (selfComplement != null)
			{
				string typeName;
				// With variable names shown, the declaring type's name leads the self complement;
				// otherwise a fixed placeholder does.
				if (showVariableName)
					typeName = StringTable.LoadString893() + this.DeclaringType.Name + StringTable.GetMemberSeparator();
				else
					typeName = StringTable.LoadString896();

				typeName += (selfComplement as 実補語定義型).Particle.Text;
				// Insert(0) puts this text before anything already in the builder, including text
				// the caller wrote before this method ran.
				builder.Insert(0, typeName);
			}
		}

		/// <summary>
		/// With names shown, the parameter name is enclosed, followed by the type name when
		/// IsDisplayValueType is set. Without names, only that type name is enclosed, or a
		/// placeholder is written when the type is not displayed.
		/// </summary>
		private void AppendComplementString(StringBuilder builder, 実補語定義 complement, bool showVariableName)
		{
			if (showVariableName)
			{
				builder.Append(StringTable.LoadString897());
				builder.Append(complement.ParameterName);
				if (complement.IsDisplayValueType)
					builder.Append(StringTable.GetString69() + complement.ParamType.Name);
				builder.Append(StringTable.GetParameterClose());
			}
			else
			{
				if (complement.IsDisplayValueType)
				{
					builder.Append(StringTable.LoadString897());
					builder.Append(complement.ParamType.Name);
					builder.Append(StringTable.GetParameterClose());
				}
				else
					builder.Append(StringTable.LoadString896());
			}
		}

		/// <summary>
		/// 指定の助詞を持つ補語定義が含まれるかどうかを判定します。
		/// </summary>
		/// <param name="particle">調査対象の助詞</param>
		/// <returns>無い場合はfalse、ある場合はtrue</returns>
		public bool ContainsParticle(string particle)
		{
			// Only self complements and real complements are searched; the first particle that
			// contains the text returns true.
			IComplement[] comp = this.Complements;

			if (comp == null)
				return false;

			for (int i = 0; i < comp.Length; i++)
			{
				IComplement c = comp[i];
				if (c != null)
				{
					if (c is ISelfComplement)
					{
						if ((c as 実補語定義型).Particle.Contains(particle))
							return true;
					}
					else if (c is 実補語定義)
						if ((c as 実補語定義).Particle.Contains(particle))
							return true;
				}
			}

			return false;
		}

		/// <summary>
		/// この手順の表示用文字列を取得します。
		/// </summary>
		public virtual string GetDisplayString()
		{
			StringBuilder builder = new StringBuilder();
			AppendDisplayStringParts(builder);
			// The return marker is written, followed by the return type's name unless that type is
			// variant.
			if (this.HasReturnValue)
			{
				builder.Append(StringTable.GetString69());
				if (PType.IsVariant(this.ReturnValueType) == false)
					builder.Append(this.ReturnValueType.Name);
			}
			// A global-class procedure names its type after the verb, while other types are
			// prefixed by AppendDisplayStringParts.
			if (this.DeclaringType.IsGlobalClass)
			{
				builder.Append(StringTable.GetString76());
				builder.Append(this.DeclaringType.Name);
			}
			return builder.ToString();
		}

		/// <summary>
		/// この手順のシグネチャの文字列を取得します。
		/// </summary>
		public virtual string GetSignatureString()
		{
			StringBuilder builder = new StringBuilder();
			AppendDisplayStringParts(builder);
			return builder.ToString();
		}

		private void AppendDisplayStringParts(StringBuilder builder)
		{
			IComplement[] comp = this.Complements;
			if (comp != null && comp.Length > 0)
			{
				// The declaring type is written first only when no self complement exists, because
				// a self complement writes the receiver itself. Global classes are never prefixed.
				bool selfComplemented = false;
				for (int i = 0; i < comp.Length; i++)
				{
					if (comp[i] is ISelfComplement)
					{
						selfComplemented = true;
						break;
					}
				}

				if (!selfComplemented && !this.DeclaringType.IsGlobalClass)
				{
					builder.Append(this.DeclaringType.Name);
					builder.Append(StringTable.LoadString898());
				}

				this.AppendParticlesStrings(builder, true);
			}
			else if (!this.DeclaringType.IsGlobalClass)
			{
				builder.Append(this.DeclaringType.Name);
				builder.Append(StringTable.LoadString898());
			}
			builder.Append(this.Verb);
		}

		/// <summary>
		/// この手順の宣言文字列を取得します。
		/// </summary>
		public string GetDeclearString(bool showVariableName)
		{
			StringBuilder builder = new StringBuilder();
			IComplement[] comp = this.Complements;
			// Unlike the display string, the declaration string has no type prefix and no return
			// part.
			if (comp != null && comp.Length > 0)
				this.AppendParticlesStrings(builder, showVariableName);
			builder.Append(this.Verb);

			return builder.ToString();
		}

		#endregion

		#region 手順の振る舞い

		internal virtual bool IsApplicable(IProcedurePrototype prototype, bool inPredicate, IVariableStore declared)
		{
			// The base accepts every call; overriding types can narrow this.
			return true;
		}

		/// <summary>
		///  この手順が指定のシグネチャに対応する手順定義と同じシグネチャであるかどうかを判定します。
		/// </summary>
		/// <param name="target">手順定義。</param>
		public virtual bool IsEqualSignature(手順定義 target)
		{
			// Each real complement here must be found among the target's real complements unless
			// it may be left out. Found ones, scope parameters and same-named formal parts are
			// tallied, and the tally must equal the target's complement count. For example, this
			// {を, optional に} against a target {を} gives 1 == 1 (true), but this {を} against a
			// target {を, に} gives 1 != 2 (false), so the check is not symmetric.
			if (target == this)
				return true;

			if (this.Verb != target.Verb)
				return false;

			IComplement[] sourceComp = this.Complements;
			IComplement[] comp = target.Complements;

			bool match = true;
			int ctrlIndex = 0;
			int ctrlCount = 0;
			foreach (IComplement c in sourceComp)
			{
				if (c is 実補語定義)
				{
					実補語定義 real = c as 実補語定義;
					ctrlCount++;
					IComplement comparison;
					if (target.FindParticle(real.Particle, out comparison))
					{
						ctrlIndex++;
						continue;
					}
					else if (real.IsEssential)
					{
						match = false;
						break;
					}
				}
				else if (c is PScopeParameter)
				{
					ctrlIndex++;
				}
				else if (c is 形式補語定義)
				{
					形式補語定義 form = c as 形式補語定義;
					ctrlCount++;
					foreach (IComplement _c in comp)
					{
						if (_c is 形式補語定義)
						{
							形式補語定義 _form = _c as 形式補語定義;
							if (form.NamePart == _form.NamePart)
								ctrlIndex++;
						}
					}
				}
			}

			if (match)
				match = ctrlIndex == comp.Length;

			return match;
		}

		/// <summary>
		/// Returns the first real complement whose particle contains the given one, with null in
		/// the out parameter when none does.
		/// </summary>
		private bool FindParticle(IPParticle particle, out IComplement realComplement)
		{
			IComplement[] comp = this.Complements;
			for (int i = 0; i < comp.Length; i++)
			{
				if (comp[i] is 実補語定義)
				{
					実補語定義 target = comp[i] as 実補語定義;
					if (target.Particle.Contains(particle))
					{
						realComplement = target;
						return true;
					}
				}
			}
			realComplement = null;
			return false;
		}

		/// <summary>
		/// この手順の必須項目の補語定義を抜き出して名前を取得します。
		/// </summary>
		public string GetName(動詞語 verb)
		{
			// Formal name parts are taken in declared order, unsorted, followed by the verb's
			// display name rather than Verb.
			StringBuilder builder = new StringBuilder();
			IComplement[] comp = this.Complements;
			if (comp != null)
			{
				for (int i = 0; i < comp.Length; i++)
				{
					if (comp[i] is 形式補語定義)
					{
						形式補語定義 fm = comp[i] as 形式補語定義;
						builder.Append(fm.NamePart);
					}
				}
			}

			builder.Append(verb.DisplayName);
			return builder.ToString();
		}

		/// <summary>
		/// Types are compared positionally, so the counts must be equal. Real complements use
		/// PType.MatchTypes and simple ones use MatchType; any other kind is skipped. Mismatched
		/// stops the loop, and Matched or Positive lowers the state to Match.
		/// </summary>
		internal MatchCandidate MatchArgumentTypes(PType[] ptypeList)
		{
			MatchCandidate info;
			info = new MatchCandidate();
			info.State = MatchState.PerfectMatch;

			IComplement[] comp = this.Complements;
			if (comp != null && comp.Length == ptypeList.Length)
			{
				info.State = MatchState.PerfectMatch;
				for (int i = 0; i < comp.Length; i++)
				{
					PType vt = ptypeList[i];
					MatchLevels match;
					if (comp[i] is 実補語定義)
						match = PType.MatchTypes((comp[i] as 実補語定義).ParamType, vt);
					else if (comp[i] is ISimpleComplement)
						match = (comp[i] as ISimpleComplement).MatchType(vt);
					else
						continue;

					if (match == MatchLevels.Mismatched)
					{
						info.State = MatchState.Mismatch;
						break;
					}
					else if (match == MatchLevels.Matched || match == MatchLevels.Positive)
						info.State = MatchState.Match;
				}
			}
			else
				info.State = MatchState.Mismatch;

			return info;
		}

		/// <summary>
		/// 呼び出しに該当するかを返します。名前（形式補語）と助詞の一つ一つがちょうど一つの補語に当たらなければ不一致です。
		/// </summary>
		/// <param name="names">語尾、識別子の名前コレクション</param>
		/// <param name="particles">助詞名のコレクション</param>
		/// <param name="types">型のコレクション（particles と同じ並び）</param>
		/// <param name="scopeType">レシーバ補語の不明省略時のスコープ型</param>
		internal MatchLevel IsMatch(string[] names, string[] particles, Type[] types, Type scopeType)
		{
			MatchLevel level = MatchLevel.PerfectMatch;
			int particleCount = particles != null ? particles.Length : 0;
			// Every name and particle the call passes must be taken by exactly one complement. For
			// example, particles {を, に} where only を matches a complement give formal 1 against
			// passed 2, which is Mismatch.
			int passedParamCount = (names != null ? names.Length : 0) + particleCount;
			if (particles != null && types != null && particles.Length != types.Length)
			{
				throw new ArgumentException("引数は同数である必要があります。");
			}

			int formalParamCount = 0;
			IComplement[] complements = this.Complements;
			for (int i = 0; i < complements.Length; i++)
			{
				IComplement complement = complements[i];
				if (complement is 形式補語定義)
				{
					// A call that writes no names (「カードから0を取得」) takes no form that has one (…をテキストで取得).
					if (names == null || Array.IndexOf(names, (complement as 形式補語定義).NamePart) == -1)
					{
						return MatchLevel.Mismatch;
					}
					formalParamCount++;
				}
				else if (particles == null || types == null)
				{
					// Without particles or types, non-formal complements are skipped entirely, so
					// only the call's names are checked and counted.
					continue;
				}

				if (complement is SelfOrdinalComplement)
				{
					SelfOrdinalComplement ordinal = complement as SelfOrdinalComplement;
					// One whose position is left out (「T：「Y」を挿入する」) is short of perfect, as the interpreter ranks a missing complement (自分へ's 挿入 is taken).
					if (!Array.Exists(particles, p => ordinal.MeasureParticle == p || ordinal.Particle.Contains(p)))
					{
						// A position the call leaves out lowers the level to Match rather than
						// failing.
						level = MatchLevel.Match;
					}
					// The first particle naming the ordinal is consumed. The measure particle
					// matches on its own; the ordinal's own particle must also pass the type
					// check.
					for (int j = 0; j < particleCount; j++)
					{
						// The position of an ordinal comes with its own particle (「Xの2番を」, 「Xの3文字から」, 「X：2番を」), as Invoke fills it.
						if (ordinal.MeasureParticle == particles[j] || ordinal.Particle.Contains(particles[j]) && ordinal.ValueType != null && types[j] != null && Accepts(ordinal.ValueType, types[j]))
						{
							if (ordinal.ValueType != null && types[j] != null)
							{
								if (!Accepts(ordinal.ValueType, types[j]))
								{
									return MatchLevel.Mismatch;
								}
							}
							else
							{
								level = MatchLevel.Match;
							}
							formalParamCount++;
							break;
						}
					}
				}
				else if (complement is IReceiverComplement)
				{
					IReceiverComplement receiver = complement as IReceiverComplement;
					bool isSpecified = false;
					for (int j = 0; j < particleCount; j++)
					{
						// A particle that names the receiver is type-checked when both types are
						// known. Without types, the call is accepted at Match when the declaring
						// type fits or the receiver type is unknown. Otherwise the level becomes
						// Mismatch and the particle is not counted.
						if (receiver.Particle.Contains(particles[j]))
						{
							if (receiver.ValueType != null && types[j] != null)
							{
								if (!Accepts(receiver.ValueType, types[j]))
								{
									return MatchLevel.Mismatch;
								}
							}
							else if (this.DeclaringType.IsAssignable(receiver.ValueType) || PType.IsUnknown(receiver.ValueType))
							{
								level = MatchLevel.Match;
							}
							else
							{
								level = MatchLevel.Mismatch;
								break;
							}
							formalParamCount++;
							isSpecified = true;
							break;
						}
					}
					// A receiver no particle names is taken as implied when the scope's type fits.
					if (!isSpecified && scopeType != null && this.DeclaringType.ManagedType.IsAssignableFrom(scopeType))
					{
						// An implied receiver raises both counters, so the final comparison stays
						// balanced.
						passedParamCount++;
						formalParamCount++;
					}
				}
				else if (complement is 実補語定義)
				{
					実補語定義 param = complement as 実補語定義;
					for (int j = 0; j < particleCount; j++)
					{
						if (param.Particle.Contains(particles[j]))
						{
							// 変数名・型名・リテラルはコールバック判定
							if (typeof(PVariableName).IsAssignableFrom(param.ManagedValueType) || typeof(PTypeName).IsAssignableFrom(param.ManagedValueType) || param.IsLiteral)
							{
								level = MatchLevel.Match;
							}
							else if (param.ValueType != null && types[j] != null)
							{
								// A script array goes to a .NET array parameter (byte[], though its type is バイナリデータ), as the interpreter ranks it.
								if (!Accepts(param.ValueType, types[j]) && !(param.ManagedValueType.IsArray && typeof(CoreLibrary.配列).IsAssignableFrom(types[j])))
								{
									// A number goes to a text as its text (リストボックス's 「Xからmを消す」), short of perfect, as the interpreter converts it.
									if (param.ManagedValueType != typeof(string) || !PType.IsNumber(PluginManager.ConvertType(types[j], true)))
									{
										return MatchLevel.Mismatch;
									}
									level = MatchLevel.Match;
								}
							}
							// A script array stays perfect for a .NET array parameter of no 種類 (データ表's 加える with object[], not Hashtable), and another value
							// for one its converter makes (a 辞書 for Hashtable, not object[]; any value is an object, so not コンソール's 表示 over a part's), as the interpreter ranks them.
							else if (typeof(CoreLibrary.配列).IsAssignableFrom(types[j]) ? !param.ManagedValueType.IsArray : param.ManagedValueType == typeof(object) || !PConverter.CanConvert(types[j], param.ManagedValueType))
							{
								level = MatchLevel.Match;
							}
							// Only the first particle that names this complement is consumed.
							formalParamCount++;
							break;
						}
					}
					// One that may not be left out (ロケール of 整える's として form) is given, as the interpreter requires it.
					if (param.IsEssential && !(param is DefaultComplement) && !Array.Exists(particles, p => param.Particle.Contains(p)))
					{
						return MatchLevel.Mismatch;
					}
				}
			}
			// Extra particles, or a particle taken by two complements, leave the counters unequal.
			if (formalParamCount != passedParamCount)
			{
				level = MatchLevel.Mismatch;
			}
			return level;
		}

		/// <summary>
		/// A .NET argument type fits a complement type that it is assignable to, or that is a number type when it is one.
		/// </summary>
		private static bool Accepts(PType complementType, Type argumentType)
		{
			// The .NET type is converted to a script type before the extended-type test.
			return complementType.ManagedType.IsAssignableFrom(argumentType) || complementType.IsExtendedType(PluginManager.ConvertType(argumentType, true));
		}

		/// <summary>
		/// 指定の助詞の補語定義が存在すれば実補語定義オブジェクトを取得します。
		/// </summary>
		public 実補語定義型 FindComplement(IPParticle particle)
		{
			// Particles are compared with ==, not with the Contains test the other lookups use.
			foreach (IComplement c in this.Complements)
			{
				if (c is 実補語定義型)
				{
					実補語定義型 realComplement = c as 実補語定義型;
					if (realComplement.Particle == particle)
						return realComplement;
				}
			}

			return null;
		}

		#endregion

		#region 表示・操作 プロパティ、メソッド

		/// <summary>
		/// この手順の略称自立語を含まない必須項目の名前を取得します。
		/// </summary>
		public string Name
		{
			get
			{
				// Formal name parts are taken in declared order, unsorted, unlike UniqueName.
				StringBuilder builder = new StringBuilder();
				IComplement[] comp = this.Complements;
				if (comp != null)
				{
					for (int i = 0; i < comp.Length; i++)
					{
						if (comp[i] is 形式補語定義)
						{
							形式補語定義 fm = comp[i] as 形式補語定義;
							builder.Append(fm.NamePart);
						}
					}
				}

				builder.Append(this.Verb);
				return builder.ToString();
			}
		}

		/// <summary>
		/// この手順の読み仮名を取得します。
		/// </summary>
		public virtual string Yomigana
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// この手順が抽象メソッドかどうかを表す値を取得します。
		/// </summary>
		public virtual bool IsAbstract
		{
			get { return false; }
		}

		/// <summary>
		/// この手順が静的メソッドかどうかを表す値を取得します。
		/// </summary>
		public virtual bool IsStatic
		{
			get { return false; }
		}

		/// <summary>
		/// Returns the first complement of type T in declared order, or null when there is none or
		/// the list is null.
		/// </summary>
		internal T FindComplementOfType<T>() where T : class, IComplement
		{
			IComplement[] comp = this.Complements;
			if (comp != null)
			{
				for (int i = 0; i < comp.Length; i++)
				{
					if (comp[i] is T)
						return comp[i] as T;
				}
			}

			return null;
		}
		internal ISelfComplement FindReceiverComplement()
		{
			return FindComplementOfType<ISelfComplement>();
		}

		/// <summary>
		/// 動詞の短縮名を取得します。
		/// </summary>
		public virtual string VerbShortName
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// 省略可能な助詞のPParticle型を持っているかどうかを表す値を取得します。
		/// </summary>
		public bool HasDefaultParticle
		{
			get
			{
				// True whenever the subclass supplies a non-null DefaultParticle.
				return this.DefaultParticle != null;
			}
		}

		/// <summary>
		/// この手順がオブジェクトの新規生成用の手順かどうかを表す値を取得します。
		/// </summary>
		public virtual bool IsCreateMethod
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// 開発環境で表示するかどうかを表す値を取得します。
		/// </summary>
		public virtual bool VisibleOnDesigner
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// 形式補語定義の名前部分と動詞から成る手順の名前を取得します。
		/// </summary>
		public virtual string UniqueName
		{
			get
			{
				StringBuilder builder = new StringBuilder();

				IComplement[] comp = this.Complements;
				// Formal name parts are sorted, and the result is used by GetSignature.
				if (comp != null && comp.Length > 0)
				{
					// For example, formal parts declared as {B, A} with verb V give "ABV", the
					// same as {A, B}.
					List<string> sorted = new List<string>();
					for (int i = 0; i < comp.Length; i++)
					{
						if (comp[i] is 形式補語定義)
						{
							形式補語定義 form = comp[i] as 形式補語定義;
							sorted.Add(form.NamePart);
						}
					}

					sorted.Sort();
					foreach (string part in sorted)
						builder.Append(part);
				}
				builder.Append(this.Verb);
				return builder.ToString();
			}
		}

		/// <summary>
		/// この手順の引数の数を取得します。
		/// </summary>
		internal int CountBeforeVirtual()
		{
			// Counts real complements only until the first virtual complement, which ends the
			// count.
			int paramCount = 0;
			IComplement[] comp = Complements;
			foreach (IComplement c in comp)
			{
				if (c is IVirtualComplement)
					break;
				if (c is 実補語定義)
					paramCount++;
			}

			return paramCount;
		}

		#endregion

		#region 手順

		/// <summary>
		/// 指定の助詞を持った補語定義を見つけます。
		/// </summary>
		/// <param name="助詞">補語定義を見つけるのに使用する助詞。</param>
		/// <returns>補語定義。</returns>
		[自分から]
		[手順名("補語定義を", "取得")]
		public IComplement 補語定義を取得([という] string 助詞)
		{
			// Returns the first real complement whose particle contains the given text, or null
			// when none does or the list is null.
			IComplement rc = null;
			IComplement[] complements = Complements;
			if (complements != null)
			{
				foreach (IComplement c in complements)
				{
					if (c is 実補語定義型 && (c as 実補語定義型).Particle.Contains(助詞))
					{
						rc = c as 実補語定義型;
						break;
					}
				}
			}

			return rc;
		}

		/// <summary>
		/// 手順に定義されたすべての補語を取得します。
		/// </summary>
		/// <returns>すべての補語定義。</returns>
		[自分から]
		[手順名("補語定義一覧を", "取得")]
		public IComplement[] 補語定義一覧を取得()
		{
			return Complements;
		}

		#endregion

		#region 手順のプロパティ

		[設定項目]
		public string 動詞
		{
			get
			{
				return Verb;
			}
			set
			{
			}
		}

		/// <summary>
		/// Returns the full display string, not the Name property.
		/// </summary>
		[設定項目]
		public virtual string 名前
		{
			get { return GetDisplayString(); }
		}

		[設定項目]
		public PType 定義型
		{
			get { return DeclaringType; }
		}

		[設定項目]
		public virtual PType 戻り値型
		{
			get { return ReturnValueType; }
			set { }
		}

		[設定項目]
		public virtual ISelfComplement レシーバ補語
		{
			get { return FindReceiverComplement(); }
			set { }
		}

		[設定項目]
		public string シグネチャ
		{
			// Exposes the cached non-interface signature.
			get { return this.GetSignature(false); }
		}

		#endregion
	}
}
