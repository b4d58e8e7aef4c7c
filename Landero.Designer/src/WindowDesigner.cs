/*
 * Hosts a window design surface inside a user control and links it to the editor's property panel,
 * toolbox, context menu and code. The calls must come in order: the Load event creates the object
 * host and the surface, Initialize wires services and creates the designer loader, and InputCode
 * then either starts the first load or reloads an already loaded design. When the surface reports
 * it has loaded, its view is placed in the main panel and m_isInitialized becomes true, which is
 * what allows OutputCode to write the design back. Undo recording is switched off while a design
 * is being loaded and switched on again afterwards.
 */
namespace Landero.Designer
{
    using Landero;
    using Landero.Model;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    [ToolboxItem(false)]
    public class WindowDesigner : UserControl
    {
        private HostSurface m_hostSurface;
        private LanderoDesignerLoader m_loader;
        private CustomObjectHost m_beans;
        /// <summary>
        /// Becomes true only after the surface view is placed in the panel; it chooses between
        /// reload and first load in InputCode and gates OutputCode.
        /// </summary>
        private bool m_isInitialized;
        private ContextMenuStrip m_contextMenuStrip;
        private PropertyParts m_propertyParts;
        private Panel m_mainPanel;
        private IContainer m_components;

        public WindowDesigner()
        {
            this.InitializeComponent();
        }

        private void WindowDesigner_Load(object sender, EventArgs e)
        {
            this.m_beans = new CustomObjectHost();
            // If the surface cannot be created because a file or type fails to load, the exception
            // is swallowed and m_hostSurface stays null, which makes InputCode return false.
            try
            {
                this.m_hostSurface = new HostSurface();
            }
            catch (FileNotFoundException)
            {
            }
            catch (ReflectionTypeLoadException)
            {
            }
            if (this.m_hostSurface != null)
            {
                // Passes the parent form as the form that the surface's UI service works with.
                this.m_hostSurface.AddService(typeof(IUIService), new ParentFormUIService(this.ParentForm));
            }
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="construct">構成要素</param>
        /// <param name="propertyParts">プロパティパーツ</param>
        /// <param name="vsToolBox">ツールボックス</param>
        public void Initialize(Construct construct, PropertyParts propertyParts, VSToolBox vsToolBox)
        {
            this.m_propertyParts = propertyParts;
            // Relies on the Load event having already created m_hostSurface and m_beans.
            propertyParts.AttachDesignSurface(this.m_hostSurface, this.m_beans);
            this.m_hostSurface.AddService(typeof(IToolboxService), vsToolBox);
            MenuCommandHandler o2 = (MenuCommandHandler) this.m_hostSurface.GetService(typeof(IMenuCommandService));
            // The context menu reaches the menu command handler only if it was assigned before
            // this call; assigning it later changes only the stored field.
            if (this.m_contextMenuStrip != null)
            {
                o2.ContextMenu = this.m_contextMenuStrip;
            }
            // Event code requests from the surface are forwarded to this control's CreateEventCode
            // event.
            EventBindingService p2 = new EventBindingService();
            this.m_hostSurface.AddService(typeof(IEventBindingService), p2);
            p2.CreateEventCode += new EventHandler<CreateEventCodeEventArgs>(this.EventBindingService_CreateEventCode);
            this.m_loader = new LanderoDesignerLoader(construct.LanderoFile, this.m_beans);
            this.m_loader.Construct = construct;
            // The Loaded handler runs once BeginLoad in InputCode finishes loading through
            // m_loader.
            this.m_hostSurface.Loaded += new LoadedEventHandler(this.HostSurface_Loaded);
        }

        private void HostSurface_Loaded(object sender, LoadedEventArgs e)
        {
            Control view;
            try
            {
                // Reading View can throw when the construct's code cannot be shown as a window;
                // the user is warned and m_isInitialized stays false, so the next InputCode takes
                // the BeginLoad path again.
                view = this.m_hostSurface.View as Control;
            }
            catch (Exception exception1)
            {
                Exception ex = exception1;
                MessageBox.Show("手順に問題があるためウィンドウの設計画面を開くことができません。" + "\n" + "問題を修正してから再度編集画面を開いてください。" + "\n\n" + "原因:" + "\n" + ex.Message, "ウィンドウの設計", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.m_isInitialized = false;
                return;
            }
            view.Dock = DockStyle.Fill;
            this.m_mainPanel.Controls.Add(view);
            this.m_isInitialized = true;
            // Undo is enabled only after the loaded design is in place, so building the design is
            // not recorded as undoable edits.
            this.m_hostSurface.DesignerHost.Activate();
            ((UndoEngineExt) this.m_hostSurface.GetService(typeof(UndoEngine))).Enabled = true;
            // Fills the component list that stayed empty because additions during loading went
            // only into the dictionary.
            this.m_propertyParts.RefreshComponentList();
        }

        /// <summary>
        /// ウィンドウデザイナーへのコード入力を行います。
        /// </summary>
        /// <param name="construct">構成要素</param>
        /// <returns>入力できたかどうか</returns>
        public bool InputCode(Construct construct)
        {
            // The custom objects are cleared first, even when there is no surface and false is
            // returned.
            this.m_beans.Clear();
            if (this.m_hostSurface == null)
            {
                return false;
            }
            ((UndoEngineExt) this.m_hostSurface.GetService(typeof(UndoEngine))).Enabled = false;
            this.m_loader.Construct = construct;
            // After a successful first load the existing surface is reloaded with the new
            // construct; before that, BeginLoad starts the first load and true is returned before
            // loading has finished.
            if (this.m_isInitialized)
            {
                this.m_loader.ReloadDesign();
                ((UndoEngineExt) this.m_hostSurface.GetService(typeof(UndoEngine))).Enabled = true;
                return true;
            }
            this.m_hostSurface.BeginLoad(this.m_loader);
            return true;
        }

        /// <summary>
        /// ウィンドウデザイナーからのコード出力を行います。
        /// </summary>
        /// <returns>出力できたかどうか</returns>
        public bool OutputCode()
        {
            // Before the surface has loaded successfully there is no design to write, so false is
            // returned without asking the loader.
            if (!this.m_isInitialized)
            {
                return false;
            }
            return this.m_loader.OutputCode();
        }

        /// <summary>
        /// イベントのコードの作成が要求されたときに発生します。
        /// </summary>
        public event NewEventHandler CreateEventCode;

        private void EventBindingService_CreateEventCode(object sender, CreateEventCodeEventArgs e)
        {
            // With no subscriber the request is dropped.
            if (this.CreateEventCode != null)
            {
                this.CreateEventCode(sender, e);
            }
        }

        /// <summary>
        /// 現在選択されているコントロールに編集コマンドを送ります。
        /// </summary>
        /// <param name="command">コマンドID</param>
        public void DoEditAction(CommandID command)
        {
            this.m_hostSurface.InvokeCommand(command);
        }

        /// <summary>
        /// Ctrl+X, Ctrl+C and Ctrl+V send cut, copy and paste, Ctrl+U sends undo and Ctrl+Y redo,
        /// and Delete without Ctrl deletes; the key is not marked handled, so the base handler
        /// always runs too.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.X)
                {
                    this.DoEditAction(StandardCommands.Cut);
                }
                else if (e.KeyCode == Keys.C)
                {
                    this.DoEditAction(StandardCommands.Copy);
                }
                else if (e.KeyCode == Keys.V)
                {
                    this.DoEditAction(StandardCommands.Paste);
                }
                else if (e.KeyCode == Keys.U)
                {
                    this.DoEditAction(StandardCommands.Undo);
                }
                else if (e.KeyCode == Keys.Y)
                {
                    this.DoEditAction(StandardCommands.Redo);
                }
            }
            else if (!e.Control && e.KeyCode == Keys.Delete)
            {
                this.DoEditAction(StandardCommands.Delete);
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// ウィンドウデザイナーの初期化が完了したかどうかを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsInitialized
        {
            get
            {
                return this.m_isInitialized;
            }
        }

        /// <summary>
        /// ウィンドウデザイナーが持つコンテキストメニュー
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return this.m_contextMenuStrip;
            }
            // Only the field is set, and Initialize hands it to the menu command handler.
            set
            {
                this.m_contextMenuStrip = value;
            }
        }

