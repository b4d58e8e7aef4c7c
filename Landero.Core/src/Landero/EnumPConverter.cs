using Landero;
using System;

namespace Landero
{
   /// <summary>
   /// プラグイン用列挙型値変換器。Enum型を応用文字列から内部値へ変換します。
   /// </summary>
   public class EnumPConverter : IPStringConverter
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
         if (outputType.IsEnum)
         {
            // Non-enum output types fail so that another converter can try; enum text is resolved
            // by PConverter.EnumFromString.
            result = PConverter.EnumFromString(outputType, value);
            return true;
         }
         else
         {
            result = null;
            return false;
         }
      }

      /// <summary>
      /// 変換元の値を生成します。
      /// </summary>
      /// <param name="value">変換先の値を指定します。</param>
      /// <returns>変換後の値が返ります。</returns>
      public ILanderoValue CreatePValue(object value)
      {
         if (value is Enum)
            return new Landero.CoreLibrary.列挙値(PConverter.GetEnumType(value.GetType()), value);
         else
            return new Landero.CoreLibrary.文字列(ToString(value));
      }

      #endregion

      #region IPConverter メンバ

      /// <summary>
      /// この応用文字列変換器でサポートされる型の一覧を取得します。
      /// </summary>
      public Type[] OutputTypes
      {
         get { return new[] { typeof(Enum) }; }
      }
      /// <summary>
      /// 応用文字列表現から内部処理用のオブジェクトに変換します。
      /// </summary>
      /// <param name="value">応用文字列表現を指定します。</param>
      /// <param name="outputType">変換後の型を指定します。</param>
      /// <param name="result">変換後の値が返ります。</param>
      /// <returns>Enum型以外の場合は、このメソッドは失敗します。</returns>
      public bool TryConvertTo(ILanderoValue value, Type outputType, out object result)
      {
         // Enum and integer script values convert directly; an integer lets a script pass the
         // underlying numeric value.
         if (value is Landero.CoreLibrary.列挙値)
            return ((Landero.CoreLibrary.列挙値)value).ToManagedValue(outputType, out result);
         else if (value is Landero.CoreLibrary.整数)
            return (value as Landero.CoreLibrary.整数).ToManagedValue(outputType, out result);
         // Anything else is converted through its text form, as a member name.
         return TryFromString(PConverter.ToString(value), outputType, out result);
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
         // Only strings and script integers are treated as convertible into an enum.
         return fromType == WKTypes.String || fromType == typeof(Landero.CoreLibrary.整数);
      }


      /// <summary>
      /// この応用文字列変換器で、不明な値と見なした時の初期値を取得します。
      /// </summary>
      public object Default
      {
         get { return null; }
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
         // An enum value is held as 列挙値 whatever its enum type (a variable typed by an enum property takes it).
         if (value is Landero.CoreLibrary.列挙値 && ptype.ManagedType != null && ptype.ManagedType.IsEnum)
         {
            result = value;
            return true;
         }
         result = null;
         return false;
      }

      #endregion
   }
}
