/*
 * Reads Windows joysticks through winmm.dll and exposes them to Landero scripts. ゲームデバイス gets the
 * device count from joyGetNumDevs and builds its list by querying each id below that count with
 * joyGetDevCaps, keeping the ids whose query returns 0. Each ゲームパッド keeps the capability record
 * for its id, works out each axis's range from it, and takes one position snapshot when it is
 * built. The axis, hat-switch and button properties read only that snapshot, so a script must call
 * 更新 to see new input. Axis readings are rescaled from the device's min–max range to 0..軸最大値.
 */
using Landero;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Landero.GamePad
{

	/// <summary>
	/// P/Invoke declarations and flag constants for the joystick API; the structs are laid out
	/// sequentially and passed by ref so the native calls fill them in place.
	/// </summary>
	class WinMM
	{
		/// <summary>
		/// The ByValTStr fields are fixed-size inline buffers, so Marshal.SizeOf of this struct is
		/// the size passed as cbjc; SetCaps trims trailing NUL characters from szPname only.
		/// </summary>
		internal struct JOYCAPS
		{
			public ushort wMid;
			public ushort wPid;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string szPname;
			public int wXmin;
			public int wXmax;
			public int wYmin;
			public int wYmax;
			public int wZmin;
			public int wZmax;
			public int wNumButtons;
			public int wPeriodMin;
			public int wPeriodMax;
			public int wRmin;
			public int wRmax;
			public int wUmin;
			public int wUmax;
			public int wVmin;
			public int wVmax;
			public int wCaps;
			public int wMaxAxes;
			public int wNumAxes;
			public int wMaxButtons;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string szRegKey;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szOEMVxD;
		};

		internal struct JOYINFO
		{
			public int wXpos;
			public int wYpos;
			public int wZpos;
			public int wButtons;
		};

		/// <summary>
		/// joyGetPosEx needs dwSize set to this struct's marshaled size and reads dwFlags to choose
		/// which fields to fill; 更新 sets both before every call.
		/// </summary>
		internal struct JOYINFOEX
		{
			public int dwSize;
			public int dwFlags;
			public int dwXpos;
			public int dwYpos;
			public int dwZpos;
			public int dwRpos;
			public int dwUpos;
			public int dwVpos;
			public int dwButtons;
			public int dwButtonNumber;
			public int dwPOV;
			public int dwReserved1;
			public int dwReserved2;
		};

		[DllImport("winmm.dll")]
		public static extern int joyGetDevCaps(IntPtr uJoyID, ref JOYCAPS pjc, int cbjc);

		[DllImport("winmm.dll")]
		public static extern int joyGetNumDevs();

		[DllImport("winmm.dll")]
		public static extern int joyGetPos(int uJoyID, ref JOYINFO pji);

		[DllImport("winmm.dll")]
		public static extern int joyGetPosEx(int uJoyID, ref JOYINFOEX pji);


		/// <summary>
		/// Each flag is a single bit, so flags are combined with the | operator.
		/// </summary>
		public static int JOY_RETURNX = 0x00000001;
		public static int JOY_RETURNY = 0x00000002;
		public static int JOY_RETURNZ = 0x00000004;
		public static int JOY_RETURNR = 0x00000008;
		public static int JOY_RETURNU = 0x00000010;	// axis 5
		public static int JOY_RETURNV = 0x00000020;	// axis 6
		public static int JOY_RETURNPOV = 0x00000040;
		public static int JOY_RETURNBUTTONS = 0x00000080;
		public static int JOY_RETURNRAWDATA = 0x00000100;
		public static int JOY_RETURNPOVCTS = 0x00000200;
		public static int JOY_RETURNCENTERED = 0x00000400;
		/// <summary>
		/// Static initializers run in textual order, so this must stay below the eight fields it
		/// ORs together (0x01 through 0x80 give 0xFF); RAWDATA, POVCTS and CENTERED are left out.
		/// </summary>
		public static int JOY_RETURNALL =
			(JOY_RETURNX | JOY_RETURNY | JOY_RETURNZ |
			JOY_RETURNR | JOY_RETURNU | JOY_RETURNV | JOY_RETURNPOV | JOY_RETURNBUTTONS);
	}
	/// <summary>
	/// Joystickを使用した様々な処理を行う命令群です。ゲーム用デバイスをコンピュータに接続して使用します。
	/// </summary>
	[種類(DocUrl = "/plugins/multimedia/gamedevice.htm")]
	public class ゲームデバイス : ILanderoStaticClass, ILanderoClass
	{
        /// <summary>
        /// ゲームデバイスを取得します。
        /// </summary>
        /// <param name="番号">取得したいゲームデバイスの番号</param>
        /// <returns></returns>
        [自分から]
		public ゲームパッド 取得([を] int 番号)
        {
            // Delegates to the id-only constructor, which throws LanderoException when the
            // capability query for 番号 fails.
            return new ゲームパッド(番号);
        }
        /// <summary>
        /// ゲームデバイスの一覧を取得します。
        /// </summary>
		public ゲームパッド[] 一覧
		{
			get
            {
                var list = new List<ゲームパッド>();

                // 個数 is read again on every pass, which calls joyGetNumDevs each time.
                for (int i = 0; i < 個数; i++)
                {
                    var caps = new WinMM.JOYCAPS();
                    if(WinMM.joyGetDevCaps((IntPtr)i,ref caps,Marshal.SizeOf(typeof(WinMM.JOYCAPS))) == 0)
                    {
                        // Ids whose query fails are skipped, so the array can be shorter than 個数
                        // and an element's index need not match its 番号; for example, if only ids 0
                        // and 3 answer, the array holds two pads numbered 0 and 3.
                        list.Add(new ゲームパッド(i, caps));
                    }
                }
                return list.ToArray();
			}
		}
        /// <summary>
        /// 接続されているゲームデバイスの数を取得します。
        /// </summary>
		public int 個数
        {
            get
            {
                return WinMM.joyGetNumDevs();
            }
        }
	}
    /// <summary>
    /// Joystickを使用した様々な処理を行う命令群です。ゲーム用デバイスをコンピュータに接続して使用します。
    /// </summary>
    [種類(DocUrl = "/plugins/multimedia/gamepad.htm")]
	public class ゲームパッド : ILanderoClass
	{
        /// <summary>
        /// ゲームパッドのデバイスIDを取得します。
        /// </summary>
		private int joyId;

        /// <summary>
        /// ゲームパッドの性能を取得します。
        /// </summary>
		private WinMM.JOYCAPS caps;

        /// <summary>
        /// ゲームパッドの入力情報を取得します。
        /// </summary>
        private WinMM.JOYINFOEX info;

        /// <summary>
        /// ゲームパッドのX軸の範囲を取得します。
        /// </summary>
		private float xWidth;

        /// <summary>
        /// ゲームパッドのY軸の範囲を取得します。
        /// </summary>
        private float yWidth;

        /// <summary>
        /// ゲームパッドのZ軸の範囲を取得します。
        /// </summary>
        private float zWidth;

        /// <summary>
        /// ゲームパッドのU軸の範囲を取得します。
        /// </summary>
        private float uWidth;

        /// <summary>
        /// ゲームパッドのR軸の範囲を取得します。
        /// </summary>
        private float rWidth;

        /// <summary>
        /// ゲームパッドのV軸の範囲を取得します。
        /// </summary>
        private float vWidth;

        /// <summary>
        /// ゲームパッドの入力情報を取得できたかどうかを取得します。
        /// </summary>
        private bool isAvailable;

        /// <summary>
        /// ゲームパッドのアナログ入力の最大値を取得/設定します。
        /// </summary>
		private float axeMax = 100.0f;
		internal ゲームパッド(int joyId)
		{
			this.joyId = joyId;
			this.caps = new WinMM.JOYCAPS();
			// The capability query doubles as the check that the id is usable; failure becomes a
			// script-visible LanderoException.
			if(WinMM.joyGetDevCaps((IntPtr)joyId, ref caps,Marshal.SizeOf(typeof(WinMM.JOYCAPS))) != 0)
            {
                throw new LanderoException("指定したゲームパッドは、利用できません。");
            }
			SetCaps();
		}
		/// <summary>
		/// Takes a capability record already fetched by 一覧, so the device is not queried a second
		/// time.
		/// </summary>
		internal ゲームパッド(int joyId,WinMM.JOYCAPS caps)
        {
            this.joyId = joyId;
            this.caps = caps;
			SetCaps();
		}

		/// <summary>
		/// Must run once caps is filled, because the widths and the first snapshot depend on it;
		/// for example, wXmin 0 and wXmax 65535 give xWidth 65535.
		/// </summary>
		private void SetCaps()
		{
			caps.szPname = caps.szPname.TrimEnd('\0');
			xWidth = caps.wXmax - caps.wXmin;
			yWidth = caps.wYmax - caps.wYmin;
			zWidth = caps.wZmax - caps.wZmin;
			uWidth = caps.wUmax - caps.wUmin;
			rWidth = caps.wRmax - caps.wRmin;
			vWidth = caps.wVmax - caps.wVmin;
			// Takes a snapshot straight away, so 有効 and the axis values mean something before the
			// first script call to 更新.
			更新();
		}

        [自分("を")]
        public void 更新()
        {
            // A fresh struct on each call keeps fields from the last snapshot out of this request.
            info = new WinMM.JOYINFOEX();
            info.dwSize = Marshal.SizeOf(typeof(WinMM.JOYINFOEX));
            info.dwFlags = WinMM.JOY_RETURNALL;
            int ret = WinMM.joyGetPosEx(joyId, ref info);
            // Only the success flag is stored; the axis, hat and button getters read info without
            // checking 有効.
            isAvailable = ret == 0;
        }
        public string 名前
        {
            get
            {
                return caps.szPname;
            }
        }
		public int 番号
        {
            get
            {
                return joyId;
            }
        }
		public bool 有効
        {
            get
            {
                return isAvailable;
            }
        }
        public string ドライバ名
        {
            get
            {
                return caps.szOEMVxD;
            }
        }
        public string レジストリキー
        {
            get
            {
                return caps.szRegKey;
            }
        }
        public int 最大ボタン数
        {
            get
            {
                return caps.wMaxButtons;
            }
        }
        public int 最大軸数
        {
            get
            {
                return caps.wMaxAxes;
            }
        }
		public int ボタン数
        {
            get
            {
                return caps.wNumButtons;
            }
        }
        public int 軸数
        {
            get
            {
                return caps.wNumAxes;
            }
        }
		/// <summary>
		/// Scaling uses this value when a getter runs, so a new maximum applies to the current
		/// snapshot without calling 更新.
		/// </summary>
		public float 軸最大値
		{
			get { return axeMax; }
			set { axeMax = value; }
		}
        public int ハットスイッチ角度
        {
            get
            {
                // dwPOV is divided by 100, so 27000 gives 270; -1 or 65535 gives -1.
                return info.dwPOV == -1 || info.dwPOV == 65535 ? -1 : info.dwPOV / 100;
            }
        }
        public int X軸
        {
            get
            {
                // The int difference is divided by the float width, then truncated toward zero;
                // for example, wXmin 0, xWidth 65535, dwXpos 32767 and axeMax 100 give 49.99…,
                // which is returned as 49.
                return (int)((info.dwXpos - caps.wXmin) / xWidth * axeMax);
            }
        }
        public int Y軸
        {
            get
            {
				// Same scaling as X軸, using the Y range from caps; the Z, U, V and R getters below
				// use their own axis range the same way.
				return (int)((info.dwYpos - caps.wYmin) / yWidth * axeMax);
            }
        }
        public int Z軸
        {
            get
            {
				return (int)((info.dwZpos - caps.wZmin) / zWidth * axeMax);
            }
        }
        public int U軸
        {
            get
            {
				return (int)((info.dwUpos - caps.wUmin) / uWidth * axeMax);
            }
        }
        public int V軸
        {
            get
            {
				return (int)((info.dwVpos - caps.wVmin) / vWidth * axeMax);
            }
        }
        public int R軸
        {
            get
            {
				return (int)((info.dwRpos - caps.wRmin) / rWidth * axeMax);
            }
        }

		public bool[] ボタン一覧
        {
            get
            {
                // The length comes from the device's reported button count; bit i of dwButtons
                // becomes element i, so element 0 is the first button.
                var result = new bool[caps.wNumButtons];
                for (int i = 0; i < result.Length; i++)
                    result[i] = ((info.dwButtons & (1 << i)) != 0);
                return result;
            }
        }
        public bool 第1ボタン
        {
            get
            {
                // The 第1–第8ボタン getters test fixed bits 0 through 7 whatever ボタン数 is; on a pad with
                // fewer buttons, the higher getters just read bits beyond its count.
                return (info.dwButtons & 0x0001) == 0x0001;
            }
        }
        public bool 第2ボタン
        {
            get
            {
                return (info.dwButtons & 0x0002) == 0x0002;
            }
        }
        public bool 第3ボタン
        {
            get
            {
                return (info.dwButtons & 0x0004) == 0x0004;
            }
        }
        public bool 第4ボタン
        {
            get
            {
                return (info.dwButtons & 0x0008) == 0x0008;
            }
        }
        public bool 第5ボタン
        {
            get
            {
                return (info.dwButtons & 0x0010) == 0x0010;
            }
        }
        public bool 第6ボタン
        {
            get
            {
                return (info.dwButtons & 0x0020) == 0x0020;
            }
        }
        public bool 第7ボタン
        {
            get
            {
                return (info.dwButtons & 0x0040) == 0x0040;
            }
        }
        public bool 第8ボタン
        {
            get
            {
                // Bit 7 (0x0080) is the highest bit checked by name; any higher buttons can only
                // be read through ボタン一覧.
                return (info.dwButtons & 0x0080) == 0x0080;
            }
        }
    }
}
