/*
 * Exposes archive compress, extract, list and delete operations to the script host. 書庫ファイル操作 holds
 * the integrated-archiver flag, and 書庫ファイル ties one archive path to that manager. Every operation
 * first asks the host's IPSecurityService for read or write access on the paths involved. It then
 * uses the archiver the caller passed, or builds one from the archive name with
 * ClassicFileArchiver.CreateArchiver, and throws a LanderoException when none can be made. The
 * option string reaches the archiver wrapped in ArchiverOptions.
 */
using Landero;
using brirevo;
using System.IO;
using System.Windows.Forms;
using Archiving;
using Resources;

namespace Archiving {
	/// <summary>
	/// Carries the raw option string to an archiver through IArchiverOptions; the string is kept as
	/// given, null included.
	/// </summary>
	internal class ArchiverOptions: プロデル.ファイル操作機能.IArchiverOptions {
		internal string options;
		public ArchiverOptions(string options) {
			this.options = options;
		}

		public string オプション {
			get {
				return this.options;
			}
		}
	}
}

namespace プロデル.ファイル操作機能 {

	/// <summary>
	/// 書庫ファイルを操作するための種類です。
	/// </summary>
	[種類(DocUrl="/file/filearchiver.htm")]
	public class 書庫ファイル操作 : ILanderoGlobalClass {
		/// <summary>
		/// 書庫ファイル reads this flag on every call, so changing it also affects archive objects that
		/// were opened earlier.
		/// </summary>
		private bool useIntegratedArchiver = true;

		/// <summary>
		/// 複数のデフォルトの書庫ファイルアーカイバによる処理を行うか選択することができます。
		/// プラグインを使用したアーカイバを使用する場合は、処理には一切関係ありません。
		/// </summary>
		public bool 統合アーカイバ使用 {
			get {
				return useIntegratedArchiver;
			}
			set {
				useIntegratedArchiver = value;
			}
		}

		/// <summary>
		/// 複数のファイルを書庫ファイルに圧縮して入れます。
		/// 書庫ファイルが存在していない場合は、新しくファイルを作成して格納を行い、
		/// 書庫ファイルが存在する場合は、書庫ファイルに格納を行います。
		/// プラグインの使用を許可している場合は、「圧縮」操作の実行時のみ、プラグイン情報のダイアログが表示されます。
		/// プラグインは環境に導入後、再起動を行ってください。
		/// </summary>
		/// <param name="書庫ファイル操作">「書庫ファイル操作」型の値です。</param>
		/// <param name="アーカイバ">「ファイルアーカイバ」型の値です。書庫ファイルアーカイバを選択します。組み込みアーカイバであれば無視されます。７ｚアーカイバを使用する場合は、「「７ｚ圧縮解凍機能」を使用」を利用してください。</param>
		/// <param name="対象ファイル">格納を行いたいファイルを指定してください。ワイルドカード（*.*）のような指定方法で格納することが出来ます。</param>
		/// <param name="書庫ファイル名">格納先の書庫ファイル名を指定してください。フルパスでないと恐らく失敗します。ファイル名が終わりのファイル拡張子で自動的にアーカイバが選択されます。</param>
		/// <param name="オプション">書庫ファイルアーカイバの詳細書式を入れます。組み込みアーカイバ等を使用している場合は、書式不要です。</param>
		/// <param name="基本パス">書庫を格納する場合のファイルのパスを短縮する文字列を指定します。例えば、基本パスに対して "C:\folder" を指定した場合、
		/// 対象ファイル"C:\folder\file.txt" では、"\file.txt" という名前で格納されます。アーカイバによっては指定を無視されることがあります。</param>
		/// <returns>書庫ファイルアーカイバの終了コードにより定義された値です。</returns>
		[動詞("圧縮")]
		public int 圧縮([にて, 省略] IFileArchiver アーカイバ, [を] string 対象ファイル, [へ] string 書庫ファイル名, [で, 省略] string オプション, [から, 省略] string 基本パス, IreHost host) {
			// Access is demanded before any archiver is created, so a denied path stops the call
			// with nothing written.
			var sec = host.GetSerivce<IPSecurityService>();
			sec.Demand(対象ファイル, FileAccess.Read);
			sec.Demand(書庫ファイル名, FileAccess.Write);
			// The flag is used only when no archiver is passed; a caller-supplied archiver is used
			// as is.
			if (アーカイバ == null) {
				アーカイバ = ClassicFileArchiver.CreateArchiver(書庫ファイル名, true, this.useIntegratedArchiver);
				if (アーカイバ == null) {
					throw new LanderoException(StringPool.GetString1());
				}
			}
			// The archiver's exit code is returned unchanged.
			return アーカイバ.圧縮(対象ファイル, 書庫ファイル名, 基本パス, new ArchiverOptions(オプション));
		}