        /// <summary>
        /// ウィンドウデザイナーの編集の取消が可能な状態になっているかどうかを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanUndo
        {
            get
            {
                // Reads the surface's undo engine, which is cast to UndoEngineExt here.
                return ((UndoEngineExt) this.m_hostSurface.GetService<UndoEngine>()).EnableUndo;
            }
        }

        /// <summary>
        /// ウィンドウデザイナーの編集の再実行が可能な状態になっているかどうかを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanRedo
        {
            get
            {
                return ((UndoEngineExt) this.m_hostSurface.GetService<UndoEngine>()).EnableRedo;
            }
        }
        /// <summary>
        /// 現在選択されているコンポーネントがウィンドウ以外のコントロールかを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsSelected
        {
            get
            {
                // Also true when nothing is selected, since a null primary selection is not a
                // Form.
                return !(this.m_hostSurface.SelectionService.PrimarySelection is Form);
            }
        }

        /// <summary>
        /// 現在選択されているコンポーネントを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public object PrimarySelection
        {
            get
            {
                // Null when the surface has no selection.
                return this.m_hostSurface.SelectionService.PrimarySelection;
            }
        }

        /// <summary>
        /// ウィンドウデザイナーを破棄します。
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄するかどうか</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.m_components != null))
            {
                this.m_components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Windows フォーム デザイナで生成されたコード"

        /// <summary>
        /// The Load handler wired here is what creates the host surface, so Initialize has to wait
        /// until the control has loaded.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_mainPanel = new Panel();
            this.SuspendLayout();
            this.m_mainPanel.BackColor = SystemColors.Window;
            this.m_mainPanel.Dock = DockStyle.Fill;
            this.m_mainPanel.Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.m_mainPanel.Location = new Point(0, 0);
            this.m_mainPanel.Margin = new Padding(5, 4, 5, 4);
            this.m_mainPanel.Name = "mainPanel";
            this.m_mainPanel.Size = new Size(0x3b1, 0x20d);
            this.m_mainPanel.TabIndex = 7;
            this.AutoScaleDimensions = new SizeF(10f, 18f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_mainPanel);
            this.Margin = new Padding(5, 4, 5, 4);
            this.Name = "WindowDesigner";
            this.Size = new Size(0x3b1, 0x20d);
            this.Load += new EventHandler(this.WindowDesigner_Load);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// CreateEventCodeイベントを表します。
        /// </summary>
        public delegate void NewEventHandler(object sender, CreateEventCodeEventArgs e);
    }
}
