namespace Landero.Designer
{
    using System;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The surface's menu command service: the designers register their commands here, Undo and
    /// Redo go to the undo engine, and the designer's context menu is shown where asked.
    /// </summary>
    public class MenuCommandHandler : MenuCommandService
    {
        private ContextMenuStrip m_contextMenu;

        public MenuCommandHandler(IServiceProvider serviceProvider) : base(serviceProvider)
        {
            this.AddCommand(new MenuCommand(new EventHandler(this.OnUndo), StandardCommands.Undo));
            this.AddCommand(new MenuCommand(new EventHandler(this.OnRedo), StandardCommands.Redo));
        }

        /// <summary>
        /// 設計画面で表示するコンテキストメニュー
        /// </summary>
        public ContextMenuStrip ContextMenu
        {
            get
            {
                return this.m_contextMenu;
            }
            set
            {
                this.m_contextMenu = value;
            }
        }

        /// <summary>
        /// The root designer of a reloaded design registers its commands again; the newest
        /// registration of a command replaces the one before it.
        /// </summary>
        public override void AddCommand(MenuCommand command)
        {
            MenuCommand registered = this.FindCommand(command.CommandID);
            if (registered != null)
            {
                this.RemoveCommand(registered);
            }
            base.AddCommand(command);
        }

        private void OnUndo(object sender, EventArgs e)
        {
            UndoEngineExt engine = this.GetService(typeof(UndoEngine)) as UndoEngineExt;
            if (engine != null)
            {
                engine.Undo();
            }
        }

        private void OnRedo(object sender, EventArgs e)
        {
            UndoEngineExt engine = this.GetService(typeof(UndoEngine)) as UndoEngineExt;
            if (engine != null)
            {
                engine.Redo();
            }
        }

        /// <summary>
        /// Every menu the designers ask for is answered with the one context menu; x and y are
        /// screen coordinates.
        /// </summary>
        public override void ShowContextMenu(CommandID menuID, int x, int y)
        {
            if (this.m_contextMenu != null)
            {
                this.m_contextMenu.Show(new Point(x, y));
            }
        }
    }
}
