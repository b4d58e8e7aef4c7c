/*
 * An object-access phrase bound to the metadata of one property. The phrases go to
 * ObjectAccessPhrase, and the reported type is that property's value type.
 */
using System;

using Landero.RuntimeModel;
using Landero.TypeModel;


namespace Landero.Model.Phrase
{
    /// <summary>
    /// LanderoObjectの公開プロパティへのアクセスを表現するフレーズを保持します。
    /// </summary>
    public class PropertyAccessPhrase : ObjectAccessPhrase
    {
        private IPPropertyInfo propInfo;

        /// <summary>
        /// PhraseInputterから利用するときのコンストラクタです。
        /// </summary>
        public PropertyAccessPhrase(IPPropertyInfo propInfo, IPhrase[] phrases)
            : base(phrases)
        {
            this.propInfo = propInfo;
        }

        public IPPropertyInfo PropertyInfo { get { return propInfo; } }


        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.PropertyAccessPhrase;
            }
        }

        /// <summary>
        /// The type comes from the stored property info, not from the phrases.
        /// </summary>
        public override PType GetPType()
        {
            return propInfo.ValueType;
        }
    }
}
