/*
 * Declares a one-method contract that hands an implementer an arbitrary base object.
 */
using System.CodeDom;
using System.Windows.Forms;

namespace Landero
{
	public interface IExtraTypeInfo
	{
		/// <summary>
		/// Parameter is typed object, so implementers must check its runtime type themselves.
		/// </summary>
		void SetBaseObject( object baseObject );
	}
}
