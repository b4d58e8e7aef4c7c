using System;
using System.Text;
using Landero.TypeModel;
using Landero.RuntimeModel;
namespace Landero.CoreLibrary
{
	/// <summary>
	/// プロデルのバイナリーデータはこのクラスです。
	/// </summary>
	[種類(DocUrl="/primitive/bytes.htm")]
	[対応型(typeof(byte[]))]
	public sealed class バイナリデータ : PObjectPlugin, IPPrimitiveClass, ILanderoClass, IPComparable, IPStringConvertable, IPConvertable
	{
		/// <summary>
		/// One MemoryStream backs both the reader and the writer, so reading and writing share a
		/// single position; a write moves where the next read starts.
		/// </summary>
		private System.IO.MemoryStream __stream;
		private System.IO.BinaryWriter __bw = null;
		private System.IO.BinaryReader __br = null;
		private System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		/// <summary>
		/// The bytes are copied into a stream that can grow, so writes past the array's end extend
		/// the data.
		/// </summary>
		public バイナリデータ( byte[] data )
		{
			this.landeroType = PluginManager.GetLanderoType( typeof( バイナリデータ ) );
			this.baseObject = this;
			__stream = new System.IO.MemoryStream();
			__stream.Write( data, 0, data.Length );
			__stream.Position = 0;
		}
		/// <summary>
		/// Takes decimal bytes separated by commas. Tokens that do not parse as 0 to 255 are
		/// skipped, so "1,2,x,300" gives the two bytes 1 and 2.
		/// </summary>
		internal バイナリデータ( string data )
		{
			this.landeroType = PluginManager.GetLanderoType( typeof( バイナリデータ ) );
			this.baseObject = this;
			__stream = new System.IO.MemoryStream();
			byte b;
			foreach ( string s in data.Split( ',' ) )
			{
				if ( byte.TryParse( s, out b ) )
				{
					__stream.WriteByte( b );
				}
			}
		}

		/// <summary>
		/// 任意のデータ
		/// </summary>
		public バイナリデータ()
		{
			this.landeroType = PluginManager.GetLanderoType( typeof( バイナリデータ ) );
			this.baseObject = this;
			// 内部的に管理するデータのオブジェクトを生成
			__stream = new System.IO.MemoryStream();
		}
		/// <summary>
		/// The reader is created on first use and picks up the encoding in effect at that moment.
		/// </summary>
		private void setupReader()
		{
			__br = new System.IO.BinaryReader( __stream, encoding );
		}
		/// <summary>
		/// The writer is created on first use with the current encoding, just as the reader is.
		/// </summary>
		private void setupWriter()
		{
			__bw = new System.IO.BinaryWriter( __stream, encoding );
		}

		/// <summary>
		/// 指定したバイトをバイナリデータに書き込みます。
		/// </summary>
		/// <param name="バイト"></param>
		[動詞("書き込む"), 自分("へ")]
		public void 書き込む( [を]int バイト )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( ( byte )バイト );
		}

		/// <summary>
		/// 指定したバイト配列をバイナリデータに一括で書き込みます。
		/// </summary>
		/// <param name="バイト配列"></param>
		[手順名("一括で", "書き込む"), 自分("へ")]
		public void 一括で書き込む( [を]int[] バイト配列 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			for ( int i = 0; i < バイト配列.Length; i++ )
			{
				__bw.Write( ( byte )バイト配列[i] );
			}
		}
		/// <summary>
		/// 指定した文字列を文字列として書き込む
		/// </summary>
		/// <param name="内容"></param>
		[自分("へ"), 手順名("文字列として", "書き込む")]
		public void 文字列として書き込む( [を]string 内容 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			for ( int i = 0; i < 内容.Length; i++ )
			{
				// Each char is encoded on its own with no length prefix, and in UTF-8 one char can
				// take 1 to 3 bytes. Reading it back therefore needs the character count, not the
				// byte count. A surrogate pair is written together, as one character.
				if ( char.IsHighSurrogate( 内容[i] ) && i + 1 < 内容.Length && char.IsLowSurrogate( 内容[i + 1] ) )
					__bw.Write( new char[] { 内容[i], 内容[++i] } );
				else
					__bw.Write( 内容[i] );// Char型のデータを文字で（１文字）書き出す
			}
		}

