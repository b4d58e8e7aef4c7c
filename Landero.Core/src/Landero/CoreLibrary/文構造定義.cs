namespace Landero.CoreLibrary
{
	/// <summary>
	/// The kind of a procedure parameter that receives a sentence as it is written, unevaluated: the
	/// engine (ProcedureInvocation) hands such a parameter the phrase itself.
	/// </summary>
	public abstract class 文構造定義 : ILanderoClass
	{
	}
}
