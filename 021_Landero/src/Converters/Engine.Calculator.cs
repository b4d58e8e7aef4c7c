using System;
using Landero;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>
        /// Types accepted by b() with an object receiver resolve the member as a child. Otherwise
        /// the member phrase is evaluated as an index list.
        /// </summary>
        internal bool EvaluateMember(ILanderoValue receiver, ObjectAccessPhrase access, bool zeroBased, out ILanderoValue value)
        {
            PType receiverType = receiver.LanderoType;
            IPhrase memberPhrase = access.MemberPhrase;
            if (receiverType.b() && receiver is IPObject)
            {
                value = ((IPObject)receiver).GetChild(memberPhrase, false, this);
                return value != null;
            }

            IPhrase[] indexPhrases;
            if (memberPhrase is カンマ列挙句)
            {
                indexPhrases = ((カンマ列挙句)memberPhrase).GetElements();
            }
            else
            {
                indexPhrases = new[] { memberPhrase };
            }

            if (!EvaluateAll(indexPhrases, out ILanderoValue[] indexes))
            {
                value = null;
                return false;
            }

            if (indexes == null)
            {
                ReportErrorNumber(130, access.ReceiverPhrase);
                value = null;
                return false;
            }

            return EvaluateIndexer(receiver, access.ReceiverPhrase, indexes, zeroBased, out value);
        }

        /// <summary>
        /// A single numeric index on an array is a fast path, and zeroBased shifts it by one. Any
        /// failure there is rethrown as a script exception.
        /// </summary>
        internal bool EvaluateIndexer(ILanderoValue receiver, IPhrase phrase, ILanderoValue[] indexes, bool zeroBased, out ILanderoValue value)
        {
            if (receiver is 配列形 && indexes.Length == 1 && indexes[0] is 数値)
            {
                配列形 array = (配列形)receiver;
                int position = ((数値)indexes[0]).ToInt();
                if (zeroBased)
                {
                    position++;
                }

                try
                {
                    value = array.GetPItem(position);
                }
                catch (Exception exception)
                {
                    throw new LanderoException(exception);
                }
                return true;
            }

            PType[] indexTypes = PType.A(indexes);
            if (receiver.LanderoType.TryGetIndexerInfo(indexTypes, out IPIndexerInfo indexer))
            {
                value = PType.A(receiver, indexer, indexes, true);
                return true;
            }

            if (receiver is 配列形)
            {
                value = ((配列形)receiver).GetPItem(PTypeArray.A(indexes, zeroBased));
                return true;
            }

            ReportErrorAt(phrase, new LanderoException(130));
            value = null;
            return false;
        }
    }
}
