using Landero;
using Landero.CoreLibrary;
using System;
using System.Drawing;

namespace Converters
{
   /// <summary>
   /// Turns an array of numbers into the drawing values of window properties: {幅,高さ} into
   /// Size/SizeF, {横,縦} into Point/PointF, {横,縦,幅,高さ} into Rectangle (the compiled programs
   /// write PConverter.ConvertTo&lt;Size&gt;(new 配列(296, 232)), and set 位置と大きさ from
   /// new 配列(62, 102, 176, 60)); and those values back into arrays.
   /// </summary>
   internal class DrawingConverter : IPConverter
   {
      public Type[] OutputTypes
      {
         get { return new[] { typeof(Size), typeof(SizeF), typeof(Point), typeof(PointF), typeof(Rectangle) }; }
      }

      public object Default
      {
         get { return null; }
      }

      public bool CanConvert(Type fromType, Type toType)
      {
         return typeof(配列形).IsAssignableFrom(fromType);
      }

      public bool TryConvertTo(ILanderoValue value, Type outputType, out object result)
      {
         result = null;
         if (!(value is 配列形))
            return false;
         if (outputType == typeof(SizeF) || outputType == typeof(PointF))
         {
            if (!value.ToManagedValue(typeof(float[]), out result))
               return false;
            var f = (float[])result;
            result = outputType == typeof(SizeF) ? (object)new SizeF(f[0], f[1]) : new PointF(f[0], f[1]);
            return true;
         }
         if (!value.ToManagedValue(typeof(int[]), out result))
            return false;
         var n = (int[])result;
         if (outputType == typeof(Size))
            result = new Size(n[0], n[1]);
         else if (outputType == typeof(Point))
            result = new Point(n[0], n[1]);
         else
            result = new Rectangle(n[0], n[1], n[2], n[3]);
         return true;
      }

      public ILanderoValue CreatePValue(object value)
      {
         if (value is Size)
            return new 配列(((Size)value).Width, ((Size)value).Height);
         if (value is SizeF)
            return new 配列(((SizeF)value).Width, ((SizeF)value).Height);
         if (value is Point)
            return new 配列(((Point)value).X, ((Point)value).Y);
         if (value is PointF)
            return new 配列(((PointF)value).X, ((PointF)value).Y);
         var r = (Rectangle)value;
         return new 配列(r.X, r.Y, r.Width, r.Height);
      }

      public bool Cast(ILanderoValue value, Landero.TypeModel.PType ptype, out ILanderoValue result)
      {
         // These values reach scripts as a 配列 (CreatePValue), so a variable of their type holds that 配列.
         result = value is 配列形 ? value : null;
         return result != null;
      }
   }
}
