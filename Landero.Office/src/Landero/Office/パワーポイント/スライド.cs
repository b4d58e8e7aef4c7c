/*
 * Wraps one PowerPoint Slide together with the パワーポイント instance that created it. Deletion,
 * copying, export and renaming go straight to the slide, while 移動 hands the target lookup to
 * パワーポイント. All shape access goes through the private Shapes property, which reads the slide's
 * Shapes collection again and passes it to Use on every call.
 */
using System.Drawing;
using System.Linq;

using Microsoft.VisualBasic;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Landero.Office.パワーポイント
{
    [種類(DocUrl = "/office/slide.htm")]
    public class スライド : DisposableObject, ILanderoClass
    {
        readonly PowerPoint.Application pptApp;
        internal PowerPoint.Slide MySlide;
        パワーポイント RdrPpt;

        public スライド(パワーポイント MainClass, PowerPoint.Slide MySheet)
        {
            RdrPpt = MainClass;
            this.MySlide = MySheet;
            this.pptApp = MySheet.Application;
            this.Use(MySheet);
        }

        [自分を()]
        public void 消す()
        {
            MySlide.Delete();
        }

        [自分を()]
        public void コピー()
        {
            MySlide.Copy();
        }

        [自分を()]
        public void 移動([へ()] string 移動先)
        {
            // Strings.Len returns 0 for null, so both a null and an empty target are ignored.
            if (Strings.Len(移動先) != 0)
            {
                // The target is looked up by number or name among the slides of the active
                // presentation, and only that slide is selected.
                RdrPpt.変数からスライドを取り出す(ref 移動先).Select();
            }
        }

        [自分を()]
        [動詞("エクスポート")]
        public void エクスポート([へ()] string 出力ファイル名, [として()] string 形式, [で()][省略()] Size 大きさ)
        {
            // Because Strings.Len gives 0 for null, a null file name also throws before Export is
            // called.
            if (Strings.Len(出力ファイル名) == 0)
            {
                throw new LanderoException("出力先を指定してください。");
            }
            // A default Size passes 0 for both Width and Height.
            MySlide.Export(出力ファイル名, 形式, 大きさ.Width, 大きさ.Height);
        }

        public string 名前
        {
            get
            {
                return MySlide.Name;
            }
            set
            {
                MySlide.Name = value;
            }
        }

        public string[] 図形一覧
        {
            get
            {
                PowerPoint.Shapes Shapes = this.Shapes;
                checked
                {
                    // Count - 1 + 1 equals Count. The array is zero-based while Shapes is indexed
                    // from 1, hence i - 1 below; with three shapes, indexes 1 to 3 fill slots 0 to
                    // 2.
                    string[] myReturn = new string[Shapes.Count - 1 + 1];
                    int loopTo = Shapes.Count;
                    for (int i = 1; i <= loopTo; i++)
                    {
                        PowerPoint.Shape argSource = Shapes[i];
                        myReturn[i - 1] = argSource.Name;
                        // Each shape read from the collection is passed to Use as well.
                        Use(argSource);
                    }
                    return myReturn;
                }
            }
        }

        [設定項目("元実体")]
        public PowerPoint.Slide 元実体
        {
            get
            {
                return MySlide;
            }
        }

        /// <summary>
        /// 図形を追加
        /// </summary>
        [手順名("画像として", "追加")]
        [自分へ()]
        public パワーポイント図形 画像として追加する([を()] string Value)
        {
            // LinkToFile msoFalse and SaveWithDocument msoTrue embed the picture in the
            // presentation; -1 for width and height keeps the image's own size, and the picture is
            // placed at the top-left corner, 0, 0.
            PowerPoint.Shape myShape = Shapes.AddPicture(Value, MsoTriState.msoFalse, MsoTriState.msoTrue, 0f, 0f, -1f, -1f);
            Use(myShape);
            return new パワーポイント図形(RdrPpt, myShape);
        }

        PowerPoint.Shapes Shapes
        {
            get
            {
                PowerPoint.Shapes myShapes = this.MySlide.Shapes;
                this.Use(myShapes);
                return myShapes;
            }
        }

        /// <summary>
        /// 変数から図形を取り出す
        /// </summary>
        internal PowerPoint.Shape 変数から図形を取り出す(ref string MyIndex)
        {
            // The string indexer finds the shape by name, and the lookup goes through the Shapes
            // getter, so the collection is passed to Use again.
            return this.Shapes[MyIndex];
        }
    }
}
