/*
 * Wraps an index value with a measure word; GetIndex and ToManagedValue both convert only the
 * wrapped indexer, so the measure word never affects conversion.
 */
using System;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
    [種類(ClassLoadMode.Internal)]
    [非表示]
    public class POrdinal : ILanderoClass, ILanderoValue, IPConvertable
    {
        public readonly ILanderoValue Indexer;
        public readonly string MeasureWord;
        public POrdinal(ILanderoValue indexer, string measureWord)
        {
            this.Indexer = indexer;
            this.MeasureWord = measureWord;
        }
        public T GetIndex<T>()
        {
            // The cast throws InvalidCastException when the indexer does not implement
            // IPConvertable.
            return PConverter.ConvertTo<T>((IPConvertable)this.Indexer);
        }
        public virtual bool ToManagedValue(Type managedType, out object result)
        {
            return this.Indexer.ToManagedValue(managedType, out result);
        }

        #region PClass抽象部分の実装
        /// <summary>
        /// Uses the runtime type, so a subclass is looked up as itself rather than as POrdinal.
        /// </summary>
        public PType LanderoType { get { return PluginManager.GetLanderoType(this.GetType()); } }
        #endregion
    }
}
