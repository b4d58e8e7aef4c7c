using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Landero;

namespace プロデル.ファイル操作機能 {
	/// <summary>
	/// バイナリファイル構造にアクセスするための種類です。
	/// </summary>
	/// <remarks>
	/// <para>このクラスはファイルのアクセスを上位レベル（文字や文字列単位）の操作として支援します。簡易的なデータベースファイル等の作成に向いています。</para>
	/// <para>ファイルの読み書きには、開く／閉じるの事前および事後操作が伴います。その他にも読み込み、書き込み毎の簡単な注意点がありますので、詳しく知りたい方は、
	/// <see cref="バイナリファイル.開く">・開く</see>／<see cref="バイナリファイル.書き込む">・書き込む</see>／<see cref="バイナリファイル.読み取る">・読み取る</see>の各手順を参照してください。</para>
	/// </remarks>
	[種類(DocUrl="/file/binaryfile.htm")]
	public class バイナリファイル : ILanderoClass, IDisposable {
		/// <summary>
		/// One stream is shared by the reader and the writer, so reads and writes move the same
		/// position.
		/// </summary>
		private System.IO.Stream stream;
		private BinaryWriter writer;
		private BinaryReader reader;
		/// <summary>
		/// Used for chars and strings only. Numbers are written as fixed-size little-endian bytes
		/// whatever this is set to.
		/// </summary>
		System.Text.Encoding enc = System.Text.Encoding.UTF8;

		/// <summary>
		/// 任意のデータ型をバイナリファイルのやり取りで使用するための値です。
		/// <para>example: <code>nr ある値 は 3 を 倍精度浮動小数点数として ファイル へ 書き込んだ 読み取った</code></para>
		/// </summary>
		[列挙体]
		public enum 書き込み型 {
			/// <summary>
			/// 数値を短整数（Int16）として処理します。
			/// </summary>
			短整数 = 0,
			/// <summary>
			/// 数値を整数（Int32）として処理します。
			/// </summary>
			整数,
			/// <summary>
			/// 数値を長整数（Int64）として処理します。
			/// </summary>
			長整数,
			/// <summary>
			/// 数値を単精度浮動小数点数（Single）として処理します。
			/// </summary>
			単精度浮動小数点数,
			/// <summary>
			/// 数値を倍精度浮動小数点数（Double）として処理します。
			/// </summary>
			倍精度浮動小数点数,
			/// <summary>
			/// 真偽値（Boolean）を処理します。
			/// </summary>
			真偽値,
			/// <summary>
			/// 文字を処理します。
			/// </summary>
			文字,
			/// <summary>
			/// 数値をバイトデータ（Byte）として処理します。
			/// </summary>
			バイト,
			/// <summary>
			/// 数値を符号なし短整数（UInt16）として処理します。
			/// </summary>
			符号なし短整数,
			/// <summary>
			/// 数値を符号なし整数（UInt32）として処理します。
			/// </summary>
			符号なし整数,
			/// <summary>
			/// 数値を符号なし長整数（UInt64）として処理します。
			/// </summary>
			符号なし長整数,
		}

		/// <summary>
		/// バイナリファイルの初期化を行います。
		/// </summary>
		public バイナリファイル() {
			// Until one of the open methods runs, reads and writes go to an in-memory buffer, so
			// calls made before opening never fail for lack of a file.
			stream = new System.IO.MemoryStream();
		}

		/// <summary>
		/// The reader is created on first use and binds to whichever stream is current at that
		/// moment. Open the file before the first read.
		/// </summary>
		private void initReader() {
			reader = new System.IO.BinaryReader(stream, enc);
		}

		/// <summary>
		/// The writer is created on first use and binds to the stream that is current at that
		/// moment. Open the file before the first write.
		/// </summary>
		private void initWriter() {
			writer = new BinaryWriter(stream, enc);
		}

		/// <summary>
		/// バイナリファイルに指定された値を書き込みます。
		/// </summary>
		/// <param name="value">書き込む値。必要な場合はバイトデータに変換できなければいけません。特定の文字列型を使用すればエラーは発生しません。</param>
		[自分("へ")]
		public void 書き込む([を] byte value) {
			if (writer == null) this.initWriter();
			writer.Write(value);
		}

		/// <summary>
		/// バイナリファイルに指定されたバイト配列を書き込みます。
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型。</param>
		/// <param name="バイト配列">書き込む値。「バイトの配列」でアクセスできますが、エラーが発生する場合は「バイトの配列型への変換」などを使ってください。</param>
		[自分("へ"), 手順名("一括で", "書き込む")]
		public void 一括で書き込む([を] byte[] バイト配列) {
			if (writer == null) this.initWriter();
			for (int i = 0; i < バイト配列.Length; i++) {
				writer.Write(バイト配列[i]);
			}
		}

