/*
 * Represents access to a field of an object: the phrases go to the ObjectAccessPhrase base, and
 * the stored field definition supplies the phrase's type.
 */
using System;

using Landero.Model.Document;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
    /// <summary>
    /// LanderoObjectの内部変数へのアクセスを表現するフレーズを保持します。
    /// </summary>
    public class FieldAccessPhrase : ObjectAccessPhrase
    {
        /// <summary>
        /// Set only in the constructor and never reassigned.
        /// </summary>
        フィールド変数定義 field;

        /// <summary>
        /// FieldAccessPhraseクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="field">アクセスする変数へのParserによる参照を取得します。</param>
        public FieldAccessPhrase(フィールド変数定義 field, IPhrase[] phrases)
            : base(phrases)
        {
            this.field = field;
        }

        public フィールド変数定義 FieldVariable
        {
            get { return field; }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.FieldAccessPhrase;
            }
        }

        public override PType GetPType()
        {
            // The type comes from the field definition, not from the phrases held by the base.
            return field.ValueType;
        }
    }
}
