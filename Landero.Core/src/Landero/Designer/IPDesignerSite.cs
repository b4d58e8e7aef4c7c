using System;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.Designer
{
	/// <summary>
	/// An interface that provides the services for component designers.
	/// </summary>
	public interface IPDesignerSite : IIreHostService
	{
		/// <summary>
		/// Called after a script sets a property on a component, so the designer can track the new
		/// value.
		/// </summary>
		void NotifySetPropertyValue(IPObject pobject, PPropertyInfoPlugin propertyInfo, ILanderoValue value);

		/// <summary>
		/// Creates a Landero's component by specified type.
		/// </summary>
		/// <returns>Object of the component. If the designer is not work, returns null.</returns>
		object CreateComponent(Type type);
	}
}
