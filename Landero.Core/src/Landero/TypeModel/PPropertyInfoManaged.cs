/*
 * Adapts a reflected .NET property, including an indexer, to the script's property and indexer
 * interfaces. Name, type and static-ness come from the PropertyInfo, while visibility,
 * description, required action and localizability come from attributes read through PTypePlugin.
 * Property reads and writes resolve an instance target through PTypeManaged.Target and convert
 * written values with PConverter; indexer access instead takes the receiver's managed object and
 * passes values through unconverted.
 */
using System;
using System.Reflection;
using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// .NET の型のプロパティ（インデクサを含みます）を設定項目として表します。
	/// </summary>
	public class PPropertyInfoManaged : IPPropertyInfo, IPIndexerInfo
	{
		readonly PropertyInfo propertyInfo;
		readonly IPName names;
		readonly PType declaringType;

		public PPropertyInfoManaged(PropertyInfo propertyInfo, PType declaringType)
			: this(propertyInfo, new PName(propertyInfo.Name), declaringType)
		{
		}

		protected PPropertyInfoManaged(PropertyInfo propertyInfo, IPName names, PType declaringType)
		{
			this.propertyInfo = propertyInfo;
			this.names = names;
			this.declaringType = declaringType;
		}

		/// <summary>元の .NET のプロパティを取得します。</summary>
		public PropertyInfo PropertyInfo
		{
			get { return propertyInfo; }
		}

		public string Name
		{
			get { return names[0]; }
		}

		public IPName Names
		{
			get { return names; }
		}

		public string Yomigana
		{
			get { return null; }
		}

		public AccessModifiers Modifier
		{
			get { return AccessModifiers.Public; }
		}

		public PType DeclaringType
		{
			get { return declaringType; }
		}

		public bool CanWrite
		{
			// GetSetMethod with no argument returns only a public setter, so a property whose
			// setter is not public is not writable; CanRead follows the same rule with the getter.
			get { return propertyInfo.CanWrite && propertyInfo.GetSetMethod() != null; }
		}

		public bool CanRead
		{
			get { return propertyInfo.CanRead && propertyInfo.GetGetMethod() != null; }
		}

		public bool IsStatic
		{
			get
			{
				// Decided by the public getter, or the public setter when there is no public
				// getter; with neither, the property counts as not static.
				var accessor = propertyInfo.GetGetMethod() ?? propertyInfo.GetSetMethod();
				return accessor != null && accessor.IsStatic;
			}
		}

		public bool IsDynamic
		{
			get { return false; }
		}

		public Type ManagedType
		{
			get { return propertyInfo.PropertyType; }
		}

		public PType ValueType
		{
			// Looked up through PTypeManaged.GetInstance on every read rather than stored.
			get { return PTypeManaged.GetInstance(propertyInfo.PropertyType); }
		}

		public RequireActions RequireAction
		{
			get
			{
				var attr = PTypePlugin.GetCustomAttribute<要求動作Attribute>(propertyInfo);
				return attr == null ? RequireActions.None : attr.Action;
			}
		}

		/// <summary>言語ごとに値を変える設定項目かどうかを取得します。</summary>
		public bool IsLocalizable
		{
			get
			{
				var attr = PTypePlugin.GetCustomAttribute<System.ComponentModel.LocalizableAttribute>(propertyInfo);
				return attr != null && attr.IsLocalizable;
			}
		}

		/// <summary>フォームデザイナに表示する設定項目かどうかを取得します。</summary>
		public bool VisibleOnDesigner
		{
			get { return IsVisible(VisibilityTarget.FormDesigner); }
		}

		public bool IsVisible(VisibilityTarget target)
		{
			// [非表示] hides the property from every target, while [非生成] hides it only from the
			// Editor target.
			var attr = PTypePlugin.GetCustomAttribute<非表示Attribute>(propertyInfo);
			// A [非生成] property is not written by the designer's code generator (it asks for the editor).
			return attr == null && !(target == VisibilityTarget.Editor && PTypePlugin.GetCustomAttribute<非生成Attribute>(propertyInfo) != null);
		}

		public string GetDescription()
		{
			var attr = PTypePlugin.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>(propertyInfo);
			// Gives an empty string rather than null when there is no description.
			return attr == null ? string.Empty : attr.Description;
		}

		public Type GetEnumType()
		{
			return propertyInfo.PropertyType.IsEnum ? propertyInfo.PropertyType : null;
		}

		/// <summary>オブジェクトから値を取得します。</summary>
		public object GetPropertyValue(object target)
		{
			// A static property is read with a null target; otherwise the target is resolved
			// against the declaring .NET type first.
			return propertyInfo.GetValue(IsStatic ? null : PTypeManaged.Target(propertyInfo.DeclaringType, target), null);
		}

		/// <summary>オブジェクトに値を設定します。値は設定項目の型に変換します。</summary>
		public void SetPropertyValue(object target, object value)
		{
			propertyInfo.SetValue(IsStatic ? null : PTypeManaged.Target(propertyInfo.DeclaringType, target), PConverter.ConvertTo(value, propertyInfo.PropertyType), null);
		}

		/// <summary>インデクサの値の型を取得します。</summary>
		public Type PropertyType
		{
			get { return propertyInfo.PropertyType; }
		}

		/// <summary>インデクサの添字の引数を取得します。</summary>
		public ParameterInfo[] Parameters
		{
			get { return propertyInfo.GetIndexParameters(); }
		}

		public object GetIndexerValue(ILanderoValue receiver, object[] indexer)
		{
			return propertyInfo.GetValue(PType.GetManagedObject(receiver), indexer);
		}

		public void SetIndexerValue(ILanderoValue receiver, object[] indexer, object value)
		{
			// Unlike SetPropertyValue, the value is passed as is, so the caller must supply one of
			// the indexer's type.
			propertyInfo.SetValue(PType.GetManagedObject(receiver), value, indexer);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
