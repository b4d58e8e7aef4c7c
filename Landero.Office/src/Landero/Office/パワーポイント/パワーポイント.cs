/*
 * A facade over a running PowerPoint application, reached by attaching to the instance that is
 * already running. リンク must run first: it sets ppApp and builds the PresentationCollection, and
 * many members use both without a null check, so they throw NullReferenceException before linking.
 * Most document operations are forwarded to a fresh 発表資料 built around the active presentation.
 * Slide show control, printing and slide selection talk to the application directly. 終了 and 強制終了
 * quit PowerPoint, then clear and dispose the collection and this object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Landero.Office.パワーポイント
{
    [種類(DocUrl = "/office/powerpoint.htm")]
    public class パワーポイント : DisposableObject, ILanderoStaticClass, IObjectContainer
    {
        /// <summary>
        /// Error codes given to LanderoException are offsets from this base. For example, ERRORBASE
        /// + 2 = 2202 is used when PowerPoint is not linked or not running, and ERRORBASE + 7 =
        /// 2207 is used for a macro error.
        /// </summary>
        public const int ERRORBASE = 2200;
        PowerPoint.Application ppApp;

        PresentationCollection Presentations;

        public パワーポイント() { }

        [自分を()]
        public void 表示()
        {
            if(ppApp == null)
            {
                throw new LanderoException("エクセルを起動またはリンクしていないためリンクできません。", パワーポイント.ERRORBASE + 2);
            }
            ppApp.Visible = MsoTriState.msoTrue;
        }

        [自分を()]
        public void 非表示()
        {
            if (ppApp == null)
            {
                throw new LanderoException("エクセルを起動またはリンクしていないためリンクできません。", パワーポイント.ERRORBASE + 2);
            }
            ppApp.Visible = MsoTriState.msoFalse;
        }

        [自分を()]
        public void リンク()
        {
            try
            {
                // GetObject with a null path and only a class name attaches to an instance that is
                // already running; it does not start a new one.
                ppApp = (PowerPoint.Application)((object)Interaction.GetObject(null, "PowerPoint.Application"));
                this.Use(ppApp);
            }
            catch (Exception ex) when (エラー情報を設定(ex) && Information.Err().Number == 429)
            {
                // The filter records the exception in the VB Err object and always returns true,
                // so Err().Number can be tested next. Only VB error 429, ActiveX component can't
                // create object, is turned into a LanderoException; any other failure propagates
                // unchanged.
                throw new LanderoException("エクセルが起動していないためリンクできません。", ERRORBASE + 2);
            }
            PowerPoint.Presentations argPresentations = ppApp.Presentations;
            // The collection starts empty. It gets wrappers only through 新規発表資料 or a later
            // Refresh, while its Contains queries PowerPoint directly.
            Presentations = new PresentationCollection(this, ppApp.Presentations);
            this.Use(Presentations);
        }

        /// <summary>
        /// 新しいファイル名を指定せずに発表資料を上書き保存する
        /// </summary>
        [自分を()]
        public void 保存()
        {
            this.現在発表資料.保存();
        }

        [自分を()]
        public void 保存([へ()] string ファイル名)
        {
            this.現在発表資料.保存(ファイル名);
        }

        [自分を()]
        [動詞("保存")]
        [補語("PDFで")]
        public void PDFで保存([へ()] string ファイル名)
        {
            this.現在発表資料.PDFで保存(ファイル名);
        }

        [動詞("保存")]
        [補語("XPSで")]
        [自分を()]
        public void XPSで保存([へ()] string ファイル名)
        {
            this.現在発表資料.XPSで保存する(ファイル名);
        }

        [動詞("エクスポート")]
        [自分を()]
        public void エクスポート([へ()] string 出力先, [として()] string 形式, [省略()][で()] Size 大きさ)
        {
            this.現在発表資料.エクスポート(出力先, 形式, 大きさ);
        }

        [動詞("追加", "作成")]
        [補語("プレゼンテーションを")]
        [自分へ()]
        public 発表資料 プレゼンテーションを追加()
        {
            // Both adding members above and below share 新規発表資料, so they behave the same.
            return this.新規発表資料();
        }

        [動詞("追加", "作成")]
        [補語("発表資料を")]
        [自分へ()]
        public 発表資料 発表資料を追加()
        {
            return this.新規発表資料();
        }

        [補語("スライドを")]
        [動詞("追加", "作成")]
        [自分へ()]
        public スライド スライドを追加()
        {
            return this.現在発表資料.追加(0);
        }

        [自分へ()]
        public 発表資料 新規発表資料()
        {
            // The new presentation is wrapped and also added to Presentations, so 発表資料数 and
            // get_子部品一覧 count it without a Refresh.
            var myPresentation = new 発表資料(this, ppApp.Presentations.Add());
            Presentations.Add(myPresentation);
            return myPresentation;
        }
        
        /// <summary>
        /// 強制的にプレゼンテーション（発表資料）を終了させます。保存していないプレゼンテーションがあっても保存しないで終了します。
        /// </summary>
        [自分を()]
        public void 強制終了()
        {
            // Marking only the active presentation as saved stops the save prompt for that
            // presentation when Quit runs; other unsaved presentations are not marked.
            ppApp.ActivePresentation.Saved = MsoTriState.msoTrue;
            this.終了();
        }

        [自分を()]
        public void 終了()
        {
            ppApp.Quit();
            this.アプリケーションを終了する();
        }

        [自分を()]
        void アプリケーションを終了する()
        {
            // Clear disposes each wrapper, then Dispose releases the COM Presentations collection.
            // GC.Collect runs before this object's own Dispose.
            Presentations.Clear();
            Presentations.Dispose();
            System.GC.Collect();
            this.Dispose();
        }
        
        [自分("にある")]
        public object マクロ実行([を()] string マクロ名, [で()] string[] 引数)
        {
            // The macro name goes first and any arguments follow, which is the argument order
            // Application.Run takes; a null array passes the name alone. For example, a name M
            // with arguments a and b becomes Run(M, a, b).
            List<object> 引 = new List<object>();
            引.Add(マクロ名);
            if (引数 != null)
            {
                引.AddRange(引数);
            }
            Information.Err().Clear();
            object マクロ実行myResult = this.マクロ実行(引.ToArray());
            // Reads the VB Err state, cleared before the call; a reflection failure throws on its
            // own and never reaches this check.
            if (Information.Err().Number != 0)
            {
                throw new LanderoException(Information.Err().Description, パワーポイント.ERRORBASE + 7);
            }
            return マクロ実行myResult;
        }

        [自分を()]
        public void 印刷()
        {
            var myif = this.ppApp.ActivePresentation;
            this.Use(myif);
            // Prints the active presentation as it stands when called, through the Presentation
            // object taken above.
            myif.PrintOut(-1, -1, "", 0);
        }

        [自分を()]
        public void 開始()
        {
            PowerPoint.Presentation myPresentation = this.ppApp.ActivePresentation;
            this.Use(myPresentation);
            PowerPoint.SlideShowSettings mySlideShowSettings = myPresentation.SlideShowSettings;
            this.Use(mySlideShowSettings);
            // Runs the show with the active presentation's own slide show settings.
            mySlideShowSettings.Run();
        }

        [自分を()]
        public void 進ませる()
        {
            PowerPoint.Presentation myPresentation = this.ppApp.ActivePresentation;
            this.Use(myPresentation);
            // SlideShowWindow exists only while a show is running, so 進ませる and 戻す need a show that
            // was started by 開始 or by hand.
            PowerPoint.SlideShowWindow mySlideShowWindow = myPresentation.SlideShowWindow;
            this.Use(mySlideShowWindow);
            PowerPoint.SlideShowView mySlideShowView = mySlideShowWindow.View;
            this.Use(mySlideShowView);
            mySlideShowView.Next();
        }

        [自分を()]
        public void 戻す()
        {
            PowerPoint.Presentation myPresentation = this.ppApp.ActivePresentation;
            this.Use(myPresentation);
            // Same chain as in 進ませる, ending in Previous instead of Next.
            PowerPoint.SlideShowWindow mySlideShowWindow = myPresentation.SlideShowWindow;
            this.Use(mySlideShowWindow);
            PowerPoint.SlideShowView mySlideShowView = mySlideShowWindow.View;
            this.Use(mySlideShowView);
            mySlideShowView.Previous();
        }

        public string バージョン
        {
            get
            {
                PowerPoint.Application argApp = ppApp;
                return argApp.Name + " " + argApp.Version;
            }
        }

        public string プラグインのバージョン
        {
            get
            {
                return My.MyProject.Application.Info.Title + " " + Conversions.ToString(My.MyProject.Application.Info.Version.Major)
                    + "." + Conversions.ToString(My.MyProject.Application.Info.Version.Minor) + "."
                    + Conversions.ToString(My.MyProject.Application.Info.Version.Revision);
            }
        }

        public string ファイル名
        {
            get
            {
                return ppApp.ActivePresentation.FullName;
            }
        }

        public bool 起動中かどうか()
        {
            return 起動中;
        }

        /// <summary>
        /// This only checks that リンク has set ppApp; it does not ask PowerPoint whether it is still
        /// running.
        /// </summary>
        bool 起動中 => ppApp != null;

        public bool 警告表示
        {
            get
            {
                // Only ppAlertsAll counts as true; any other alert level reads as false.
                return ppApp.DisplayAlerts == PowerPoint.PpAlertLevel.ppAlertsAll;
            }
            set
            {
                if (value)
                {
                    ppApp.DisplayAlerts = PowerPoint.PpAlertLevel.ppAlertsAll;
                }
                else
                {
                    ppApp.DisplayAlerts = PowerPoint.PpAlertLevel.ppAlertsNone;
                }
            }
        }

        public string[] 発表資料一覧
        {
            get
            {
                if (ppApp != null)
                {
                    PowerPoint.Application argApp = ppApp;
                    checked
                    {
                        PowerPoint.Presentations argappObj = argApp.Presentations;
                        this.Use(argappObj);
                        // This uses the same 1-based to 0-based copy as スライド.図形一覧: with two
                        // presentations, items 1 and 2 fill slots 0 and 1. Before linking, the
                        // getter returns null rather than an empty array.
                        string[] myReturn = new string[argappObj.Count - 1 + 1];
                        int loopTo = argappObj.Count;
                        for (int i = 1; i <= loopTo; i++)
                        {
                            PowerPoint.Presentation argSource = argappObj[i];
                            myReturn[i - 1] = argSource.Name;
                            this.Use(argSource);
                        }
                        return myReturn;
                    }
                }

                return null;
            }
        }


        public string 発表資料
        {
            get
            {
                return ppApp.ActivePresentation.Name;
            }
            set
            {
                // A null value throws NullReferenceException from Length, and an empty string
                // changes nothing.
                if (value.Length != 0)
                {
                    // Activates the presentation's first window, so it becomes the active one; an
                    // unknown name throws.
                    ppApp.Presentations[value].Windows[1].Activate();
                }
            }
        }

        /// <summary>
        /// 現在のスライド番号、またはスライドを選択するために使用
        /// </summary>
        public int スライド
        {
            get
            {
                PowerPoint.DocumentWindow this_window = ppApp.ActiveWindow;
                this.Use(this_window);
                PowerPoint.View myView = this_window.View;
                this.Use(myView);
                // The as cast gives null when the view holds no slide, and SlideNumber then throws
                // NullReferenceException.
                PowerPoint.Slide mySlide = this_window.View.Slide as PowerPoint.Slide;
                this.Use(mySlide);
                return mySlide.SlideNumber;
            }
            set
            {
                PowerPoint.Presentation myPresentation = ppApp.ActivePresentation;
                this.Use(myPresentation);
                PowerPoint.Slides mySlides = myPresentation.Slides;
                this.Use(mySlides);
                // value is a 1-based index into the active presentation's Slides, so 1 selects the
                // first slide.
                PowerPoint.Slide mySlide = mySlides[value];
                this.Use(mySlide);
                mySlide.Select();
            }
        }

        public int 発表資料数
        {
            get
            {
                // This counts the wrappers in the collection, not PowerPoint's open presentations,
                // so presentations opened outside 新規発表資料 are left out until Refresh runs.
                return Presentations.Count;
            }
        }

        public bool 表示状態
        {
            get
            {
                if (ppApp == null)
                {
                    return false;
                }
                else
                {
                    return ppApp.Visible == MsoTriState.msoTrue;
                }
            }
            set
            {
                if (ppApp == null)
                {
                    throw new LanderoException("エクセルを起動またはリンクしていないためリンクできません。", パワーポイント.ERRORBASE + 2);
                }
                ppApp.Visible = (MsoTriState)(value == true ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            }
        }

        /// <summary>
        /// 現在の発表資料の要素を取得
        /// </summary>
        public 発表資料 現在発表資料
        {
            get
            {
                // Each read creates a new wrapper, so each call that forwards through 現在発表資料
                // builds and registers a separate 発表資料.
                return new 発表資料(this, ppApp.ActivePresentation);
            }
        }

        [設定項目("元実体")]
        public PowerPoint.Application 元実体
        {
            get
            {
                return ppApp;
            }
        }

        [SpecialName()]
        public object[] get_子部品一覧()
        {
            if (Presentations == null)
            {
                return null;
            }
            else
            {
                // The array is one slot longer than the list, so its last element stays null; with
                // two presentations it holds two wrappers followed by null.
                object[] myReturn = new object[Presentations.Count + 1];
                ((System.Collections.ICollection)Presentations).CopyTo(myReturn, 0);
                return myReturn;
            }
        }

        public bool TryGeyValue(string Key, ref ILanderoClass Value)
        {
            if (Presentations == null)
            {
                return false;
            }

            // Contains checks PowerPoint's open presentations by full path, while Find searches
            // only the wrapper list. If no wrapper matches, Value is set to null even though true
            // is returned.
            bool isContain = Presentations.Contains(Key);
            if (isContain)
            {
                Value = Presentations.Find(p => p.ファイル名 == Key);
            }
            return isContain;
        }

        [SpecialName()]
        public string get_Name()
        {
            return "";
        }

        object[] IObjectCollection.子部品一覧 => get_子部品一覧();

        string IObjectContainer.Name => get_Name();

        /// <summary>
        /// This adapts the interface's out signature to the public ref version; Value is set to
        /// null first because a ref argument must be assigned before it is passed.
        /// </summary>
        bool IObjectCollection.TryGeyValue(string Key, out ILanderoClass Value)
        {
            Value = null;
            return TryGeyValue(Key, ref Value);
        }

        internal PowerPoint.Slide 変数からスライドを取り出す(ref string MyIndex)
        {
            PowerPoint.Slide myReturn;
            // IsNumeric chooses between a lookup by index and a lookup by name. "3" selects the
            // third slide through ToShort, while a non-numeric string is used as a slide name; a
            // numeric string outside the short range throws OverflowException in ToShort.
            if (Versioned.IsNumeric(MyIndex))
            {
                myReturn = (PowerPoint.Slide)((object)ppApp.ActivePresentation.Slides[Conversions.ToShort(MyIndex)]);
            }
            else
            {
                myReturn = (PowerPoint.Slide)((object)ppApp.ActivePresentation.Slides[MyIndex]);
            }
            return myReturn;
        }

        private object マクロ実行(object[] 引数)
        {
            // This calls Application.Run late-bound through reflection, with the array spread out
            // as Run's arguments; an exception thrown inside Run arrives wrapped in
            // TargetInvocationException.
            return typeof(PowerPoint.Application).InvokeMember("Run", BindingFlags.InvokeMethod, null, ppApp, 引数);
        }

        static bool エラー情報を設定(Exception ex)
        {
            // SetProjectError stores ex in the VB Err object so Information.Err().Number reflects
            // it. Returning true lets the filter's second condition make the decision.
            ProjectData.SetProjectError(ex);
            return true;
        }

    }
}
