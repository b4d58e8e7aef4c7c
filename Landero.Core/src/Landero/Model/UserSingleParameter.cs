/*
 * Describes a positional parameter with no particle: it ties an argument variable to its place in
 * the parameter list and to the heading phrases it came from. ParameterPType, ParameterType,
 * MatchType and GetPType all read the variable's ValueType at each call, so assigning Variable
 * later changes all of them. Its text and range are computed from the phrases through PPhrase.
 */
using System;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 助詞を持たず、位置で受け取る仮引数 (はじめの手順の「(値)」など) です。
    /// </summary>
    public class UserSingleParameter : IUserParameter, IVariableParameter, ISimpleComplement
    {
        /// <summary>
        /// Unlike the other fields this one is not readonly, because the Variable setter replaces
        /// it. The type members dereference it, so it must be non-null when they are read.
        /// </summary>
        private PArgVariable variable;
        private readonly int index;
        private readonly IPhrase[] phrases;

        public UserSingleParameter(PArgVariable variable, int index, IPhrase[] phrases)
        {
            this.variable = variable;
            this.index = index;
            this.phrases = phrases;
        }

        /// <summary>
        /// 値を受け取る引数の変数を取得または設定します。
        /// </summary>
        public PArgVariable Variable
        {
            get { return variable; }
            set { variable = value; }
        }

        #region ISimpleComplement

        /// <summary>
        /// 仮引数の並びの中の位置を取得します。
        /// </summary>
        public int Index
        {
            get { return index; }
        }

        public PType ParameterPType
        {
            get { return variable.ValueType; }
        }

        public Type ParameterType
        {
            // A parameter whose variable has no ValueType yields null here instead of throwing.
            get { return variable.ValueType == null ? null : variable.ValueType.ManagedType; }
        }

        public MatchLevels MatchType(PType argPType)
        {
            // Passes the parameter's type first and the argument's type second.
            return PType.MatchTypes(variable.ValueType, argPType);
        }

        #endregion

        #region IPhrase

        public IPhrase[] Phrases
        {
            get { return phrases; }
        }

        public string Text
        {
            get { return PPhrase.ToString(phrases); }
        }

        public string ActualText
        {
            get { return Text; }
        }

        public string DisplayText
        {
            get { return Text; }
        }

        public CodeRange Range
        {
            get { return PPhrase.GetRange(phrases); }
        }

        public int TextLength
        {
            get { return Range.Length; }
        }

        public virtual PhraseTypes PhraseType
        {
            get { return PhraseTypes.UserComplement; }
        }

        public PType GetPType()
        {
            return variable.ValueType;
        }

        public ICodeElement GetElementFromPosition(IPositionComparer position)
        {
            return PPhrase.FindElementFromPosition(position, phrases);
        }

        #endregion
    }
}
