/*
 * Wraps one Word interop shape, together with the ワード object that produced it, and exposes
 * selecting, deleting, duplicating, naming, visibility and geometry of that shape. Every property
 * reads from or writes to the wrapped COM shape at the time of the call, so nothing is cached and
 * each get reflects the shape's current state. The combined properties 位置, 大きさ and 位置と大きさ read or
 * write their parts one at a time, each as a separate call into the shape.
 */
using System.Drawing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Office.Interop.Word;

namespace Landero.Office.ワード
{
    [種類(DocUrl = @"/office/wordshape.htm")]
    public class ワード図形 : DisposableObject, ILanderoClass
    {
        private readonly Microsoft.Office.Interop.Word.Application shapeApp;
        private readonly ワード oWord;
        private Microsoft.Office.Interop.Word.Shape shapeObj;
        public ワード図形(ワード RdrWord, Microsoft.Office.Interop.Word.Shape MyShape)
        {
            oWord = RdrWord;
            shapeObj = MyShape;
            Use(MyShape);
        }
        [自分を()]
        public void 選択()
        {
            // Missing.Value fills the optional COM argument, so Word applies its own default for
            // it.
            object missing = System.Reflection.Missing.Value;
            shapeObj.Select(ref missing);
        }
        [自分を()]
        public void 消す()
        {
            shapeObj.Delete();
        }
        [自分を()]
        public void コピー()
        {
            // The copy that Duplicate returns is discarded, so this wrapper keeps pointing at the
            // original shape.
            shapeObj.Duplicate();
        }
        public string 名前
        {
            get { return shapeObj.Name; }
            set { shapeObj.Name = value; }
        }
        public bool 表示
        {
            // Any state other than msoFalse, including msoTrue (-1) and msoTriStateMixed, reads as
            // visible.
            get { return shapeObj.Visible != Microsoft.Office.Core.MsoTriState.msoFalse; }
            // true is written as msoCTrue (1) and false as msoFalse (0); IIf returns the chosen
            // enum as an object, which Conversions.ToInteger turns into an int before the cast
            // back to MsoTriState.
            set { shapeObj.Visible = (Microsoft.Office.Core.MsoTriState)Conversions.ToInteger(Interaction.IIf(value, Microsoft.Office.Core.MsoTriState.msoCTrue, Microsoft.Office.Core.MsoTriState.msoFalse)); }
        }
        public float 幅
        {
            get { return shapeObj.Width; }
            set { shapeObj.Width = value; }
        }
        public float 高さ
        {
            get { return shapeObj.Height; }
            set { shapeObj.Height = value; }
        }
        public float 横
        {
            get { return shapeObj.Left; }
            set { shapeObj.Left = value; }
        }
        public float 縦
        {
            get { return shapeObj.Top; }
            set { shapeObj.Top = value; }
        }
        public PointF 位置
        {
            // Left and Top are fetched in two separate calls, and the results are packed into one
            // point.
            get { return new PointF(shapeObj.Left, shapeObj.Top); }
            set
            {
                shapeObj.Left = value.X;
                shapeObj.Top = value.Y;
            }
        }
        public SizeF 大きさ
        {
            get { return new SizeF(shapeObj.Width, shapeObj.Height); }
            set
            {
                shapeObj.Width = value.Width;
                shapeObj.Height = value.Height;
            }
        }
        public RectangleF 位置と大きさ
        {
            get 
            {
                Microsoft.Office.Interop.Word.Shape var;

                var = shapeObj;
                return new RectangleF(var.Left, var.Top, var.Width, var.Height);
            }
            set 
            {
                Microsoft.Office.Interop.Word.Shape var;

                var = shapeObj;
                // The edges are set in turn, position first and then size; for example (10, 20,
                // 100, 50) moves the shape to left 10 and top 20, then sizes it to 100 by 50.
                var.Left = value.X;
                var.Top = value.Y;
                var.Width = value.Width;
                var.Height = value.Height;
            }
        }
        [設定項目("元実体")]
        public Microsoft.Office.Interop.Word.Shape 元実体
		{
            // Returns the live interop shape itself, so changes made through it show up in every
            // property of this wrapper.
            get { return shapeObj; }
        }
    }
}
