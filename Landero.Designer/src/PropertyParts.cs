/*
 * Combines a property grid with a sorted combo box listing the components on a window design
 * surface, kept in step with the surface through its change and selection services.
 * AttachDesignSurface subscribes the handlers, which keep m_components (component to list item)
 * and the combo box in sync. While the designer loader is loading, added components go only into
 * the dictionary, so RefreshComponentList must be called once loading ends to fill the list.
 * Surface selections are shown in the grid after GetEditObject swaps in custom objects, and a
 * user's pick in the combo box is pushed back to the surface selection.
 */
namespace Landero.Designer
{
    using Landero.RuntimeModel;
    using Landero.TypeModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    public class PropertyParts : UserControl
    {
        /// <summary>
        /// Set by AttachDesignSurface; the event handlers read it without a null check, so they
        /// depend on that call having happened first.
        /// </summary>
        private HostSurface m_hostSurface;
        private CustomObjectHost m_beans;
        /// <summary>
        /// Maps each component to its single list item, so removal and re-sorting can find the
        /// exact instance held by the combo box.
        /// </summary>
        private Dictionary<object, ComponentItem> m_components;
        private IContainer m_container;
        private PropertyGrid PropertyGrid;
        private ComboBox m_componentComboBox;

        public PropertyParts()
        {
            this.m_components = new Dictionary<object, ComponentItem>();
            this.InitializeComponent();
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="hostSurface">ウィンドウデザイナーのホストサーフェス</param>
        /// <param name="beans">カスタムオブジェクトのホスト</param>
        internal void AttachDesignSurface(HostSurface hostSurface, CustomObjectHost beans)
        {
            this.m_hostSurface = hostSurface;
            this.m_beans = beans;
            // Each call adds another subscription to every handler, so this is meant to run once
            // per surface.
            hostSurface.SelectionService.SelectionChanged += new EventHandler(this.SelectionService_SelectionChanged);
            IComponentChangeService service = hostSurface.GetService<IComponentChangeService>();
            service.ComponentChanged += new ComponentChangedEventHandler(this.ComponentChangeService_ComponentChanged);
            service.ComponentAdded += new ComponentEventHandler(this.ComponentChangeService_ComponentAdded);
            service.ComponentRemoved += new ComponentEventHandler(this.ComponentChangeService_ComponentRemoved);
            service.ComponentRename += new ComponentRenameEventHandler(this.ComponentChangeService_ComponentRename);
        }

        /// <summary>
        /// Rebuilds the whole list from the dictionary; the combo box is sorted, so the displayed
        /// order comes from ComponentItem.ToString rather than dictionary order. BeginUpdate and
        /// EndUpdate keep it from repainting for each added item.
        /// </summary>
        internal void RefreshComponentList()
        {
            this.m_componentComboBox.BeginUpdate();
            this.m_componentComboBox.Items.Clear();
            foreach (KeyValuePair<object, ComponentItem> pair in this.m_components)
            {
                this.m_componentComboBox.Items.Add(pair.Value);
            }
            this.m_componentComboBox.EndUpdate();
        }

        private void ComponentChangeService_ComponentRename(object sender, ComponentRenameEventArgs e)
        {
            // Renames made while the loader is loading are ignored; RefreshComponentList later
            // adds every item with its final name anyway.
            if ((this.m_hostSurface.GetService<IDesignerLoaderService>() as LanderoDesignerLoader).IsLoading)
                return;

            // A sorted combo box places an item only when it is added, so removing and re-adding
            // the same item moves it to the position for its new name and refreshes its text.
            if (this.m_components.TryGetValue(e.Component, out ComponentItem item))
            {
                this.m_componentComboBox.Items.Remove(item);
                this.m_componentComboBox.Items.Add(item);
            }
        }

        private void ComponentChangeService_ComponentAdded(object sender, ComponentEventArgs e)
        {
            // During loading the item goes only into the dictionary; outside loading it goes into
            // the list as well.
            ComponentItem item = new ComponentItem(e.Component);

            if (!(this.m_hostSurface.GetService<IDesignerLoaderService>() as LanderoDesignerLoader).IsLoading)
                this.m_componentComboBox.Items.Add(item);

            // Dictionary.Add throws if the same component is reported as added twice without a
            // removal in between.
            this.m_components.Add(e.Component, item);
        }

        private void ComponentChangeService_ComponentRemoved(object sender, ComponentEventArgs e)
        {
            this.RemoveComponentItem(e.Component);
        }

        private void RemoveComponentItem(IComponent component)
        {
            // A component that was never recorded is ignored.
            if (this.m_components.TryGetValue(component, out ComponentItem item))
            {
                this.m_componentComboBox.Items.Remove(item);
                this.m_components.Remove(component);
            }
        }

        private void ComponentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // Only a change to the member called 名前 can alter the text ComponentItem shows, so
            // only then is the item reselected and re-sorted.
            if ((e.Member != null) && (e.Member.Name == "名前"))
            {
                IComponent component = (IComponent) e.Component;
                this.SelectComponentItem(component);
                if (this.m_components.TryGetValue(component, out ComponentItem item))
                {
                    this.m_componentComboBox.Items.Remove(item);
                    this.m_componentComboBox.Items.Add(item);
                }
            }
            // Runs for every component change, whatever the member, and puts the parent's cursor
            // back to the default.
            if (this.Parent != null)
            {
                this.Parent.Cursor = Cursors.Default;
            }
        }

        private void SelectionService_SelectionChanged(object sender, EventArgs e)
        {
            ISelectionService service = this.m_hostSurface.GetService<ISelectionService>();
            // With nothing selected the grid is emptied; the combo box is then cleared by the null
            // primary selection below.
            if (service.SelectionCount == 0)
            {
                this.PropertyGrid.SelectedObject = null;
            }
            else
            {
                string itemLabel;
                // The label of the row the user was on is remembered so the same property can be
                // reselected for the new objects; with no row selected the label is empty.
                if (this.PropertyGrid.SelectedGridItem != null)
                {
                    itemLabel = this.PropertyGrid.SelectedGridItem.Label;
                }
                else
                {
                    itemLabel = "";
                }
                object[] components = new object[service.SelectionCount];
                service.GetSelectedComponents().CopyTo(components, 0);
                int i;
                // Each selected component is replaced in place by the object the grid should edit,
                // which may be a custom object from GetEditObject.
                for (i = 0; i < components.Length; i++)
                {
                    components[i] = this.GetEditObject(components[i]);
                }
                this.PropertyGrid.SelectedObjects = components;
                GridItem selectedGridItem = this.PropertyGrid.SelectedGridItem;
                // After the new objects are assigned, a row with the remembered label is looked up
                // among the siblings of the row the grid now selects. For example, if a row
                // labelled "Text" was selected and the new selection also has one there, it stays
                // selected; if no such row exists, the grid keeps its own choice.
                if ((selectedGridItem != null) && (selectedGridItem.Parent != null))
                {
                    GridItem parent = selectedGridItem.Parent.GridItems[itemLabel];
                    if (parent != null)
                    {
                        this.PropertyGrid.SelectedGridItem = parent;
                    }
                }
            }
            // PrimarySelection is null when nothing is selected, and SelectComponentItem turns
            // that into an empty combo selection.
            IComponent item = (IComponent) service.PrimarySelection;
            this.SelectComponentItem(item);
        }

        /// <summary>
        /// Chooses what the property grid edits for a component. A Landero class instance is
        /// exchanged for the custom object built from its PObject; if the loader has no PObject for
        /// it, the instance itself is returned. Another value is converted to its PType, and if
        /// that type's managed type implements IPDriverType the value is wrapped and exchanged for
        /// a custom object. Every other value is returned unchanged.
        /// </summary>
        private object GetEditObject(object value)
        {
            if (value is ILanderoClass)
            {
                PObjectPlugin pobject = (this.m_hostSurface.GetService<IDesignerLoaderService>() as LanderoDesignerLoader).GetPObject((ILanderoClass)value);
                if (pobject != null)
                {
                    return this.m_beans.GetCustomObject(pobject);
                }
            }
            else
            {
                PType ptype = PluginManager.ConvertType(value.GetType());
                if (typeof(IPDriverType).IsAssignableFrom(ptype.ManagedType))
                {
                    PObjectPluginWarpper pobject3 = new PObjectPluginWarpper(ptype as PTypePlugin, value);
                    value = this.m_beans.GetCustomObject(pobject3);
                }
            }
            return value;
        }

        /// <summary>
        /// A null component, or one not in the dictionary (TryGetValue leaves item null), clears
        /// the combo box selection.
        /// </summary>
        private void SelectComponentItem(IComponent component)
        {
            ComponentItem item = null;
            if (component != null)
            {
                this.m_components.TryGetValue(component, out item);
            }
            this.m_componentComboBox.SelectedItem = item;
        }

        /// <summary>
        /// SelectionChangeCommitted is raised only by the user's choice, not by the SelectedItem
        /// assignment in SelectComponentItem, so the two-way sync does not loop.
        /// </summary>
        private void ComponentComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (this.m_componentComboBox.SelectedItem != null)
            {
                object o = ((ComponentItem) this.m_componentComboBox.SelectedItem).Component;
                object obj3 = this.GetEditObject(o);
                this.PropertyGrid.SelectedObject = obj3;
                if (o is IComponent)
                {
                    List<IComponent> components = new List<IComponent>();
                    components.Add(o as IComponent);
                    // Selecting on the surface raises SelectionChanged, which assigns the grid
                    // again through the same GetEditObject mapping.
                    this.m_hostSurface.SelectionService.SetSelectedComponents(components, SelectionTypes.Click);
                }
            }
        }

