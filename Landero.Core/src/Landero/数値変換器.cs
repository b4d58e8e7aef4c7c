using Landero;
using System;

namespace Landero
{
   /// <summary>
   /// プラグイン用数値変換器。数値型を応用文字列から内部値へ変換します。
   /// </summary>
   public class 数値変換器 : IPStringConverter
   {
      #region IPConverter メンバ

      /// <summary>
      /// この応用文字列変換器でサポートされる型の一覧を取得します。
      /// </summary>
      public Type[] OutputTypes
      {
         get
         {
            return new[]{
						WKTypes.Int,
						WKTypes.Long,
						WKTypes.Short,
						WKTypes.Float,
						WKTypes.Double,
						WKTypes.Decimal,
						WKTypes.Byte,
						};
         }
      }

      /// <summary>
      /// この応用文字列変換器で、不明な値と見なした時の初期値を取得します。
      /// </summary>
      public object Default
      {
         get { return null; }
      }

      /// <summary>
      /// 指定の型間に応用文字列による変換が行えるかどうかを返します。
      /// </summary>
      /// <param name="fromType">変換元の型を指定します。</param>
      /// <param name="toType">変換先の型を指定します。</param>
      /// <returns>変換が行える場合はtrueを返します。</returns>
      public bool CanConvert(Type fromType, Type toType)
      {
         // The only direct conversion declared is script integer to byte; other numeric
         // conversions go through PConverter.ConvertTo.
         if (fromType == typeof(Landero.CoreLibrary.整数) && toType == WKTypes.Byte)
            return true;
         return false;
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

      /// <summary>
      /// 応用文字列表現から内部処理用のオブジェクトに変換します。
      /// </summary>
      /// <param name="value">応用文字列表現を指定します。</param>
      /// <param name="outputType">変換後の型を指定します。</param>
      /// <param name="result">変換後の値が返ります。</param>
      /// <returns>常にtrueを返します。</returns>
      public bool TryConvertTo(ILanderoValue value, Type outputType, out object result)
      {
         // Always reports success; a failed conversion shows up only in the result (null). The value itself is asked:
         // PConverter.ConvertTo would come back to this converter.
         value.ToManagedValue(outputType, out result);
         return true;
      }

      /// <summary>
      /// 変換元の値を生成します。
      /// </summary>
      /// <param name="value">変換先の値を指定します。</param>
      /// <returns>変換後の値が返ります。</returns>
      public ILanderoValue CreatePValue(object value)
      {
         // Value must be non-null, as GetType is called on it; only exact types match, so boxed
         // types not listed here fall to null.
         Type signdType = value.GetType();
         ILanderoValue rst;
         if (signdType == WKTypes.Int)
            rst = new Landero.CoreLibrary.整数((int)value);
         else if (signdType == WKTypes.Long)
            rst = new Landero.CoreLibrary.長整数((long)value);
         else if (signdType == WKTypes.Short)
            rst = new Landero.CoreLibrary.短整数((short)value);
         else if (signdType == WKTypes.Float)
            rst = new Landero.CoreLibrary.浮動小数((float)value);
         else if (signdType == WKTypes.Double)
            rst = new Landero.CoreLibrary.倍浮動小数((double)value);
         else if (signdType == WKTypes.Decimal)
            rst = new Landero.CoreLibrary.固定小数((decimal)value);
         else if (signdType == WKTypes.Byte)
            rst = new Landero.CoreLibrary.整数((byte)value);
         else
            rst = null;
         return rst;
      }
      #endregion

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
         // Numbers are never parsed from text here; returning false leaves string input to other
         // conversion paths.
         result = null;
         return false;
      }

      /// <summary>
      /// 応用文字列表現を取得します。
      /// </summary>
      /// <param name="value">用文字列表現を取得するオブジェクトを指定します。</param>
      /// <returns>応用文字列表現を返します。。</returns>
      public string ToString(object value)
      {
         if (value is Landero.CoreLibrary.数値)
            return ((IPStringConvertable)(value as Landero.CoreLibrary.数値)).内容;
         else
            return null;
      }
      #endregion
   }

}
