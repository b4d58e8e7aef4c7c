/*
 * Models access to a member of a receiver object. The base class either takes the receiver and
 * member directly or splits a raw phrase sequence at the first 連体詞の字句 into receiver and member,
 * each combined from its non-whitespace phrases. HasMember checks that a statically typed receiver
 * declares a matching member whose declaring type is related to it. The subclasses for property,
 * field, event, indexer and zero-indexer access fix PhraseType and take their type from the
 * property, the field, nothing, or the receiver's element type.
 */
using System;
using Landero.TypeModel;

using Landero.Model.Phrase;

namespace Landero.Model
{
    /// <summary>
    /// オブジェクト参照句のためのクラスです。
    /// </summary>
    public class ObjectAccessPhrase : PhraseContainer, IExpressionPhrase
    {
        private readonly IPhrase[] _Phrases;

        public readonly IPhrase ReceiverPhrase;

        public readonly IPhrase MemberPhrase;

        public ObjectAccessPhrase(IPhrase receiverPhrase, IPhrase memberPhrase, IPhrase[] phrases)
        {
            _Phrases = phrases;
            this.ReceiverPhrase = receiverPhrase;
            this.MemberPhrase = memberPhrase;
        }

        /// <summary>
        /// For [A, space, の, B] the receiver is A and the member is B. Without a の token the first
        /// loop consumes everything, the second loop never runs, and the member comes from an empty
        /// collection.
        /// </summary>
        public ObjectAccessPhrase(IPhrase[] phrases)
        {
            _Phrases = phrases;
            int i;
            PhraseCollection ownerSource = new PhraseCollection();
            for (i = 0; i < phrases.Length; i++)
            {
                IPhrase phrase = phrases[i];
                if (!PPhrase.IsWhiteSpace(phrase))
                {
                    // The split point is the first 連体詞の字句. Later ones stay inside the member part.
                    if (phrase is 連体詞の字句)
                    {
                        break;
                    }
                    // Each unknown-word token in the receiver part is handed this phrase through
                    // DefinedByRemesh before being added.
                    if (phrase is 未知語字句)
                    {
                        (phrase as 未知語字句).DefinedByRemesh(this);
                    }
                    ownerSource.Add(phrase);

                }
            }
            ReceiverPhrase = PPhrase.GetActual(ownerSource.GetCombinedPhrase());
            // Steps past the の token so it belongs to neither side.
            i++;
            PhraseCollection memberSource = new PhraseCollection();
            for (; i < phrases.Length; i++)
            {
                IPhrase phrase = phrases[i];
                if (!PPhrase.IsWhiteSpace(phrase))
                {
                    memberSource.Add(phrase);
                }
            }
            MemberPhrase = PPhrase.GetActual(memberSource.GetCombinedPhrase());
        }

        public bool HasMember()
        {
            PType type = ReceiverPhrase.GetPType();
            // Variant receivers, receivers with an indexer, and verb members are all accepted
            // without a lookup. Only the remaining cases need a declared member.
            if (!PType.IsVariant(type) && !type.HasIndexer && !(MemberPhrase is 動詞字句))
            {
                IPMemberInfo ownedMember = 種類メンバ名字句.GetMember(type, MemberPhrase);
                if (ownedMember == null)
                {
                    return false;
                }
                //アクセス子が不正
                if (!PType.IsFamily(ownedMember.DeclaringType, type))
                {
                    return false;
                }
            }
            return true;
        }

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }

        #region IPhrase メンバ

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ObjectAccess; }
        }

        #endregion

        public override string ToString()
        {
            return string.Format(oa.ph.bz(), Text, this.GetType().Name);
        }
    }

    /// <summary>
    /// 設定項目アクセス句です
    /// </summary>
    public class 設定項目アクセス句 : ObjectAccessPhrase
    {
        private readonly IPPropertyInfo _PropertyInfo;

        public 設定項目アクセス句(IPPropertyInfo propInfo, IPhrase receiver, IPhrase member, IPhrase[] phrases)
            : base(receiver, member, phrases)
        {
            _PropertyInfo = propInfo;
        }

        /// <summary>
        /// プロパティ情報を取得します。
        /// </summary>
        public IPPropertyInfo PropertyInfo
        {
            get { return _PropertyInfo; }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.設定項目アクセス句;
            }
        }

        public override PType GetPType()
        {
            // The value type comes from the property information given at construction, not from
            // the member phrase.
            return _PropertyInfo.ValueType;
        }
    }

    /// <summary>
    /// フィールドアクセス句です
    /// </summary>
    public class フィールドアクセス句 : ObjectAccessPhrase
    {
        private readonly フィールド変数定義 _Field;

        public フィールドアクセス句(フィールド変数定義 field, IPhrase receiver, IPhrase member, IPhrase[] phrases)
            : base(receiver, member, phrases)
        {
            _Field = field;
        }

        /// <summary>
        /// フィールド情報を取得します。
        /// </summary>
        public フィールド変数定義 FieldVariable
        {
            get { return _Field; }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.フィールドアクセス句;
            }
        }

        public override PType GetPType()
        {
            // Likewise taken from the field definition supplied to the constructor.
            return _Field.ValueType;
        }
    }

    /// <summary>
    /// イベントアクセス句です
    /// </summary>
    public class イベントアクセス句 : ObjectAccessPhrase
    {
        public イベントアクセス句(IPhrase receiver, IPhrase member, IPhrase[] phrases)
            : base(receiver, member, phrases)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.イベントアクセス句;
            }
        }

        public override PType GetPType()
        {
            // Event access has no value type, so it reports null.
            return null;
        }
    }

    /// <summary>
    /// インデクサアクセス句です
    /// </summary>
    public class インデクサアクセス句 : ObjectAccessPhrase
    {
        public インデクサアクセス句(IPhrase receiver, IPhrase member, IPhrase[] phrases)
            : base(receiver, member, phrases)
        {
        }

        #region IPhrase メンバ

        public override PType GetPType()
        {
            // The result is the element type of the receiver's type, worked out from the receiver
            // each time it is requested.
            return PTypeArray.GetElementType(ReceiverPhrase.GetPType());
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.インデクサアクセス句;
            }
        }

        #endregion
    }

    /// <summary>
    /// 零インデクサアクセス句です
    /// </summary>
    public class 零インデクサアクセス句 : ObjectAccessPhrase
    {
        public 零インデクサアクセス句(IPhrase receiver, IPhrase member, IPhrase[] phrases)
            : base(receiver, member, phrases)
        {
        }

        #region IPhrase メンバ

        public override PType GetPType()
        {
            // Same element-type rule as the indexer access; only PhraseType differs.
            return PTypeArray.GetElementType(ReceiverPhrase.GetPType());
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.零インデクサアクセス句;
            }
        }

        #endregion
    }
}
