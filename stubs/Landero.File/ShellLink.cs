// Stands in for the Windows shell's link object (the ShellLink wrapper over IShellLink and
// IPersistFile), which exists only on Windows. It writes and reads the .lnk file itself, after the
// published Shell Link binary file format: the header, LinkInfo with the local base path, and the
// StringData entries, with only the fields ショートカットファイル sets and ショートカットファイル情報 reads.
// An item ID list in a link made elsewhere is skipped; the target is read from LinkInfo.
using System;
using System.IO;
using System.Text;

namespace プロデル.ファイル操作機能
{
	public class ShellLink
	{
		/// <summary>
		/// How the target's window is first shown (the header's ShowCommand).
		/// </summary>
		public enum ShellLinkDisplayMode {
			Normal = 1,
			Maximized = 3,
			Minimized = 7
		}

		private const int HeaderSize = 0x4C;
		private const int LinkInfoHeaderSize = 0x24;
		private const int VolumeIDHeaderSize = 0x10;
		private const uint HasLinkTargetIDList = 0x1;
		private const uint HasLinkInfo = 0x2;
		private const uint HasName = 0x4;
		private const uint HasRelativePath = 0x8;
		private const uint HasWorkingDir = 0x10;
		private const uint HasArguments = 0x20;
		private const uint HasIconLocation = 0x40;
		private const uint IsUnicode = 0x80;
		private const uint VolumeIDAndLocalBasePath = 0x1;
		private const uint CommonNetworkRelativeLinkAndPathSuffix = 0x2;
		private static readonly Guid LinkCLSID = new Guid("00021401-0000-0000-C000-000000000046");

		public ShellLink()
		{
			DisplayMode = ShellLinkDisplayMode.Normal;
		}

