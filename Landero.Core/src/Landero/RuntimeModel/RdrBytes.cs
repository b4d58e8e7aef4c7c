/*
 * A script-facing binary buffer backed by a MemoryStream. Write methods encode typed values at the
 * current position, read methods decode them, and the whole buffer can be loaded from or saved to
 * a file. The reader and writer are created lazily over the same stream and leave it open, so
 * reads and writes share one position. After writing, move the position back with 移動 or 現在位置
 * before reading. Changing the encoding rebuilds whichever reader or writer exists.
 */
using System;
using System.Text;
using System.IO;
using brirevo;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	[種類( "バイナリデータ" )]
	public sealed class RdrBytes : PObjectPlugin, t, ILanderoClass, s
	{
		MemoryStream stream;
		BinaryWriter bw;
		BinaryReader br;
		/// <summary>
		/// Used for char and string writes and reads, and replaced through エンコード.
		/// </summary>
		Encoding cencoding = Encoding.UTF8;
		/// <summary>
		/// Copies the data and rewinds to 0 so that reads start at the first byte.
		/// </summary>
		internal RdrBytes( byte[] data )
		{
			landeroType = PluginManager.yt( typeof( RdrBytes ) );
			baseObject = this;
			stream = new MemoryStream();
			stream.Write( data, 0, data.Length );
			stream.Position = 0;
		}
		public RdrBytes()
		{
			stream = new MemoryStream();
		}
		private void InitReader()
		{
			// leaveOpen is true, so closing this reader in the エンコード setter leaves the stream
			// usable.
			br = new BinaryReader( stream, cencoding, true );
		}
		private void InitWriter()
		{
			bw = new BinaryWriter( stream, cencoding, true );
		}

		#region 書き込み
		[手順( "書き込む" )]
		[自分( "へ" )]
		public void 書き込む( [を] int バイト )
		{
			if( bw == null )
				InitWriter();
			// In an unchecked context only the low byte is kept: 300 is written as 44 and -1 as
			// 255.
			bw.Write( ( byte )バイト );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "一括で" )]
		public void 一括で書き込む( [を] int[] バイト配列 )
		{
			if( bw == null )
				InitWriter();
			for( int i = 0; i < バイト配列.Length; i++ )
			{
				bw.Write( ( byte )バイト配列[i] );
			}
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "文字列として" )]
		public void 文字列として書き込む( [を] string 内容 )
		{
			if( bw == null )
				InitWriter();
			for( int i = 0; i < 内容.Length; i++ )
			{
				// A surrogate pair is written in one call so the encoder gets the whole code
				// point. No length prefix is written, so reading back needs the char count, where
				// a pair counts as two.
				if( char.IsHighSurrogate( 内容[i] ) && i + 1 < 内容.Length && char.IsLowSurrogate( 内容[i + 1] ) )
					bw.Write( new char[] { 内容[i], 内容[++i] } );
				else
					bw.Write( 内容[i] );
			}
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "短整数として" )]
		public void 短整数として書き込む( [を] short 値 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 値 );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "整数として" )]
		public void 整数として書き込む( [を] int 値 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 値 );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "長整数として" )]
		public void 長整数として書き込む( [を] long 値 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 値 );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "符号なし短整数として" )]
		public void 符号なし短整数として書き込む( [を] ushort 値 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 値 );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "符号なし整数として" )]
		public void 符号なし整数として書き込む( [を] uint 値 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 値 );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "符号なし長整数として" )]
		public void 符号なし長整数として書き込む( [を] ulong 値 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 値 );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "真偽値として" )]
		public void 真偽値として書き込む( [を] bool 内容 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 内容 );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "文字として" )]
		public void 文字として書き込む( [を] char 内容 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 内容 );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "単精度浮動小数点数として" )]
		public void 単精度浮動小数点数として書き込む( [を] float 値 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 値 );
		}
		[手順( "書き込む" )]
		[自分( "へ" )]
		[補語( "倍精度浮動小数点数として" )]
		public void 倍精度浮動小数点数として書き込む( [を] double 値 )
		{
			if( bw == null )
				InitWriter();
			bw.Write( 値 );
		}
		#endregion


		#region 読み取り
		[手順( "読み取る" )]
		[自分( "から" )]
		public int 読み取る()
		{
			if( br == null )
				InitReader();
			// Widens the byte to 0–255; at the end of the stream BinaryReader throws
			// EndOfStreamException.
			return br.ReadByte();
		}
		[手順( "読み取る" )]
		[自分( "から" )]
		[補語( "文字列として" )]
		public string 文字列として読み取る( [だけ] int 文字数 )
		{
			if( br == null )
				InitReader();
			// ReadChars returns fewer characters if the stream ends first.
			return new string( br.ReadChars( 文字数 ) );
		}
		[手順( "読み取る" )]
		[自分( "から" )]
		public object 読み取る( [として] RdrBytes.書き込み型 型 )
		{
			if( br == null )
				InitReader();
			// Each case uses the BinaryReader call that matches the corresponding write method,
			// and the result is boxed. A value outside the enum falls through to 0.
			switch( 型 )
			{
				case RdrBytes.書き込み型.短整数:
					return br.ReadInt16();
				case RdrBytes.書き込み型.整数:
					return br.ReadInt32();
				case RdrBytes.書き込み型.長整数:
					return br.ReadInt64();
				case RdrBytes.書き込み型.単精度浮動小数点数:
					return br.ReadSingle();
				case RdrBytes.書き込み型.倍精度浮動小数点数:
					return br.ReadDouble();
				case RdrBytes.書き込み型.文字:
					return br.ReadChar();
				case RdrBytes.書き込み型.真偽値:
					return br.ReadBoolean();
				case RdrBytes.書き込み型.符号なし短整数:
					return br.ReadUInt16();
				case RdrBytes.書き込み型.符号なし整数:
					return br.ReadUInt32();
				case RdrBytes.書き込み型.符号なし長整数:
					return br.ReadUInt64();
			}
			return 0;
		}
		[手順( "すべて読み取る" )]
		[自分( "から" )]
		public int[] すべて読み取る()
		{
			// ToArray copies the whole buffer regardless of Position and does not move it.
			byte[] bytes = stream.ToArray();
			int[] ints = new int[bytes.Length];
			for( int i = 0; i < bytes.Length; i++ )
			{
				ints[i] = bytes[i];
			}
			return ints;
		}
		#endregion
		[自分( "に" )]
		[手順( "開く" )]
		public void 開く( [を] string ファイル名 )
		{
			// Bytes are appended at the current position one at a time, and the position is left
			// after them, so reading what was loaded needs a move back first.
			using( BinaryReader br = new BinaryReader( System.IO.File.OpenRead( ファイル名 ) ) )
			{
				if( stream == null )
					stream = new MemoryStream();
				long len = br.BaseStream.Length;
				for( int i = 0; i < len; i++ )
				{
					stream.WriteByte( br.ReadByte() );
				}
			}
		}
		[自分("を")]
		[手順( "保存" )]
		public void 保存( [へ] string ファイル名 )
		{
			using( BinaryWriter bw = new BinaryWriter( System.IO.File.Create( ファイル名 ) ) )
			{
				// WriteTo writes the entire buffer whatever Position is, and File.Create
				// overwrites an existing file.
				stream.WriteTo( bw.BaseStream );
			}
		}
		[自分( "を" )]
		[手順( "移動" )]
		public void 移動( [へ] long 位置 )
		{
			stream.Seek( 位置, SeekOrigin.Begin );
		}
		[手順( "進める" )]
		[自分( "を" )]
		public void 進める( [だけ] long バイト数 )
		{
			stream.Seek( バイト数, SeekOrigin.Current );
		}
		[自分( "を" )]
		[手順( "閉じる" )]
		public void 閉じる()
		{
			stream.Close();
		}
		[設定項目( "内容" )]
		public string 内容
		{
			get
			{
				// Each byte is written in decimal and joined with commas, so bytes 1 and 255 give
				// "1,255".
				string[] values = new string[stream.Length];
				int index = 0;
				foreach( int ba in すべて読み取る() )
				{
					byte bb = ( byte )ba;
					values[index++] = bb.ToString();
				}
				return string.Join( ",", values );
			}
			set
			{ }
		}
		[設定項目( "現在位置" )]
		public long 現在位置
		{
			get
			{
				return stream.Position;
			}
			set
			{
				stream.Position = value;
			}
		}
		[設定項目( "長さ" )]
		public long 長さ
		{
			get
			{
				return stream.Length;
			}
		}
		[設定項目( "エンコード" )]
		public Encoding エンコード
		{
			get
			{
				return cencoding;
			}
			set
			{
				// The encoding is set before rebuilding so the new reader and writer use it; their
				// old instances close without closing the stream.
				cencoding = value;
				if( br != null )
				{
					br.Close();
					InitReader();
				}
				if( bw != null )
				{
					bw.Close();
					InitWriter();
				}
			}
		}

		#region IPObject メンバ
		[列挙体]
		public enum 書き込み型
		{
			短整数,
			整数,
			長整数,
			単精度浮動小数点数,
			倍精度浮動小数点数,
			真偽値,
			文字,
			符号なし短整数,
			符号なし整数,
			符号なし長整数,
		}
		[除外]
		public void Dispose()
		{
			if( br != null )
				br.Close();
			if( bw != null )
				bw.Close();
			if( stream != null )
				stream.Close();
		}
		public override object ToManagedValue( Type managedType )
		{
			if( managedType == null || managedType == typeof( byte[] ) )
				return stream.ToArray();
			return PConverter.xw( 内容, managedType );
		}

		[除外]
		bool s.__n31489056e0916d59fe3add79( t e, CompareTypes m )
		{
			// Compares by reference: Equal holds only for this same instance, and any other
			// compare type returns the negation.
			if( m == CompareTypes.Equal )
				return ( object )e == ( object )this;
			return !( ( object )e == ( object )this );
		}
		#endregion
	}
}