		/// <summary>
		/// 短整数で書き込みます
		/// </summary>
		/// <param name="値"></param>
		[自分("へ"), 手順名("短整数として", "書き込む")]
		public void 短整数として書き込む( [を]short 値 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 値 );
		}

		/// <summary>
		/// 整数で書き込みます
		/// </summary>
		/// <param name="値"></param>
		[自分("へ"), 手順名("整数として", "書き込む")]
		public void 整数として書き込む( [を]int 値 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 値 );
		}

		/// <summary>
		/// 長整数で書き込みます
		/// </summary>
		/// <param name="値"></param>
		[自分("へ"), 手順名("長整数として", "書き込む")]
		public void 長整数として書き込む( [を]long 値 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 値 );
		}

		/// <summary>
		/// 符号なし短整数で書き込みます
		/// </summary>
		/// <param name="値"></param>
		[自分("へ"), 手順名("符号なし短整数として", "書き込む")]
		public void 符号なし短整数として書き込む( [を]ushort 値 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 値 );
		}

		/// <summary>
		/// 符号なし整数で書き込みます
		/// </summary>
		/// <param name="値"></param>
		[手順名("符号なし整数として", "書き込む"), 自分("へ")]
		public void 符号なし整数として書き込む( [を]uint 値 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 値 );
		}

		/// <summary>
		/// 符号なし長整数で書き込みます
		/// </summary>
		/// <param name="値"></param>
		[手順名("符号なし長整数として", "書き込む"), 自分("へ")]
		public void 符号なし長整数として書き込む( [を]ulong 値 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 値 );
		}

		/// <summary>
		/// 真偽値で書き込みます
		/// </summary>
		/// <param name="内容"></param>
		[自分("へ"), 手順名("真偽値として", "書き込む")]
		public void 真偽値として書き込む( [を]bool 内容 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 内容 );
		}

		/// <summary>
		/// 文字で書き込みます
		/// </summary>
		/// <param name="内容"></param>
		[手順名("文字として", "書き込む"), 自分("へ")]
		public void 文字として書き込む( [を]char 内容 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 内容 );
		}

		/// <summary>
		/// 単精度浮動小数点数で書き込みます
		/// </summary>
		/// <param name="値"></param>
		[自分("へ"), 手順名("単精度浮動小数点数として", "書き込む")]
		public void 単精度浮動小数点数として書き込む( [を]float 値 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 値 );
		}

		/// <summary>
		/// 倍精度浮動小数点数で書き込みます
		/// </summary>
		/// <param name="値"></param>
		[自分("へ"), 手順名("倍精度浮動小数点数として", "書き込む")]
		public void 倍精度浮動小数点数として書き込む( [を]double 値 )
		{
			if ( this.__bw == null )
			{
				setupWriter();
			}
			__bw.Write( 値 );
		}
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
			符号なし長整数
		}
		/// <summary>
		/// 次に現在位置からバイナリデータを読み取ります。
		/// </summary>
		/// <returns></returns>
		[動詞("読み取る"), 自分("から")]
		public int 読み取る()
		{
			if ( this.__br == null )
			{
				setupReader();
			}
			// Throws EndOfStreamException when the position is already at the end.
			return ( int )__br.ReadByte();
		}

		/// <summary>
		/// 次の文字を読み込む
		/// </summary>
		/// <returns></returns>
		[手順名("文字として", "読み取る"), 自分("から")]
		public char 文字として読み取る()
		{
			if ( this.__br == null )
			{
				setupReader();
			}
			return this.__br.ReadChar();
		}

		/// <summary>
		/// 次の文字列を読み取る
		/// </summary>
		/// <returns></returns>
		[自分("から"), 手順名("文字列として", "読み取る")]
		public string 文字列として読み取る( [だけ]int 文字数 )
		{
			if ( this.__br == null )
			{
				setupReader();
			}
			// Near the end this may return fewer characters than were asked for.
			return new string( this.__br.ReadChars( 文字数 ) );
		}

		/// <summary>
		/// 対象の型に対応したデータを読み込む
		/// </summary>
		/// <returns></returns>
		[自分("から"), 動詞("読み取る")]
		public object 読み取る( [として]書き込み型 型 )
		{
			if ( this.__br == null )
			{
				setupReader();
			}
			switch ( 型 )
			{
				case 書き込み型.短整数:
					return ( short )this.__br.ReadInt16();
				case 書き込み型.整数:
					return ( int )this.__br.ReadInt32();
				case 書き込み型.長整数:
					return ( long )this.__br.ReadInt64();
				case 書き込み型.単精度浮動小数点数:
					return ( float )this.__br.ReadSingle();
				case 書き込み型.倍精度浮動小数点数:
					return ( double )this.__br.ReadDouble();
				case 書き込み型.文字:
					return ( char )this.__br.ReadChar();
				case 書き込み型.真偽値:
					return ( bool )this.__br.ReadBoolean();
				case 書き込み型.符号なし短整数:
					return ( ushort )this.__br.ReadUInt16();
				case 書き込み型.符号なし整数:
					return ( uint )this.__br.ReadUInt32();
				case 書き込み型.符号なし長整数:
					return ( ulong )this.__br.ReadUInt64();
				// Any value outside the enum returns a boxed int 0 rather than throwing.
				default:
					return 0;
			}
		}

		/// <summary>
		/// データを最初から最後まで一気に読み込みます。
		/// </summary>
		/// <returns></returns>
		[自分("から"), 動詞("すべて読み取る")]
		public int[] すべて読み取る()
		{
			// ToArray copies the whole buffer whatever the current position is, and it leaves the
			// position unchanged.
			byte[] all = __stream.ToArray();
			int[] result = new int[all.Length];
			for ( int i = 0; i < all.Length; i++ )
			{
				result[i] = ( int )all[i];
			}
			return result;
		}

		/// <summary>
		/// 内容部分をファイルから読み込みます。
		/// </summary>
		/// <param name="ファイル名"></param>
		[動詞("開く"), 自分("に")]
		public void 開く( [を]string ファイル名 )
		{
			// The new stream is fixed at the file's length, so later writes cannot make it longer
			// than the file.
			byte[] filecontent = System.IO.File.ReadAllBytes( ファイル名 );
			__stream = new System.IO.MemoryStream( filecontent );
		}
		/// <summary>
		/// 現在の内容を指定した名前のファイル名にファイルとして保存します
		/// </summary>
		/// <param name="ファイル名"></param>
		[動詞("保存"), 自分("を")]
		public void 保存( [へ]string ファイル名 )
		{
			using ( System.IO.BinaryWriter bw = new System.IO.BinaryWriter( System.IO.File.Create( ファイル名 ) ) )
			{
				// WriteTo sends the entire buffer regardless of Position. The using block closes
				// the file.
				__stream.WriteTo( bw.BaseStream );
			}
		}

		/// <summary>
		/// 読み取り、書き込み位置を移動します。
		/// </summary>
		/// <param name="位置"></param>
		[自分("を"), 動詞("移動")]
		public void 移動( [へ]long 位置 )
		{
			this.__stream.Seek( 位置, System.IO.SeekOrigin.Begin );
		}
		/// <summary>
		/// 読み取り位置を指定したバイト進めます
		/// </summary>
		/// <param name="バイト数"></param>
		[自分("を"), 動詞("進める")]
		public void 進める( [だけ]long バイト数 )
		{
			this.__stream.Seek( バイト数, System.IO.SeekOrigin.Current );
		}
		/// <summary>
		/// データを閉じます
		/// </summary>
		[自分("を"), 動詞("閉じる")]
		public void 閉じる()
		{
			this.__stream.Close();
		}
		/// <summary>
		/// データの内容を文字でカンマ区切りで取得します。変更はできません。
		/// </summary>
		[設定項目("内容")]
		public string 内容
		{
			get
			{
				// Builds one slot per byte, so bytes {1, 255} become "1,255". Empty data gives an
				// empty string.
				string[] str_array = new string[__stream.Length];
				int i = 0;
				byte ToAdd;
				foreach ( int c in this.すべて読み取る() )
				{
					ToAdd = ( byte )c;
					str_array[i++] = ToAdd.ToString();
				}
				return string.Join(",",str_array);
			}
			set
			{
			}
		}

		/// <summary>
		/// 現在、バッファがどこまで進んでいるかを返す。
		/// </summary>
		[設定項目("現在位置")]
		public long 現在位置
		{
			get
			{
				return __stream.Position;
			}
			set
			{
				__stream.Position = value;
			}
		}

		/// <summary>
		/// バッファサイズに対応する
		/// </summary>
		[設定項目("長さ")]
		public long 長さ
		{
			get
			{
				return this.__stream.Length;
			}
		}

		/// <summary>
		/// 文字列を変換をする際のエンコードの方法です。既定値はUTF8です。
		/// </summary>
		[設定項目("エンコード")]
		public System.Text.Encoding エンコード
		{
			get
			{
				return encoding;
			}
			set
			{
				// The reader and writer are rebuilt so later text calls use the new encoding. The
				// writer is flushed first so nothing already written is lost.
				encoding = value;
				if ( this.__br != null )
				{
					setupReader();
				}
				if ( this.__bw != null )
				{
					this.__bw.Flush();
					setupWriter();
				}
			}
		}
		/// <summary>
		/// 実行時の情報を追跡するときの情報
		/// </summary>
		[除外]
		internal System.IO.Stream clr
		{
			get
			{
				return this.__stream;
			}
		}

		/// <summary>
		/// IDisposableのDisposeメソッド
		/// </summary>
		[除外]
		public new void Dispose()
		{
			if ( this.__br != null )
			{
				this.__br.Close();
			}
			if ( this.__bw != null )
			{
				this.__bw.Close();
			}
			if ( this.__stream != null )
			{
				this.__stream.Close();
			}
		}

		/// <summary>
		/// A request for ILanderoValue returns this object itself. A request for null, object,
		/// byte[] or an array returns a fresh copy of the bytes.
		/// </summary>
		public override bool ToManagedValue( Type managedType, out object result )
		{
			if ( WKTypes.ILanderoValue == managedType )
			{
				result = this;
			}
			else if ( managedType == null || managedType == WKTypes.Object || managedType == typeof( byte[] ) || managedType == WKTypes.ArrayObject )
			{
				result = this.__stream.ToArray();
			}
			else
			{
				result = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// 比較するときに利用する機能
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		[除外]
		bool IPComparable.Compare(IPValueType a, OperatorTypes b)
		{
			// Equality here means reference identity only; two buffers holding the same bytes are
			// not equal. Every other comparison kind returns "not the same object".
			if ( b == OperatorTypes.Equal )
			{
				//そのときだけ同値
				return ( object )a == ( object )this;
			}
			else
			{
				return ( object )a != ( object )this;
			}
		}

		[除外]
		public PPrimitiveType PrimitiveType
		{
			get
			{
				return PPrimitiveType.BinaryData;
			}
		}
	}
}
