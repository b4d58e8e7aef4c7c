/*
 * A constant string phrase built from a sequence of parts whose first and last entries act as
 * delimiters. Its type is always the plugin-mapped string type.
 */
using System;
using System.Text;
using Landero.Properties;
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
	public class ConcatenatedStringPhrase : PhraseContainer, IConstantPhrase
	{
        internal readonly IPhrase[] StringParts;
	    
        internal ConcatenatedStringPhrase(PhraseCollection phrases)
		{
            StringParts = phrases.ToArray();			
		}
		
		public override IPhrase[] Phrases
		{
			get
			{
				return StringParts;
			}
		}
		
		public override string ActualText
		{
			get
			{
				var result = new StringBuilder();
				// The loop skips index 0 and the last index, so only the inner parts contribute.
				// Square-bracketed parts add their raw Text and other parts add their ActualText.
				// With fewer than three parts the result is an empty string.
				for(int i = 1; i < StringParts.Length - 1; ++i)
				{
					if(BracketedPhrase.SquareBracketedEquals(StringParts[i]))
                        result.Append(StringParts[i].Text);
                    else
                        result.Append(StringParts[i].ActualText);
				}
				return result.ToString();
			}
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.ConcatenatedStringPhrase;
			}
		}
		
		public override PType GetPType()
		{
			return PluginManager.ConvertType(WKTypes.String);
		}
		
		public override string ToString()
		{
			return Text;
		}
	}
}