		/// <summary>
		/// 書庫ファイルを指定したパスに展開します。プラグインの使用を許可している場合は、「解凍」操作の実行時のみ、プラグイン情報のダイアログが表示されます。
		/// プラグインは環境に導入後、再起動を行ってください。
		/// </summary>
		/// <param name="アーカイバ">「ファイルアーカイバ」型の値です。書庫ファイルアーカイバを選択します。組み込みアーカイバであれば無視されます。７ｚアーカイバを使用する場合は、「「７ｚ圧縮解凍機能」を使用」を利用してください。</param>
		/// <param name="書庫ファイル名">解凍を行いたいファイルを指定してください。フルパスでないと恐らく失敗します。ファイル名が終わりのファイル拡張子で自動的にアーカイバが選択されます。</param>
		/// <param name="解凍先">指定されたフォルダに解凍を行います。フルパスでない場合でも、通常はカレントパスの指定フォルダ等に解凍が行われます。</param>
		/// <param name="オプション">書庫ファイルアーカイバの詳細書式を入れます。組み込みアーカイバ等を使用している場合は、書式不要です。</param>
		/// <returns>書庫ファイルアーカイバの終了コードにより定義された値です。</returns>
		[動詞("解凍")]
		public int 解凍([にて, 省略] IFileArchiver アーカイバ, [を] string 書庫ファイル名, [へ] string 解凍先, [で, 省略] string オプション, IreHost host) {
			var sec = host.GetSerivce<IPSecurityService>();
			sec.Demand(解凍先, FileAccess.Write);
			sec.Demand(書庫ファイル名, FileAccess.Read);
			// Unlike 圧縮, extraction needs the archive to exist already, so it is checked before an
			// archiver is looked up.
			if (!File.Exists(書庫ファイル名)) throw new LanderoException(PErrors.CantFindFile, 書庫ファイル名);
			if (アーカイバ == null) {
				// Passes false here where 圧縮 passes true; the listing, extract and delete paths of
				// 書庫ファイル pass false as well.
				アーカイバ = ClassicFileArchiver.CreateArchiver(書庫ファイル名, false, this.useIntegratedArchiver);
				if (アーカイバ == null) {
					throw new LanderoException(StringPool.GetString1());
				}
			}
			return アーカイバ.解凍(書庫ファイル名, FileUtils.YenSuffix(解凍先), new ArchiverOptions(オプション));
		}
		[手順名("書庫ファイルとして", "開く")]
		public 書庫ファイル 書庫ファイルとして開く([を] string 書庫ファイル名) {
			// Nothing is checked or opened here; the path is resolved again by each later call.
			return new 書庫ファイル(書庫ファイル名, this);
		}
	}

