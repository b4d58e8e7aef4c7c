namespace Landero
{
	/// <summary>
	/// The PTarget a compiled program hands to a plug-in method for an ordinal phrase (「ファイルの3番から」):
	/// the receiver and the element, both already evaluated by the program.
	/// </summary>
	public sealed class PTargetRuntime : PTarget
	{
		private readonly object receiver;
		private readonly object element;

		public PTargetRuntime(object receiver, object element)
		{
			this.receiver = receiver;
			this.element = element;
		}

		/// <summary>The receiver (the value itself when there is none).</summary>
		public override T GetTargetObject<T>()
		{
			return PConverter.CastTo<T>(receiver ?? element);
		}

		/// <summary>
		/// The element as given (the icon number of 「ファイルの3番」, the column of 「表の2列」), which is
		/// how the plug-in methods taking a PTarget read it.
		/// </summary>
		public override T GetElement<T>()
		{
			return PConverter.CastTo<T>(element);
		}
	}
}
