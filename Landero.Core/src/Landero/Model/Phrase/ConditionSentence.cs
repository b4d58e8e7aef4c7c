/*
 * Stores a comparison condition as the whole formula plus separate left and right operand phrases.
 * Phrases and Formula return the same formula array, and the type is always the plugin Boolean
 * type. The constructor stores all three values as given and does not relate the operands to the
 * formula.
 */
using System;

using Landero.TypeModel;

#pragma warning disable 660,661 // operator == ver

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 条件文「[名前]][式][比較演算子][式]」フレーズを格納します。
	/// </summary>
	public class ConditionSentence : PhraseContainer, IConditionPhrase
	{
        /// <summary>
        /// These fields are hidden from the debugger view; the public properties expose the same
        /// values.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IPhrase[] formula;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IPhrase leftPhrase;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IPhrase rightPhrase;

		internal ConditionSentence(IPhrase[] formula, IPhrase leftPhrase, IPhrase rightPhrase)
		{
			this.formula = formula;
			this.leftPhrase = leftPhrase;
			this.rightPhrase = rightPhrase;
		}

		public override IPhrase[] Phrases
		{
			get { return formula; }
		}

		public IPhrase LeftPhrase
		{
			get
			{
				return leftPhrase;
			}
		}

		public IPhrase RightPhrase
		{
			get
			{
				return rightPhrase;
			}
		}

		public IPhrase[] Formula
		{
			get
			{
				return formula;
			}
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.ConditionSentence;
			}
		}

		public override PType GetPType()
		{
			return PluginManager.ConvertType(WKTypes.Boolean);
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", this.Text, GetType().Name);
		}
	}
}
