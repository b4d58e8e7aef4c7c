/*
 * Wraps an open-file dialog: the abstract base forwards each shared dialog option to the
 * FileDialog its subclass supplies, and the subclass keeps one OpenFileDialog for its lifetime, so
 * settings persist between showings. 表示 shows the dialog and records either a cancel flag or the
 * chosen names, which the result properties then read, some from the stored names and some from
 * the dialog's FileName.
 */
using System.Windows.Forms;
using Landero.CoreLibrary;

namespace Landero.WinControl
{
	[説明("開くファイルを選択する画面です。"),
	メインスレッド,
	種類(DocUrl="/core/dialog/opendialog.htm")]
	public class 開く画面 : ファイル選択画面, ILanderoStaticClass
	{
		public 開く画面() : base() { }

		[説明("開く画面を表示します。\r\n\t\tファイルが選択された場合は○、キャンセルされた場合は×が表されます"), 自分を]
		public bool 表示()
		{
			// Any result other than Cancel counts as a selection; on cancel filenames is left
			// untouched, so the previous selection stays readable while キャンセル reports true.
			DialogResult result = this.dialog.ShowDialog(host);
			this.cancel = result == DialogResult.Cancel;
			if (!this.cancel)
				this.filenames = this.dialog.FileNames;
			return !cancel;
		}

		OpenFileDialog dialog = new OpenFileDialog();
		Form host;
		bool cancel;
		string[] filenames = new string[0];

		protected override System.Windows.Forms.FileDialog Dialog
		{
			get { return this.dialog; }
		}

		[説明("選択されたファイル名")]
		public string ファイル名
		{
			// Returns the first stored name, or null before any successful showing because
			// filenames starts empty.
			get 
			{
				if (this.filenames.Length == 0)
					return null;
				return this.filenames[0];
			}
			set
			{
				this.dialog.FileName = value;
			}
		}

		[説明("選択されたファイル情報")]
		public ファイル情報 選択ファイル
		{ 
			// Reads the dialog's FileName rather than the stored names, so a value assigned
			// through the setter shows up here even before 表示 runs.
			get { return ファイル情報.Create(this.dialog.FileName); } 
			set { this.dialog.FileName = value == null ? null : value.内容; } 
		}

		[説明("選択された複数のファイル名")]
		public string[] ファイル名一覧
		{
			get { return this.filenames; }
			// Only the first element is handed to the dialog as its initial file name, so the
			// array needs at least one element.
			set { this.dialog.FileName = value[0]; }
		}

		[説明("選択された複数のファイル情報")]
		public ファイル情報[] 選択ファイル一覧 
		{
			// Builds a fresh ファイル情報 for each stored name on every read; the array is empty when
			// nothing has been selected.
			get 
			{
				ファイル情報[] result = new ファイル情報[this.filenames.Length];
				for (int i = 0; i < this.filenames.Length; i++)
					result[i] = new ファイル情報(this.filenames[i]);
				return result;
			}
		}

		[説明("複数選択が可能かどうか")]
		public bool 複数選択
		{
			get { return this.dialog.Multiselect; }
			set { this.dialog.Multiselect = value; }
		}

		[説明("キャンセルボタンが押されたかどうかを表します")]
		public bool キャンセル
		{
			get { return this.cancel; }
		}

		/// <summary>
		/// Same as 選択ファイル; this is the value 基本ダイアログ returns after a successful showing.
		/// </summary>
		public ファイル情報 結果
		{
			get
			{
				return this.選択ファイル;
			}
		}
	}

	[説明("開くファイルを選択する画面です。")]
	public abstract class ファイル選択画面 : ILanderoClass
	{
		protected ファイル選択画面() { }

		protected abstract FileDialog Dialog { get; }

		[説明("最初に表示されるフォルダ")]
		public string フォルダ名
		{
			get { return this.Dialog.InitialDirectory; }
			set { this.Dialog.InitialDirectory = value; }
		}

		[説明("ファイルが存在するかどうか確認します")]
		public bool 存在確認
		{
			get { return this.Dialog.CheckFileExists; }
			set { this.Dialog.CheckFileExists = value; }
		}

		[説明("選択できるファイルの種類\r\n\t\t「|(説明)|*.(拡張子)・・・」の形式で指定します"),
		設定項目("種類", "フィルタ")]
		public string 種類
		{
			get { return this.Dialog.Filter; }
			set { this.Dialog.Filter = value; }
		}

		[説明("画面のタイトル")]
		public string タイトル
		{
			get { return this.Dialog.Title; }
			set { this.Dialog.Title = value; }
		}

		[説明("拡張子が省略された場合に付加するかどうか")]
		public bool 拡張子付加
		{
			get { return this.Dialog.AddExtension; }
			set { this.Dialog.AddExtension = value; }
		}

		[説明("存在しないパスが指定された際に警告を表示するかどうか")]
		public bool パス存在確認
		{
			get { return this.Dialog.CheckPathExists; }
			set { this.Dialog.CheckPathExists = value; }
		}

		[説明("ショートカット有効の参照先を選択するかどうか")]
		public bool ショートカット有効
		{
			get { return this.Dialog.DereferenceLinks; }
			set { this.Dialog.DereferenceLinks = value;	}
		}

		/// <summary>
		/// FilterIndex counts from 1: with 種類 set to "Text|*.txt|All|*.*", the value 2 selects the
		/// All entry.
		/// </summary>
		[説明("選択された種類の番号")]
		public int 選択種類番号
		{
			get { return this.Dialog.FilterIndex; }
			set { this.Dialog.FilterIndex = value; }
		}

		[説明("初期フォルダ復元")]
		public bool 初期フォルダ復元
		{
			get { return this.Dialog.RestoreDirectory; }
			set { this.Dialog.RestoreDirectory = value; }
		}

		[説明("複数拡張子")]
		public bool 複数拡張子
		{
			get { return this.Dialog.SupportMultiDottedExtensions; }
			set { this.Dialog.SupportMultiDottedExtensions = value; }
		}

		[説明("有効なファイル名かどうか確認します")]
		public bool 有効ファイル名確認
		{
			get { return this.Dialog.ValidateNames; }
			set { this.Dialog.ValidateNames = value; }
		}

		[説明("既定の拡張子")]
		public string 既定拡張子
		{
			get { return this.Dialog.DefaultExt; }
			set { this.Dialog.DefaultExt = value; }
		}
	}
}
