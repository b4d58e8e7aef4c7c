/*
 * Subclass of 実補語句 passing its three constructor arguments unchanged to the base.
 */
using Landero.TypeModel;
namespace Landero.Model.Phrase
{
	public class WhileSuffixPhrase : 実補語句
	{
		internal WhileSuffixPhrase(IPhrase[] c, IPhrase d, 助詞字句 e) : base(c, d, e) { }
	}
}
