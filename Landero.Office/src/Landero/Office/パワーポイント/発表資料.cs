/*
 * Wraps one PowerPoint Presentation together with the パワーポイント instance it belongs to, and offers
 * slide selection and creation, saving, fixed-format export, printing, macro calls and slide
 * lookups. 選択 and both 追加 overloads select the slide in PowerPoint and then return a fresh スライド
 * sharing the same パワーポイント instance. The current-slide members read the application's active
 * window rather than this presentation, so they report on whichever presentation is active.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

using Microsoft.VisualBasic;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Landero.Office.パワーポイント
{
    [種類(DocUrl = "/office/presentation.htm")]
    public class 発表資料 : DisposableObject, ILanderoClass
    {
        PowerPoint.Application pptApp;
        public PowerPoint.Presentation MyPresentation;
        readonly パワーポイント MyPowerPoint;

        public 発表資料(パワーポイント RdrPpt, PowerPoint.Presentation MyPresentation)
        {
            pptApp = MyPresentation.Application;
            this.MyPresentation = MyPresentation;
            MyPowerPoint = RdrPpt;
            Use(MyPresentation);
        }

        [自分を()]
        public スライド 選択([を()] string シート名)
        {
            // The slide is found by name only, unlike パワーポイント.変数からスライドを取り出す, which also accepts a
            // number.
            PowerPoint.Slide myWorksheet = MyPresentation.Slides[シート名];
            Use(myWorksheet);
            myWorksheet.Select();
            return new スライド(MyPowerPoint, myWorksheet);
        }

        [動詞("追加", "作成")]
        [自分へ()]
        public スライド 追加([へ()] int 番号)
        {
            PowerPoint.Slide mySlide;
            PowerPoint.Slides Slides = MyPresentation.Slides;
            Use(Slides);
            // 番号 is the 1-based position the new blank slide takes, and slides from that position
            // onward shift down by one.
            mySlide = Slides.Add(番号, PowerPoint.PpSlideLayout.ppLayoutBlank);
            Use(mySlide);
            mySlide.Select();
            return new スライド(MyPowerPoint, mySlide);
        }

        [動詞("追加", "作成")]
        [自分へ()]
        public スライド 追加()
        {
            PowerPoint.Slide mySlide;
            PowerPoint.Slides Slides = MyPresentation.Slides;
            Use(Slides);
            // Count + 1 appends the new slide after the last one; with 4 slides, the new slide
            // becomes slide 5.
            mySlide = Slides.Add(1 + Slides.Count, PowerPoint.PpSlideLayout.ppLayoutBlank);
            Use(mySlide);
            mySlide.Select();
            return new スライド(MyPowerPoint, mySlide);
        }

        [自分を()]
        public void 保存()
        {
            MyPresentation.Save();
        }

        [自分を()]
        public void 保存([へ()] string ファイル名)
        {
            // Strings.Len returns 0 for null as well, so both null and empty names throw before
            // SaveAs is called.
            if (Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
            // ppSaveAsDefault lets PowerPoint choose the file format for the save.
            MyPresentation.SaveAs(ファイル名, PowerPoint.PpSaveAsFileType.ppSaveAsDefault);
        }

        [自分を()]
        [動詞("保存")]
        [補語("PDFで")]
        public void PDFで保存([へ()] string ファイル名)
        {
            if (Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
            // The whole presentation, ppPrintAll, is exported as slides for screen use, without
            // frames, without hidden slides and with no slide show name. The argument list matches
            // XPSで保存する except for the format type.
            MyPresentation.ExportAsFixedFormat(ファイル名, PowerPoint.PpFixedFormatType.ppFixedFormatTypePDF, PowerPoint.PpFixedFormatIntent.ppFixedFormatIntentScreen, Microsoft.Office.Core.MsoTriState.msoFalse, PowerPoint.PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PowerPoint.PpPrintOutputType.ppPrintOutputSlides, Microsoft.Office.Core.MsoTriState.msoFalse, null, PowerPoint.PpPrintRangeType.ppPrintAll, "", false, true, true, true, false);
        }

        [動詞("保存")]
        [補語("XPSで")]
        [自分を()]
        public void XPSで保存する([へ()] string ファイル名)
        {
            if (Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
            // The same export as PDFで保存, with only the format type changed to XPS.
            MyPresentation.ExportAsFixedFormat(ファイル名, PowerPoint.PpFixedFormatType.ppFixedFormatTypeXPS, PowerPoint.PpFixedFormatIntent.ppFixedFormatIntentScreen, Microsoft.Office.Core.MsoTriState.msoFalse, PowerPoint.PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PowerPoint.PpPrintOutputType.ppPrintOutputSlides, Microsoft.Office.Core.MsoTriState.msoFalse, null, PowerPoint.PpPrintRangeType.ppPrintAll, "", false, true, true, true, false);
        }

        [動詞("エクスポート")]
        [自分を()]
        public void エクスポート([へ()] string 出力先, [として()] string 形式, [でAttribute()] Size 大きさ)
        {
            if (Strings.Len(出力先) == 0)
            {
                throw new LanderoException("出力先を指定してください。");
            }
            // 大きさ.Width and 大きさ.Height are passed straight through as Export's width and height
            // arguments.
            MyPresentation.Export(出力先, 形式, 大きさ.Width, 大きさ.Height);
        }

        [自分を()]
        public void 閉じる()
        {
            // Closing does not remove this wrapper from PresentationCollection.
            MyPresentation.Close();
        }

        [自分を()]
        public void 印刷()
        {
            MyPresentation.PrintOut(-1, -1, "", 0);
        }

        [自分("にある")]
        public object マクロ実行([を()] string マクロ名, [でAttribute()][省略()] string[] 引数)
        {
            List<object> 引 = new List<object>();
            引.Add(マクロ名);
            if (引数 != null)
            {
                引.AddRange(引数);
            }
            // Same pattern as パワーポイント.マクロ実行: the macro name goes first, then the arguments, and
            // Err is cleared before the call and checked after it.
            Information.Err().Clear();
            object マクロ実行myResult = this.マクロ実行(引.ToArray());
            if (Information.Err().Number != 0)
            {
                throw new LanderoException(Information.Err().Description, パワーポイント.ERRORBASE + 7);
            }
            return マクロ実行myResult;
        }

        object マクロ実行(object[] It)
        {
            // pptApp was taken from this presentation in the constructor, so Run goes to the
            // application that owns it.
            return typeof(PowerPoint.Application).InvokeMember("Run", BindingFlags.InvokeMethod, null, pptApp, It);
        }

        /// <summary>
        /// プレゼンテーション（発表資料）ファイルの名前および (組み込み文書プロパティの場合) パスの文字列を取得
        /// </summary>
        public string ファイル名
        {
            get
            {
                return MyPresentation.FullName;
            }
        }

        /// <summary>
        /// 現在のスライド番号
        /// </summary>
        public int スライド番号
        {
            get
            {
                // This reads the application's active window, not a window of this presentation,
                // so the number belongs to whichever presentation is active.
                PowerPoint.DocumentWindow this_window = pptApp.ActiveWindow;
                this.Use(this_window);
                PowerPoint.View myView = this_window.View;
                this.Use(myView);
                PowerPoint.Slide mySlide = this_window.View.Slide as PowerPoint.Slide;
                this.Use(mySlide);
                return mySlide.SlideNumber;
            }
            set
            {
                // value is a 1-based index into this presentation's own Slides.
                MyPresentation.Slides[(value)].Select();
            }
        }

        /// <summary>
        /// 現在のスライドを取り出す
        /// </summary>
        public スライド 現在スライド
        {
            get
            {
                PowerPoint.DocumentWindow this_window = pptApp.ActiveWindow;
                this.Use(this_window);
                PowerPoint.View myView = this_window.View;
                this.Use(myView);
                // The as cast gives null when the active view holds no slide, and the returned
                // スライド is then built around null.
                PowerPoint.Slide mySlide = this_window.View.Slide as PowerPoint.Slide;
                this.Use(mySlide);
                return new スライド(MyPowerPoint, mySlide);
            }
            set
            {
                // A null value throws NullReferenceException; the slide selected is whichever one
                // the given スライド holds.
                value.MySlide.Select();
            }
        }

        public string[] スライド一覧
        {
            get
            {
                PowerPoint.Presentation myBook = MyPresentation;
                checked
                {
                    // Slides is 1-based and the array is 0-based, so slide i goes to slot i - 1;
                    // three slides fill slots 0 to 2.
                    string[] myReturn = new string[myBook.Slides.Count - 1 + 1];
                    int loopTo = myBook.Slides.Count;
                    for (int i = 1; i <= loopTo; i++)
                    {
                        PowerPoint.Slide argSource = myBook.Slides[i];
                        myReturn[i - 1] = argSource.Name;
                    }
                    return myReturn;
                }
            }
        }

        /// <summary>
        /// 総スライド数
        /// </summary>
        public int スライド数
        {
            get
            {
                // This asks PowerPoint for the count on every read; nothing is cached.
                return MyPresentation.Slides.Count;
            }
        }

        [設定項目("元実体")]
        public PowerPoint.Presentation 元実体
        {
            get
            {
                return MyPresentation;
            }
        }
    }
}
