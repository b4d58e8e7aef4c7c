/*
 * Writes whichever of an icon, a version block and a manifest are set into one binary resource
 * file, each item as a marshalled Bounds header followed by its data. Save fixes the order: a
 * leading header with Start 0, then the icon images and icon directory, then the version block,
 * then the manifest. WriteVersion and WriteManifest write their header before the data length is
 * known, then seek back to patch the header's first four bytes with that length. StructToBytes
 * turns each Bounds into raw bytes through unmanaged memory. With nothing set, the file is created
 * empty.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using CodeGen;

namespace Landero.Compiler
{
	public class Win32ResourceManager
	{
		public IconFile Icon;
		public Win32VersionResource VersionInfo;
		public string Manifest;

		internal string ManifestPath;

		public void Save(String fileName)
		{
			var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			var writer = new BinaryWriter(fs);

			// WriteIcon writes the leading header itself, so the else branch adds it only when
			// there is no icon; either way it appears once.
			if (Icon != null) {
				WriteIcon(Icon, writer);
			} else if (VersionInfo != null || Manifest != null) {
				var rh = new Bounds();
				rh.Start = 0;
				rh.End = Marshal.SizeOf(rh);
				rh.Offset = 0xFFFF;
				rh.Span = 0xFFFF;
				writer.Write(StructToBytes(rh));
			}
			if (VersionInfo != null) {
				WriteVersion(VersionInfo, writer);
			}
			if (Manifest != null) {
				WriteManifest(writer);
			}

			if (writer != null) {
				writer.Close();
			}
			if (fs != null) {
				fs.Close();
			}
		}

		void WriteVersion(Win32VersionResource ver, BinaryWriter writer)
		{
			var rHeader = new Bounds();
			rHeader.Start = 0;
			rHeader.End = Marshal.SizeOf(rHeader);
			rHeader.Offset = 0x10FFFF;
			rHeader.Flags = 0x1030;
			rHeader.Mode = 1041;
			rHeader.Span = 0x1FFFF;

			byte[] bytes = null;
			// The offset is kept so the data length can be patched in after ver.WriteTo. For
			// example, if End is 32, the header starts at 100 and the stream ends at 232, then 232
			// - 100 - 32 = 100 is written at offset 100.
			long offset = writer.BaseStream.Position;
			bytes = StructToBytes(rHeader);
			writer.Write(bytes);
			ver.WriteTo(writer);
			Stream stream = writer.BaseStream;
			long pos = stream.Position;
			stream.Position = offset;
			writer.Write((Int32)(pos - offset - rHeader.End));
			stream.Position = pos;
		}

		void WriteIcon(IconFile id, BinaryWriter writer)
		{
			byte[] bytes = null;

			Bounds rh;
			rh = new Bounds();
			rh.Start = 0;
			rh.End = Marshal.SizeOf(rh);
			rh.Offset = 0xFFFF;
			rh.Span = 0xFFFF;
			rh.Depth = 0;
			rh.Flags = 0;
			rh.Mode = 0;
			rh.Extra = 0;
			rh.Total = 0;
			bytes = StructToBytes(rh);
			writer.Write(bytes);

			int nIcon = id.ImageCount;

			Bounds rdata = new Bounds();
			rdata.End = Marshal.SizeOf(rdata);
			rdata.Offset = 0x3FFFF;
			rdata.Flags = 0x1030;
			rdata.Mode = 1041;

			for (int i = 0; i < nIcon; i++) {
				// Each image gets its own Span: 0x1FFFF for the first, 0x2FFFF for the second, and
				// so on.
				rdata.Span = 0xFFFF + (i + 1) * 65536;
				byte[] b = id.GetImageData(i);
				// Start holds the unpadded length; the padding below only keeps the next header
				// 4-byte aligned, so 1030 bytes are written as 1032 with zeros at the end.
				rdata.Start = b.Length;
				bytes = StructToBytes(rdata);
				writer.Write(bytes);
				int length = b.Length;
				if (length % 4 != 0) {
					Array.Resize(ref b, length + 4 - length % 4);
				}
				writer.Write(b);
			}

			Bounds rdir = new Bounds();
			rdir.End = Marshal.SizeOf(rdir);
			rdir.Offset = 0xEFFFF;
			rdir.Span = 0x65FFFF;
			rdir.Flags = 0x1030;
			rdir.Mode = 1041;
			byte[] dir = id.GetDirectoryData(1U);
			rdir.Start = dir.Length;
			bytes = StructToBytes(rdir);
			writer.Write(bytes);
			writer.Write(dir);

			PadToDwordBoundary(writer);
		}

		void WriteManifest(BinaryWriter writer)
		{
			Bounds rh;
			rh = new Bounds();
			rh.Start = 0;
			rh.End = Marshal.SizeOf(rh);
			rh.Offset = 0x18FFFF;
			rh.Span = 0x1FFFF;
			rh.Depth = 0;
			rh.Flags = 0;
			rh.Mode = 0;
			rh.Extra = 0;
			rh.Total = 0;

			long posOffset = writer.BaseStream.Position;
			byte[] bytes = StructToBytes(rh);
			writer.Write(bytes);
			// The manifest is encoded as UTF-8 without a byte order mark, and no padding follows
			// it.
			var encoder = new System.Text.UTF8Encoding(false);
			byte[] manifestBytes = encoder.GetBytes(this.Manifest);
			writer.Write(manifestBytes);

			var stream = writer.BaseStream;
			long pos = stream.Position;
			stream.Position = posOffset;
			writer.Write((Int32)(pos - posOffset - rh.End));
			stream.Position = pos;
		}

		internal static void WriteLengthPrefix(BinaryWriter writer, long start)
		{
			var stream = writer.BaseStream;
			long current = stream.Position;
			stream.Position = start;
			// The 16-bit value counts from start and includes the prefix itself: start 100 and
			// position 148 writes 48, and the stream then returns to 148.
			writer.Write((Int16)(current - start));
			stream.Position = current;
		}

		/// <summary>
		/// 資源をWordにアライメントする
		/// </summary>
		/// <param name="writer"></param>
		internal static void PadToDwordBoundary(BinaryWriter writer)
		{
			// At most one two-byte zero is written, so a position of 42 becomes 44; this relies on
			// the position being even.
			if (writer.BaseStream.Position % 4 != 0) {
				writer.Write((UInt16)(0));
			}
		}

		internal static byte[] StructToBytes(object obj)
		{
			int length = Marshal.SizeOf(obj);
			System.IntPtr pnt = Marshal.AllocCoTaskMem(length);
			try {
				// The unmanaged block is freed in finally even if marshalling throws.
				Marshal.StructureToPtr(obj, pnt, true);
				var b = new byte[length];
				Marshal.Copy(pnt, b, 0, length);
				return b;
			}
			finally {
				Marshal.FreeCoTaskMem(pnt);
			}
		}

	}

}
