using System;
using System.Windows.Forms;

namespace Landero.PGraphics
{
	/// <summary>
	/// A UserControl that reports touch input, touch gestures and the horizontal mouse wheel to
	/// the control deriving from it through the On* methods. Touch and gesture messages come only
	/// from a touch digitizer, which this system has not: those methods are called only when code
	/// calls them. The horizontal wheel (WM_MOUSEHWHEEL) arrives whenever the window system sends
	/// it.
	/// </summary>
	public class TouchableUserControl : UserControl
	{
		private const int WM_MOUSEHWHEEL = 0x020E;

		private bool pressAndHold = true;

		/// <summary>
		/// Whether holding a finger down stands for a right click. On by default, as on Windows.
		/// </summary>
		public bool PressAndHold
		{
			get
			{
				return pressAndHold;
			}
		}

		public void TogglePressAndHold(bool enable)
		{
			pressAndHold = enable;
		}

		/// <summary>
		/// Asks for raw touch input (OnTouchDown/Move/Up) instead of gestures for the control.
		/// There is no touch digitizer here, so there is nothing to register with.
		/// </summary>
		protected void RegisterTouchWindow(Control control)
		{
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_MOUSEHWHEEL)
			{
				// The wheel delta is the signed high word of wParam; tilting right gives a
				// positive delta.
				short delta = (short)((long)m.WParam >> 16);
				OnMouseHWheel(delta > 0);
				m.Result = (IntPtr)1;
				return;
			}
			base.WndProc(ref m);
		}

		protected virtual void OnMouseHWheel(bool right)
		{
		}

		protected virtual void OnTouchDown(TouchEventArgs e)
		{
		}

		protected virtual void OnTouchMove(TouchEventArgs e)
		{
		}

		protected virtual void OnTouchUp(TouchEventArgs e)
		{
		}

		protected virtual void OnGestureZoom(GestureZoomEventArgs e)
		{
		}

		protected virtual void OnGesturePan(GesturePanEventArgs e)
		{
		}

		protected virtual void OnGestureRotate(GestureRotateEventArgs e)
		{
		}

		protected virtual void OnGestureTwoFingerTap(EventArgs e)
		{
		}

		protected virtual void OnGesturePressAndTap(EventArgs e)
		{
		}
	}
}
