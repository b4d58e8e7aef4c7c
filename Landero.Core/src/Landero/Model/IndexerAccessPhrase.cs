/*
 * Base for phrases that index a receiver; its type is whatever PTypeArray.GetElementType derives
 * from the receiver phrase's type.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    public abstract class IndexerAccessPhrase : ObjectAccessPhrase
    {
        public IndexerAccessPhrase(IPhrase receiver, IPhrase member, IPhrase[] phrases) : base(receiver, member, phrases)
        {
        }

        public override PType GetPType() => PTypeArray.GetElementType(ReceiverPhrase.GetPType());
    }
}
