namespace Landero.TypeModel
{
	/// <summary>
	/// Carries the 非表示 attribute and passes its declaring type and particle unchanged to the
	/// PluginReceiverComplement constructor.
	/// </summary>
	[非表示]
	public class PluginDefaultReceiverComplement : PluginReceiverComplement, IAttributiveComplement, 実補語定義型, IComplement, ILanderoClass
	{
		public PluginDefaultReceiverComplement(PTypePlugin declaringType, IPParticle particle)
			: base(declaringType, particle)
		{
		}

	}
}
