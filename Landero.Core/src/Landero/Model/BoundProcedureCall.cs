/*
 * A sealed procedure-call expression built over an existing call expression; ToString shows its
 * text and then its type name.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model
{
	sealed class BoundProcedureCall : ProcedureCallExpression
	{
		internal BoundProcedureCall( ICallExpression expression ) : base( expression ) { }
		public override string ToString()
		{
			return string.Format( "{0}({1})",
										 Text,
										 GetType().Name );
		}
	}
}
