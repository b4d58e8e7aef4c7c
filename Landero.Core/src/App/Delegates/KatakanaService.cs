/*
 * Turns text into full-width katakana through a COM engine that is created lazily, on first use,
 * from a ProgID held in the string table. Each distinct input is converted once and then served
 * from a per-instance cache. Close releases the COM object, and a later ToKatakana creates a new
 * one. Cached readings survive Close.
 */
using Landero;
using Resources;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace App.Delegates
{
	internal class KatakanaService : IRdrHostWatcherService, IIreHostService
	{
		/// <summary>
		/// ふりがな検索用dllへのインターフェース
		/// </summary>
		IImeEngine m_Engine;
		/// <summary>
		/// 検索結果を記憶する辞書
		/// </summary>
		Dictionary<string, string> m_Cache = new Dictionary<string, string>();

		internal KatakanaService()
		{
		}
		void EnsureEngine()
		{
			if (this.m_Engine != null)
				return;
			// An unregistered ProgID gives a null type here, which CreateInstance rejects with an
			// exception.
			Type t = Type.GetTypeFromProgID(StringTable.GetString84());
			object c = Activator.CreateInstance(t);
			// The as-cast leaves m_Engine null when the object lacks this interface; ToKatakana
			// then returns null, and creation is tried again on its next call.
			this.m_Engine = (c as IImeEngine);
		}
		#region IRdrHostWatcherService メンバ

		/// <summary>
		/// このサービスを閉じます。
		/// </summary>
		public void Close()
		{
			if (this.m_Engine == null)
				return;
			Marshal.ReleaseComObject(this.m_Engine);
			this.m_Engine = null;
		}

		/// <summary>
		/// 漢字表記から読みかたを返します。
		/// </summary>
		/// <param name="value">漢字を指定します。</param>
		/// <returns>片仮名を返します。</returns>
		internal string ToKatakana(string value)
		{
			this.EnsureEngine();
			if (this.m_Engine == null)
				return null;
			string r;
			// The key must not be null, since TryGetValue throws on a null key.
			if (!this.m_Cache.TryGetValue(value, out r))
			{
				this.m_Engine.BeginSession();
				r = this.m_Engine.ConvertText(value, 1, -1);
				this.m_Engine.EndSession();
				// The cache stores the widened form, so a hit needs no second conversion.
				r = StringUtils.ConvertToWideKatakana(r);
				this.m_Cache[value] = r;
			}
			return r;
		}

		#endregion

		/// <summary>
		/// With InterfaceIsIUnknown, members bind to vtable slots in declaration order, so unused
		/// members must keep their places.
		/// </summary>
		[Guid("019F7152-E6DB-11D0-83C3-00C04FDDB82E")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[ComImport()]
		public interface IImeEngine
		{
			void BeginSession();
			void EndSession();

			IntPtr Configure([MarshalAs(UnmanagedType.I4)] int option1, [MarshalAs(UnmanagedType.I4)] int option2, [MarshalAs(UnmanagedType.I4)] int option3, [MarshalAs(UnmanagedType.LPWStr)] string text, [MarshalAs(UnmanagedType.I4)] int option4);
			[return: MarshalAs(UnmanagedType.I4)]
			int GetState();
			[return: MarshalAs(UnmanagedType.BStr)]
			string ConvertText([MarshalAs(UnmanagedType.BStr)] string text, [MarshalAs(UnmanagedType.I4)] int mode, [MarshalAs(UnmanagedType.I4)] int flags);
			[return: MarshalAs(UnmanagedType.BStr)]
			string ConvertAlternate([MarshalAs(UnmanagedType.BStr)] string text, [MarshalAs(UnmanagedType.I4)] int mode, [MarshalAs(UnmanagedType.I4)] int flags);
		}
	}
}
