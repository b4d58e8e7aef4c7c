/*
 * Represents the sentence-ending token that declares a variable, wrapping a required PVariable and
 * the phrases that make up the declaration. Its name, debug text and value type are all read from
 * that variable.
 */
using System;
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
	/// <summary>
	/// <remarks>
	/// 「～を〈型を/なし〉記憶する」文末トークンを表します。
	/// </remarks>
	/// </summary>
	public class DeclareVariablePhrase : PhraseContainer, IVariableToken
	{
		private PVariable mVariable;
		private IPhrase[] mPhrases;

		public DeclareVariablePhrase(PVariable variable, IPhrase[] phrases)
		{
			// The variable is required because ActualText, DisplayText and GetPType all read from
			// it. The phrases array is not checked, so Phrases returns it as given, including
			// null.
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}

			mVariable = variable;
			mPhrases = phrases;
		}

		/// <summary>
		/// フレーズを取得します。
		/// </summary>
        public override IPhrase[] Phrases
        {
        	get { return this.mPhrases; }
        }

        /// <summary>
        /// 宣言した変数情報を取得します。
        /// </summary>
        public PVariable Variable
        {
            get { return this.mVariable; }
        }

        /// <summary>
        /// 実際のテキストを取得します。
        /// </summary>
        public override string ActualText
        {
            // Gives the declared variable's name rather than the source text of the phrase.
            get { return this.mVariable.Name; }
        }

        /// <summary>
        /// デバッグ用のテキストを取得します。
        /// </summary>
        public override string DisplayText
        {
            get
            {
                return this.Text + " (" + this.Variable.DisplayMode + ")";
            }
        }

        /// <summary>
        /// フレーズ種類を取得します。
        /// </summary>
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.DeclareVariablePhrase; }
		}

		/// <summary>
		/// この句の型を取得します
		/// </summary>
		/// <returns></returns>
		public override PType GetPType()
		{
			// A declaration takes the declared variable's value type, so anything asking for this
			// phrase's type sees the variable's type.
			return Variable.ValueType;
		}

		public override string ToString()
		{
			// Puts Text first, then the class name in parentheses, then the line number after a
			// colon.
			return string.Format("{2}({0}):{1}", GetType().Name, this.Position.LineNo, this.Text);
		}
	}
}
