namespace Landero.Designer
{
    using System;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;

    /// <summary>
    /// The design surface of the window designer: besides the services a DesignSurface makes
    /// itself, it holds the menu command handler and the undo engine, and lets the owner add more.
    /// </summary>
    public class HostSurface : DesignSurface
    {
        public HostSurface()
        {
            this.AddService(typeof(IMenuCommandService), new MenuCommandHandler(this));
            // The undo engine records changes as serialized component state, so it needs a
            // serialization service on the surface.
            this.AddService(typeof(ComponentSerializationService), new CodeDomComponentSerializationService(this));
            this.AddService(typeof(UndoEngine), new UndoEngineExt(this));
            // A tool's component gets its name here; the undo engine records it by that name.
            this.AddService(typeof(INameCreationService), new NameCreationService());
        }

        /// <summary>
        /// サービスを追加します。
        /// </summary>
        /// <param name="serviceType">サービスの種類</param>
        /// <param name="serviceInstance">サービスのインスタンス</param>
        public void AddService(Type serviceType, object serviceInstance)
        {
            this.ServiceContainer.AddService(serviceType, serviceInstance);
        }

        /// <summary>
        /// 指定した種類のサービスを取得します。ないときはnullを返します。
        /// </summary>
        public T GetService<T>() where T : class
        {
            return this.GetService(typeof(T)) as T;
        }

        /// <summary>
        /// 設計中のコンポーネントを管理するホストを取得します。
        /// </summary>
        public IDesignerHost DesignerHost
        {
            get
            {
                return this.GetService<IDesignerHost>();
            }
        }

        /// <summary>
        /// 選択を管理するサービスを取得します。
        /// </summary>
        public ISelectionService SelectionService
        {
            get
            {
                return this.GetService<ISelectionService>();
            }
        }

        /// <summary>
        /// 指定したコマンドを実行します。コマンドが登録されていないときは何もしません。
        /// </summary>
        /// <param name="command">コマンドID</param>
        public void InvokeCommand(CommandID command)
        {
            IMenuCommandService service = this.GetService<IMenuCommandService>();
            if (service != null)
            {
                service.GlobalInvoke(command);
            }
        }
    }
}
