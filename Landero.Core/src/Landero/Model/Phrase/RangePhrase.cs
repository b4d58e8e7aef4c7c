/*
 * A range of the form from, dots, to that implements IPhrase directly instead of deriving from a
 * base phrase. Text, length, position and element lookup are recomputed from the three parts
 * through PPhrase on every read. Its type is always the plugin Int type.
 */
using System.Linq;

using Landero.TypeModel;
using Landero.Parser;

namespace Landero.Model.Phrase
{
	public class RangePhrase : IPhrase, IPhraseContainer
	{
		internal readonly IPhrase From;
		internal readonly IPhrase To;
		internal readonly DotToken Dots;
		
		internal RangePhrase(IPhrase from, DotToken dots, IPhrase to)
		{
			From = from;
			Dots = dots;
			To = to;
		}
		
		public PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.RangePhrase;
			}
		}

		public string DisplayText
		{
			get { return Text; }
		}

		/// <summary>
		/// ActualText and GetPType are virtual so a derived range can change them; DisplayText and
		/// Text are not virtual.
		/// </summary>
		public virtual string ActualText
		{
			get { return Text; }
		}

		public string Text
		{
			get { return PPhrase.GetText(new IPhrase[] { From, Dots, To }); }
		}

		public int TextLength
		{
			get { return PPhrase.GetTextLength(new IPhrase[] { From, Dots, To }); }
		}

		public CodePosition Position
		{
			get { return PPhrase.GetPosition(new IPhrase[] { From, Dots, To }); }
		}
		
		public virtual PType GetPType()
		{
			return PluginManager.ConvertType(WKTypes.Int);
		}
		
		public ICodeElement GetElementFromPosition(int position)
		{
			return PPhrase.GetElementFromPosition(position, new IPhrase[] { From, Dots, To });
		}
		
		public IPhrase[] Phrases
		{
			get
			{
				return new IPhrase[] { From, Dots, To, };
			}
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", this.Text, GetType().Name);
		}
	}
}
