/*
 * Extends ConditionSentence with the trailing suffix phrase of the condition. The formula,
 * operands and Boolean type still come from the base class.
 */
#pragma warning disable 660,661 // operator == ver

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 条件文サフィックス「[式]でなければならない」フレーズを格納します。
	/// </summary>
	public class ConditionSentenceSuffix : ConditionSentence
	{
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private 条件末尾字句 suffixPhrase;
		
		internal ConditionSentenceSuffix(IPhrase[] formula, IPhrase leftPhrase, IPhrase rightPhrase, 条件末尾字句 suffixPhrase)
			: base(formula, leftPhrase, rightPhrase)
		{
			// Only the suffix is stored here; everything else is handled by the base constructor.
			this.suffixPhrase = suffixPhrase;
		}

		public 条件末尾字句 SuffixPhrase
		{
			get
			{
				return suffixPhrase;
			}
		}
	}
}
