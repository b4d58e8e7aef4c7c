using Landero.RuntimeModel;
using Landero.Model;

namespace Landero.Debugger
{
	/// <summary>
	/// どの処理からよばれているか
	/// </summary>
	public struct InspecterCalleeInfo
	{
		public readonly Procedure Procedure;
		public readonly CodePosition Position;
		internal InspecterCalleeInfo( Procedure p, CodePosition pos )
		{
			this.Procedure = p;
			this.Position = pos;
		}
	}

	/// <summary>
	/// Debugger record pairing a variable with the declaration that owns it.
	/// </summary>
	public struct InspecterVariableInfo
	{
		public readonly PVariable Variable;
		public readonly IDeclarationCode Parent;
		internal InspecterVariableInfo( PVariable v, IDeclarationCode decl )
		{
			Variable = v;
			Parent = decl;
		}
	}
}
