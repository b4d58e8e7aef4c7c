/*
 * Holds a comma-separated list of property assignments and splits it into one phrase per
 * assignment the first time the assignments are requested.
 */
using System.Linq;

namespace Landero.Model.Phrase
{
	public class PropertyAssignsPhrase : PhraseContainer, IExpressionPhrase
    {
        private readonly IPhrase[] phrases;
		private IPhrase[] assigns;

		internal PropertyAssignsPhrase(IPhrase[] phrases)
		{
			this.phrases = phrases;
		}

		/// <summary>
		/// The result is cached after the first call. Example: a, =, 1, comma, b, =, 2 produces two
		/// grouped phrases. At each comma the current group is added even if it is empty, while the
		/// final group is added only if it is non-empty.
		/// </summary>
		internal IPhrase[] GetAssigns()
		{
			if (assigns == null)
			{
				var ps = new PhraseCollection();
				var  p = new PhraseCollection();
				foreach(var element in phrases)
				{
					if (element.PhraseType == PhraseTypes.CommaToken)
					{
						ps.Add(p.ToPhrase());
						p.Clear();
					}
					else
					{
						p.Add(element);
					}
				}
				if (p.Count != 0)
				{
					ps.Add(p.ToPhrase());
				}
				assigns = ps.ToArray();
			}
			return assigns;
		}

		public override IPhrase[] Phrases
		{
			get { return phrases; }
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.PropertyAssignsPhrase;
			}
		}
    }
}
