/*
 * Wraps one Excel Comment COM object and keeps it together with the エクセル instance it came from.
 * Text, visibility, author and creator reads and writes go straight to that comment. Shape,
 * neighbour and parent lookups each build a fresh wrapper around the related COM object and pass
 * the same エクセル instance on, so every wrapper shares that owner but holds its own COM reference.
 */
using System;
using System.Reflection;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace Landero.Office.エクセル
{
    [種類(DocUrl = "/office/excelshape.htm")]
    public class エクセルコメント : DisposableObject, ILanderoClass
    {
        readonly Excel.Application ExcelApp;
        Excel.Comment Comment;
        readonly エクセル MyClass;

        public エクセルコメント(エクセル RdrExcel, Excel.Comment MyComment)
        {
            MyClass = RdrExcel;
            Comment = MyComment;
            // The Application is read from the comment itself, so a null comment throws
            // NullReferenceException here, before Use is reached.
            ExcelApp = MyComment.Application;
            Use(MyComment);
        }
        
        [自分を()]
        public void 消す()
        {
            Comment.Delete();
        }
        
        public string 内容
        {
            get
            {
                // With all three Text arguments Missing, the call only reads the text; the setter
                // passes the new string as the first argument and leaves Start and Overwrite
                // Missing, which sets the whole text.
                return Comment.Text(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            }
            set
            {
                Comment.Text(value,System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            }
        }

        public bool 表示
        {
            get
            {
                return Comment.Visible;
            }
            set
            {
                Comment.Visible = value;
            }
        }

        public エクセル図形 図形
        {
            get
            {
                // Each read builds a new エクセル図形 around the comment's Shape, so two reads give two
                // separate wrappers over the same shape.
                return new エクセル図形(MyClass, Comment.Shape);
            }
        }

        public string 作成者
        {
            get
            {
                return Comment.Author;
            }
        }

        public int 生成アプリ
        {
            get
            {
                // The cast is checked, so a Creator value outside the int range throws
                // OverflowException instead of wrapping around.
                return checked((int)Comment.Creator);
            }
        }

        public エクセルコメント 次
        {
            get
            {
                // Every read wraps the result of Next; at the last comment there is none, so null
                // is returned.
                Excel.Comment next = Comment.Next();
                return next == null ? null : new エクセルコメント(MyClass, next);
            }
        }

        public エクセルコメント 前
        {
            get
            {
                Excel.Comment previous = Comment.Previous();
                return previous == null ? null : new エクセルコメント(MyClass, previous);
            }
        }

        public セル 親
        {
            get
            {
                // Parent is cast to Range, so a comment whose parent is not a Range throws
                // InvalidCastException here.
                return new セル(MyClass, (Excel.Range)Comment.Parent);
            }
        }

        [設定項目("元実体")]
        public Excel.Comment 元実体
        {
            get
            {
                return Comment;
            }
        }

    }
}
