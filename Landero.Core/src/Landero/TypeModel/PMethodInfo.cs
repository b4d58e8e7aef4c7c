/*
 * Describes a procedure (手順) by its complements, verb and declaring type, and builds from them the
 * strings and checks used elsewhere: signatures and unique names for identity, display and
 * declaration strings, and match levels that decide whether a call fits. Subclasses supply the
 * abstract members. The two signatures are cached on first use, and the other derived strings are
 * rebuilt from Complements on each access. The GetMatchLevel overloads walk Complements in order,
 * let each complement judge the call through PassedAt, count the complements it consumes, and
 * require that count to equal the call's complement count.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.TypeModel
{
	/// <summary>
	/// 手順の定義情報を保持します。
	/// </summary>
	[種類("手順定義")]
	public abstract class PMethodInfo : IPMemberInfo, ILanderoClass
	{
		/// <summary>
		/// Cached on first GetSignature call with forInterface false.
		/// </summary>
		private string mSignature;

		/// <summary>
		/// Cached on first GetSignature call with forInterface true.
		/// </summary>
		private string mInterfaceSignature;

		/// <summary>
		/// 修飾子を取得します。
		/// </summary>
		public abstract AccessModifiers Modifier { get; }
		/// <summary>
		/// 補語定義一覧を取得します。
		/// 常にレシーバ補語が先頭、その後は文法上の併記順に補語が並びます。
		/// </summary>
		public abstract IComplement[] Complements { get; }
		/// <summary>
		/// 戻り値の有無を取得します。
		/// </summary>
		public abstract bool HasReturnValue { get; }
		/// <summary>
		/// 戻り値の型を取得します。
		/// </summary>
		public abstract PType ReturnValueType { get; }
		/// <summary>
		/// 定義型を取得します。
		/// </summary>
		public abstract PType DeclaringType { get; }
		/// <summary>
		/// 動詞を取得します。
		/// </summary>
		public abstract string Verb { get; }
		/// <summary>
		/// 標準名を取得します。
		/// </summary>
		public abstract IPName Verbs { get; }
		/// <summary>
		/// 既定の助詞を取得します。
		/// </summary>
		public abstract IPParticle DefaultParticle { get; }
		/// <summary>
		/// 末尾固定かどうかを取得します。
		/// </summary>
		public abstract bool IsFixedSuffix { get; }
		
		#region シグネチャ/Equal

		/// <summary>
		/// Builds a key that ignores complement order. Each receiver, particle or user single
		/// complement adds one part, the parts are sorted and joined with trailing commas, and
		/// UniqueName is appended. For example, a receiver with particle を in a type named A.T plus
		/// an untyped に complement gives the parts "[A.T]を" and "に" in sorted order, each followed
		/// by a comma, then UniqueName.
		/// </summary>
		public string GetSignature(bool forInterface)
		{
			string cached = forInterface ? mInterfaceSignature : mSignature;
			// A null cache means the signature has not been built yet. Once stored it is never
			// rebuilt, so Complements, DeclaringType and UniqueName must not change after the
			// first call.
			if (cached == null)
			{
				StringBuilder signature = new StringBuilder();
				IComplement[] complements = this.Complements;
				if (complements != null && complements.Length > 0)
				{
					// シグネチャには並び順を含めない
					SortedArrayList<string> parts = new SortedArrayList<string>();
					for (int i = 0; i < complements.Length; i++)
					{
						IComplement complement = complements[i];
						// The receiver test runs first, so a complement that is both a receiver
						// and a particle complement is written as a receiver.
						if (complement is IReceiverComplement)
						{
							IReceiverComplement rc = complement as IReceiverComplement;
							if (forInterface)
							{
								// The interface form writes [自分] instead of the declaring type's
								// name, so implementations in different types produce the same
								// key.
								parts.Add("[自分]" + rc.Particle.Text);
							}
							else
							{
								parts.Add("[" + this.DeclaringType.FullName + "]" + rc.Particle.Text);
							}
						}
						else if (complement is ParticleComplement)
						{
							ParticleComplement pc = complement as ParticleComplement;
							if (pc.ValueType == null)
							{
								parts.Add(pc.Particle.Text);
							}
							else
							{
								parts.Add("[" + pc.ValueType.FullName + "]" + pc.Particle.Text);
							}
						}
						else if (complement is UserSingleParameter)
						{
							// The part is the complement's position, so the key depends on where
							// this parameter sits.
							parts.Add(i.ToString());	// 用意している変数宣言はすべて別々の手順として扱う
						}
					} // for
					foreach (string part in parts)
					{
						signature.Append(part);
						signature.Append(",");
					}
				}
				// UniqueName is appended last and brings in the formal name parts and the verb.
				// Formal complements add no part above.
				signature.Append(this.UniqueName);
				cached = signature.ToString();
				if (forInterface)
				{
					mInterfaceSignature = cached;
				}
				else
				{
					mSignature = cached;
				}
			}
			
			return cached;
		}

		/// <summary>
		/// 補語の助詞名と識別子名の一覧を返します。
		/// 既定の補語は含みません。
		/// </summary>
		public string[] GetParticles()
		{
			IComplement[] complements = this.Complements;
			List<string> particles = new List<string>(complements.Length);
			for (int i = 0; i < complements.Length; i++)
			{
				IComplement complement = complements[i];
				if (complement is ParticleComplement && !(complement is IDefaultComplement))
				{
					ParticleComplement declParam = complement as ParticleComplement;
					declParam.Particle.AddNamesTo(particles);
				}
				else if (complement is FormalComplement)
				{
					FormalComplement declParam = complement as FormalComplement;
					particles.Add(declParam.NamePart);
				}
			}

			return particles.ToArray();
		}
		#endregion

		/// <summary>
		/// Runs the check without validation and accepts both PerfectMatch and Match; the passed
		/// count is discarded.
		/// </summary>
		internal bool Corresponds(IProcedurePrototype method, PType fromType)
		{
			int passedParamCount;
			MatchLevel result = this.GetMatchLevel(method, fromType, false, out passedParamCount);
			return result == MatchLevel.PerfectMatch || result == MatchLevel.Match;
		}

		/// <summary>
		/// Begins at PerfectMatch and can only move down. CountPerfect counts a complement,
		/// CountMatched counts it and lowers the level to Match, Passed counts nothing, and any
		/// other result gives Mismatch and stops. For example, a receiver returning CountPerfect
		/// plus a particle returning CountMatched, against a call whose ComplementCount is 2, gives
		/// Match. The same call with a count of 3 gives Mismatch.
		/// </summary>
		internal MatchLevel GetMatchLevel(IProcedurePrototype method, PType fromType, bool validation, out int passedParamCount)
		{
			PType thisType = method.ScopeType;
			bool hasReceiver = false;
			MatchLevel level = MatchLevel.PerfectMatch;
			int formalParamCount = 0;
			// PassedAt adds to this count through its ref argument.
			passedParamCount = 0;

			IComplement[] complements = this.Complements;
			foreach (IComplement complement in complements)
			{
				// A ProcedureExtendSingleParameter ends the check at once with Match, skipping the
				// receiver and count checks below.
				if (complement is ProcedureExtendSingleParameter)
				{
					return MatchLevel.Match;
				}
				else if (complement is PScopeParameter || complement is UserSingleParameter)
				{
					continue;
				}
				else if (complement is PTypeManagedParameter)
				{
					// A managed type parameter counts as consumed without any test.
					formalParamCount++;
					continue;
				}

				if (complement is IReceiverComplement)
				{
					hasReceiver = true;
				}

				PassedResult result;
				if (complement is ParticleComplement)
				{
					ParticleComplement declParam = complement as ParticleComplement;
					result = declParam.PassedAt(method, fromType, validation, ref passedParamCount);
				}
				else if (complement is FormalComplement)
				{
					FormalComplement declParam = complement as FormalComplement;
					result = declParam.PassedAt(method, fromType, validation, ref passedParamCount);
				}
				else
				{
					result = PassedResult.Passed;
				}

				// 判定
				if (result == PassedResult.CountPerfect)
				{
					formalParamCount++;
				}
				else if (result == PassedResult.CountMatched)
				{
					formalParamCount++;
					level = MatchLevel.Match;
				}
				else if (result != PassedResult.Passed)
				{
					level = MatchLevel.Mismatch;
					break;
				}
			}

			// レシーバ補語が省略されている場合はパスドを0と数えない
			if (level != MatchLevel.Mismatch)
			{
				// A procedure on a non-global type that has no receiver complement can only be
				// reached when a from type is given.
				if (!hasReceiver && !this.DeclaringType.IsGlobalClass)
				{
					if (fromType == null)
					{
						level = MatchLevel.Mismatch;
					}
				}
			}

			// カウントチェック
			if (level != MatchLevel.Mismatch)
			{
				// 識別子扱いの場合もチェックしている。
				if (formalParamCount != method.ComplementCount)
				{
					level = MatchLevel.Mismatch;
				}
			}

			return level;
		}

		/// <summary>
		/// Works like the validation overload, but runs PassedAt without validation and tolerates
		/// one complement that PassedAt reports as Missing. A missing complement is not counted as
		/// consumed. If it is a literal, ValidateLiteral decides between Mismatch and Match.
		/// Otherwise its declared value type must pass IsAssignable against toType, or be unknown,
		/// which lowers the level to Match.
		/// </summary>
		internal MatchLevel GetMatchLevel(IProcedurePrototype method, PType fromType, PType toType, out int passedParamCount)
		{
			PType thisType = method.ScopeType;
			bool hasReceiver = false;
			MatchLevel level = MatchLevel.PerfectMatch;
			int formalParamCount = 0;
			passedParamCount = 0;

			IComplement[] complements = this.Complements;
			int missingComplementCount = 0;
			foreach (IComplement complement in complements)
			{
				if (complement is ProcedureExtendSingleParameter)
				{
					return MatchLevel.Match;
				}
				else if (complement is PScopeParameter || complement is UserSingleParameter)
				{
					continue;
				}
				else if (complement is PTypeManagedParameter)
				{
					formalParamCount++;
					continue;
				}

				if (complement is IReceiverComplement)
				{
					hasReceiver = true;
				}

				PassedResult result;
				if (complement is ParticleComplement)
				{
					ParticleComplement declParam = complement as ParticleComplement;
					result = declParam.PassedAt(method, fromType, false, ref passedParamCount);
				}
				else if (complement is FormalComplement)
				{
					FormalComplement declParam = complement as FormalComplement;
					result = declParam.PassedAt(method, fromType, false, ref passedParamCount);
				}
				else
				{
					result = PassedResult.Passed;
				}

				// 判定
				if (result == PassedResult.CountPerfect)
				{
					formalParamCount++;
				}
				else if (result == PassedResult.CountMatched)
				{
					formalParamCount++;
					level = MatchLevel.Match;
				}
				else if (result == PassedResult.Mismatch)
				{
					level = MatchLevel.Mismatch;
					break;
				}
				else if (result == PassedResult.Missing)
				{
					// A second missing complement ends the loop without changing the level,
					// leaving the receiver and count checks to decide.
					if (missingComplementCount > 0)
					{
						// 欠落補語が２つ以上あるケースを無視する
						break;
					}
					missingComplementCount++;

					ParticleComplement declParam = complement as ParticleComplement;
					if (declParam.IsLiteral)
					{
						// 欠落補語がリテラルの場合
						if (!declParam.ValidateLiteral(method))
						{
							level = MatchLevel.Mismatch;
							break;
						}
						// 不明リテラルを検査して当たり
						else
						{
							level = MatchLevel.Match;
							continue;
						}
					}

					// 未知名補語と型が推論できない
					if (declParam.ValueType == null || !declParam.ValueType.IsAssignable(toType))
					{
						// ただし不明名補語で、なにがしか推論があれば継続する
						if (PType.IsUnknown(declParam.ValueType))
						{
							level = MatchLevel.Match;
						}
						else
						{
							level = MatchLevel.Mismatch;
							break;
						}
					}
				}
			}

			// レシーバ補語が省略されている場合はパスドを0と数えない
			if (level != MatchLevel.Mismatch)
			{
				if (!hasReceiver && !this.DeclaringType.IsGlobalClass)
				{
					if (fromType == null)
					{
						level = MatchLevel.Mismatch;
					}
				}
			}

			// カウントチェック
			if (level != MatchLevel.Mismatch)
			{
				// 識別子扱いの場合もチェックしている。
				if (formalParamCount != method.ComplementCount)
				{
					level = MatchLevel.Mismatch;
				}
			}

			return level;
		}

		/// <summary>
		/// Only formal complements are compared. Each must be contained in the call, and their
		/// number must equal the call's formal complement count, so a procedure with none matches
		/// only calls that have none.
		/// </summary>
		internal bool CorrespondingReturnValue(IProcedurePrototype method)
		{
			bool isMatch = true;
			int formalParamCount = 0;
			IComplement[] complements = this.Complements;
			foreach (IComplement complement in complements)
			{
				if (complement is FormalComplement)
				{
					if (!method.Contains(complement))
					{
						isMatch = false;
						break;
					}
					formalParamCount++;
				}
			}
			if (isMatch)
			{
				isMatch = formalParamCount == method.FormalComplementCount;
			}
			return isMatch;
		}

		/// <summary>
		/// 呼び出しに該当するかを返します。
		/// </summary>
		/// <param name="names">語尾、識別子の名前コレクション</param>
		/// <param name="particles">助詞名のコレクション</param>
		/// <param name="types">型のコレクション</param>
		/// <param name="scopeType">レシーバ補語の不明省略時のスコープ型</param>
		public MatchLevel IsMatch(string[] names, string[] particles, Type[] types, Type scopeType)
		{
			MatchLevel level = MatchLevel.PerfectMatch;
			int particleCount = particles != null ? particles.Length : 0;
			// Passed items start as the number of names plus the number of particles; null arrays
			// count as zero.
			int passedParamCount = (names != null ? names.Length : 0) + (particles != null ? particleCount : 0);

			// types[j] is read at the same index as particles[j], so both arrays must have the
			// same length.
			if (particles != null && types != null && particles.Length != types.Length)
			{
				throw new ArgumentException("引数は同数である必要があります。");
			}

			int formalParamCount = 0;
			IComplement[] complements = this.Complements;
			for (int i = 0, max = complements.Length; i < max; i++)
			{
				IComplement complement = complements[i];
				if (complement is FormalComplement)
				{
					FormalComplement formal = complement as FormalComplement;

					// 識別子のチェック
					if (names == null)
					{
						// With no names given, a formal complement is neither checked nor counted.
						continue;
					}
					if (Array.IndexOf(names, formal.NamePart) == -1)
					{
						return MatchLevel.Mismatch;
					}
					formalParamCount++;
				}
				else
				{
					if (particles == null || types == null)
					{
						continue;
					}
				}


				// 助詞のチェック
				if (complement is ReceiverOrdinalComplement)
				{
					ReceiverOrdinalComplement ordinal = complement as ReceiverOrdinalComplement;
					for (int j = 0; j < particleCount; j++)
					{
						// An ordinal receiver matches by equal measure particle. Other complements
						// match through Particle.Contains.
						if (ordinal.MeasureParticle == particles[j])
						{
							// 型判断ができる場合はチェックする
							if (ordinal.ValueType != null && types[j] != null)
							{
								Type thisType = ordinal.ValueType.ManagedType;
								// A complement accepts a runtime type that is assignable to its
								// managed type or is an extended type of it. With no type on
								// either side, the level drops to Match instead.
								if (!thisType.IsAssignableFrom(types[j]) && !ordinal.ValueType.IsExtendedType(types[j]))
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
						if (receiver.Particle.Contains(particles[j]))
						{
							// 型判断ができる場合はチェックする
							if (receiver.ValueType != null && types[j] != null)
							{
								Type thisType = receiver.ValueType.ManagedType;
								if (!thisType.IsAssignableFrom(types[j]) && !receiver.ValueType.IsExtendedType(types[j]))
								{
									return MatchLevel.Mismatch;
								}
							}
							else if (this.DeclaringType.IsAssignable(receiver.ValueType))
							{
								level = MatchLevel.Match;
							}
							else if (PType.IsUnknown(receiver.ValueType))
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
					// If no particle names the receiver but the scope type fits the declaring
					// type, the implicit receiver is added to both counts so they stay balanced.
					if (!isSpecified && scopeType != null && this.DeclaringType.ManagedType.IsAssignableFrom(scopeType))
					{
						passedParamCount++;
						formalParamCount++;
					}
				}
				else if (complement is ParticleComplement)
				{
					ParticleComplement param = complement as ParticleComplement;
					for (int j = 0; j < particleCount; j++)
					{
						if (param.Particle.Contains(particles[j]))
						{
							// 変数名・型名はコールバック判定
							if (typeof(PVariableName).IsAssignableFrom(param.ManagedValueType))
							{
								level = MatchLevel.Match;
							}
							else if (typeof(PTypeName).IsAssignableFrom(param.ManagedValueType))
							{
								level = MatchLevel.Match;
							}
							// リテラルはコールバック判定
							else if (param.IsLiteral)
							{
								level = MatchLevel.Match;
							}
							// 型判断ができる場合はチェックする
							else if (param.ValueType != null && types[j] != null)
							{
								Type thisType = param.ValueType.ManagedType;
								if (!thisType.IsAssignableFrom(types[j]) && !param.ValueType.IsExtendedType(types[j]))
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
			}
			// Any name or particle that no complement consumed leaves the consumed count below the
			// passed count, giving Mismatch.
			if (formalParamCount != passedParamCount)
			{
				level = MatchLevel.Mismatch;
			}

			return level;
		}

		/// <summary>
		/// Includes variable names.
		/// </summary>
		public string GetParticlesStrings()
		{
			StringBuilder builder = new StringBuilder();
			this.AppendParticlesStrings(builder, true);
			return builder.ToString();
		}

		/// <summary>
		/// 補語と既定の動詞を指定されたビルダの末尾に書き込みます。
		/// </summary>
		/// <param name="builder">書き込み先のビルダ</param>
		/// <param name="showVariableName">変数宣言を含めるかどうか</param>
		public void AppendParticlesStrings(StringBuilder builder, bool showVariableName)
		{
			// Null entries are skipped. Branch order matters, because a complement matching
			// several kinds takes the first branch that applies. With showVariableName, an
			// optional complement named x, statically typed as 数, with particle に, is written
			// 〈【x:数】に〉. Without it, the same complement is written 〈【数】に〉. Managed types and
			// dynamically typed complements show ～ in place of the type.
			IComplement[] complements = this.Complements;
			if (complements == null)
			{
				return;
			}
			for (int i = 0; i < complements.Length; i++)
			{
				IComplement complement = complements[i];
				if (complement == null)
				{
					continue;
				}
				if (complement is ReceiverOrdinalComplement)
				{
					ReceiverOrdinalComplement param = complement as ReceiverOrdinalComplement;
					builder.Append("[" + this.DeclaringType.Name + "]");
					builder.Append("の");
					builder.Append(showVariableName ? "【" + param.ParameterName + "】" : "～");
					builder.Append(param.MeasureParticle);
				}
				else if (complement is IReceiverComplement)
				{
					IReceiverComplement param = complement as IReceiverComplement;
					builder.Append(showVariableName ? "[" + this.DeclaringType.Name + "]" : "～");
					builder.Append(param.Particle.Text);
				}
				else if (complement is OrdinalComplement)
				{
					OrdinalComplement param = complement as OrdinalComplement;
					builder.Append(showVariableName ? "【" + param.ParameterName + "】" : "～");
					builder.Append(param.MeasureParticle);
				}
				else if (complement is FormalComplement)
				{
					FormalComplement param = complement as FormalComplement;
					builder.Append(param.NamePart);
					builder.Append(" ");
				}
				else if (complement is PScopeParameter || complement is ProcedureExtendSingleParameter)
				{
				}
				else if (complement is ParticleComplement)
				{
					ParticleComplement param = complement as ParticleComplement;

					// オプション引数ならば括弧を付けて区別する
					if (!param.IsEssential)
					{
						builder.Append("〈");
					}

					if (showVariableName)
					{
						builder.Append("【");
						builder.Append(param.ParameterName);
						if (param.ValueType != null && !(param.ValueType is PTypeManaged) && param.IsStaticTyping)
						{
							builder.Append(":" + param.ValueType.Name);
						}
						builder.Append("】");
					}
					else if (param.ValueType != null && !(param.ValueType is PTypeManaged) && param.IsStaticTyping)
					{
						builder.Append("【");
						builder.Append(param.ValueType.Name);
						builder.Append("】");
					}
					else
					{
						builder.Append("～");
					}

					builder.Append(param.Particle.Text);

					// オプション引数ならば括弧を付けて区別する
					if (!param.IsEssential)
					{
						builder.Append("〉");
					}
				}
				else if (complement is PTypeManagedParameter)
				{
					PTypeManagedParameter info = complement as PTypeManagedParameter;
					builder.Append(info.Info.Name);
				}
				else if (complement is UserSingleParameter)
				{
				}
				else
				{
					// Any complement kind not listed above stops the rendering with an exception.
					throw new InvalidOperationException();
				}
			}
		}

		/// <summary>
		/// 指定した助詞を含むか返します。
		/// </summary>
		/// <param name="particle"></param>
		/// <returns></returns>
		public bool ContainsParticle(string particle)
		{
			IComplement[] complements = this.Complements;
			if (complements == null)
			{
				return false;
			}
			for (int i = 0; i < complements.Length; i++)
			{
				IComplement complement = complements[i];
				if (complement == null)
				{
					continue;
				}
				if (complement is IReceiverComplement)
				{
					IReceiverComplement param = complement as IReceiverComplement;
					if (param.Particle.Contains(particle))
					{
						return true;
					}
				}
				else if (complement is ParticleComplement)
				{
					ParticleComplement param = complement as ParticleComplement;
					if (param.Particle.Contains(particle))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 表示用の文字列を取得します。
		/// </summary>
		public string GetDisplayString()
		{
			StringBuilder builder = new StringBuilder();

			IComplement[] complements = this.Complements;
			if (complements != null && complements.Length != 0)
			{
				// レシーバ補語があれば定義型は省略する
				bool hasReceiver = false;
				for (int i = 0; i < complements.Length; i++)
				{
					IComplement complement = complements[i];
					if (complement is IReceiverComplement)
					{
						hasReceiver = true;
					}
				}
				if (!hasReceiver && !this.DeclaringType.IsGlobalClass)
				{
					builder.Append(this.DeclaringType.Name);
					builder.Append("：");
				}
				this.AppendParticlesStrings(builder, true);
			}
			else if (!this.DeclaringType.IsGlobalClass)
			{
				builder.Append(this.DeclaringType.Name);
				builder.Append("：");
			}

			builder.Append(this.Verb);

			if (this.DeclaringType.IsGlobalClass)
			{
				builder.Append("@");
				builder.Append(this.DeclaringType.Name);
			}

			return builder.ToString();
		}

		#region ライブラリ関連

		/// <summary>
		/// エディタ上の表示文字列を生成して返します。
		/// </summary>
		public string GetDeclearString(bool showVariableName)
		{
			StringBuilder builder = new StringBuilder();

			IComplement[] complements = this.Complements;
			if (complements != null && complements.Length != 0)
			{
				this.AppendParticlesStrings(builder, showVariableName);
			}

			builder.Append(this.Verb);
			return builder.ToString();
		}

		internal virtual bool CanCall(IProcedurePrototype method, bool validation, Landero.Model.MatchContext context)
		{
			// The base version allows every call.
			return true;
		}

		/// <summary>
		/// 指定した手順と同じシグネチャであるかを返します。
		/// </summary>
		public bool IsEqualSignature(PMethodInfo info)
		{
			if (info == this)
			{
				return true;
			}
			bool isEqual = true;
			int matchCount = 0;
			IComplement[] otherComplements = info.Complements;
			foreach (IComplement complement in this.Complements)
			{
				// This branch always ends with continue or break, so the tests below see only
				// non-particle complements.
				if (complement is ParticleComplement)
				{
					ParticleComplement param = complement as ParticleComplement;
					IComplement found;
					if (info.TryGetParticleComplement(param.Particle, out found))
					{
						matchCount++;
						continue;
					}
					if (!param.IsEssential)
					{
						continue;
					}
					isEqual = false;
					break;
				}
				if (complement is PScopeParameter)
				{
					matchCount++;
				}
				else if (complement is FormalComplement)
				{
					FormalComplement formal = complement as FormalComplement;
					// Every formal complement in info with the same name part adds one to the
					// count.
					foreach (IComplement other in otherComplements)
					{
						if (other is FormalComplement)
						{
							FormalComplement otherFormal = other as FormalComplement;
							if (formal.NamePart == otherFormal.NamePart)
							{
								matchCount++;
							}
						}
					}
				}
			}
			if (isEqual)
			{
				isEqual = matchCount == otherComplements.Length;
			}
			return isEqual;
		}

		/// <summary>
		/// Returns the first particle complement whose particle contains the given one.
		/// </summary>
		private bool TryGetParticleComplement(IPParticle particle, out IComplement complement)
		{
			IComplement[] complements = this.Complements;
			for (int i = 0; i < complements.Length; i++)
			{
				if (complements[i] is ParticleComplement)
				{
					ParticleComplement param = complements[i] as ParticleComplement;
					if (param.Particle.Contains(particle))
					{
						complement = param;
						return true;
					}
				}
			}
			complement = null;
			return false;
		}

		/// <summary>
		/// 指定した動詞による手順の文字列を取得します。
		/// </summary>
		public string GetName(動詞語 verb)
		{
			StringBuilder name = new StringBuilder();
			IComplement[] complements = this.Complements;
			if (complements != null)
			{
				for (int i = 0; i < complements.Length; i++)
				{
					if (complements[i] is FormalComplement)
					{
						FormalComplement parameter = complements[i] as FormalComplement;
						name.Append(parameter.NamePart);
					}
				}
			}
			name.Append(verb.DisplayName);
			return name.ToString();
		}

		/// <summary>
		/// Pairs complements and phrases by position, so both must have the same length. A null
		/// phrase is passed to MatchType as a null type. A Match from a particle complement does
		/// not lower the level, but one from a managed type parameter does. Other complement kinds
		/// are not checked.
		/// </summary>
		internal MatchLevel GetMatchLevel(IPhrase[] phrases)
		{
			MatchLevel level;
			IComplement[] complements = this.Complements;
			if (complements != null && complements.Length == phrases.Length)
			{
				level = MatchLevel.PerfectMatch;
				for (int i = 0; i < complements.Length; i++)
				{
					PType phraseType = phrases[i] != null ? phrases[i].GetPType() : null;
					if (complements[i] is ParticleComplement)
					{
						ParticleComplement param = complements[i] as ParticleComplement;
						MatchLevel result = param.MatchType(phraseType);
						if (result != MatchLevel.Mismatch)
						{
							continue;
						}
						level = MatchLevel.Mismatch;
						break;
					}
					if (complements[i] is PTypeManagedParameter)
					{
						PTypeManagedParameter param = complements[i] as PTypeManagedParameter;
						MatchLevel result = param.MatchType(phraseType);
						if (result == MatchLevel.Mismatch)
						{
							level = MatchLevel.Mismatch;
							break;
						}
						if (result == MatchLevel.Match)
						{
							level = MatchLevel.Match;
						}
					}
				}
			}
			else
			{
				level = MatchLevel.Mismatch;
			}
			return level;
		}

		/// <summary>
		/// 手順の文字列を取得します。
		/// 助詞付きの動詞のみで表現される。
		/// </summary>
		public string Name
		{
			get
			{
				StringBuilder name = new StringBuilder();
				IComplement[] complements = this.Complements;
				if (complements != null)
				{
					for (int i = 0; i < complements.Length; i++)
					{
						if (complements[i] is FormalComplement)
						{
							FormalComplement parameter = complements[i] as FormalComplement;
							name.Append(parameter.NamePart);
						}
					}
				}
				name.Append(this.Verb);
				return name.ToString();
			}
		}

		/// <summary>
		/// 手順の読み仮名を取得します。
		/// </summary>
		public virtual string Yomigana
		{
			get { return null; }
		}

		/// <summary>
		/// 否定型であるかどうかを取得します。
		/// </summary>
		public bool IsNegativeVerb
		{
			// The negative form is recognised only by UniqueName ending in なし.
			get { return this.UniqueName.EndsWith("なし"); }
		}

		/// <summary>
		/// レシーバ補語を取得します。
		/// </summary>
		internal IReceiverComplement ReceiverComplement
		{
			// Returns the first receiver complement, or null when there is none.
			get
			{
				IComplement[] complements = this.Complements;
				if (complements != null)
				{
					for (int i = 0; i < complements.Length; i++)
					{
						if (complements[i] is IReceiverComplement)
						{
							return complements[i] as IReceiverComplement;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// 省略動詞を取得します。
		/// </summary>
		public string VerbShortName
		{
			get
			{
				return Landero.Constants.HandlerString(this.Verb);
			}
		}

		/// <summary>
		/// 既定の助詞を持つか返します。
		/// </summary>
		public bool HasDefalutParticle
		{
			get { return this.DefaultParticle != null; }
		}

		#region コンストラクタ系メソッドの判断

		/// <summary>
		/// 型のコンストラクタであるかどうかを取得します。
		/// </summary>
		public virtual bool IsCreateMethod
		{
			get { return false; }
		}

		public virtual bool VisibleOnDesigner
		{
			get { return true; }
		}
		#endregion


		/// <summary>
		/// 本体の一意な識別用文字列を取得します。
		/// 識別子の名前を整列して連結し、動詞を付けたものになります。
		/// </summary>
		public virtual string UniqueName
		{
			get
			{
				StringBuilder name = new StringBuilder();
				IComplement[] complements = this.Complements;
				if (complements != null && complements.Length > 0)
				{
					SortedArrayList<string> parameters = new SortedArrayList<string>();
					for (int i = 0; i < complements.Length; i++)
					{
						if (complements[i] is FormalComplement)
						{
							FormalComplement parameter = complements[i] as FormalComplement;
							parameters.Add(parameter.NamePart);
						}
					}
					foreach (string parameter in parameters)
					{
						name.Append(parameter);
					}
				}

				name.Append(this.Verb);
				return name.ToString();
			}
		}
		#endregion

		#region メンバーメソッド

		[手順名("補語定義を", "取得")]
		[自分("から")]
		public IComplement 補語定義を取得([という] string 助詞)
		{
			// Returns the first complement implementing IParticleComplement whose particle
			// contains the given 助詞, or null.
			IComplement complement = null;
			IComplement[] filteredComplements = this.Complements;
			if (filteredComplements != null)
			{
				foreach (IComplement testComplement in filteredComplements)
				{
					if (testComplement is IParticleComplement && (testComplement as IParticleComplement).Particle.Contains(助詞))
					{
						complement = testComplement as IParticleComplement;
						break;
					}
				}
			}
			return complement;
		}

		[手順名("補語定義一覧を", "取得")]
		[自分("から")]
		public IComplement[] 補語定義一覧を取得()
		{
			return this.Complements;
		}
		#endregion

		#region メンバープロパティ

		[設定項目]
		public string 動詞
		{
			get { return this.Verb; }
			set { }
		}

		[設定項目]
		public virtual string 名前
		{
			// The same text as GetDisplayString, including the type prefix or @ suffix.
			get { return this.GetDisplayString(); }
		}

		/// <summary>
		/// 定義型を取得します。
		/// </summary>
		[設定項目]
		public PType 定義型
		{
			get { return this.DeclaringType; }
		}

		/// <summary>
		/// 戻り値の型を取得します。
		/// </summary>
		[設定項目]
		public virtual PType 戻り値型
		{
			get { return this.ReturnValueType; }
			set { }
		}

		/// <summary>
		/// レシーバ補語を取得します。
		/// </summary>
		[設定項目]
		public virtual IComplement レシーバ補語
		{
			get { return this.ReceiverComplement; }
			set { }
		}

		/// <summary>
		/// 手順の文字列を取得します。
		/// 内部処理に利用されます。
		/// </summary>
		[設定項目]
		public string シグネチャ
		{
			// Uses the non-interface form.
			get { return this.GetSignature(false); }
		}
		#endregion
	}
}
