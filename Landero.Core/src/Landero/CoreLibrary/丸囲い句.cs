/*
 * A 囲い句 subtype with no members of its own; it hands phrase and scope to the base.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Exceptions;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    public class 丸囲い句 : 囲い句
    {
        internal 丸囲い句(IPhrase phrase, IScope scope) : base(phrase, scope) { }
    }
}
