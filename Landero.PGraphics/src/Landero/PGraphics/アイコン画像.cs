/*
 * Extracts an icon through the Windows shell, either the one the shell associates with a file or
 * one picked by index from inside it. The result is returned as a fresh Icon with transparency
 * applied.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Landero.PGraphics;

[種類(DocUrl = "/pgraphics/iconimage.htm")]
public class アイコン画像 : ILanderoGlobalClass
{
	[StructLayout(LayoutKind.Sequential)]
	private struct ShellFileInfo
	{
		public IntPtr IconHandle;

		public IntPtr IconIndex;

		public uint Attributes;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string DisplayName;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string TypeName;
	}

	[DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
	private static extern IntPtr SHGetFileInfo(string path, uint fileAttributes, ref ShellFileInfo info, uint size, uint flags);

	[DllImport("shell32.dll", EntryPoint = "ExtractIconEx", CharSet = CharSet.Auto)]
	private static extern int ExtractIconEx([MarshalAs(UnmanagedType.LPTStr)] string fileName, int iconIndex, out IntPtr largeIcon, out IntPtr smallIcon, int iconCount);

	[DllImport("user32.dll", EntryPoint = "DestroyIcon")]
	private static extern bool DestroyIcon(IntPtr icon);

	[自分を]
	public Icon 抽出([から] string ファイル名, [で][省略] int サイズ)
	{
		ShellFileInfo info = default(ShellFileInfo);
		uint flags;
		// 256 requests the icon (SHGFI_ICON), and 257 adds the small-icon flag, chosen for any
		// nonzero size up to 16. Size zero or anything above 16 gets the large icon.
		if (サイズ == 0 || サイズ > 16)
		{
			flags = 256u;
		}
		else
		{
			flags = 257u;
		}
		if (SHGetFileInfo(ファイル名, 0u, ref info, (uint)Marshal.SizeOf(info), flags) == (IntPtr)0)
		{
			return null;
		}
		// The shell's handle is copied into a bitmap and then destroyed; the returned icon wraps a
		// new handle from GetHicon.
		Bitmap bitmap = Icon.FromHandle(info.IconHandle).ToBitmap();
		DestroyIcon(info.IconHandle);
		bitmap.MakeTransparent();
		return Icon.FromHandle(bitmap.GetHicon());
	}

	[自分を]
	public Icon 抽出([序数詞("番", "から")] PTarget ファイルと番号, [で][省略] int サイズ)
	{
		int element = ファイルと番号.GetElement<int>();
		string targetObject = ファイルと番号.GetTargetObject<string>();
		// Any exception during extraction or conversion yields null.
		try
		{
			ExtractIconEx(targetObject, element, out IntPtr largeIcon, out IntPtr smallIcon, 1);
			Icon icon;
			// Size 0 prefers the large icon when one was found and falls back to the small one
			// otherwise.
			if (サイズ > 16 || (サイズ == 0 && largeIcon != (IntPtr)0))
			{
				icon = Icon.FromHandle(largeIcon);
			}
			else
			{
				icon = Icon.FromHandle(smallIcon);
			}
			Bitmap bitmap = icon.ToBitmap();
			bitmap.MakeTransparent();
			DestroyIcon(largeIcon);
			DestroyIcon(smallIcon);
			return Icon.FromHandle(bitmap.GetHicon());
		}
		catch (Exception)
		{
		}
		return null;
	}
}
