/*
 * A fixed-size modal form that shows a message above one text box and closes with OK or Cancel
 * from its two buttons. ShowDialog fills the label and the optional title, then selects and
 * focuses the text, so a Value set beforehand appears preselected. When AllowEmpty is false, OK is
 * enabled only while the trimmed text is non-empty; this is checked once before showing and again
 * on each text change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Landero.CoreLibrary
{
	public class InputDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// 入力画面を表示させます。
		/// </summary>
		public DialogResult ShowDialog(string message)
		{
			return this.ShowDialog(message, null, null);
		}
		/// <summary>
		/// 入力画面を表示させます。
		/// </summary>
		public DialogResult ShowDialog(string message, string title)
		{
			return this.ShowDialog(message, title, null);

		}
		/// <summary>
		/// 入力画面を表示させます。
		/// </summary>
		public DialogResult ShowDialog(string message, string title, Form owner)
		{
			this.label1.Text = message;
			if (title != null)
				Title = title;
			// Checked here as well, because TextChanged did not run for text set before AllowEmpty
			// was turned off.
			if (!m_allowEmpty)
				this.okButton.Enabled = this.textBox1.Text.Trim().Length != 0;
			this.textBox1.SelectAll();
			this.textBox1.Select();
			return base.ShowDialog(owner);
		}
		/// <summary>
		/// 入力画面に表示されている文字列を取得・設定する。
		/// </summary>
		public string Value
		{
			get { return this.textBox1.Text; }
			set { this.textBox1.Text = value; }
		}
		/// <summary>
		/// 入力画面のタイトルを取得・設定する。
		/// </summary>
		public string Title
		{
			get { return this.Text; }
			set { this.Text = value; }
		}
		/// <summary>
		/// パスワードモードを取得・設定する。
		/// </summary>
		public bool Password
		{
			get { return this.textBox1.PasswordChar != '\0'; }
			// A zero PasswordChar shows the text as typed and any other character masks it, so the
			// getter reads the mode back from the box itself.
			set { this.textBox1.PasswordChar = value ? '*' : '\0'; }
		}

		private bool m_allowEmpty = true;
		public bool AllowEmpty
		{
			get { return m_allowEmpty; }
			set { m_allowEmpty = value; }
		}

		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			if (!m_allowEmpty)
				this.okButton.Enabled = this.textBox1.Text.Trim().Length != 0;
		}

		public InputDialog()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.Location = new System.Drawing.Point(12, 40);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(322, 19);
			this.textBox1.TabIndex = 0;
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(152, 67);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(88, 25);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(246, 67);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(88, 25);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "キャンセル";
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(10, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(324, 24);
			this.label1.TabIndex = 3;
			// 
			// InputDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(346, 104);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.textBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "入力";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
