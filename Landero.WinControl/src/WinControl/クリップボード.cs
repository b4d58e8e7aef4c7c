/*
 * Gives scripts one object that puts text or an image on the Windows clipboard, reads either back
 * and clears it. Each member calls System.Windows.Forms.Clipboard directly and keeps no state
 * here.
 */
using Landero.インタプリタ;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Landero.WinControl
{
	
	
	[Landero.説明("クリップボードは、文字や画像などの情報を格納することができるものです。")]
    [種類(DocUrl = "/core/clipboard.htm")]
    [メインスレッド]
    public class クリップボード : ILanderoStaticClass, ILanderoClass
    {

        [Landero.説明("クリップボードへ文字を保存します")]
        [自分へ]
        public void コピー([を]String 内容)
        {
            System.Windows.Forms.Clipboard.SetText(内容);
        }

        [Landero.説明("クリップボードへ文字を保存します")]
        [自分へ]
        public void コピー([を]Image 画像)
        {
            // A null image becomes a LanderoException with the 当該能力なし message before the clipboard
            // is touched, so the existing contents stay as they were.
            if (画像 == null)
            {
                throw new LanderoException(言語_エラーメッセージ.当該能力なし);
            }
            System.Windows.Forms.Clipboard.SetImage(画像);
        }

        [Landero.説明("クリップボードの内容をすべて消します")]
        [自分を]
        [動詞("すべて消す", "クリア")]
        public void クリア()
        {
            System.Windows.Forms.Clipboard.Clear();
        }

        [Landero.説明("クリップボードに保存されている文字")]
        public String 内容
        {
            get
            {
                return System.Windows.Forms.Clipboard.GetText();
            }
        }

        [Landero.説明("クリップボードに保存されている画像")]
        public Image 画像
        {
            get
            {
                return System.Windows.Forms.Clipboard.GetImage();
            }
        }
    }
}
