/*
 * A singleton parser item that turns any text into a StringTerminalToken. IsTerminalTokenType
 * accepts a type only when a StringTerminalToken is assignable to it, such as its base
 * TerminalToken.
 */
using System;
using Landero.Parser;
using Landero.Model;
using Landero.Model.Phrase;
namespace Landero.Model
{
	class TerminalTokenFactory : IParserItem
	{
		private TerminalTokenFactory() { }
		internal static TerminalTokenFactory Instance = new TerminalTokenFactory();
		public bool IsTerminalTokenType( Type type )
		{
			return type.IsAssignableFrom( typeof( StringTerminalToken ) );
		}
		public Phrase.Token CreateToken( ga<IParserItem> engine, string text )
		{
			return new StringTerminalToken( text );
		}
	}
}
