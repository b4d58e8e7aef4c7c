/*
 * Routes every message box and dialog the designers raise through the one form given at
 * construction, so each appears owned by that form. Errors and messages shown without a caption
 * get the fixed designer caption. The Styles table is filled once in the constructor. Component
 * editors and tool windows are not offered: those calls only return false.
 */
namespace Landero.Designer
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Shows the designers' messages, errors and dialogs owned by the form that hosts the
    /// designer.
    /// </summary>
    public class ParentFormUIService : IUIService
    {
        /// <summary>
        /// Used for errors and for ShowMessage calls that pass no caption.
        /// </summary>
        private const string Caption = "ウィンドウの設計";
        private readonly Form m_parent;
        private readonly Hashtable m_styles = new Hashtable();

        public ParentFormUIService(Form parent)
        {
            // A null parent is accepted; the dialog font entry then falls back to
            // Control.DefaultFont.
            this.m_parent = parent;
            // The designers take their dialog font and highlight colour from these entries.
            this.m_styles["DialogFont"] = (parent != null) ? parent.Font : Control.DefaultFont;
            this.m_styles["HighlightColor"] = SystemColors.Highlight;
        }

        public IDictionary Styles
        {
            get
            {
                // The live table is returned, so an entry a caller changes is what later readers
                // get.
                return this.m_styles;
            }
        }

        /// <summary>
        /// False tells the designers that no component editor exists for any component.
        /// </summary>
        public bool CanShowComponentEditor(object component)
        {
            return false;
        }

        public IWin32Window GetDialogOwnerWindow()
        {
            return this.m_parent;
        }

        public void SetUIDirty()
        {
        }

        public bool ShowComponentEditor(object component, IWin32Window parent)
        {
            return false;
        }

        public DialogResult ShowDialog(Form form)
        {
            // The form is shown modally with the parent form as its owner.
            return form.ShowDialog(this.m_parent);
        }

        public void ShowError(string message)
        {
            this.ShowError(null, message);
        }

        public void ShowError(Exception ex)
        {
            this.ShowError(ex, null);
        }

        public void ShowError(Exception ex, string message)
        {
            // Either part may be missing; both are shown when given.
            if (ex != null)
            {
                // With message "Load failed" and an exception message "File missing", the box
                // shows "Load failed", a blank line, then "File missing".
                message = (message == null) ? ex.Message : (message + "\n\n" + ex.Message);
            }
            MessageBox.Show(this.m_parent, message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        public void ShowMessage(string message)
        {
            this.ShowMessage(message, Caption);
        }

        public void ShowMessage(string message, string caption)
        {
            MessageBox.Show(this.m_parent, message, caption);
        }

        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(this.m_parent, message, caption, buttons);
        }

        /// <summary>
        /// False tells the designers that no tool window can be shown.
        /// </summary>
        public bool ShowToolWindow(Guid toolWindow)
        {
            return false;
        }
    }
}
