/*
 * Wraps the winmm MIDI input functions for one device at a time. 開く stores the native handle, and
 * 開始, 停止 and 閉じる all act on that shared handle. A zero handle means not open, and each of those
 * three methods throws in that state. Incoming messages reach OnMidiInput through the stored
 * callback delegate. They are then raised unchanged through the 受け取った event as MIDI受信イベント情報. The
 * usual order is 開く, 開始, 停止, then 閉じる or Dispose.
 */
using Notation.Lookup;
using Resources.Text;
using System;

namespace Landero.Multimedia
{
	/// <summary>
	/// MIDIデバイスからの入力を扱います。
	/// </summary>
	[種類(DocUrl = "/plugins/multimedia/midiin.htm")]
	public class MIDI入力ポート : ILanderoClass, IDisposable
	{
		[System.Runtime.InteropServices.DllImport("winmm.dll")]
		internal static extern int midiInGetNumDevs();

		[System.Runtime.InteropServices.DllImport("winmm.dll")]
		internal static extern int midiInClose(IntPtr hMidiIn);

		[System.Runtime.InteropServices.DllImport("winmm.dll")]
		internal static extern int midiInOpen(out IntPtr lpMidiIn, int uDeviceID, MidiInCallback dwCallback, IntPtr dwInstance, int dwFlags);

		[System.Runtime.InteropServices.DllImport("winmm.dll")]
		internal static extern int midiInStart(IntPtr hMidiIn);

		[System.Runtime.InteropServices.DllImport("winmm.dll")]
		internal static extern int midiInStop(IntPtr hMidiIn);

		private const int MIDI_MAPPER = 0;
		/// <summary>
		/// Tells midiInOpen that the callback argument is a function pointer, so winmm calls
		/// OnMidiInput for each input message.
		/// </summary>
		private const int CALLBACK_FUNCTION = 0x00030000;

		/// <summary>
		/// Kept in a field so the delegate marshalled to native code is not garbage collected while
		/// winmm may still call it.
		/// </summary>
		private MidiInCallback callback;
		private IntPtr handle;

		/// <summary>
		/// 初期化を行います。
		/// </summary>
		public MIDI入力ポート()
		{
			this.callback = new MidiInCallback(this.OnMidiInput);
			this.handle = IntPtr.Zero;
		}

		/// <summary>
		/// MIDIデバイスを開きます。
		/// </summary>
		/// <param name="id">デバイス番号</param>
		/// <returns>成功で True を返します。</returns>
		[自分("を")]
		public bool 開く([で] int id)
		{
			// Returns true only when winmm returns 0 (success), in which case handle receives the
			// device handle the other methods check. For example, id 0 opens the first input
			// device.
			return midiInOpen(out this.handle, id, this.callback, IntPtr.Zero, CALLBACK_FUNCTION) == 0;
		}

		/// <summary>
		/// 開いてるMIDIを閉じます。
		/// </summary>
		/// <returns>成功で True を返します。</returns>
		[自分("を")]
		public bool 閉じる()
		{
			if (this.handle == IntPtr.Zero)
				throw new LanderoException(StringTable.GetString56());

			bool f = midiInClose(this.handle) == 0;
			// Cleared even when midiInClose fails, so later calls throw instead of using the stale
			// handle.
			this.handle = IntPtr.Zero;
			return f;
		}

		/// <summary>
		/// MIDI 入力を開始します。
		/// </summary>
		/// <returns>成功で True を返します。</returns>
		[自分("を")]
		public bool 開始()
		{
			if (this.handle == IntPtr.Zero)
				throw new LanderoException(StringTable.GetString56());

			return midiInStart(this.handle) == 0;
		}

		/// <summary>
		/// MIDI 入力を停止します。
		/// </summary>
		/// <returns>成功で True を返します。</returns>
		[自分("を")]
		public bool 停止()
		{
			if (this.handle == IntPtr.Zero)
				throw new LanderoException(StringTable.GetString56());

			return midiInStop(this.handle) == 0;
		}

		/// <summary>
		/// 使用可能なMIDI入力デバイスの一覧を返します。
		/// </summary>
		public string[] MIDIデバイス一覧
		{
			get
			{
				return global::Internals.B.C();
			}
		}

		/// <summary>
		/// MIDI 情報受信イベントです。
		/// </summary>
		public event LanderoEventHandler 受け取った;

		/// <summary>
		/// Invoked by winmm rather than by this class, so subscribers may run on a thread other
		/// than the one that opened the device. With no subscribers the message is dropped.
		/// </summary>
		private void OnMidiInput(IntPtr hMidiIn, int wMsg, IntPtr dwInstance, int dwParam1, int dwParam2)
		{
			if (this.受け取った != null)
			{
				this.受け取った(this, new MIDI受信イベント情報(wMsg, dwInstance, dwParam1, dwParam2));
			}
		}

		/// <summary>
		/// 開いているMIDIデバイスを閉じます。
		/// </summary>
		public void Dispose()
		{
			// Closes only when a handle is held, and ignores the close result.
			if (this.handle != IntPtr.Zero)
			{
				midiInClose(this.handle);
			}
		}

		/// <summary>
		/// MIDIデータの受信イベントを表します。
		/// </summary>
		public class MIDI受信イベント情報 : LanderoEventArgs, ILanderoClass
		{
			private int message;
			private IntPtr instance;
			private int param1;
			private int param2;

			/// <summary>
			/// 初期化を行います。
			/// </summary>
			/// <param name="wMsg">MIDIデバイスからのMIDIメッセージです。</param>
			/// <param name="dwInstance">常に 0 が返されます。</param>
			/// <param name="dwParam1">MIDIメッセージのデータです。</param>
			/// <param name="dwParam2">MIDIメッセージの時刻です。</param>
			public MIDI受信イベント情報(int wMsg, IntPtr dwInstance, int dwParam1, int dwParam2)
			{
				this.message = wMsg;
				this.instance = dwInstance;
				this.param1 = dwParam1;
				this.param2 = dwParam2;
			}

			/// <summary>
			/// MIDIメッセージを返します。
			/// </summary>
			public int メッセージ
			{
				get
				{
					return this.message;
				}
			}

			/// <summary>
			/// 常に 0 が返されます。
			/// </summary>
			public int インスタンス
			{
				get
				{
					// 開く passes IntPtr.Zero as instance data, which is why this reads 0.
					return this.instance.ToInt32();
				}
			}

			/// <summary>
			/// MIDIメッセージのデータを返します。
			/// </summary>
			public int パラメータ1
			{
				get
				{
					return this.param1;
				}
			}

			/// <summary>
			/// MIDIメッセージの時刻を返します。
			/// </summary>
			public int パラメータ2
			{
				get
				{
					return param2;
				}
			}
		}

		/// <summary>
		/// Matches the parameter layout winmm expects for a MIDI input callback, so it can be
		/// marshalled as a function pointer.
		/// </summary>
		internal delegate void MidiInCallback(IntPtr hMidiIn, int wMsg, IntPtr dwInstance, int dwParam1, int dwParam2);
	}
}