		/// <summary>
		/// Reads an existing link file; a file that is not a link throws InvalidDataException.
		/// </summary>
		public ShellLink(string linkFile) : this()
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(linkFile))) {
				Read(reader, linkFile);
			}
		}

		public string TargetPath { get; set; }

		public string Arguments { get; set; }

		public string Description { get; set; }

		public string IconFile { get; set; }

		public ShellLinkDisplayMode DisplayMode { get; private set; }

		public void Save(string linkFile)
		{
			uint flags = IsUnicode;
			if (!String.IsNullOrEmpty(TargetPath)) flags |= HasLinkInfo;
			if (!String.IsNullOrEmpty(Description)) flags |= HasName;
			if (!String.IsNullOrEmpty(Arguments)) flags |= HasArguments;
			if (!String.IsNullOrEmpty(IconFile)) flags |= HasIconLocation;

			using (BinaryWriter writer = new BinaryWriter(File.Create(linkFile))) {
				writer.Write(HeaderSize);
				writer.Write(LinkCLSID.ToByteArray());
				writer.Write(flags);
				writer.Write(0u);	// FileAttributes
				writer.Write(0L);	// CreationTime
				writer.Write(0L);	// AccessTime
				writer.Write(0L);	// WriteTime
				writer.Write(0u);	// FileSize
				writer.Write(0);	// IconIndex
				writer.Write((uint)DisplayMode);
				writer.Write((ushort)0);	// HotKey
				writer.Write(new byte[10]);	// Reserved1-3
				if ((flags & HasLinkInfo) != 0) WriteLinkInfo(writer, TargetPath);
				if ((flags & HasName) != 0) WriteString(writer, Description);
				if ((flags & HasArguments) != 0) WriteString(writer, Arguments);
				if ((flags & HasIconLocation) != 0) WriteString(writer, IconFile);
				writer.Write(0u);	// TerminalBlock
			}
		}

		/// <summary>
		/// LinkInfo with a VolumeID (unknown drive, no label) and the target as local base path, both
		/// in the ANSI code page and in UTF-16; the common path suffix is empty.
		/// </summary>
		private static void WriteLinkInfo(BinaryWriter writer, string path)
		{
			byte[] ansiPath = Encoding.Default.GetBytes(path + "\0");
			byte[] unicodePath = Encoding.Unicode.GetBytes(path + "\0");
			int volumeIDSize = VolumeIDHeaderSize + 1;
			int localBasePathOffset = LinkInfoHeaderSize + volumeIDSize;
			int commonPathSuffixOffset = localBasePathOffset + ansiPath.Length;
			int localBasePathOffsetUnicode = commonPathSuffixOffset + 1;
			int commonPathSuffixOffsetUnicode = localBasePathOffsetUnicode + unicodePath.Length;
			int size = commonPathSuffixOffsetUnicode + 2;

			writer.Write(size);
			writer.Write(LinkInfoHeaderSize);
			writer.Write(VolumeIDAndLocalBasePath);
			writer.Write(LinkInfoHeaderSize);	// VolumeIDOffset
			writer.Write(localBasePathOffset);
			writer.Write(0);	// CommonNetworkRelativeLinkOffset
			writer.Write(commonPathSuffixOffset);
			writer.Write(localBasePathOffsetUnicode);
			writer.Write(commonPathSuffixOffsetUnicode);
			writer.Write(volumeIDSize);
			writer.Write(0u);	// DriveType: DRIVE_UNKNOWN
			writer.Write(0u);	// DriveSerialNumber
			writer.Write(VolumeIDHeaderSize);	// VolumeLabelOffset
			writer.Write((byte)0);	// empty label
			writer.Write(ansiPath);
			writer.Write((byte)0);	// CommonPathSuffix
			writer.Write(unicodePath);
			writer.Write((ushort)0);	// CommonPathSuffixUnicode
		}

		private static void WriteString(BinaryWriter writer, string value)
		{
			writer.Write((ushort)value.Length);
			writer.Write(Encoding.Unicode.GetBytes(value));
		}

		private void Read(BinaryReader reader, string linkFile)
		{
			if (reader.BaseStream.Length < HeaderSize || reader.ReadInt32() != HeaderSize
				|| new Guid(reader.ReadBytes(16)) != LinkCLSID) {
				throw new InvalidDataException(linkFile + " はショートカットファイルではありません。");
			}
			uint flags = reader.ReadUInt32();
			reader.ReadBytes(4 + 8 * 3 + 4 + 4);	// FileAttributes, times, FileSize, IconIndex
			uint showCommand = reader.ReadUInt32();
			DisplayMode = (showCommand == 3 || showCommand == 7) ? (ShellLinkDisplayMode)showCommand : ShellLinkDisplayMode.Normal;
			reader.ReadBytes(2 + 10);	// HotKey, Reserved1-3

			if ((flags & HasLinkTargetIDList) != 0) reader.ReadBytes(reader.ReadUInt16());
			if ((flags & HasLinkInfo) != 0) {
				int size = reader.ReadInt32();
				reader.BaseStream.Position -= 4;
				TargetPath = ReadLinkInfo(reader.ReadBytes(size));
			}
			Encoding encoding = (flags & IsUnicode) != 0 ? Encoding.Unicode : Encoding.Default;
			if ((flags & HasName) != 0) Description = ReadString(reader, encoding);
			if ((flags & HasRelativePath) != 0) ReadString(reader, encoding);
			if ((flags & HasWorkingDir) != 0) ReadString(reader, encoding);
			if ((flags & HasArguments) != 0) Arguments = ReadString(reader, encoding);
			if ((flags & HasIconLocation) != 0) IconFile = ReadString(reader, encoding);
		}

		/// <summary>
		/// The target is the local base path, or the network share name, followed by the common path
		/// suffix; the UTF-16 forms are preferred where the LinkInfo header holds them.
		/// </summary>
		private static string ReadLinkInfo(byte[] data)
		{
			int headerSize = BitConverter.ToInt32(data, 4);
			uint linkInfoFlags = BitConverter.ToUInt32(data, 8);
			int localBasePathOffset = BitConverter.ToInt32(data, 16);
			int networkOffset = BitConverter.ToInt32(data, 20);
			int commonPathSuffixOffset = BitConverter.ToInt32(data, 24);
			bool unicode = headerSize >= LinkInfoHeaderSize;

			string path = "";
			if ((linkInfoFlags & VolumeIDAndLocalBasePath) != 0) {
				path = unicode ? ReadUnicodeZ(data, BitConverter.ToInt32(data, 28))
					: ReadAnsiZ(data, localBasePathOffset);
			} else if ((linkInfoFlags & CommonNetworkRelativeLinkAndPathSuffix) != 0) {
				int netNameOffset = BitConverter.ToInt32(data, networkOffset + 8);
				path = netNameOffset > 0x14 ? ReadUnicodeZ(data, networkOffset + BitConverter.ToInt32(data, networkOffset + 20))
					: ReadAnsiZ(data, networkOffset + netNameOffset);
			}
			string suffix = unicode ? ReadUnicodeZ(data, BitConverter.ToInt32(data, 32))
				: ReadAnsiZ(data, commonPathSuffixOffset);
			if (suffix.Length > 0 && path.Length > 0 && !path.EndsWith("\\")) path += "\\";
			return path + suffix;
		}

		private static string ReadAnsiZ(byte[] data, int offset)
		{
			int end = Array.IndexOf(data, (byte)0, offset);
			return Encoding.Default.GetString(data, offset, end - offset);
		}

		private static string ReadUnicodeZ(byte[] data, int offset)
		{
			int end = offset;
			while (data[end] != 0 || data[end + 1] != 0) end += 2;
			return Encoding.Unicode.GetString(data, offset, end - offset);
		}

		private static string ReadString(BinaryReader reader, Encoding encoding)
		{
			int count = reader.ReadUInt16();
			return encoding.GetString(reader.ReadBytes(encoding == Encoding.Unicode ? count * 2 : count));
		}
	}
}
