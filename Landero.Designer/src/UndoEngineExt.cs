namespace Landero.Designer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;

    /// <summary>
    /// Keeps the units the undo engine records on two stacks, so the designer can undo and redo
    /// them and ask whether either is possible.
    /// </summary>
    public class UndoEngineExt : UndoEngine
    {
        private readonly Stack<UndoUnit> m_undoUnits = new Stack<UndoUnit>();
        private readonly Stack<UndoUnit> m_redoUnits = new Stack<UndoUnit>();

        public UndoEngineExt(IServiceProvider provider) : base(provider)
        {
        }

        /// <summary>
        /// 編集の取消ができるかどうかを取得します。
        /// </summary>
        public bool EnableUndo
        {
            get
            {
                return this.m_undoUnits.Count != 0;
            }
        }

        /// <summary>
        /// 編集の再実行ができるかどうかを取得します。
        /// </summary>
        public bool EnableRedo
        {
            get
            {
                return this.m_redoUnits.Count != 0;
            }
        }

        /// <summary>
        /// 直前の編集を取り消します。
        /// </summary>
        public void Undo()
        {
            if (this.m_undoUnits.Count == 0)
            {
                return;
            }
            // A unit toggles between its two states each time Undo is called on it, so the same
            // call redoes it later.
            UndoUnit unit = this.m_undoUnits.Pop();
            unit.Undo();
            this.m_redoUnits.Push(unit);
        }

        /// <summary>
        /// 取り消した編集を再実行します。
        /// </summary>
        public void Redo()
        {
            if (this.m_redoUnits.Count == 0)
            {
                return;
            }
            UndoUnit unit = this.m_redoUnits.Pop();
            unit.Undo();
            this.m_undoUnits.Push(unit);
        }

        /// <summary>
        /// A new edit makes the undone ones unreachable, so the redo stack is emptied.
        /// </summary>
        protected override void AddUndoUnit(UndoUnit unit)
        {
            this.m_undoUnits.Push(unit);
            this.m_redoUnits.Clear();
        }
    }
}
