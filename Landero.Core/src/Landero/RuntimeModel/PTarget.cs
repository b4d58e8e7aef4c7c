namespace Landero
{
	/// <summary>
	/// An argument given as a target and an element of it (「AのB」, 「ファイルの3番」): the plug-in
	/// method reads both, each converted to the type it asks for. The engine makes it from the
	/// argument's phrases (PTargetInternal).
	/// </summary>
	public abstract class PTarget
	{
		/// <summary>The target (the A of 「AのB」).</summary>
		public abstract T GetTargetObject<T>();

		/// <summary>The element (the B of 「AのB」).</summary>
		public abstract T GetElement<T>();
	}
}
