/*
 * Wraps a Windows Forms ScrollEventArgs by passing it to the base class, then re-exposes its new
 * value, old value, orientation and event type as read-only properties.
 */
using System;
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
    [種類("スクロールイベント情報")]
    public class PScrollEventArgs : LanderoEventArgs<ScrollEventArgs>
    {
        public PScrollEventArgs(ScrollEventArgs e)
            : base(e)
        {
        }

        public int 新しい値 { get { return e.NewValue; } }
        public int 古い値 { get { return e.OldValue; } }
        public ScrollOrientation 方向 { get { return e.ScrollOrientation; } }
        public ScrollEventType 種別 { get { return e.Type; } }
    }
}
