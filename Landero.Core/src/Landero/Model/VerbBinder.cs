/*
 * Chooses the procedure that a verb call should run and prepares its CallContext. The scope form
 * of Bind resolves overloads through ckb and reports a missing procedure only when mustBeFound is
 * set. The receiver form chooses from a given list, skipping procedures of abstract types and
 * narrowing ties with OverloadCollection.aht. BindWithComplements selects with ahm and fills one
 * missing essential complement from the scope's cim. Failures return null, and the errors raised
 * list the candidates' display strings: 117 when several fit, 118 when none does.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Landero.TypeModel;

namespace Landero.Model {

	/// <summary>
	/// CallContext の作成を補助するクラスです。
	/// </summary>
	static class VerbBinder {

		/// <summary>
		/// CallContext を作成します。
		/// </summary>
		/// <param name="prototypeExp"></param>
		/// <param name="runtime"></param>
		/// <param name="mustBeFound"></param>
		/// <returns>対処する手順が見つからなかった場合 null 値</returns>
		internal static CallContext Bind(IPrototypeExpression prototypeExp, RuntimeModel.ScopeBase runtime, bool mustBeFound) {
			// When avx gives no context, null is returned without reporting anything.
			CallContext mh = CallContext.avx(prototypeExp, runtime);
			if (mh == null) {
				return null;
			}
			手順定義 procedure;
			// A state accepted by bd.bke binds the procedure only if avu also accepts it. A failed
			// avu returns null with no error, and an error is raised only when no match was found
			// and mustBeFound is set.
			if (bd.bke(mh.ckb.ahs(mh, out procedure))) {
				if (mh.avu(procedure)) {
					mh.avp(procedure);
					return mh;
				}
			} else if (mustBeFound) {
				RuntimeError(prototypeExp, runtime);
			}
			return null;
		}

		/// <summary>
		/// CallContext を作成します。
		/// </summary>
		/// <param name="prototypeExp"></param>
		/// <param name="runtime"></param>
		/// <param name="receiverObject"></param>
		/// <param name="procedures"></param>
		/// <returns></returns>
		internal static CallContext Bind(IPrototypeExpression prototypeExp, RuntimeModel.ScopeBase runtime, ILanderoValue receiverObject, IList<手順定義> procedures) {
			// A single candidate is bound without any applicability check. With several,
			// MethodIndexSelect picks one or returns -1 after reporting an error.
			if (receiverObject == null) {
				throw new ArgumentNullException("receiverObject");
			}
			CallContext ph = new CallContext(prototypeExp, runtime, receiverObject);
			if (procedures.Count == 1) {
				ph.avp(procedures[0]);
			}
			else {
				int index = MethodIndexSelect(ph, receiverObject.LanderoType, procedures);
				if (index == -1) {
					return null;
				}
				ph.avp(procedures[index]);
			}

			return ph;
		}

		/// <summary>
		/// Keeps the procedures whose acz result has clr set, skipping those declared on abstract
		/// types. For example, survivors {0,2} narrowed by aht to {2} select index 2. If narrowing
		/// leaves several, or none, error 117 lists the narrowed set, or the survivors when nothing
		/// was left. No survivors at all gives error 118 listing what adc accepts. Any outcome
		/// other than a single index returns -1.
		/// </summary>
		private static int MethodIndexSelect(CallContext current, PType receiverType, IList<手順定義> procedures) {
			List<int> index = new List<int>();
			for (int i = 0; i < procedures.Count; i++) {
                if (procedures[i].DeclaringType.IsAbstract) {
                    continue;
                }
				if (procedures[i].acz(current, receiverType).clr) {
					index.Add(i);
				}
			}
			int resultIndex = -1;
			if (index.Count == 1) {
				resultIndex = index[0];
			}
			else if (index.Count > 1) {
				List<int> testIndex = OverloadCollection.aht(procedures, current, null, index);
				if (testIndex.Count == 1) {
					resultIndex = testIndex[0];
				}
				else {
					string procedureNames;
					if (testIndex.Count == 0) {
						procedureNames = TrueOverloadsToString(index, procedures);
					}
					else {
						procedureNames = TrueOverloadsToString(testIndex, procedures);
					}
					current.ave.aao(117, current.動詞字句.ActualText, procedureNames);
				}
			}
			else {    // count == 0
				for (int i = 0; i < procedures.Count; i++) {
					if (procedures[i].adc(current) && !index.Contains(i)) {
						index.Add(i);
					}
				}
				string procedureNames = TrueOverloadsToString(index, procedures);
				current.ave.aao(118, current.動詞字句.ActualText, procedureNames);
			}
			return resultIndex;
		}

		/// <summary>
		/// CallContext を作成します。
		/// </summary>
		/// <param name="prototypeExp"></param>
		/// <param name="runtime"></param>
		/// <returns></returns>
		internal static CallContext BindWithComplements(IPrototypeExpression prototypeExp, RuntimeModel.ScopeBase runtime) {
			CallContext mh = CallContext.avx(prototypeExp, runtime);
			if (mh == null) {
				return null;
			}
			手順定義 procedure = SelectSelfProcedureName(mh, runtime);
			if (procedure != null) {
				// Only the first essential complement missing from the expression is filled, using
				// the scope's cim under that particle. Whether the call is valid is still decided
				// by avu.
				foreach (IComplement complement in procedure.Complements) {
					if (complement is 実補語定義) {
						実補語定義 paramComplement = (実補語定義)complement;
						if (!prototypeExp.Contains(paramComplement) && paramComplement.IsEssential) {
							mh.avq(paramComplement.Particle, runtime.cim);
							break;
						}
					}
				}
				if (mh.avu(procedure)) {
					mh.avp(procedure);
					return mh;
				}
			} else {
				RuntimeError(prototypeExp, runtime);
			}
			return null;
		}

		/// <summary>
		/// Matches come from ahm with runtime.cix. There is no second narrowing step, so two or
		/// more matches are reported as ambiguous straight away.
		/// </summary>
		private static 手順定義 SelectSelfProcedureName(CallContext current, RuntimeModel.ScopeBase runtime) {
			OverloadCollection procedures = current.ckb;
			List<int> index = procedures.ahm(current, runtime.cix);

			int resultIndex = -1;
			if (index.Count == 1) {
				resultIndex = index[0];
			}
			else if (index.Count > 1) {
				string methodNames = TrueOverloadsToString(index, procedures);
				runtime.aao(117, current.動詞字句.ActualText, methodNames);
				return null;
			}
			else {    // count == 0
				for (int i = 0; i < procedures.Count; i++) {
					if (procedures[i].adc(current) && !index.Contains(i)) {
						index.Add(i);
					}
				}
				string procedureNames = TrueOverloadsToString(index, procedures);
				runtime.aao(118, current.動詞字句.ActualText, procedureNames);
				return null;
			}
			if (resultIndex == -1) {
				return null;
			}
			return procedures[resultIndex];
		}

		/// <summary>
		/// Lists, one per line, the overloads that ahp finds for the expression, or every overload
		/// of the verb when it finds none. It then raises error 118 with a readable form of the
		/// call.
		/// </summary>
		private static void RuntimeError(IPrototypeExpression prototypeExp, RuntimeModel.ScopeBase runtime) {
			動詞語 verb = prototypeExp.PVerb;
			List<手順定義> procedures = verb.Overloads.ahp(prototypeExp);
			StringBuilder sb = new StringBuilder();
			// prototypeExpから生成された引数と一致する動詞が見つかった場合はそれを優先して表示
			if (procedures.Count > 0) {
				for (int i = 0; i < procedures.Count; i++) {
					if (sb.Length > 0) { sb.AppendLine(); }
					sb.Append(procedures[i].GetDisplayString());
				}
			}
			// 見つからなかった場合は動詞のOverloadsを表示
			else {
				foreach (手順定義 item in verb.Overloads) {
					if (sb.Length > 0) { sb.AppendLine(); }
					sb.Append(item.GetDisplayString());
				}
			}
			runtime.aao(new LanderoException(118, ToStringForMethodCallError(prototypeExp), sb.ToString()));
		}

		/// <summary>
		/// For a sentence, each complement is shown as its expression type in brackets followed by
		/// its particle, or [無] when there is no type, and formal complements appear as written.
		/// The verb's display name comes last, so a complement of type T with particle を before
		/// verb V gives "[T]をV". Any other expression gives the verb token's text.
		/// </summary>
		private static string ToStringForMethodCallError(IPrototypeExpression expression) {
			if (expression is Sentence) {
				Sentence sentence = expression as Sentence;
				StringBuilder sb = new StringBuilder();
				foreach (Phrase.IPhrase phrase in sentence.Phrases) {
					if (phrase is Phrase.実補語句) {
						Phrase.実補語句 objectPhrase = phrase as Phrase.実補語句;
						PType ptype = objectPhrase.Expression.GetPType();
						if (ptype != null) {
							sb.Append("[" + ptype.Name + "]");
						} else {
							sb.Append("[無]");
						}
						sb.Append(objectPhrase.Particle.ActualText);
					} else if (phrase is 形式補語字句) {
						sb.Append(phrase.ActualText);
					}
				}
				sb.Append(sentence.PVerb.DisplayName);
				return sb.ToString();
			}
			return expression.動詞字句.ActualText;
		}

		/// <summary>
		/// Maps the indices to the display strings of the methods and joins them with newlines; an
		/// empty list gives an empty string.
		/// </summary>
		private static string TrueOverloadsToString(List<int> overloads, IList<手順定義> methods) {
			string[] overloadNames = new string[overloads.Count];
			for (int i = 0; i < overloads.Count; i++) {
				手順定義 procedure = methods[overloads[i]];
				overloadNames[i] = procedure.GetDisplayString();
			}
			return String.Join(Environment.NewLine, overloadNames);
		}
	}
}
