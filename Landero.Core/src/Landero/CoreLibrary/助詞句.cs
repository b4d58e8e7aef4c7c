/*
 * A 句 subtype with no members of its own; it hands phrase and scope to the base.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Exceptions;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    public class 助詞句 : 句
    {
        internal 助詞句(IPhrase phrase, IScope scope) : base(phrase, scope) { }
    }
}
