/*
 * Builds the phrase for a type name followed by conditions, keeping the type token and raw
 * sub-phrases and deriving an initial attribute-value list in Assigns. The constructor scans the
 * phrases in order. Each 日本語条件句 becomes a 属性値代入句 from its left and right sides. The first 初期属性値列挙句
 * found is used directly and ends the scan. The phrase's type is the type token's LanderoType.
 */
using System.Collections.Generic;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 型名に続く条件記述を扱うフレーズです
    /// </summary>
    public class AttributedTypeNamePhrase : PhraseContainer
    {
        private readonly IPhrase[] _Phrases;
        public readonly 初期属性値列挙句 Assigns;
        public readonly IPTypeToken TypeToken;

        internal AttributedTypeNamePhrase(IPTypeToken typeToken, IPhrase[] phrases)
        {
            TypeToken = typeToken;
            _Phrases = phrases;
            List<IPhrase> emuPhrases = new List<IPhrase>();

            foreach (IPhrase phrase in phrases)
            {
                // If an explicit list appears later in the sequence, any assignments collected
                // before it are dropped, because Assigns is then non-null at the check below.
                if (phrase is 日本語条件句)
                {
                    日本語条件句 conditionPhrase = phrase as 日本語条件句;
                    emuPhrases.Add(new 属性値代入句(conditionPhrase.左辺, conditionPhrase.右辺));
                }
                else if (phrase is 初期属性値列挙句)
                {
                    Assigns = phrase as 初期属性値列挙句;
                    break;
                }
            }

            if (Assigns == null)
            {
                // Assigns is never null after construction; with no conditions and no explicit
                // list it wraps an empty array.
                Assigns = new 初期属性値列挙句(emuPhrases.ToArray());
            }
        }

        #region IPhrase メンバ

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.AttributedTypeName; }
        }

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }


        public override PType GetPType()
        {
            return TypeToken.LanderoType;
        }

        #endregion
    }
}
