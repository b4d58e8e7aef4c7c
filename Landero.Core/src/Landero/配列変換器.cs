using Landero;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Landero
{
   /// <summary>
   /// プラグイン用配列変換器。配列型（Array、ArrayList、List&lt;&gt;）を応用文字列から内部値へ変換します。
   /// </summary>
   public class 配列変換器 : IPStringConverter
   {
      #region IPConverter メンバ

      /// <summary>
      /// この応用文字列変換器でサポートされる型の一覧を取得します。
      /// </summary>
      public Type[] OutputTypes
      {
         get
         {
            return new Type[]{
						typeof(Array),
						typeof(ArrayList),
						typeof(IList<ILanderoValue>),
						typeof(List<object>),
						typeof(IReadOnlyList<object>),	// a List<T> of any class T (IList<T> takes no other T)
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
      /// <returns>この変換器では常にfalseになります。</returns>
      public bool CanConvert(Type fromType, Type toType)
      {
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
         // PConverter.ConvertTo would come back here for a value that is no array: a text is taken as the array it makes
         // (「a,b」 -> {a, b}), a number as the array of it alone (it gave none), anything else is asked itself.
         ILanderoValue array = value is Landero.CoreLibrary.文字列 ? ((Landero.CoreLibrary.文字列)value).配列に変換()
            : value is Landero.CoreLibrary.数値 ? new Landero.CoreLibrary.配列(new object[] { value }) : value;
         array.ToManagedValue(outputType, out result);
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
         // byte[] is checked before the general Array branch so binary data becomes a binary
         // value, not an array of numbers.
         if (signdType == typeof(byte[]))
            rst = new Landero.CoreLibrary.バイナリデータ((byte[])value);
         else if (typeof(IList<ILanderoValue>).IsAssignableFrom(signdType))
         {
            Landero.CoreLibrary.配列 list = new Landero.CoreLibrary.配列();
            list.SetList(value as IList<ILanderoValue>);
            rst = list;
         }
         else if (typeof(Array).IsAssignableFrom(signdType))
         {
            Array valueArray = value as Array;
            IList valueList = value as IList;
            int rank = valueArray.Rank;
            // One-dimensional arrays become a plain script array; any higher rank keeps its shape,
            // e.g. a 2x3 array gives lengths {2, 3}.
            if (rank == 1)
            {
               Landero.CoreLibrary.配列 list = new Landero.CoreLibrary.配列();
               list.SetList(valueList);
               rst = list;
            }
            else
            {
               int[] allength = new int[rank];
               for (int i = 0; i < rank; i++)
                  allength[i] = valueArray.GetLength(i);
               Landero.CoreLibrary.多次元配列 work = new Landero.CoreLibrary.多次元配列(allength);
               work.Set(valueArray);
               rst = work;
            }
         }
         else if (typeof(ArrayList).IsAssignableFrom(signdType) || typeof(IList<object>).IsAssignableFrom(signdType) || typeof(IReadOnlyList<object>).IsAssignableFrom(signdType))
         {
            Landero.CoreLibrary.配列 list = new Landero.CoreLibrary.配列();
            list.SetList(value as IList);
            rst = list;
         }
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
         // Text input becomes a script dictionary parsed from the string, whatever the requested
         // outputType.
         result = new Landero.CoreLibrary.辞書(value);
         return true;
      }

      /// <summary>
      /// 応用文字列表現を取得します。
      /// </summary>
      /// <param name="value">用文字列表現を取得するオブジェクトを指定します。</param>
      /// <returns>応用文字列表現を返します。。</returns>
      public string ToString(object value)
      {
         if (value is Landero.CoreLibrary.辞書)
            return (value as Landero.CoreLibrary.辞書).内容;
         else
            return null;
      }
      #endregion
   }
}
