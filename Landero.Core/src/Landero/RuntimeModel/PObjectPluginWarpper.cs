using System;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// A script object over a .NET value that is not a script class, seen through the plug-in class
	/// that drives it (IPDriverType, e.g. 基本オブジェクト for any ILanderoValue): a driver instance is
	/// made and handed the value, so the type's properties (the driver's) read that value. Used by the
	/// designer's property grid.
	/// </summary>
	public class PObjectPluginWarpper : PObjectPlugin
	{
		public PObjectPluginWarpper(PTypePlugin type, object value)
			: base(type, CreateDriver(type, value))
		{
		}

		private static ILanderoClass CreateDriver(PTypePlugin type, object value)
		{
			var driver = (ILanderoClass)Activator.CreateInstance(type.ManagedType, true);
			((IPDriverType)driver).SetBaseObject(value);
			return driver;
		}
	}
}
