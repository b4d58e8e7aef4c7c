namespace Internals
{
	using System;
	using System.Runtime.InteropServices;
	using Landero.Multimedia;

	/// <summary>
	/// One open winmm MIDI output device. Only opening reports failure (OutputDeviceException);
	/// the messages sent while playing ignore the result, because a stop on another thread may
	/// close the device under a playing loop.
	/// </summary>
	internal class MidiOutput
	{
		[DllImport("winmm.dll")]
		private static extern int midiOutOpen(out IntPtr lphmo, uint uDeviceID, IntPtr dwCallback, IntPtr dwInstance, int dwFlags);

		[DllImport("winmm.dll")]
		private static extern int midiOutShortMsg(IntPtr hmo, uint dwMsg);

		[DllImport("winmm.dll")]
		private static extern int midiOutReset(IntPtr hmo);

		[DllImport("winmm.dll")]
		private static extern int midiOutClose(IntPtr hmo);

		[DllImport("winmm.dll")]
		private static extern int midiOutGetNumDevs();

		[DllImport("winmm.dll", EntryPoint = "midiOutGetDevCapsA", CharSet = CharSet.Ansi)]
		private static extern int midiOutGetDevCaps(UIntPtr uDeviceID, ref MIDIOUTCAPS pmoc, int cbmoc);

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct MIDIOUTCAPS
		{
			public ushort wMid;
			public ushort wPid;
			public uint vDriverVersion;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string szPname;
			public ushort wTechnology;
			public ushort wVoices;
			public ushort wNotes;
			public ushort wChannelMask;
			public uint dwSupport;
		}

		private IntPtr handle;

		internal void Open(uint deviceId)
		{
			int result = midiOutOpen(out handle, deviceId, IntPtr.Zero, IntPtr.Zero, 0);
			if (result != 0)
			{
				throw new OutputDeviceException(result);
			}
		}

		/// <summary>
		/// Turns every note off on every channel.
		/// </summary>
		internal void Reset()
		{
			midiOutReset(handle);
		}

		internal void Close()
		{
			midiOutClose(handle);
			handle = IntPtr.Zero;
		}

		internal void NoteOn(int channel, int note, int velocity)
		{
			SendMessage(0x90, channel, note, velocity);
		}

		internal void NoteOff(int channel, int note)
		{
			SendMessage(0x80, channel, note, 0);
		}

		internal void ProgramChange(int channel, int program)
		{
			SendMessage(0xC0, channel, program, 0);
		}

		/// <summary>
		/// Packs a short message as winmm takes it: status (high nibble) and channel in the low
		/// byte, then the two 7-bit data bytes.
		/// </summary>
		internal void SendMessage(uint status, int channel, int data1, int data2)
		{
			uint message = (status & 0xF0) | ((uint)channel & 0x0F) | (((uint)data1 & 0x7F) << 8) | (((uint)data2 & 0x7F) << 16);
			midiOutShortMsg(handle, message);
		}

		internal static string[] DeviceNames()
		{
			int count = midiOutGetNumDevs();
			string[] names = new string[count];
			for (int i = 0; i < count; i++)
			{
				MIDIOUTCAPS caps = new MIDIOUTCAPS();
				midiOutGetDevCaps((UIntPtr)(uint)i, ref caps, Marshal.SizeOf(typeof(MIDIOUTCAPS)));
				names[i] = caps.szPname;
			}
			return names;
		}
	}
}
