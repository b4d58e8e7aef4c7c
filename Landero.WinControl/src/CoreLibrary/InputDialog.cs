/*
 * A modal WinForms prompt with a message label, a text box and OK and Cancel buttons. ShowDialog
 * sets the message and title and applies the AllowEmpty rule to OK. It then shrinks the form to a
 * minimum size worked out from the label's height, and the Resize handler places the text box
 * between the label and the buttons. MultiLine and Password reshape the text box and the border,
 * and Value is read after the dialog closes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace Landero.CoreLibrary
{
	public class InputDialog : Form
	{
		private System.Windows.Forms.TextBox textBox_Value;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblMessage;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Backs AllowEmpty: true keeps OK enabled even with an empty box; false enables OK only
		/// while the box holds text.
		/// </summary>
		private bool HasContents = true;

		public InputDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// ダイアログのメッセージを設定して表示する。
		/// </summary>
		/// <param name="message">ダイアログに表示する文字列</param>
		public DialogResult ShowDialog( string message )
		{
			return ShowDialog( message, null, null );
		}


		/// <summary>
		/// ダイアログのメッセージとキャプションを設定して表示する。
		/// </summary>
		/// <param name="message">ダイアログに表示する文字列</param>
		/// <param name="title">ダイアログのキャプションとして表示する文字列</param>
		public DialogResult ShowDialog( string message, string title )
		{
			return ShowDialog( message, title, null );
		}


		/// <summary>
		/// ダイアログのメッセージ、キャプションを設定し、モーダルダイアログを表示する。
		/// </summary>
		/// <param name="message">ダイアログに表示する文字列</param>
		/// <param name="title">ダイアログのキャプションとして表示する文字列</param>
		/// <param name="owner">ダイアログを所有するオーナー フォーム</param>
		public DialogResult ShowDialog( string message, string title, Form owner )
		{
			lblMessage.Text = message;
			if( title != null )
				Title = title;

			// At show time any text, even spaces, enables OK; the TextChanged handler trims, so
			// whitespace-only input disables OK once the user edits it.
			if( !HasContents )
				btnOK.Enabled = textBox_Value.TextLength > 0;

			// The width is saved before AdjustMinimumSize so the dialog keeps it; the requested
			// height of 0 is raised to the MinimumSize height, and the resulting Resize places the
			// text box.
			Size formClientSize = ClientSize;
			AdjustMinimumSize();
			ClientSize = new Size( formClientSize.Width, 0 );
			textBox_Value.SelectAll();
			textBox_Value.Select();

			return base.ShowDialog( owner );
		}

		/// <summary>
		/// ダイアログで入力された文字列
		/// </summary>
		public string Value
		{
			get { return textBox_Value.Text; }
			set { textBox_Value.Text = value; }
		}

		/// <summary>
		/// ダイアログのタイトル
		/// </summary>
		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public bool Password
		{
			get { return ( textBox_Value.UseSystemPasswordChar ); }
			set
			{
				textBox_Value.UseSystemPasswordChar = value;
				// A password box is forced single-line, which also gives a fixed dialog border.
				if( value )
					MultiLine = false;
			}
		}

		public ImeMode TextBoxImeMode
		{
			get { return ( textBox_Value.ImeMode ); }
			set { textBox_Value.ImeMode = value; }
		}

		/// <summary>
		/// ダイアログで入力できる最長の文字数
		/// </summary>
		public int MaxLength
		{
			get { return ( textBox_Value.MaxLength ); }
			set { textBox_Value.MaxLength = value; }
		}

		/// <summary>
		/// ダイアログの入力欄が空の場合のOKの可否
		/// </summary>
		public bool AllowEmpty
		{
			get { return HasContents; }
			set { HasContents = value; }
		}

		public bool MultiLine
		{
			get { return textBox_Value.Multiline; }
			set
			{
				textBox_Value.Multiline = value;
				textBox_Value.AcceptsReturn = value;
				// A multiline box stretches with a sizable form; a single-line box keeps its
				// height inside a fixed dialog border.
				if( value )
				{
					textBox_Value.Anchor = AnchorStyles.Top
						| AnchorStyles.Bottom
						| AnchorStyles.Left
						| AnchorStyles.Right;
					FormBorderStyle = FormBorderStyle.Sizable;
					SizeGripStyle = SizeGripStyle.Show;
				}
				else
				{
					textBox_Value.Anchor = AnchorStyles.Top
						| AnchorStyles.Left
						| AnchorStyles.Right;
					FormBorderStyle = FormBorderStyle.FixedDialog;
					SizeGripStyle = SizeGripStyle.Hide;
				}
			}
		}

		private void textBox_Value_TextChanged( object sender, EventArgs e )
		{
			if( !HasContents )
				btnOK.Enabled = ( textBox_Value.Text.Trim().Length != 0 );
		}

		private void AdjustMinimumSize()
		{
			// scale is the current DPI over 96, for example 1.5 at 144 DPI, and turns the pixel
			// margins into scaled ones.
			float scale = ( CurrentAutoScaleDimensions.Width / 96.0f );
			Size clientSize = ClientSize;
			// Caps the auto-sized label at the client width less its left margin on both sides, so
			// long messages wrap; a height of 0 leaves the height free. With client width 519 and
			// Left 16 the cap is 487.
			lblMessage.MaximumSize = new Size( ClientSize.Width - ( lblMessage.Left * 2 ), 0 );
			MinimumSize = new Size(
			   // ２つのボタンを並べて、左右に１５ピクセルずつマージンを取る
			   ( int )scale * btnOK.Width * 2 + ( Width - clientSize.Width ) * 2 + ( int )( 15 * 2 * scale ),
			   lblMessage.Bottom + btnOK.Height + ( int )( 10 * 2 * scale ) + ( Height - clientSize.Height ) * 2
			);

		}

		private void InputDialog_Shown( object sender, EventArgs e )
		{
			ActiveControl = textBox_Value;
			textBox_Value.SelectAll();
		}

		private void InputDialog_Resize( object sender, EventArgs e )
		{
			AdjustMinimumSize();
			float scale = this.CurrentAutoScaleDimensions.Width / 96.0f;
			// The text box starts 10 scaled pixels below the label and ends 10 scaled pixels above
			// OK; at scale 1.5 both gaps are 15.
			this.textBox_Value.Top = lblMessage.Bottom + ( int )( 10 * scale );
			this.textBox_Value.Height = this.btnOK.Top - lblMessage.Bottom - ( int )( 10 * 2 * scale );
		}

		/// <summary>
		/// 使用されているリソースに、後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox_Value = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBox_Value
			// 
			this.textBox_Value.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox_Value.Location = new System.Drawing.Point( 19, 60 );
			this.textBox_Value.Name = "textBox_Value";
			this.textBox_Value.Size = new System.Drawing.Size( 488, 30 );
			this.textBox_Value.TabIndex = 0;
			this.textBox_Value.TextChanged += new System.EventHandler( this.textBox_Value_TextChanged );
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point( 216, 106 );
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size( 141, 38 );
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point( 367, 106 );
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size( 140, 38 );
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "キャンセル";
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new System.Drawing.Point( 16, 14 );
			this.lblMessage.MaximumSize = new System.Drawing.Size( 200, 0 );
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size( 0, 23 );
			this.lblMessage.TabIndex = 3;
			// 
			// InputDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 144F, 144F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size( 519, 156 );
			this.Controls.Add( this.lblMessage );
			this.Controls.Add( this.btnCancel );
			this.Controls.Add( this.btnOK );
			this.Controls.Add( this.textBox_Value );
			this.Font = new System.Drawing.Font( "メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (( byte )( 128 )) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "入力";
			this.Shown += new System.EventHandler( this.InputDialog_Shown );
			this.Resize += new System.EventHandler( this.InputDialog_Resize );
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
	}
}
