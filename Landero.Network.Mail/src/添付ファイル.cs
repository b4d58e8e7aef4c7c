/*
 * Wraps one attachment parsed from a received mail and writes it into an existing folder, under
 * its own name or under one the caller gives. Both saves check the folder and the name before
 * writing, and turn any failure of the write into a LanderoException.
 */
using System;
using DRADETEC.Reader;
using 種類Attribute = Landero.種類Attribute;

namespace Landero.Network.Mail {
	/// <summary>
	/// 添付ファイル情報
	/// </summary>
	[種類Attribute(DocUrl = "/network/mail/attendedfile.htm")]
	public class 添付ファイル : ILanderoClass {
		/// <summary>添付ファイル情報</summary>
		private DRADETEC.Reader.File file;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="file">添付ファイル情報</param>
		public 添付ファイル(DRADETEC.Reader.File file) {
			this.file = file;
		}

		/// <summary>
		/// 添付ファイルを保存します。
		/// </summary>
		/// <param name="保存先フォルダ">保存先となるフォルダへのパスを文字列で指定してください。</param>
		[自分Attribute("を")]
		public void 保存([へAttribute]string 保存先フォルダ) {
			if (!System.IO.Directory.Exists(保存先フォルダ)) {
				throw new LanderoException(保存先フォルダ + "というフォルダは、ありません。");
			}
			// A name that holds any character from GetInvalidFileNameChars, such as '/', is
			// refused before anything is written.
			if (file.FileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1) {
				throw new LanderoException(file.FileName + "というファイル名は、無効です。");
			}
			try {
				file.FileSave(保存先フォルダ);
			} catch (Exception ex) {
				// Any exception from the library's save is rethrown as a LanderoException built
				// from it.
				throw new LanderoException(ex);
			}
		}

		/// <summary>
		/// 添付ファイルを指定した名前で保存します
		/// </summary>
		/// <param name="保存先フォルダ">保存先となるフォルダへのパスを文字列で指定してください</param>
		/// <param name="ファイル名">保存ファイル名を文字列で指定します。</param>
		[自分Attribute("を")]
		public void 保存([へAttribute]string 保存先フォルダ, [としてAttribute]string ファイル名) {
			if (!System.IO.Directory.Exists(保存先フォルダ)) {
				throw new LanderoException(保存先フォルダ + "というフォルダは、ありません。");
			}
			// Here the caller's name is checked instead of the attachment's own, and the
			// attachment's own name is not used.
			if (ファイル名.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1) {
				throw new LanderoException(ファイル名 + "というファイル名は、無効です。");
			}
			try {
				file.FileSave(保存先フォルダ, ファイル名);
			} catch (Exception ex) {
				throw new LanderoException(ex);
			}
		}

		/// <summary>
		/// 添付ファイルの名前を取得します。
		/// </summary>
		public string ファイル名 {
			get { return file.FileName; }
		}

		/// <summary>
		/// 添付ファイルのファイルバイト数を取得します。
		/// </summary>
		public int ファイルサイズ {
			get { return file.FileSize; }
		}
	}
}
