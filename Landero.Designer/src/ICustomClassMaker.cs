/*
 * Declares how the designer gets an editable component standing for a runtime object, reads a
 * property value through it, and reports property writes back.
 */
namespace Landero.Designer
{
    using Landero.RuntimeModel;
    using Landero.TypeModel;
    using System.ComponentModel;

    public interface ICustomClassMaker
    {
        IComponent GetCustomObject(IPObject pobject);
        object GetPropertyValue(IPObject pobject, PPropertyInfoPlugin propertyInfo);

        void NotifySetPropertyValue(IPObject pobject, PPropertyInfoPlugin propertyInfo, ILanderoValue value);
    }
}
