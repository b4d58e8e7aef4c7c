/*
 * Gives the file dialog wrappers one shared set of settings. Each property here reads and writes
 * the matching FileDialog property on the object a subclass returns from Dialog, so the settings
 * live only in that dialog and this class holds no state of its own.
 */
using System.Windows.Forms;
using brirevo.Windows.Forms;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// ファイルを選択する画面の基本クラスです。
	/// </summary>
	public abstract class ファイル選択画面 : ILanderoClass
	{
		/// <summary>
		/// Subclasses return their own OpenFileDialog or SaveFileDialog here, so every setting
		/// below acts on the same instance that they show.
		/// </summary>
		protected abstract FileDialog Dialog { get; }

		public string フォルダ名
		{
			get { return Dialog.InitialDirectory; }
			set { Dialog.InitialDirectory = value; }
		}
		public bool 存在確認
		{
			get { return Dialog.CheckFileExists; }
			set { Dialog.CheckFileExists = value; }
		}
		[設定項目("種類", "フィルタ")]
		public string 種類
		{
			get { return Dialog.Filter; }
			set { Dialog.Filter = value; }
		}
		public string タイトル
		{
			get { return Dialog.Title; }
			set { Dialog.Title = value; }
		}

		public bool 拡張子付加
		{
			get { return Dialog.AddExtension; }
			set { Dialog.AddExtension = value; }
		}
		public bool パス存在確認
		{
			get { return Dialog.CheckPathExists; }
			set { Dialog.CheckPathExists = value; }
		}
		public bool ショートカット有効
		{
			get { return Dialog.DereferenceLinks; }
			set { Dialog.DereferenceLinks = value; }
		}

		/// <summary>
		/// WinForms counts FileDialog.FilterIndex from 1. A value of 2 selects the second
		/// description/pattern pair in 種類.
		/// </summary>
		public int 選択種類番号
		{
			get { return Dialog.FilterIndex; }
			set { Dialog.FilterIndex = value; }
		}
		/// <summary>
		/// When true, the dialog puts the process's current directory back after it closes, so a
		/// browse does not change later relative paths.
		/// </summary>
		public bool 初期フォルダ復元
		{
			get { return Dialog.RestoreDirectory; }
			set { Dialog.RestoreDirectory = value; }
		}
		public bool 複数拡張子
		{
			get { return Dialog.SupportMultiDottedExtensions; }
			set { Dialog.SupportMultiDottedExtensions = value; }
		}
		public bool 有効ファイル名確認
		{
			get { return Dialog.ValidateNames; }
			set { Dialog.ValidateNames = value; }
		}
		public string 既定拡張子
		{
			get { return Dialog.DefaultExt; }
			set { Dialog.DefaultExt = value; }
		}

	}
}
