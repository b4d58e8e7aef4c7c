namespace Landero.RuntimeModel
{
    /// <summary>
    /// An ordinal complement as a call receives it (「Aの3番目」): the container, the position and
    /// its counting word, so a procedure can take the container or the element.
    /// </summary>
    public sealed class POrdinalReceiver : POrdinal
    {
        public readonly ILanderoValue Receiver;

        public POrdinalReceiver(ILanderoValue receiver, ILanderoValue indexer, string measureWord)
            : base(indexer, measureWord)
        {
            Receiver = receiver;
        }

        /// <summary>The element at the position (counted from 1) of the container.</summary>
        public object GetElement()
        {
            int index = PConverter.ConvertTo<int>(Indexer);
            if (Receiver is IOrdinalObject)
            {
                return ((IOrdinalObject)Receiver)[index, MeasureWord];
            }
            if (Receiver is CoreLibrary.配列形)
            {
                return ((CoreLibrary.配列形)Receiver).GetPItem(index);
            }
            // An object with a 番目 indexer (受信トレイ's 「トレイの2番目」) is read by it, as 「Xの2番目」 is.
            ILanderoValue[] indexes = { PConverter.CreateValue(new 番目(index)) };
            if (MeasureWord.StartsWith("番") && Receiver.LanderoType.TryGetIndexerInfo(TypeModel.PType.GetValueTypes(indexes), out TypeModel.IPIndexerInfo indexer))
            {
                return TypeModel.PType.GetIndexerValue(Receiver, indexer, indexes);
            }
            return null;
        }
    }
}
