/*
 * Converts script values to WinForms Padding and back. Text, arrays and other values that the
 * script value can turn into a managed value are read as one value for every side, or as four
 * values in left, top, right, bottom order. ToString writes a padding in the 【】 form, and Cast
 * wraps the converted Padding as a 内余白 script value.
 */
using System;
using System.Windows.Forms;
using Landero.CoreLibrary;
using Landero.TypeModel;

namespace Landero.WinControl
{
    public class PaddingConverter : IPStringConverter
    {
        #region IPConverter メンバ

        public PaddingConverter()
        {
        }

        public bool TryFromString(string value, Type outputType, out Object result)
        {
            // Null or empty text gives Padding.Empty rather than failing.
            if( String.IsNullOrEmpty( value ) )
            {
                result = Padding.Empty;
                return true;
            }
            string[] attributes = StringUtils.SplitComma( value );
			// Four or more parts set each side in left, top, right, bottom order, and parts past
			// the fourth are ignored; "1,2,3,4" gives Left 1, Top 2, Right 3, Bottom 4.
			if( attributes.Length > 3 )
			{
                int[] values = new int[4];
                for( int i = 0; i < attributes.Length && i < 4; i++ )
                {
                    values[i] = StringNumber.ToInt( attributes[i] );
                }
                result = new Padding( values[0], values[1], values[2], values[3] );
			}
			else
			{
                // With fewer than four parts only the first is used, for all sides: "5" gives 5
                // everywhere, and "1,2" gives 1 everywhere.
                int all = StringNumber.ToInt( attributes[0] );
				result = new Padding( all );
			}
            return true;
        }

        public ILanderoValue CreatePValue( object value )
        {
			return new 内余白( ( Padding ) value );
        }

        public bool TryConvertTo( ILanderoValue value, Type outputType, out Object result )
        {
            // A missing value is treated as no padding.
            if( value == null )
            {
                result = Padding.Empty;
            }
            else
            if( value is 文字列 )
            {
                // Text is read as TryFromString reads it ("n" or "left,top,right,bottom"), as the other converters read theirs.
                return TryFromString( ( ( 文字列 ) value ).内容, outputType, out result );
            }
            else
            if( value is 配列形 && value.ToManagedValue(WKTypes.ArrayInt, out result) )
            {
                int[] values = result as int[];
                // Arrays follow the text rule: four or more items set each side, and one to three
                // items give all sides the first item.
                if( values.Length > 3 )
                {
                    result = new Padding( values[0], values[1], values[2], values[3] );
                }
                else if( values.Length > 0 )
                {
                    result = new Padding( values[0] );
                }
                else
				{
					// An empty array has no value to use, so it is an error rather than a false
					// result.
					throw new LanderoException( "配列に値が存在しません。" );
                }

            }
            else
            if( value.ToManagedValue( outputType, out result ) == false )
            {
                return false;
            }
            return true;
        }

        public string ToString( object item )
        {
            Padding padding = ( Padding )item;
            // All is -1 when the sides differ; these are written in the left, top, right, bottom
            // order the parse reads.
            if( padding.All == -1 )
            {
                return "【" + padding.Left.ToString() + "，" + padding.Top.ToString() + "，" + padding.Right.ToString() + "，" + padding.Bottom.ToString() + "】";
            }
            else
            {
                return "【" + padding.All.ToString() + "】";
            }
        }

        public bool CanConvert( Type fromType, Type toType )
        {
            // Strings and arrays are the inputs TryConvertTo handles itself.
            return fromType == WKTypes.String || WKTypes.配列.IsAssignableFrom( fromType );
        }

		public bool Cast( ILanderoValue value, PType ptype, out ILanderoValue result )
		{
			object dotnetResult;
			// Any value TryConvertTo accepts becomes a Padding, then a 内余白 script value.
			if( this.TryConvertTo( value, typeof( Padding ), out dotnetResult ) )
			{
				result = this.CreatePValue( dotnetResult );
				return true;
			}
			else
			{
				result = null;
				return false;
			}
		}

        public Type[] OutputTypes
        {
			get { return new Type[] { typeof( Padding ), typeof( 内余白 ) }; }
        }

        public object Default
        {
            get { return Padding.Empty; }
        }

        #endregion
    }
}
