/*
 * Wraps one PowerPoint Shape and exposes select, delete and copy actions along with its name,
 * visibility and geometry. Each property goes straight to the live COM shape, with no cached
 * values. Geometry comes back as points rounded to whole numbers and goes in as integers. The
 * owning パワーポイント wrapper and the shape's Application are kept from construction, and the shape is
 * passed to Use.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;
using Microsoft.Office.Core;
using Microsoft.VisualBasic;

namespace Landero.Office.パワーポイント
{
    [種類(DocUrl = "/office/powershape.htm")]
    public class パワーポイント図形 : DisposableObject,ILanderoClass
    {
        private readonly Application mPpt;
        private Shape mShape;
        private readonly パワーポイント mPptApp;

        public パワーポイント図形(パワーポイント RdrPpt, Shape MyShape)
        {
            mPptApp = RdrPpt;
            mShape = MyShape;
            // The shape's Application comes back as object and is cast to the PowerPoint
            // Application.
            mPpt = (Application) MyShape.Application;
            this.Use(MyShape);
        }

        #region イベント処理

        [自分を()]
        public void 選択()
        {
            mShape.Select(MsoTriState.msoTrue);
        }

        [自分を()]
        public void 消す()
        {
            mShape.Delete();
        }

        [自分を()]
        public void コピー()
        {
            mShape.Copy();
        }

        #endregion

        #region プロパティ処理

        public string 名前
        {
            get { return mShape.Name; }
            set { mShape.Name = value; }
        }

        /// <summary>
        /// 図形の表示/非表示を指定します。
        /// </summary>
        public bool 表示
        {
            // Any state other than msoFalse counts as shown, including msoMixed.
            get { return mShape.Visible != MsoTriState.msoFalse; }
            // true gives -1, which is msoTrue, and false gives 0, which is msoFalse.
            set { mShape.Visible = (MsoTriState) (-(value ? 1 : 0)); }
        }

        public int 幅
        {
            // Math.Round uses banker's rounding here, so a width of 10.5 reads as 10 and 11.5
            // reads as 12.
            get { return (int)Math.Round(mShape.Width); }
            set { mShape.Width = value; }
        }

        public int 高さ
        {
            get { return (int) Math.Round(mShape.Height); }
            set { mShape.Height = value; }
        }

        public int 横
        {
            get { return (int) Math.Round(mShape.Left); }
            set { mShape.Left = value; }
        }

        public int 縦
        {
            get { return (int)Math.Round(mShape.Top); }
            set
            {
                mShape.Top = value;
            }
        }

        public Point 位置
        {
            // Reads Left and Top separately and rounds each one, so a shape at (20.5, 31.5)
            // reports (20, 32).
            get { return new Point((int) Math.Round(mShape.Left), (int) Math.Round(mShape.Top)); }
            set
            {
                mShape.Left = value.X;
                mShape.Top = value.Y;
            }
        }

        public Size 大きさ
        {
            get { return new Size((int) Math.Round(mShape.Width), (int) Math.Round(mShape.Height)); }
            set
            {
                mShape.Width = value.Width;
                mShape.Height = value.Height;
            }
        }

        /// <summary>
        /// Get or Set Rectangle of the Shape with Page.
        /// </summary>
        public Rectangle 位置と大きさ
        {
            get
            {
                Shape obj = mShape;
                // Each coordinate is rounded on its own, so Right and Bottom can differ by one
                // from rounding the summed float values.
                return new Rectangle((int)Math.Round(obj.Left), (int)Math.Round(obj.Top), (int)Math.Round(obj.Width), (int)Math.Round(obj.Height));
            }
            set
            {
                Shape obj = mShape;
                // The four values are written as separate COM assignments in this order. If a
                // later one fails, the earlier changes stay applied.
                obj.Left = value.X;
                obj.Top = value.Y;
                obj.Width = value.Width;
                obj.Height = value.Height;
            }
        }

        #endregion
    }
}
