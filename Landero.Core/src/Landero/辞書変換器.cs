using Landero;
using Landero.CoreLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Landero
{
   /// <summary>
   /// プラグイン用辞書変換器。辞書型（Hashtable、IDictionary）を応用文字列から内部値へ変換します。
   /// </summary>
   public class 辞書変換器 : IPStringConverter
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
						typeof(Hashtable),
						typeof(IDictionary),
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
         // Generic dictionary targets and Hashtable, the ones ToManagedValue makes; other
         // non-generic IDictionary targets report false.
         if (typeof(IDictionary).IsAssignableFrom(toType) && toType.IsGenericType || toType == typeof(Hashtable))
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
         // The value itself is asked: PConverter.ConvertTo would come back to this converter.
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
         Type signdType = value.GetType();
         ILanderoValue rst;
         // A Hashtable is cast to IDictionary so both branches call the same dictionary
         // constructor.
         if (signdType == typeof(Hashtable))
            rst = new 辞書((IDictionary)(value as Hashtable));
         else if (typeof(IDictionary).IsAssignableFrom(signdType))
            rst = new 辞書(value as IDictionary);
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
         // Text is parsed into a dictionary whatever outputType is requested.
         result = new 辞書(value);
         return true;
      }

      /// <summary>
      /// 応用文字列表現を取得します。
      /// </summary>
      /// <param name="value">用文字列表現を取得するオブジェクトを指定します。</param>
      /// <returns>応用文字列表現を返します。。</returns>
      public string ToString(object value)
      {
         if (value is 辞書)
            return (value as 辞書).内容;
         else
            return null;
      }
      #endregion
   }
}
