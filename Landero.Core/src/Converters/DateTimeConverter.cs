/*
 * Converts between script text and .NET DateTime and TimeSpan values. Text is parsed by the
 * framework's TryParse methods, and malformed text raises a LanderoException instead of giving a
 * false result. Parsed values come back into scripts as 日時形式 or 日時期間形式. TryConvertTo and Cast
 * first reduce a script value to a string and then share TryFromString.
 */
using Landero;
using Landero.CoreLibrary;
using Landero.RuntimeModel;
using Landero.TypeModel;
using Resources;
using System;

namespace Converters
{
   internal class DateTimeConverter : IPStringConverter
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
         // Success is reported for every outputType; one other than DateTime or TimeSpan gives a
         // null result.
         if (outputType == typeof(DateTime))
         {
            DateTime v;
            // DateTime.TryParse follows the current culture, and the rejected text is appended to
            // the message so it shows in the error.
            if (!DateTime.TryParse(value, out v))
               throw new LanderoException(StringTable.日時文字列形式例外() + value);
            result = v;
         }
         else if (outputType == typeof(TimeSpan))
         {
            TimeSpan v;
            // For example "1.02:03:04" parses to one day, two hours, three minutes and four
            // seconds.
            if (!TimeSpan.TryParse(value, out v))
               throw new LanderoException(StringTable.日時期間文字列形式例外() + value);
            result = v;
         }
         else
            result = null;
         return true;
      }

      /// <summary>
      /// 変換元の値を生成します。
      /// </summary>
      /// <param name="value">変換先の値を指定します。</param>
      /// <returns>変換後の値が返ります。</returns>
      public ILanderoValue CreatePValue(object value)
      {
         // Null gives no value; the ToString fallback below would throw on null.
         if (value == null)
            return null;
         if (value is DateTime)
            return new 日時形式((DateTime)value);
         if (value is TimeSpan)
            return new 日時期間形式((TimeSpan)value);
         else
            return new 文字列(ToString(value));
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
         // A null value, and one that cannot yield a string, both give Default, which is null, and
         // still report true.
         if (value == null)
            result = Default;
         else if (value is 文字列)
            return TryFromString((value as 文字列).内容, outputType, out result);
         else if (value.ToManagedValue(WKTypes.String, out result))
            return TryFromString((string)result, outputType, out result);
         else
            result = Default;
         return true;
      }

      /// <summary>
      /// 応用文字列表現を取得します。
      /// </summary>
      /// <param name="value">用文字列表現を取得するオブジェクトを指定します。</param>
      /// <returns>応用文字列表現を返します。。</returns>
      public string ToString(object value)
      {
         return value.ToString();
      }

      /// <summary>
      /// 指定の型間に応用文字列による変換が行えるかどうかを返します。
      /// </summary>
      /// <param name="fromType">変換元の型を指定します。</param>
      /// <param name="toType">変換先の型を指定します。</param>
      /// <returns>変換が行える場合はtrueを返します。</returns>
      public bool CanConvert(Type fromType, Type toType)
      {
         // Only the source type is checked; toType is not consulted.
         return fromType == typeof(文字列);
      }

      /// <summary>
      /// ptypeにキャストします。対象できない場合は別の処理に任せます。
      /// </summary>
      /// <param name="value">変換元の値を指定します。</param>
      /// <param name="ptype">キャストさきを指定します。</param>
      /// <param name="result">キャストできた場合は、キャスト後の値が返ります。</param>
      /// <returns>キャストできた場合はtrueを返します。</returns>
      public bool Cast(ILanderoValue value, PType ptype, out ILanderoValue result)
      {
         // The value is reduced to text first, so a value of another script type can be reparsed
         // into the target type.
         var svalue = PConverter.ToString(value);
         object nv;
         // A plug-in type names its .NET type through CorrespondType; other types give
         // ManagedType.
         if (ptype is PTypePlugin)
            TryFromString(svalue, (ptype as PTypePlugin).CorrespondType, out nv);
         else
            TryFromString(svalue, ptype.ManagedType, out nv);
         // When the target type is neither DateTime nor TimeSpan, nv is null, CreatePValue returns
         // null, and true is still returned.
         result = CreatePValue(nv);
         return true;
      }

      #endregion IPConverter メンバ

      #region IPConverter メンバ

      /// <summary>
      /// この応用文字列変換器でサポートされる型の一覧を取得します。
      /// </summary>
      public Type[] OutputTypes
      {
         get { return new[] { typeof(日時形式), typeof(日時期間形式) }; }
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
