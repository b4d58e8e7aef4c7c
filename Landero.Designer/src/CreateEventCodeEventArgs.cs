namespace Landero.Designer
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Tells the host which event of which component needs its event procedure, and under which
    /// name the designer knows it.
    /// </summary>
    public class CreateEventCodeEventArgs : EventArgs
    {
        public CreateEventCodeEventArgs(IComponent component, EventDescriptor eventDescriptor, string procedureName)
        {
            this.Component = component;
            this.Event = eventDescriptor;
            this.ProcedureName = procedureName;
        }

        /// <summary>
        /// イベントを持つコンポーネント
        /// </summary>
        public IComponent Component { get; private set; }

        /// <summary>
        /// コードを作成するイベント
        /// </summary>
        public EventDescriptor Event { get; private set; }

        /// <summary>
        /// イベントの手順の名前
        /// </summary>
        public string ProcedureName { get; private set; }
    }
}
