/*
 * Wraps one Excel Shape and forwards selection, deletion, copying, naming, visibility and geometry
 * to it. Geometry is offered in three forms: separate float coordinates, PointF and SizeF pairs,
 * and an integer Rectangle made by rounding the float values. Each getter reads the shape and each
 * setter writes straight to it, so nothing is cached and every read reflects what Excel currently
 * holds.
 */
using System;
using System.Drawing;
using System.Reflection;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace Landero.Office.エクセル
{
    [種類(DocUrl = "/office/excelshape.htm")]
    public class エクセル図形 : DisposableObject, ILanderoClass
    {
        readonly Excel.Application ExcelApp;
        Excel.Shape Comment;
        readonly エクセル MyClass;

        public エクセル図形(エクセル RdrExcel, Excel.Shape MyShape)
        {
            MyClass = RdrExcel;
            Comment = MyShape;
            ExcelApp = MyShape.Application;
            Use(MyShape);
        }

        [自分を()]
        public void 選択()
        {
            // Missing fills Select's optional argument, so Excel uses its default for it.
            Comment.Select(System.Reflection.Missing.Value);
        }

        [自分を()]
        public void 消す()
        {
            Comment.Delete();
        }

        [自分を()]
        public void コピー()
        {
            Comment.Copy();
        }

        public string 名前
        {
            get
            {
                return Comment.Name;
            }
            set
            {
                Comment.Name = value;
            }
        }

        public bool 表示
        {
            get
            {
                Excel.Shape argSource = Comment;
                // Visible is an MsoTriState, so any nonzero value reads as true, including
                // msoTrue, which is -1.
                return argSource.Visible != 0;
            }
            set
            {
                Excel.Shape argthis = Comment;
                // true becomes -(1) = -1, which is msoTrue, and false becomes -(0) = 0, which is
                // msoFalse.
                argthis.Visible = (MsoTriState)(-(value ? 1 : 0));
            }
        }

        public float 幅
        {
            get
            {
                return Comment.Width;
            }
            set
            {
                Comment.Width = value;
            }
        }

        public float 高さ
        {
            get
            {
                return Comment.Height;
            }
            set
            {
                Comment.Height = value;
            }
        }

        public float 横
        {
            get
            {
                return Comment.Left;
            }
            set
            {
                Comment.Left = value;
            }
        }

        public float 縦
        {
            get
            {
                return Comment.Top;
            }
            set
            {
                Comment.Top = value;
            }
        }

        public PointF 位置
        {
            get
            {
                return new PointF(Comment.Left, Comment.Top);
            }
            set
            {
                // Left and Top are written as two separate assignments, so the shape moves in two
                // steps.
                Comment.Left = value.X;
                Comment.Top = value.Y;
            }
        }

        public SizeF 大きさ
        {
            get
            {
                return new SizeF(Comment.Width, Comment.Height);
            }
            set
            {
                // Width and Height are likewise set one after the other.
                Comment.Width = value.Width;
                Comment.Height = value.Height;
            }
        }

        public Rectangle 位置と大きさ
        {
            get
            {
                Excel.Shape myShape = Comment;
                // Each float is rounded with Math.Round, which rounds halves to even, and then
                // cast with checked. For example, Left 10.5 gives 10 and Top 11.5 gives 12; a
                // value beyond the int range throws OverflowException.
                return new Rectangle(checked((int)Math.Round((double)myShape.Left)), checked((int)Math.Round((double)myShape.Top)), checked((int)Math.Round((double)myShape.Width)), checked((int)Math.Round((double)myShape.Height)));
            }
            set
            {
                Excel.Shape myShape = Comment;
                // The int values widen to float. Position is written before size, each as its own
                // property assignment on the shape.
                myShape.Left = value.X;
                myShape.Top = value.Y;
                myShape.Width = value.Width;
                myShape.Height = value.Height;
            }
        }

        [設定項目("元実体")]
        public Excel.Shape 元実体
        {
            get
            {
                return Comment;
            }
        }
    }
}
