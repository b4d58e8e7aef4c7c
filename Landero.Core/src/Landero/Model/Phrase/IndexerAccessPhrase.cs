/*
 * Fixes the value type of an indexer access phrase at construction, from the receiver's type. An
 * array receiver gives its element type, and an unknown receiver type gives null. Any other
 * receiver looks up an indexer keyed on the index phrase's type and uses its value type. The zero
 * variant instead works out the element type from the receiver on each call.
 */
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
    public abstract class IndexerAccessPhrase : ObjectAccessPhrase
    {
        private PType fConstantType;

        public IndexerAccessPhrase(IPhrase receiver, IPhrase member, IPhrase[] phrases)
            : base(receiver, member, phrases)
        {
            var receiverType = receiver.GetPType();
            if (receiverType is PTypeArray)
            {
                var t = receiverType as PTypeArray;
                this.fConstantType = t.ElementPType;
            }
            else if (receiverType == null)
                this.fConstantType = null;
            else
            {
                // The lookup key holds only the member phrase's type, so a one-parameter indexer
                // is sought; the extra phrases play no part here.
                var paramtypes = new PType[] { member.GetPType() };
                IPIndexerInfo info;
                if (receiverType.TryGetIndexerInfo(paramtypes, out info))
                    this.fConstantType = ((IPPropertyInfo)info).ValueType;
                else
                    this.fConstantType = null;
            }
        }
        /// <summary>
        /// Returns the type cached by the constructor; it does not track later changes to the
        /// receiver.
        /// </summary>
        public override PType GetPType()
        {
            return this.fConstantType;
        }
    }

    public class インデクサアクセス句 : IndexerAccessPhrase
    {
        public インデクサアクセス句(IPhrase receiver, IPhrase member, IPhrase[] phrases) : 
            base(receiver, member, phrases)
        {
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.インデクサアクセス句; }
        }
    }
    

    public class 零インデクサアクセス句 : IndexerAccessPhrase
    {
        public 零インデクサアクセス句(IPhrase receiver, IPhrase member, IPhrase[] phrases)
            : base(receiver, member, phrases)
        {
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.零インデクサアクセス句; }
        }

        /// <summary>
        /// Computed on each call from the receiver's current type rather than from the cached
        /// value.
        /// </summary>
        public override PType GetPType()
        {
            return PTypeArray.GetElementType(this.ReceiverPhrase.GetPType());
        }
    }
}
