namespace Internals
{
	using System;
	using System.Runtime.InteropServices;
	using Landero.Multimedia;

	/// <summary>
	/// Lists the winmm MIDI input devices for MIDI入力ポート.MIDIデバイス一覧.
	/// </summary>
	internal static class B
	{
		[DllImport("winmm.dll", EntryPoint = "midiInGetDevCapsA", CharSet = CharSet.Ansi)]
		private static extern int midiInGetDevCaps(UIntPtr uDeviceID, ref MIDIINCAPS pmic, int cbmic);

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct MIDIINCAPS
		{
			public ushort wMid;
			public ushort wPid;
			public uint vDriverVersion;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string szPname;
			public uint dwSupport;
		}

		/// <summary>
		/// The device names in device-number order, as MIDI入力ポート.開く takes them.
		/// </summary>
		internal static string[] C()
		{
			int count = MIDI入力ポート.midiInGetNumDevs();
			string[] names = new string[count];
			for (int i = 0; i < count; i++)
			{
				MIDIINCAPS caps = new MIDIINCAPS();
				midiInGetDevCaps((UIntPtr)(uint)i, ref caps, Marshal.SizeOf(typeof(MIDIINCAPS)));
				names[i] = caps.szPname;
			}
			return names;
		}
	}
}
