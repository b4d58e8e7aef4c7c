using System;
using System.Collections.Generic;
using System.Reflection;
using Landero.Debugger;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// A script value around a .NET object that is not a script class (an event's EventArgs, a
	/// System.Type, any value a converter leaves as it is). Its type is the managed type's PType.
	/// </summary>
	public class PObjectManaged : IPObject, IInspectable
	{
		private readonly object managedObject;

		public PObjectManaged(object managedObject)
		{
			this.managedObject = managedObject;
		}

		public PType LanderoType
		{
			get { return PTypeManaged.GetInstance(managedObject != null ? managedObject.GetType() : WKTypes.Object); }
		}

		public object ManagedObject
		{
			get { return managedObject; }
		}

		public bool IsRemoved
		{
			get { return false; }
		}

		public bool ToManagedValue(Type managedType, out object result)
		{
			if (managedType == null || managedType.IsInstanceOfType(managedObject))
			{
				result = managedObject;
				return true;
			}
			if (managedType == WKTypes.String)
			{
				result = managedObject != null ? managedObject.ToString() : string.Empty;
				return true;
			}
			result = null;
			return false;
		}

		public bool EqualReference(IPObject pobject)
		{
			return pobject != null && ReferenceEquals(managedObject, pobject.ManagedObject);
		}

		public bool SelectPObject(PType searchType, out IPObject result)
		{
			if (searchType == null || searchType.IsAssignable(LanderoType))
			{
				result = this;
				return true;
			}
			result = null;
			return false;
		}

		public string GetDebugName()
		{
			return LanderoType.Name;
		}

		/// <summary>A managed object holds no named script objects.</summary>
		public IPObject GetChild(Landero.Model.IPhrase phrase, bool recursive, IScope scope)
		{
			return null;
		}

		public IInspectData GetInspectData()
		{
			return GetInspectData(managedObject);
		}

		/// <summary>
		/// The object for the debugger: its type name with one line "name: value" for each public
		/// property that can be read without arguments.
		/// </summary>
		public static IInspectData GetInspectData(object value)
		{
			if (value == null)
			{
				return new StringInspectData(string.Empty);
			}
			var lines = new List<IInspectData>();
			foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!property.CanRead || property.GetIndexParameters().Length != 0)
				{
					continue;
				}
				object item;
				try
				{
					item = property.GetValue(value, null);
				}
				catch (TargetInvocationException e)
				{
					item = e.InnerException != null ? e.InnerException.Message : e.Message;
				}
				lines.Add(new StringInspectData(property.Name + ": " + item));
			}
			return new ListInspectData(value.GetType().Name, lines);
		}

		public override string ToString()
		{
			return managedObject != null ? managedObject.ToString() : string.Empty;
		}
	}
}