        /// <summary>
        /// PropertyPartsのフォントを変更します。
        /// </summary>
        /// <param name="listFont">リストのフォント</param>
        public void SetFont(Font listFont)
        {
            this.m_componentComboBox.Font = listFont;
            this.PropertyGrid.Font = listFont;
        }

        /// <summary>
        /// PropertyPartsを破棄します。
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄するかどうか</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.m_container != null))
            {
                this.m_container.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Windows フォーム デザイナで生成されたコード"

        /// <summary>
        /// The grid is docked Fill and added before the Top-docked combo box, so the combo box
        /// takes the top strip and the grid fills the rest; Sorted orders items by their ToString
        /// text.
        /// </summary>
        private void InitializeComponent()
        {
            this.PropertyGrid = new PropertyGrid();
            this.m_componentComboBox = new ComboBox();
            this.SuspendLayout();
            this.PropertyGrid.Dock = DockStyle.Fill;
            this.PropertyGrid.Font = new Font("MS UI Gothic", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.PropertyGrid.LineColor = SystemColors.ScrollBar;
            this.PropertyGrid.Location = new Point(0, 0x1a);
            this.PropertyGrid.Margin = new Padding(5, 4, 5, 4);
            this.PropertyGrid.Name = "propertyGrid";
            this.PropertyGrid.Size = new Size(0x184, 0x222);
            this.PropertyGrid.TabIndex = 7;
            this.m_componentComboBox.Dock = DockStyle.Top;
            this.m_componentComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_componentComboBox.FormattingEnabled = true;
            this.m_componentComboBox.Location = new Point(0, 0);
            this.m_componentComboBox.Margin = new Padding(5, 4, 5, 4);
            this.m_componentComboBox.Name = "componentComboBox";
            this.m_componentComboBox.Size = new Size(0x184, 0x1a);
            this.m_componentComboBox.Sorted = true;
            this.m_componentComboBox.TabIndex = 9;
            this.m_componentComboBox.SelectionChangeCommitted += new EventHandler(this.ComponentComboBox_SelectionChangeCommitted);
            this.AutoScaleDimensions = new SizeF(144f, 144f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.PropertyGrid);
            this.Controls.Add(this.m_componentComboBox);
            this.Margin = new Padding(5, 4, 5, 4);
            this.Name = "PropertyParts";
            this.Size = new Size(0x184, 0x23c);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// コンポーネント一覧コンボボックス用のアイテムを表します。
        /// </summary>
        private class ComponentItem
        {
            public IComponent Component;

            public ComponentItem(IComponent component)
            {
                this.Component = component;
            }

            /// <summary>
            /// Hash and equality follow the wrapped component's identity, which is what
            /// ComboBox.Items.Remove relies on to find the item.
            /// </summary>
            public override int GetHashCode()
            {
                return this.Component.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                return ((obj is ComponentItem) && ReferenceEquals(((ComponentItem) obj).Component, this.Component));
            }

            /// <summary>
            /// Builds the list label as "name (TypeName)": a component sited as button1 of type
            /// Button shows "button1 (Button)". Without a site a Control's Name is used, and
            /// otherwise the name is empty, giving " (TypeName)".
            /// </summary>
            public override string ToString()
            {
                string name;
                if (this.Component.Site != null)
                {
                    name = this.Component.Site.Name;
                }
                else if (this.Component is Control)
                {
                    name = (this.Component as Control).Name;
                }
                else
                {
                    name = "";
                }
                return (name + " (" + this.Component.GetType().Name + ")");
            }
        }
    }
}
