/*
 * Resolves type names written in scripts into plug-in PType descriptions or .NET Type objects.
 * TryFromString looks the name up among plug-in types first and, for a Type target, falls back to
 * Type.GetType. TryConvertTo feeds it the text of a 文字列 and otherwise asks the value itself.
 * CreatePValue wraps results back into script values, and Cast always declines.
 */
using Landero;
using System;

namespace Converters
{
   internal class PTypeConverter : Landero.IPStringConverter
   {
      #region IPStringConverter メンバ

      /// <summary>
      /// 文字列型の値を内部処理用のオブジェクトに変換します。
      /// </summary>
      /// <param name="value">変換元文字列を指定します。</param>
      /// <param name="outputType">変換後の型を指定します。</param>
      /// <param name="result">変換後の値が返ります。</param>
      /// <returns>変換元文字列からは判断できない場合は、このメソッドは失敗します。</returns>
      public bool TryFromString(string value, Type outputType, out object result)
      {
         // The lookup runs before the target is checked, so it happens even when the target turns
         // out unsupported.
         var ptype = Landero.TypeModel.PluginManager.GetPType(value);
         // For a PType target the lookup result is returned as is, null when no plug-in type has
         // that name, and this still counts as success.
         if (outputType == typeof(Landero.TypeModel.PType))
            result = ptype;
         else if (outputType == WKTypes.Type)
         {
            // An unknown plug-in name falls back to Type.GetType, which returns null when the name
            // cannot be resolved, such as a name that is not assembly-qualified and lives outside
            // the calling assembly and the core library.
            if (ptype == null)
               result = Type.GetType(value);
            else
               result = Landero.TypeModel.PTypeManaged.GetCorrespondType(ptype);
         }
         else
         {
            // Any other target type reports failure with a null result.
            result = null;
            return false;
         }
         return true;
      }

      /// <summary>
      /// 変換元の値を生成します。
      /// </summary>
      /// <param name="value">変換先の値を指定します。</param>
      /// <returns>変換後の値が返ります。</returns>
      public Landero.ILanderoValue CreatePValue(object value)
      {
         // A script value is passed through, and a plug-in class is wrapped as a plug-in object.
         // Anything else, such as a System.Type, is wrapped as a managed object.
         if (value is Landero.ILanderoValue)
            return value as ILanderoValue;
         else if (value is Landero.ILanderoClass)
            return Landero.RuntimeModel.PObjectPlugin.CreateFrom(value as Landero.ILanderoClass);
         else
            return new Landero.RuntimeModel.PObjectManaged(value);
      }

      #endregion IPStringConverter メンバ

      #region IPConverter メンバ

      /// <summary>
      /// 応用文字列表現から内部処理用のオブジェクトに変換します。
      /// </summary>
      /// <param name="value">応用文字列表現を指定します。</param>
      /// <param name="outputType">変換後の型を指定します。</param>
      /// <param name="result">変換後の値が返ります。</param>
      /// <returns>string型以外の場合は、このメソッドは失敗します。</returns>
      public bool TryConvertTo(ILanderoValue value, Type outputType, out object result)
      {
         // Null gives Default (null) with success; a non-text value is asked to convert itself to
         // outputType, and its answer is returned.
         if (value == null)
            result = Default;
         else if (value is Landero.CoreLibrary.文字列)
            return TryFromString((value as Landero.CoreLibrary.文字列).内容, outputType, out result);
         else if (!value.ToManagedValue(outputType, out result))
            return false;//エラー
         return true;
      }

      /// <summary>
      /// 応用文字列表現を取得します。
      /// </summary>
      /// <param name="item">用文字列表現を取得するオブジェクトを指定します。</param>
      /// <returns>応用文字列表現を返します。。</returns>
      public string ToString(object item)
      {
         return item.ToString();
      }

      /// <summary>
      /// 指定の型間に応用文字列による変換が行えるかどうかを返します。
      /// </summary>
      /// <param name="fromType">変換元の型を指定します。</param>
      /// <param name="toType">変換先の型を指定します。</param>
      /// <returns>変換が行える場合はtrueを返します。</returns>
      public bool CanConvert(Type fromType, Type toType)
      {
         // toType is not consulted; a string source or any PType-derived source qualifies.
         return fromType == WKTypes.String ||
            typeof(Landero.TypeModel.PType).IsAssignableFrom(fromType);
      }

      /// <summary>
      /// ptypeにキャストします。対象できない場合は別の処理に任せます。
      /// </summary>
      /// <param name="value">変換元の値を指定します。</param>
      /// <param name="ptype">キャストさきを指定します。</param>
      /// <param name="result">キャストできた場合は、キャスト後の値が返ります。</param>
      /// <returns>キャストできた場合はtrueを返します。</returns>
      public bool Cast(ILanderoValue value, Landero.TypeModel.PType ptype, out ILanderoValue result)
      {
         result = null;
         return false;
      }

      #endregion IPConverter メンバ

      #region IPConverter メンバ

      /// <summary>
      /// この応用文字列変換器でサポートされる型の一覧を取得します。
      /// </summary>
      public Type[] OutputTypes
      {
         get { return new[] { typeof(Landero.TypeModel.PType), typeof(Type) }; }
      }

      /// <summary>
      /// この応用文字列変換器で、不明な値と見なした時の初期値を取得します。
      /// </summary>
      public object Default
      {
         get { return null; }
      }

      #endregion IPConverter メンバ
   }
}