	[種類(DocUrl="/file/archivedfile.htm")]
	public class 書庫ファイル : ILanderoClass {
		/// <summary>
		/// Shared manager, read for its current 統合アーカイバ使用 value at each call.
		/// </summary>
		private 書庫ファイル操作 manager;
		private string archiveFileName;
		public 書庫ファイル(string 書庫ファイル名, 書庫ファイル操作 manager) {
			this.archiveFileName = 書庫ファイル名;
			this.manager = manager;
		}
		/// <summary>
		/// 書庫ファイルに格納されているファイルとフォルダの一覧を「書庫項目」型で返します。
		/// </summary>
		/// <param name="ワイルドカード">格納ファイルを区別するためのワイルドカードを指定します。</param>
		/// <returns>書庫ファイル内に格納されている項目の配列です。</returns>
		[自分から, 手順名("ファイル一覧を", "取得")]
		public 書庫項目型[] ファイル一覧を取得([でAttribute] [省略] string ワイルドカード, IreHost host) {
			var sec = host.GetSerivce<IPSecurityService>();
			sec.Demand(this.archiveFileName, FileAccess.Read);
			if (!File.Exists(this.archiveFileName)) throw new LanderoException(PErrors.CantFindFile, this.archiveFileName);
			// A new archiver is built on every call; nothing is cached between calls.
			IFileArchiver archiver = ClassicFileArchiver.CreateArchiver(this.archiveFileName, false, this.manager.統合アーカイバ使用);
			if (archiver == null) {
				throw new LanderoException(StringPool.GetString1());
			}
			// A null or empty pattern is replaced by a pooled default, so the archiver never gets
			// an empty wildcard.
			if (string.IsNullOrEmpty(ワイルドカード)) ワイルドカード = StringPool.GetString2();
			return archiver.GetFileList(this.archiveFileName, ワイルドカード);
		}

		[自分へ, 動詞("圧縮")]
		public int 圧縮([を] string 対象ファイル, [で, 省略]string オプション, [から, 省略] string 基本パス, IreHost host) {
			var sec = host.GetSerivce<IPSecurityService>();
			sec.Demand(対象ファイル, FileAccess.Read);
			sec.Demand(this.archiveFileName, FileAccess.Write);
			// Unlike the reading calls, there is no existence check, so compressing can create the
			// archive.
			IFileArchiver archiver = ClassicFileArchiver.CreateArchiver(this.archiveFileName, true, this.manager.統合アーカイバ使用);
			if (archiver == null) {
				throw new LanderoException(StringPool.GetString1());
			}
			return archiver.圧縮(対象ファイル, this.archiveFileName, 基本パス, new ArchiverOptions(オプション));
		}

		[自分をAttribute, 動詞("解凍")]
		public int 解凍([へ] string 解凍先, [で, 省略] string オプション, IreHost host) {
			var sec = host.GetSerivce<IPSecurityService>();
			sec.Demand(解凍先, FileAccess.Write);
			sec.Demand(this.archiveFileName, FileAccess.Read);
			if (!File.Exists(this.archiveFileName)) throw new LanderoException(PErrors.CantFindFile, this.archiveFileName);
			IFileArchiver archiver = ClassicFileArchiver.CreateArchiver(this.archiveFileName, false, this.manager.統合アーカイバ使用);
			if (archiver == null) {
				throw new LanderoException(StringPool.GetString1());
			}
			return archiver.解凍(this.archiveFileName, FileUtils.YenSuffix(解凍先), new ArchiverOptions(オプション));
		}

		[自分から, 動詞("削除")]
		public void 削除([を] string 対象ファイル, IreHost host) {
			var sec = host.GetSerivce<IPSecurityService>();
			sec.Demand(対象ファイル, FileAccess.Write);
			sec.Demand(this.archiveFileName, FileAccess.Read);
			// The archive must exist; the archiver's result is discarded, so this call returns
			// nothing.
			if (!File.Exists(this.archiveFileName)) throw new LanderoException(PErrors.CantFindFile, this.archiveFileName);
			IFileArchiver archiver = ClassicFileArchiver.CreateArchiver(this.archiveFileName, false, this.manager.統合アーカイバ使用);
			if (archiver == null) {
				throw new LanderoException(StringPool.GetString1());
			}
			archiver.削除(this.archiveFileName, 対象ファイル);
		}

		public string 書庫ファイル名 {
			get {
				return this.archiveFileName;
			}
		}
	}
}
