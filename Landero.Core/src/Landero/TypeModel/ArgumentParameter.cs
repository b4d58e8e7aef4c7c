/*
 * Wraps a reflected method parameter as a Landero value; the constructor currently stores nothing.
 */
using System.Reflection;

using Landero.CoreLibrary;

namespace Landero.TypeModel
{
    public class ArgumentParameter : IComplement, ILanderoClass
    {
        public ArgumentParameter(ParameterInfo parameterInfo)
        {
        }
    }
}
