/*
 * Hands out one shared token factory per keyword kind, created on first request and kept in a
 * static pool.
 */
namespace Landero.Parser
{
	using System.Collections.Generic;

	using Landero.Model.Phrase;

	internal class KeywordTokenFactory : IParser
	{
		private Keywords keyword;
		private KeywordTokenFactory( Keywords keyword )
		{
			this.keyword = keyword;
		}
		public Token CreateToken( ParseContext<IParser> context )
		{
			// Each token takes the matched text while the keyword kind comes from the shared
			// factory.
			return new KeywordToken( context.Text, keyword );
		}
		internal static KeywordTokenFactory GetInstance( Keywords keyword )
		{
			KeywordTokenFactory factory;
			// The first call for a keyword creates and stores its factory, and every later call
			// returns that same instance.
			if ( !pool.TryGetValue( keyword, out factory ) )
			{
				factory = new KeywordTokenFactory( keyword );
				pool.Add( keyword, factory );
			}
			return factory;
		}
		private static Dictionary<Keywords, KeywordTokenFactory> pool = new Dictionary<Keywords, KeywordTokenFactory>();
	}
}
