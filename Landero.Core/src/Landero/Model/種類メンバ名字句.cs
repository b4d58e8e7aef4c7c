/*
 * Base for tokens already bound to a type member. GetMember returns that bound member directly and
 * looks the name up on the type only for other phrases.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 種類のメンバ (フィールド、設定項目) の名前を表す字句の基底です。どのメンバかが決まっています。
    /// </summary>
    public abstract class 種類メンバ名字句 : TerminalToken
    {
        protected 種類メンバ名字句(string value)
            : base(value)
        {
        }

        protected 種類メンバ名字句(string value, CodePosition position)
            : base(value, position)
        {
        }

        protected 種類メンバ名字句(string value, CodeRange range)
            : base(value, range)
        {
        }

        /// <summary>
        /// 名前が指すメンバを取得します。
        /// </summary>
        public abstract IPMemberInfo MemberInfo { get; }

        /// <summary>
        /// メンバが指定した種類 (またはその継承元) で宣言されたものかどうかを判定します。
        /// </summary>
        public bool IsMemberOf(PType type)
        {
            // The argument is the type being tested, and IsInherit is called on it with the
            // member's declaring type, not the other way round.
            return type.IsInherit(MemberInfo.DeclaringType);
        }

        /// <summary>
        /// メンバ名の句が指す、種類のメンバを返します。決まったメンバの字句ならそのメンバ、
        /// そうでなければ名前で種類から探したフィールドか設定項目です。なければ null です。
        /// </summary>
        public static IPMemberInfo GetMember(PType type, IPhrase memberPhrase)
        {
            if (memberPhrase is 種類メンバ名字句)
            {
                return (memberPhrase as 種類メンバ名字句).MemberInfo;
            }
            IPMemberInfo member;
            // An unbound phrase is looked up by its actual text, and a failed lookup gives null.
            if (type.TryGetAttributeMember(memberPhrase.ActualText, out member))
            {
                return member;
            }
            return null;
        }
    }
}
