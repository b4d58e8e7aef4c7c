/*
 * Two immutable value types for the debugger. One records the procedure, code range and length a
 * call came from. The other pairs a variable with the declaration code that holds it. Their fields
 * are set only by the internal constructors.
 */
using Landero.RuntimeModel;
using Landero.Model;

namespace Landero.Debugger
{
	/// <summary>
	/// どの処理からよばれているか
	/// </summary>
	public struct InspectorCalleeInfo
	{
		public readonly Procedure Procedure;
		public readonly Landero.Model.CodeRange Range;
		public readonly int Length;
		internal InspectorCalleeInfo( Procedure p, Landero.Model.CodeRange range, int length )
		{
			this.Procedure = p;
			this.Range = range;
			this.Length = length;
		}
	}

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
