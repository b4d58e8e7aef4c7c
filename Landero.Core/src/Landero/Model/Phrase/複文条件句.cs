/*
 * A condition phrase holding a former 複文句, a right-hand phrase, a comparison operator type and its
 * raw children, which Phrases returns as is. Its type is always Boolean, converted through
 * PluginManager.
 */
using Landero.CoreLibrary;
using Landero.TypeModel;
namespace Landero.Model.Phrase
{
	public class 複文条件句 : PhraseContainer, IPhrase
	{
		readonly public 複文句 Former;
		readonly public IPhrase RightPhrase;
		readonly IPhrase[] Phrase;
		readonly public OperatorTypes CompareType;
		
		internal 複文条件句(複文句 c, IPhrase d, OperatorTypes e, IPhrase[] f)
		{
			Former = c;
			RightPhrase = d;
			CompareType = e;
			Phrase = f;
		}
		
		public override IPhrase[] Phrases
		{
			get { return Phrase; }
		}
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.複文条件句; }
		}
		public override PType GetPType()
		{
			return Landero.TypeModel.PluginManager.ConvertType(WKTypes.Boolean);
		}
	}
}
