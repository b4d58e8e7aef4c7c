/*
 * Binds one call expression to the method it will run. A CreateInstanceFromSentenceStatus overload
 * picks the method, either through the frame's search or by ranking overloads against a receiver,
 * stores it through SetRightMethodInfo and returns a SentenceStatus. ExecuteCall then runs the
 * stored method through the status's container, so it relies on a selection having been made
 * first. Selection failures are reported on the frame and yield null; the one exception is the
 * list overload, which throws on a null receiver.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// システムからの呼び出しを扱うためのインスタンスを提供します。
	/// </summary>
	public class DynamicCallSite : ICallSite
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PMethodInfo _info;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IPrototypeExpression _expression;

		internal DynamicCallSite(IPrototypeExpression expression)
		{
			this._expression = expression;
		}

		/// <summary>
		/// When option is true the caller needs a result, so a method without a return value is
		/// reported as error 109, naming the verb text and the method name, and null is returned
		/// without running anything.
		/// </summary>
		internal ILanderoValue ExecuteCall(SentenceStatus b, bool option)
		{
			#region check

			var frame = b.StackFrame;
			if (option && !this._info.HasReturnValue)
			{
				frame.OperationError(
					new LanderoRuntimeException(
						109,
						b.VerbPhrase.ActualText + "(" + this._info.Name + ")"),
						(IStatement)_expression);
				return null;
			}
			#endregion // check

			var val = b.Container.ExecuteCall(this, b);
			// Only methods with a return value overwrite the frame's return value; for other
			// methods the frame's value is left as it was.
			if (this._info.HasReturnValue)
			{
				frame.ReturnValue = val;
			}
			return val;
		}

		internal SentenceStatus CreateInstanceFromSentenceStatus(RuntimeModel.ProcedureFrame frame)
		{
			var eb = SentenceStatus.GetInstance(this._expression, frame);
			if (eb == null) return null;
			PMethodInfo method;
			// Any match level other than Mismatch still returns null, with no error reported, when
			// the status says the method can't be called.
			MatchLevel level = frame.SearchRightMethod(eb, out method);
			if (level != MatchLevel.Mismatch)
			{
				if (eb.IsCallableMethod(method))
				{
					this.SetRightMethodInfo(method);
					return eb;
				}
			}
			else
			{
				動詞語 verb = this._expression.PVerb;

				// The error lists the overloads that fit the expression's shape, one per line, or
				// every overload of the verb when none fit.
				var overloads = verb.Overloads.GetMatchVerbOverloads(this._expression);

				var builder = new System.Text.StringBuilder();
				if (overloads.Count > 0)
				{
					for (int i = 0; i < overloads.Count; i++)
					{
						if (builder.Length > 0) builder.AppendLine();
						builder.Append(overloads[i].GetDisplayString());
					}
				}
				else
				{
					for (int i = 0; i < verb.Overloads.Count; i++)
					{
						if (builder.Length > 0) builder.AppendLine();
						builder.Append(verb.Overloads[i].GetDisplayString());
					}
				}

				frame.OperationError(new LanderoException(
					118,
					this.GetSentenceString(_expression),
					builder.ToString()));
			}
			return null;
		}

		private string GetSentenceString(IPrototypeExpression expression)
		{
			// For a sentence the text is rebuilt from types rather than from the source. Each
			// actual complement becomes its value type in brackets plus its particle, for example
			// [整数]を, and a null type shows as [無]. Formal complements keep their text, other
			// phrases are dropped, and the verb's display name comes last.
			if (expression is Sentence)
			{
				var st = expression as Sentence;
				var builder = new System.Text.StringBuilder();
				foreach (var e in st.Phrases)
				{
					if (e is ActualComplementPhrase)
					{
						var am = e as ActualComplementPhrase;
						var pType = am.Expression.GetPType();
						if (pType != null)
						{
							builder.Append("[" + pType.Name + "]");
						}
						else
						{
							builder.Append("[無]");
						}
						builder.Append(am.Particle.ActualText);
						continue;
					}
					if (e is 形式補語字句)
					{
						builder.Append(e.ActualText);
						continue;
					}
				}
				builder.Append(expression.PVerb.DisplayName);
				return builder.ToString();
			}
			return expression.VerbPhrase.ActualText;
		}

		internal SentenceStatus CreateInstanceFromSentenceStatus(RuntimeModel.ProcedureFrame frame, RuntimeModel.PObject receiverObject, System.Collections.Generic.IList<PMethodInfo> list)
		{
			if (receiverObject == null) throw new ArgumentNullException("receiverObject");

			SentenceStatus eb = new SentenceStatus(this._expression, frame, receiverObject);
			// A single candidate is taken without being evaluated; otherwise ranking errors are
			// reported on the frame and give null.
			if (list.Count == 1)
			{
				this.SetRightMethodInfo(list[0]);
			}
			else
			{
				try
				{
					var result = this.GetMatchIndex(eb, receiverObject.LanderoType, list, frame.RatingType);
					if (result != -1)
					{
						this.SetRightMethodInfo(list[result]);
					}
				}
				catch (LanderoException e)
				{
					frame.OperationError(e);
					return null;
				}
			}
			return eb;
		}

		internal void SetRightMethodInfo(PMethodInfo item)
		{
			this._info = item;

			if (this._expression is Sentence)
			{
				var x = this._expression as Sentence;
				x.SetMethodInfoChangeInvoke(item);
			}
		}

		internal SentenceStatus CreateInstanceFromSentenceStatus(RuntimeModel.ProcedureFrame frame, RuntimeModel.PObject receiverObject, 動詞語 verb)
		{
			// A missing receiver is reported as an error and no status is created.
			if (receiverObject == null)
			{
				frame.OperationError(new LanderoException("レシーバが決まりません。"));
				return null;
			}

			SentenceStatus eb = new SentenceStatus(this._expression, frame, receiverObject);

			List<PMethodInfo> list = new List<PMethodInfo>();
			PType rtype = receiverObject.LanderoType;
			// Only overloads declared on the receiver's type or on a type it inherits from are
			// candidates; if there are none, the result is null and no error is reported.
			foreach (var item in verb.Overloads)
			{
				if (rtype.IsInherit(item.DeclaringType))
				{
					list.Add(item);
				}
			}

			int c = list.Count;
			if (c == 0)
			{
				return null;
			}
			else if (c == 1)
			{
				this.SetRightMethodInfo(list[0]);
				return eb;
			}
			{
				int index;
				try
				{
					index = this.GetMatchIndex(eb, receiverObject.LanderoType, list, frame.RatingType);
					if (index != -1)
					{
						this.SetRightMethodInfo(list[index]);
						return eb;
					}
				}
				catch (LanderoException e)
				{
					frame.OperationError(e);
				}
				return null;
			}
		}

		/// <summary>
		/// Keeps the non-abstract overloads whose Evaluate accepts the call, then returns the index
		/// of a single survivor or throws. With several survivors, the one whose declaring type has
		/// the lowest GetInheritLevel from the receiver wins: level 2 at index 0 and level 1 at
		/// index 3 give index 3. A tie at the lowest level throws error 117 listing the tied
		/// overloads. With no survivor it throws error 118 listing the overloads whose phrases
		/// alone fit.
		/// </summary>
		private int GetMatchIndex(SentenceStatus a, PType type, IList<PMethodInfo> list, PType ratingType)
		{
			List<int> indexList = new List<int>();
			for (int i = 0; i < list.Count; i++)
			{
				if (!list[i].DeclaringType.IsAbstract)
				{
					if (list[i].Evaluate(a, type, ratingType)) indexList.Add(i);
				}
			}

			int result = -1;
			if (indexList.Count == 1)
			{
				result = indexList[0];
			}
			else if (indexList.Count > 1)
			{
				int minValue = -1;
				var oldCandidate = indexList;
				indexList = new List<int>(oldCandidate.Count);
				foreach (var e in oldCandidate)
				{
					int i = type.GetInheritLevel(list[e].DeclaringType);
					if (i < minValue || minValue == -1)
					{
						minValue = i;
						indexList.Clear();
					}
					if (i == minValue)
					{
						if (indexList.Contains(e))
						{
							throw new System.InvalidOperationException();
						}
						indexList.Add(e);
					}
				}
				if (indexList.Count == 1)
				{
					result = indexList[0];
				}
				else
				{
					string omsg;
					if (indexList.Count == 0)
						omsg = CreateOverloadMessage(oldCandidate, list);
					else
						omsg = CreateOverloadMessage(indexList, list);
					throw new LanderoException(
						117,
						a.VerbPhrase.ActualText,
						omsg);
				}
			}
			else
			{
				var pls = GetAllReceiverComplementKind(list);
				if (indexList.Count > 1 && pls.Count != 0)
				{
					string omsg2 = CreateOverloadMessage(indexList, list);
					throw new LanderoException(
						117,
						a.VerbPhrase.ActualText,
						omsg2);
				}
				if (list.Count > 0)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i].EvaluatePhrase(a))
						{
							if (!indexList.Contains(i))
								indexList.Add(i);
						}
					}
				}
				string omsg = CreateOverloadMessage(indexList, list);
				throw new LanderoException(
						118,
						a.VerbPhrase.ActualText,
						omsg);
			}
			return result;
		}

		/// <summary>
		/// <see cref="PMethodInfo"/>を取得します。
		/// </summary>
		public PMethodInfo MethodInfo
		{
			get
			{
				return this._info;
			}
		}

		/// <summary>
		/// <see cref="IPrototypeExpression"/>を取得します。
		/// </summary>
		public IPrototypeExpression Expression
		{
			get
			{
				return this._expression;
			}
		}

		/// <summary>
		/// For each method only its first receiver complement counts, and that complement's
		/// particle names are appended to the shared list.
		/// </summary>
		internal static List<string> GetAllReceiverComplementKind(IList<PMethodInfo> methods)
		{
			var list = new List<string>();
			foreach (var item in methods)
			{
				var col = item.Complements;
				for (int i = 0; i < col.Length; i++)
				{
					if (col[i] is IReceiverComplement)
					{
						var r = col[i] as IReceiverComplement;
						r.Particle.AddNamesTo(list);
						break;
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Each index selects a method whose display string becomes one line, in the order of the
		/// index list.
		/// </summary>
		internal static string CreateOverloadMessage(List<int> list, IList<PMethodInfo> methods)
		{
			string[] messages = new string[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				PMethodInfo m = methods[list[i]];
				messages[i] = m.GetDisplayString();
			}
			return string.Join(Environment.NewLine, messages);
		}
	}
}
