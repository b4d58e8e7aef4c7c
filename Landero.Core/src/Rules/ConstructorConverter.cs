using Landero;
using Landero.CoreLibrary;
using Landero.RuntimeModel;
using Landero.TypeModel;
using System;
using System.Reflection;

namespace Rules
{
   /// <summary>
   /// Builds a plugin type's script object from a value of its corresponding .NET type through a
   /// one-argument constructor.
   /// </summary>
   internal class ConstructorConverter : IPConverter
   {
      readonly Type m_CorrespondType; private readonly PType m_PType; private readonly ConstructorInfo m_Constructor;

      public ConstructorConverter(Type correspondType, PType ptype)
      {
         this.m_CorrespondType = correspondType;
         this.m_PType = ptype;
         // GetConstructor returns null when no exact single-parameter constructor exists;
         // CreatePValue then uses Activator to resolve an overload. The constructor may be internal
         // (バイナリデータ(byte[])): scripts reach it only through this conversion.
         this.m_Constructor = ptype.ManagedType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { correspondType }, null);
      }

      #region IPConverter メンバ

      public Landero.ILanderoValue CreatePValue(object value)
      {
         object nv;
         if (value is Landero.ILanderoValue)
         {
            Landero.ILanderoValue pvalue = value as Landero.ILanderoValue;
            // A script value already assignable to the target type is reused rather than
            // rewrapped.
            if (pvalue.LanderoType.IsAssignable(this.m_PType))
               return pvalue;
         }
         else if (value is Landero.ILanderoClass && this.m_CorrespondType.IsAssignableFrom(value.GetType()))
            return PObjectPlugin.CreateFrom(value as Landero.ILanderoClass);

         // Other values, including incompatible script values, are passed to the constructor of
         // the plugin's managed type.
         if (m_Constructor != null)
            nv = m_Constructor.Invoke(new object[] { value });
         else
            nv = Activator.CreateInstance(this.m_PType.ManagedType, new[] { value });
         // A constructed script value is returned as it is; another object is wrapped as a plug-in
         // object (one that is not an ILanderoClass reaches CreateFrom as null).
         return (nv as Landero.ILanderoValue) ?? PObjectPlugin.CreateFrom(nv as ILanderoClass);
      }

      public bool TryConvertTo(Landero.ILanderoValue value, Type outputType, out object result)
      {
         if (value == null)
            result = null;
         else if (value is Landero.CoreLibrary.文字列)
            result = ConvertFromText((value as Landero.CoreLibrary.文字列).内容, outputType);
         else if (value is 配列形 && ArrayConstructor() != null)
         {
            // An array makes the class through its array constructor (色情報(int[]): {10,200,30} -> Color).
            var constructor = ArrayConstructor();
            var made = (Landero.ILanderoValue)constructor.Invoke(new[] { PConverter.ConvertTo(value, constructor.GetParameters()[0].ParameterType) });
            return made.ToManagedValue(outputType, out result);
         }
         else if (!value.ToManagedValue(outputType, out result))
            return false;
         return true;
      }

      /// <summary>The constructor of the class that takes an array, when the .NET type is no array itself; else null.</summary>
      ConstructorInfo ArrayConstructor()
      {
         if (m_CorrespondType.IsArray || typeof(配列形).IsAssignableFrom(m_PType.ManagedType)) return null;
         return System.Linq.Enumerable.FirstOrDefault(m_PType.ManagedType.GetConstructors(), c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsArray);
      }

      public object ConvertFromText(string value, Type outputType)
      {
         return null;
      }

      public string FormatValue(object item)
      {
         return item.ToString();
      }

      public bool CanConvert(Type fromType, Type toType)
      {
         return m_CorrespondType.IsAssignableFrom(fromType) || typeof(配列形).IsAssignableFrom(fromType) && ArrayConstructor() != null;

      }

      public bool Cast(Landero.ILanderoValue value, PType ptype, out ILanderoValue result)
      {
         result = null;
         return false;
      }

      #endregion IPConverter メンバ

      public Type[] OutputTypes
      {
         get { return new[] { this.m_CorrespondType }; }
      }

      public object Default
      {
         get { return null; }
      }
   }
}
