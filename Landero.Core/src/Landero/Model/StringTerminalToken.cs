/*
 * A terminal token holding a literal word; it adds nothing to TerminalToken.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.Parser;
using Landero.TypeModel;
namespace Landero.Model
{
	internal class StringTerminalToken : TerminalToken
	{
		internal StringTerminalToken( string word ) : base( word ) { }
	}
}