		/// <summary>
		/// バイナリファイルに指定された文字列を書き込みます。
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="内容">書き込むテキスト。</param>
		[自分("へ"), 手順名("文字列として", "書き込む")]
		public void 文字列として書き込む([を] string 内容) {
			// The chars are written with no length prefix, a surrogate pair whole. This differs from
			// BinaryWriter.Write(string). Read it back with 文字列として読み取る and the char count. With
			// UTF-8, "abc" takes 3 bytes and "あ" takes 3 bytes.
			if (writer == null) this.initWriter();
			writer.Write(内容.ToCharArray());
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="Byte"/>として書き込みます。
		/// <para><b>重要：</b>小数部分が切り捨てられます。</para>
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="値">数値。</param>
		[自分へ, 手順名("バイトとして", "書き込む")]
		public void バイトとして書き込む([を] byte 値) {
			if (writer == null) this.initWriter();
			writer.Write(値);
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="Int16"/>として書き込みます。
		/// <para><b>重要：</b>小数部分が切り捨てられます。</para>
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="値">数値。</param>
		[自分("へ"), 手順名("短整数として", "書き込む")]
		public void 短整数として書き込む([を] short 値) {
			if (writer == null) this.initWriter();
			writer.Write(値);
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="Int32"/>として書き込みます。
		/// <para><b>重要：</b>小数部分が切り捨てられます。</para>
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="値">数値。</param>
		[自分("へ"), 手順名("整数として", "書き込む")]
		public void 整数として書き込む([を] int 値) {
			if (writer == null) this.initWriter();
			writer.Write(値);
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="Int64"/>として書き込みます。
		/// <para><b>重要：</b>小数部分が切り捨てられます。</para>
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="値">数値。</param>
		[自分("へ"), 手順名("長整数として", "書き込む")]
		public void 長整数として書き込む([を] long 値) {
			if (writer == null) this.initWriter();
			writer.Write(値);
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="UInt16"/>として書き込みます。
		/// <para><b>重要：</b>小数部分が切り捨てられます。</para>
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="値">数値。</param>
		[自分("へ"), 手順名("符号なし短整数として", "書き込む")]
		public void 符号なし短整数として書き込む([を] ushort 値) {
			if (writer == null) this.initWriter();
			writer.Write(値);
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="UInt32"/>として書き込みます。
		/// <para><b>重要：</b>小数部分が切り捨てられます。</para>
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="値">数値。</param>
		[自分("へ"), 手順名("符号なし整数として", "書き込む")]
		public void 符号なし整数として書き込む([を] uint 値) {
			if (writer == null) this.initWriter();
			writer.Write(値);
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="UInt64"/>として書き込みます。
		/// <para><b>重要：</b>小数部分が切り捨てられます。</para>
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="値">数値。</param>
		[自分("へ"), 手順名("符号なし長整数として", "書き込む")]
		public void 符号なし長整数として書き込む([を] ulong 値) {
			if (writer == null) this.initWriter();
			writer.Write(値);
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="Boolean"/>として書き込みます。
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="内容">数値。</param>
		[自分("へ"), 手順名("真偽値として", "書き込む")]
		public void 真偽値として書き込む([を] bool 内容) {
			if (writer == null) this.initWriter();
			writer.Write(内容);
		}

		/// <summary>
		/// バイナリファイルに指定された文字を書き込みます。
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="内容">数値。</param>
		[自分("へ"), 手順名("文字として", "書き込む")]
		public void 文字として書き込む([を] char 内容) {
			if (writer == null) this.initWriter();
			writer.Write(内容);
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="Single"/>として書き込みます。
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="値">数値。</param>
		[自分("へ"), 手順名("単精度浮動小数点数として", "書き込む")]
		public void 単精度浮動小数点数として書き込む([を] float 値) {
			if (writer == null) this.initWriter();
			writer.Write(値);
		}

		/// <summary>
		/// バイナリファイルに指定された値を<see cref="Double"/>として書き込みます。
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の変数。</param>
		/// <param name="値">数値。</param>
		[自分("へ"), 手順名("倍精度浮動小数点数として", "書き込む")]
		public void 倍精度浮動小数点数として書き込む([を] double 値) {
			if (writer == null) this.initWriter();
			writer.Write(値);
		}

		/// <summary>
		/// バイナリファイルの現在の位置から1バイト読み取り、
		/// 読み取ったバイナリの位置を1つ進めます。
		/// </summary>
		[自分から]
		public int 読み取る() {
			// Returns 0 to 255. At end of stream ReadByte throws instead of returning -1.
			if (reader == null) this.initReader();
			return reader.ReadByte();
		}

		/// <summary>
		/// バイナリファイルの現在の位置から文字を読み取り、
		/// 読み取ったバイナリの位置を1つ進めます。
		/// </summary>
		[自分から, 手順名("文字として", "読み取る")]
		public char 文字として読み取る() {
			if (reader == null) this.initReader();
			return reader.ReadChar();
		}

		/// <summary>
		/// 現在の位置から指定された文字数の文字列を読み取ります。
		/// </summary>
		/// <param name="バイナリファイル">「バイナリファイル」型の値です。</param>
		/// <param name="文字数">読み取る文字数を表す数値です。</param>
		/// <returns>読み取った文字列。</returns>
		[自分から, 補語("文字列として"), 手順("読み取る")]
		public string 文字列として読み取る([だけ] int 文字数) {
			if (reader == null) this.initReader();
			// Near the end of the stream ReadChars returns fewer chars than asked for, so the
			// string can be shorter than 文字数.
			return new string(reader.ReadChars(文字数));
		}

		/// <summary>
		/// 指定された書き込み型の値を<see cref="System.Object"/>として読み取ります。
		/// <para>example: <code>nr 読み取った値 は ファイル に <c>倍精度浮動小数点数として</c> 読み取る</code></para>
		/// </summary>
		/// <param name="バイナリファイル">バイナリファイル型の値です。</param>
		/// <param name="型">「書き込み種類」型の値です。</param>
		/// <returns>読み取った値。</returns>
		[自分から]
		public object 読み取る([として] 書き込み型 型) {
			if (reader == null) this.initReader();
			// Each case must read the same byte width that the matching write method wrote. A
			// mismatch shifts every later read.
			switch (型) {
				case 書き込み型.短整数:
					return reader.ReadInt16();
				case 書き込み型.整数:
					return reader.ReadInt32();
				case 書き込み型.長整数:
					return reader.ReadInt64();
				case 書き込み型.単精度浮動小数点数:
					return reader.ReadSingle();
				case 書き込み型.倍精度浮動小数点数:
					return reader.ReadDouble();
				case 書き込み型.文字:
					return reader.ReadChar();
				case 書き込み型.バイト:
					return reader.ReadByte();
				case 書き込み型.真偽値:
					return reader.ReadBoolean();
				case 書き込み型.符号なし短整数:
					return reader.ReadUInt16();
				case 書き込み型.符号なし整数:
					return reader.ReadUInt32();
				case 書き込み型.符号なし長整数:
					return reader.ReadUInt64();
			}
			// A value outside the enum reads nothing and returns a boxed int 0.
			return 0;
		}

		/// <summary>
		/// バイナリファイルから指定されたバイト数分のデータを配列として読み取ります。
		/// </summary>
		/// <param name="バイナリファイル">「バイナリファイル」型の値です。</param>
		/// <param name="バイト数">読み取るバイト数を表す数値です。</param>
		/// <returns>「バイトの配列」型の読み取った値です。</returns>
		[自分から, 手順名("一括で", "読み取る")]
		public byte[] 一括で読み取る([だけ] int バイト数) {
			if (reader == null) this.initReader();
			// Near the end of the stream the array is shorter than バイト数, and it is empty when
			// nothing is left.
			return reader.ReadBytes(バイト数);
		}

		/// <summary>
		/// バイナリファイル全てを「バイトの配列」型として読み取ります。
		/// </summary>
		[自分から]
		public int[] すべて読み取る() {
			// Reads the stream directly from the current position up to the end. At end of stream
			// the result is an empty array.
			List<int> buf = new List<int>();
			for (int r = stream.ReadByte(); r != -1; r = stream.ReadByte()) {
				buf.Add(r);
			}
			return buf.ToArray();
		}

		/// <summary>
		/// バイナリファイルを開きます。
		/// <para>すでにファイルが存在する場合は内容をすべて消して（上書きして）読み書き専用で開きます。</para>
		/// <para>ファイルが存在しない場合は新規作成して読み書き専用で開きます。</para>
		/// </summary>
		/// <param name="バイナリファイル">使用する変数です。</param>
		/// <param name="ファイル名">ファイルのフルパスを表す文字列型の値です。フルパスにしないと必ず失敗します。</param>
		[自分("に")]
		public void 開く([を] string ファイル名) {
			// OpenOrCreate keeps the existing bytes. Writes overwrite from position 0, and the
			// length grows only when a write goes past the old end. A file opened before is closed,
			// so that reads and writes go to the new one.
			this.閉じる();
			this.stream = System.IO.File.Open(ファイル名, System.IO.FileMode.OpenOrCreate);
		}

		/// <summary>
		/// 読み取り専用でバイナリファイルを開きます。
		/// </summary>
		/// <param name="バイナリファイル">使用する変数です。</param>
		/// <param name="ファイル名">ファイルのフルパスを表す文字列型の値です。フルパスにしないと必ず失敗します。</param>
		[自分("に"), 補語("読み取り専用で"), 手順("開く")]
		public void 読み取り専用で開く([を] string ファイル名) {
			// Any write on this stream throws, because it is opened for reading only.
			this.閉じる();
			this.stream = System.IO.File.OpenRead(ファイル名);
		}

		/// <summary>
		/// <para>書き込み専用でバイナリファイルを開き、ファイルの内容をすべてクリアします。</para>
		/// </summary>
		/// <param name="バイナリファイル">使用する変数です。</param>
		/// <param name="ファイル名">ファイルのフルパスを表す文字列型の値です。フルパスにしないと必ず失敗します。</param>
		[自分("に"), 補語("書き込み専用で"), 手順("開く")]
		public void 書き込み専用で開く([を] string ファイル名) {
			this.閉じる();
			this.stream = System.IO.File.Open(ファイル名, System.IO.FileMode.Create, System.IO.FileAccess.Write);
		}

		/// <summary>
		/// バイナリファイルの読み取り・書き込み位置を指定された場所に移動します。
		/// </summary>
		/// <param name="バイナリファイル">使用する変数です。</param>
		/// <param name="位置">移動先のバイト位置を表す数値です。</param>
		[自分("を")]
		public void 移動([へ] long 位置) {
			// The offset is absolute from the start. Seeking past the end is allowed, and a later
			// write there extends the file.
			this.stream.Seek(位置, System.IO.SeekOrigin.Begin);
		}

		/// <summary>
		/// バイナリファイルの読み取り・書き込み位置を指定されたバイト数進めます。
		/// </summary>
		/// <param name="バイナリファイル">使用する変数です。</param>
		/// <param name="バイト数">進めるバイト数です。</param>
		[自分("を")]
		public void 進める([だけ] long バイト数) {
			// The offset is relative to the current position. A negative value moves backward.
			this.stream.Seek(バイト数, System.IO.SeekOrigin.Current);
		}

		/// <summary>
		/// バイナリファイルを閉じます。プログラム終了時に自動的に呼ばれますが、念のため呼び出しておいたほうが良いでしょう。
		/// </summary>
		/// <param name="バイナリファイル">使用する変数です。</param>
		[自分("を")]
		public void 閉じる() {
			this.stream.Close();
			// The reader and writer wrapped the closed file: the next read or write binds to the file opened then.
			this.reader = null;
			this.writer = null;
		}

		/// <summary>
		/// 現在の読み取り位置を表します。初期値は0です。
		/// </summary>
		public long 現在位置 {
			get {
				return this.stream.Position;
			}
			set {
				this.stream.Position = value;
			}
		}

		/// <summary>
		/// バイナリファイルのバイト数を表します。
		/// </summary>
		public long 長さ {
			get {
				// Mono's FileStream.Length writes out the bytes written and leaves the file where its
				// buffer ended, so the position is set again: the next read goes on where it was.
				long position = this.stream.Position;
				long length = this.stream.Length;
				this.stream.Position = position;
				return length;
			}
		}

		/// <summary>
		/// エンコーディングを設定します。
		/// </summary>
		public Encoding エンコード {
			get { return this.enc; }
			// The reader and the writer are rebuilt so that the new encoding applies to later char
			// and string calls; the file they wrap stays open.
			set {
				enc = value;
				if (this.reader != null) {
					initReader();
				}
				if (this.writer != null) {
					initWriter();
				}
			}
		}

		/// <summary>
		/// オブジェクトが破棄される際に呼ばれます。
		/// </summary>
		public void Dispose() {
			// The reader and writer are closed before the stream they wrap.
			if (this.reader != null) this.reader.Close();
			if (this.writer != null) this.writer.Close();
			if (this.stream != null) this.stream.Close();
		}
	}
}
