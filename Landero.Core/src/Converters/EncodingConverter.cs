using Landero;
using Landero.RuntimeModel;
using System;
using System.Text;
using brirevo;

namespace Converters
{
   internal class EncodingConverter : Landero.IPStringConverter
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
         // Empty text keeps Encoding.Default, the system ANSI code page on .NET Framework, and
         // never reaches FileUtils.GetEncoding.
         Encoding r = (Encoding)this.Default;
         if (value.Length != 0)
         {
            try
            {
               r = FileUtils.GetEncoding(value);
            }
            catch (Exception ex)
            {
               // Any lookup failure is rethrown as a script exception, so an unknown name stops
               // the script instead of silently using the default.
               throw new LanderoException(ex);
            }
         }
         result = r;
         return true;
      }

      /// <summary>
      /// 変換元の値を生成します。
      /// </summary>
      /// <param name="value">変換先の値を指定します。</param>
      /// <returns>変換後の値が返ります。</returns>
      public ILanderoValue CreatePValue(object value)
      {
         // The Encoding is wrapped in the script encoding object (one given already wrapped, as a plug-in's 文字コード reaches
         // コンソール's 表示, stays as it is); any other value is passed on as null.
         return PObjectPlugin.CreateFrom(value as Landero.CoreLibrary.文字エンコーディング ?? new Landero.CoreLibrary.文字エンコーディング(value as Encoding));
      }

      #endregion IPStringConverter メンバ

      #region IPConverter メンバ

      /// <summary>
      /// 応用文字列表現から内部処理用のオブジェクトに変換します。
      /// </summary>
      /// <param name="value">応用文字列表現を指定します。</param>
      /// <param name="outputType">変換後の型を指定します。</param>
      /// <param name="result">変換後の値が返ります。</param>
      /// <returns>Encoding型以外の場合は、このメソッドは失敗します。</returns>
      public bool TryConvertTo(ILanderoValue value, Type outputType, out object result)
      {
         if (value == null)
            result = this.Default;
         else
         {
            IPManagedValue m = value as IPManagedValue;
            // An already-wrapped managed object of a compatible type is passed through unchanged,
            // without a round trip through its name.
            if (m != null && outputType.IsAssignableFrom(m.ManagedObject.GetType()))
               result = m.ManagedObject;
            // A held 文字エンコーディング (「符号は、札の文字コード」) gives the Encoding it holds.
            else if (m != null && m.ManagedObject is Landero.CoreLibrary.文字エンコーディング)
               return ((Landero.CoreLibrary.文字エンコーディング)m.ManagedObject).ToManagedValue(outputType, out result);
            else if (value is Landero.CoreLibrary.文字列)
               return TryFromString((value as Landero.CoreLibrary.文字列).内容, outputType, out result);
            else if (value.ToManagedValue(WKTypes.String, out result))
               return TryFromString((string)result, outputType, out result);
            else
               return false;
         }
         return true;
      }

      /// <summary>
      /// 応用文字列表現を取得します。
      /// </summary>
      /// <param name="item">用文字列表現を取得するオブジェクトを指定します。</param>
      /// <returns>応用文字列表現を返します。。</returns>
      public string ToString(object item)
      {
         // The display name is EncodingName, which may differ from the name used to look the
         // encoding up.
         return ((Encoding)item).EncodingName;
      }

      /// <summary>
      /// 指定の型間に応用文字列による変換が行えるかどうかを返します。
      /// </summary>
      /// <param name="fromType">変換元の型を指定します。</param>
      /// <param name="toType">変換先の型を指定します。</param>
      /// <returns>変換が行える場合はtrueを返します。</returns>
      public bool CanConvert(Type fromType, Type toType)
      {
         return fromType == WKTypes.String ||
            typeof(Encoding).IsAssignableFrom(fromType);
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
         // An Encoding reaches scripts as a 文字エンコーディング (CreatePValue), so a variable of its type holds that.
         result = (value as PObjectPlugin)?.ManagedObject is Landero.CoreLibrary.文字エンコーディング ? value : null;
         return result != null;
      }

      #endregion IPConverter メンバ

      #region IPConverter メンバ

      /// <summary>
      /// この応用文字列変換器でサポートされる型の一覧を取得します。
      /// </summary>
      public Type[] OutputTypes
      {
         get { return new[] { typeof(Encoding), typeof(Landero.CoreLibrary.文字エンコーディング) }; }
      }

      /// <summary>
      /// この応用文字列変換器で、不明な値と見なした時の初期値を取得します。
      /// </summary>
      public object Default
      {
         get { return Encoding.Default; }
      }

      #endregion IPConverter メンバ
   }
}
