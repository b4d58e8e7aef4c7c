using System.Collections.Generic;

namespace Landero.Compiler
{
	/// <summary>
	/// Handlers keyed by the kind of statement or phrase they emit. English and Japanese names of one
	/// kind share a value, so a later registration of the same kind replaces the earlier one.
	/// </summary>
	internal class DelegateList<T>
	{
		private readonly Dictionary<PhraseTypes, T> handlers = new Dictionary<PhraseTypes, T>();

		internal void Add(PhraseTypes type, T handler)
		{
			handlers[type] = handler;
		}

		internal bool TryGetValue(PhraseTypes type, out T handler)
		{
			return handlers.TryGetValue(type, out handler);
		}
	}
}
