/*
 * Registers a system-wide hotkey on a hidden form's window handle through the Win32 RegisterHotKey
 * call, and raises 押された when that hotkey's WM_HOTKEY message arrives. The key and modifier
 * properties only store values; 登録 turns them into MOD_KEY flags and hands them to the nested
 * window. 解除 or Dispose releases the registration. Incoming messages flow from WndProc to the
 * callback, then OnPressed, then the event's handlers.
 */
using System;
using System.Collections.Generic;
using Landero;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;

namespace Landero.WinControl
{
	/// <summary>
	/// ショートカットキーによって手順を実行する種類です。
	/// </summary>
	[Landero.説明("ショートカットキーによって手順を実行する種類です。")]
	[Landero.種類(DocUrl = "/wincontrol/mics/hotkey.htm")]
	[Landero.メインスレッド]
	public class ホットキー : ILanderoClass, IDisposable
	{
		private HotkeyWindow window;

		private void OnPressed()
		{
			pressed?.Invoke(this, EventArgs.Empty);
		}

		private class HotkeyWindow : Form
		{
			private const int WM_HOTKEY = 786;

			private int hotkeyId = -1;
			private ThreadStart callback;

			internal int Register(MOD_KEY modifiers, Keys key)
			{
				// Only one registration per window: a second call returns -1 without registering,
				// so 登録 reports false until 解除 runs.
				if (hotkeyId != -1)
				{
					return -1;
				}
				// Ids are tried upward from 0, and the first one the system accepts is kept; if
				// none succeed, hotkeyId stays -1.
				for (int id = 0; id <= 49151; id++)
				{
					if (RegisterHotKey(this.Handle, id, modifiers, key) != 0)
					{
						hotkeyId = id;
						break;
					}
				}
				return hotkeyId;
			}

			internal void Unregister()
			{
				if (hotkeyId == -1)
				{
					return;
				}
				UnregisterHotKey(this.Handle, hotkeyId);
				// Resetting lets Register run again and stops WndProc from matching the released
				// id.
				hotkeyId = -1;
			}

			public HotkeyWindow(ThreadStart callback)
			{
				this.callback = callback;
			}

			protected override void WndProc(ref Message m)
			{
				base.WndProc(ref m);
				// 786 equals WM_HOTKEY; comparing WParam with hotkeyId makes only this window's
				// own registration fire the callback.
				if (m.Msg == 786 && (int)m.WParam == hotkeyId)
				{
					callback();
				}
			}

			[DllImport("user32.dll", EntryPoint = "RegisterHotKey")]
			private static extern int RegisterHotKey(IntPtr hWnd, int id, MOD_KEY modifiers, Keys key);

			[DllImport("user32.dll", EntryPoint = "UnregisterHotKey")]
			private static extern int UnregisterHotKey(IntPtr hWnd, int id);

			protected override void Dispose(bool disposing)
			{
				// Unregisters while the handle still exists, before the base class destroys it.
				this.Unregister();
				base.Dispose(disposing);
			}
		}

		public ホットキー()
		{
			window = new HotkeyWindow(new ThreadStart(OnPressed));
		}

		[自分を]
		public bool 登録()
		{
			// Flags are OR-ed together, so Shift plus Control gives 4 | 2 = 6.
			MOD_KEY modifiers = 0;
			if (shift)
			{
				modifiers |= MOD_KEY.SHIFT;
			}
			if (control)
			{
				modifiers |= MOD_KEY.CONTROL;
			}
			if (alt)
			{
				modifiers |= MOD_KEY.ALT;
			}
			if (win)
			{
				modifiers |= MOD_KEY.WIN;
			}
			// True means an id was obtained; false also covers a hotkey already registered on this
			// window.
			return !(window.Register(modifiers, key) == -1);
		}

		[自分を]
		public void 解除()
		{
			window.Unregister();
		}

		private Keys key;

		public Keys キー
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		private bool shift;

		public bool シフトキー
		{
			get
			{
				return shift;
			}
			set
			{
				shift = value;
			}
		}

		private bool control;

		public bool コントロールキー
		{
			get
			{
				return control;
			}
			set
			{
				control = value;
			}
		}

		private bool alt;

		public bool オルトキー
		{
			get
			{
				return alt;
			}
			set
			{
				alt = value;
			}
		}

		private bool win;

		public bool ウィンドウズキー
		{
			get
			{
				return win;
			}
			set
			{
				win = value;
			}
		}

		//カスタム修飾キー構成
		[Flags]
		public enum MOD_KEY
		{
			ALT = 1,
			CONTROL = 2,
			SHIFT = 4,
			WIN = 8,
		}

		public void Dispose()
		{
			if (window != null)
			{
				// Clearing the field makes later Dispose calls do nothing.
				window.Dispose();
				window = null;
			}
		}

		private System.EventHandler pressed;
		public event System.EventHandler 押された
		{
			add
			{
				// Compare-exchange loop: if another thread changed the handler list between the
				// read and the swap, it retries with the new list.
				var current = pressed;
				System.EventHandler previous;
				do
				{
					previous = current;
					System.EventHandler combined = (System.EventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref pressed, combined, previous);
				}
				while ((object)current != previous);
			}
			remove
			{
				var current = pressed;
				System.EventHandler previous;
				do
				{
					previous = current;
					System.EventHandler removed = (System.EventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref pressed, removed, previous);
				}
				while ((object)current != previous);
			}
		}
	}
}
