using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Exceptions;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
}
