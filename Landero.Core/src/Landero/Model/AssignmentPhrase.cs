/*
 * Wraps a member-name phrase and a value phrase into one container phrase whose type is taken from
 * the value side. The two parts are exposed through Phrases in source order, and the display text
 * joins their display texts with a separator supplied by Strings.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 属性に値を代入する代入文のことを表します
    /// </summary>
    public class 属性値代入句 : PhraseContainer
    {
        /// <summary>
        /// メンバー名を表す句を取得します。
        /// </summary>
        public readonly IPhrase MemberName;

        /// <summary>
        /// 属性の値を表す句を取得します。
        /// </summary>
        public readonly IPhrase AssignValue;

        /// <summary>
        /// Built once in the constructor, so Phrases always returns this same two-element array,
        /// with the name first and the value second.
        /// </summary>
        private readonly IPhrase[] _phrases;

        internal 属性値代入句(IPhrase memberName, IPhrase value)
        {
            this.MemberName = memberName;
            this.AssignValue = value;
            _phrases = new IPhrase[] { memberName, value };
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", this.Text, GetType().Name);
        }

        public override string DisplayText
        {
            get
            {
                return MemberName.DisplayText + Strings.GetGobaKey() + AssignValue.DisplayText;
            }
        }

        public override IPhrase[] Phrases
        {
            get { return this._phrases; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.属性値代入句; }
        }

        public override PType GetPType()
        {
            // Only the value phrase decides the type, so an assignment of an 整数 value reports the
            // 整数 type whatever the member is.
            return AssignValue.GetPType();
        }
    }
}
