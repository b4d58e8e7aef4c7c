/*
 * Exit and continue statements. Both wrap a parsed sentence through SpecialSentence and differ
 * only in the phrase type they report.
 */
namespace Landero.Model.Statement
{
	/// <summary>
	/// 中断文を表します
	/// </summary>
	public class ExitStatement : SpecialSentence
    {
        /// <summary>
        /// Takes the whole sentence and stores no extra data.
        /// </summary>
        internal ExitStatement(Sentence sentence)
            : base(sentence)
        {
        }

        #region IStatement メンバ
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.ExitStatement; }
		}

		#endregion
	}

	/// <summary>
	/// 継続文を表します
	/// </summary>
	public class ContinueStatement : SpecialSentence
    {
        internal ContinueStatement(Sentence sentence)
            : base(sentence)
        {
        }

        #region IStatement メンバ
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.ContinueStatement; }
		}

		#endregion
	}
}
