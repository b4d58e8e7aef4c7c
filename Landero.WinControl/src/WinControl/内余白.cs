/*
 * Wraps a Windows Forms Padding so that Landero code can read and set its four sides by name or by
 * a 1-based index, and can convert it back to a Padding, an array or text. Every property and the
 * indexer read or write the single private padding field. Because this is a struct, a setter
 * changes only the copy it is called on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Landero.CoreLibrary;
using Landero.Debugger;
using Landero.RuntimeModel;
using Landero.TypeModel;

#pragma warning disable 1591

namespace Landero.WinControl
{
    [種類(LoadMode = ClassLoadMode.ModelClass, DocUrl = "/primitive/padding.htm")]
    [対応型(typeof(Padding))]
    [変換器(typeof(PaddingConverter))]
    public struct 内余白 : ILanderoValue, IPConvertable, ILanderoClass, IPValueType, IPComparable, IPStringConvertable, IInspectable
    {
        /// <summary>
        /// Holds all state; the side properties, the indexer, the conversions and the comparison
        /// all work from this one value.
        /// </summary>
        private Padding padding;

        public 内余白(Padding padding)
        {
            this.padding = padding;
        }

        public Landero.TypeModel.PType LanderoType => TypeModel.PluginManager.GetLanderoType(GetType());

        #region プロパティ

        /// <summary>すべての余白</summary>
        [設定項目()]
        public int 余白
        {
            get { return padding.All; }
            // Setting the all-sides value writes the same number to each of the four sides at
            // once.
            set { padding.All = value; }
        }

        /// <summary>左の余白</summary>
        [設定項目()]
        public int 左
        {
            get { return padding.Left; }
            set { padding.Left = value; }
        }

        /// <summary>右の余白</summary>
        [設定項目()]
        public int 右
        {
            get { return padding.Right; }
            set { padding.Right = value; }
        }

        /// <summary>左右の合計の余白</summary>
        [設定項目()]
        public int 左右
        {
            // Equals left plus right, e.g. left 3 and right 5 give 8.
            get { return padding.Horizontal; }
        }

        /// <summary>上の余白</summary>
        [設定項目()]
        public int 上
        {
            get { return padding.Top; }
            set { padding.Top = value; }
        }

        /// <summary>下の余白</summary>
        [設定項目()]
        public int 下
        {
            get { return padding.Bottom; }
            set { padding.Bottom = value; }
        }

        /// <summary>上下の合計の余白</summary>
        [設定項目()]
        public int 上下
        {
            get { return padding.Vertical; }
        }

        /// <summary>左右の合計の余白、上下の合計の余白</summary>
        [設定項目()]
        public Size 大きさ
        {
            // Width is the left-plus-right sum and height the top-plus-bottom sum, e.g. sides 1,
            // 2, 3, 4 give a size of 4 by 6.
            get { return padding.Size; }
        }

        /// <summary>
        /// Indices are 1-based and follow the order left, top, right, bottom, the same order as the
        /// text and the four-element array.
        /// </summary>
        [設定項目()]
        public int this[int index]
        {
            get
            {
                switch (index)
                {
                    case 1: return padding.Left;
                    case 2: return padding.Top;
                    case 3: return padding.Right;
                    case 4: return padding.Bottom;
                }
                // Any index outside 1 to 4 reads as 0 instead of throwing.
                return 0;
            }
            // Any index outside 1 to 4 is silently ignored on write.
            set
            {
                switch (index)
                {
                    case 1:
                        padding.Left = value;
                        break;
                    case 2:
                        padding.Top = value;
                        break;
                    case 3:
                        padding.Right = value;
                        break;
                    case 4:
                        padding.Bottom = value;
                        break;
                }
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Returns true and the converted value for Padding, array or string targets; any other
        /// target type yields null and false.
        /// </summary>
        public bool ToManagedValue(Type managedType, out object result)
        {
            if (managedType == typeof(Padding))
                result = padding;
            else if (WKTypes.配列.IsAssignableFrom(managedType))
            {
                // Padding.All is -1 when the sides differ, so sides 1, 2, 3, 4 become a
                // four-element array, while 2 on every side becomes the single-element array [2].
                if (padding.All == -1)
                    result = new 配列(new int[] { padding.Left, padding.Top, padding.Right, padding.Bottom });
                else
                    result = new 配列(new int[] { padding.All });
            }
            else if (managedType == WKTypes.String)
                result = 内容;
            else
            {
                result = null;
                return false;
            }
            return true;
        }

        public bool Compare(IPValueType value, OperatorTypes compareType)
        {
            // A value of any other type is never equal, and it also gives false for the not-equal
            // operator.
            if (!(value is 内余白)) return false;
            var other = (内余白)value;
            if (compareType == OperatorTypes.Equal)
                return padding.Equals(other.padding);
            else if (compareType == OperatorTypes.NotEqual)
                return !padding.Equals(other.padding);
            // Only equality and inequality are supported; ordering operators always give false.
            return false;
        }

        public Landero.Debugger.IInspectData GetInspectData()
        {
            // Hands the whole boxed value to the shared inspector helper for the debugger.
            return PObjectManaged.GetInspectData(this);
        }
        #endregion

        #region プロパティ
        public string 内容
        {
            // The text lists the sides as left, top, right, bottom, the order of the indexer and the
            // array that the text is read back in, e.g. left 1, top 2, right 3, bottom 4 gives 【1、2、3、4】.
            get { return "【" + padding.Left + "、" + padding.Top + "、" + padding.Right + "、" + padding.Bottom + "】"; }
        }
        /// <summary>
        /// Identifies this type to the runtime as the padding primitive.
        /// </summary>
        public PPrimitiveType PrimitiveType => PPrimitiveType.内余白;
        #endregion
    }
}
#pragma warning restore 1591
