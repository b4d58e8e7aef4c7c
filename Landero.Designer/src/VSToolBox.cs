/*
 * Keeps the tools of each category in a dictionary and shows only the selected category's tools as
 * the list's items. Adding, removing and switching categories keep that list in step. The tool the
 * surface uses is the list's selected item: the surface reads it, shows the cross cursor while it
 * is set, and clears it once a component is placed. Tools travel as a data object keyed by the
 * ToolboxItem type's full name. Data in other formats goes to a creator callback registered for
 * that format. Each overload that takes a designer host ignores the host and forwards the call.
 */
namespace Landero.Designer
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;

    /// <summary>
    /// The toolbox of the window designer: lists the tools of the selected category, and hands
    /// the chosen tool to the design surface, by a click on the surface or by dragging it there.
    /// </summary>
    [ToolboxItem(false)]
    public class VSToolBox : ListBox, IToolboxService
    {
        /// <summary>
        /// Created in the constructor and selected at start, so the box always begins with this
        /// category present.
        /// </summary>
        private const string DefaultCategory = "全般";
        /// <summary>
        /// Maps each category name to its tools in the order they were added. The list for the
        /// selected category is what Items shows.
        /// </summary>
        private readonly Dictionary<string, List<ToolboxItem>> m_categories = new Dictionary<string, List<ToolboxItem>>();
        /// <summary>
        /// Maps a data format to its callback. A second AddCreator for the same format replaces the
        /// first.
        /// </summary>
        private readonly Dictionary<string, ToolboxItemCreatorCallback> m_creators = new Dictionary<string, ToolboxItemCreatorCallback>();
        private string m_selectedCategory = DefaultCategory;
        /// <summary>
        /// Client point of the last mouse press, from which OnMouseMove measures the drag distance.
        /// </summary>
        private Point m_dragStart;

        public VSToolBox()
        {
            // Each tool is listed by its DisplayName property.
            this.DisplayMember = "DisplayName";
            this.m_categories.Add(DefaultCategory, new List<ToolboxItem>());
        }

        #region IToolboxService

        public CategoryNameCollection CategoryNames
        {
            get
            {
                // The names are copied into an array, so categories added later do not appear in a
                // collection already returned.
                return new CategoryNameCollection(new List<string>(this.m_categories.Keys).ToArray());
            }
        }

        public string SelectedCategory
        {
            get
            {
                return this.m_selectedCategory;
            }
            set
            {
                // Selecting an unknown category creates it empty, so the list shows nothing until
                // tools are added to it.
                if (!this.m_categories.ContainsKey(value))
                {
                    this.m_categories.Add(value, new List<ToolboxItem>());
                }
                this.m_selectedCategory = value;
                // Refresh rebuilds Items from the newly selected category.
                this.Refresh();
            }
        }

        public void AddCreator(ToolboxItemCreatorCallback creator, string format)
        {
            this.m_creators[format] = creator;
        }

        public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host)
        {
            this.AddCreator(creator, format);
        }

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host)
        {
            this.AddToolboxItem(toolboxItem);
        }

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host)
        {
            this.AddToolboxItem(toolboxItem, category);
        }

        public void AddToolboxItem(ToolboxItem toolboxItem)
        {
            // The tool goes into the selected category, so it appears in the list at once.
            this.AddToolboxItem(toolboxItem, this.m_selectedCategory);
        }

        public void AddToolboxItem(ToolboxItem toolboxItem, string category)
        {
            List<ToolboxItem> items;
            // A category is created the first time a tool is added to it.
            if (!this.m_categories.TryGetValue(category, out items))
            {
                items = new List<ToolboxItem>();
                this.m_categories.Add(category, items);
            }
            items.Add(toolboxItem);
            // Tools of other categories are stored only; Refresh shows them once their category is
            // selected.
            if (category == this.m_selectedCategory)
            {
                this.Items.Add(toolboxItem);
            }
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject)
        {
            // Only an IDataObject is understood; anything else yields null.
            IDataObject data = serializedObject as IDataObject;
            if (data == null)
            {
                return null;
            }
            // This is the format SerializeToolboxItem writes, so the stored tool is returned as it
            // is.
            if (data.GetDataPresent(typeof(ToolboxItem).FullName))
            {
                return (ToolboxItem) data.GetData(typeof(ToolboxItem).FullName);
            }
            // Data of another kind is turned into a tool by the creator registered for its format.
            foreach (KeyValuePair<string, ToolboxItemCreatorCallback> creator in this.m_creators)
            {
                // The first creator whose format the data holds wins, in dictionary enumeration
                // order.
                if (data.GetDataPresent(creator.Key))
                {
                    // The callback receives the whole data object and the format it matched.
                    return creator.Value(serializedObject, creator.Key);
                }
            }
            return null;
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host)
        {
            return this.DeserializeToolboxItem(serializedObject);
        }

        public ToolboxItem GetSelectedToolboxItem()
        {
            // Null when nothing is selected.
            return this.SelectedItem as ToolboxItem;
        }

        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host)
        {
            return this.GetSelectedToolboxItem();
        }

        public ToolboxItemCollection GetToolboxItems()
        {
            // Joins every category's tools, so a tool added to two categories appears twice.
            List<ToolboxItem> all = new List<ToolboxItem>();
            foreach (List<ToolboxItem> items in this.m_categories.Values)
            {
                all.AddRange(items);
            }
            return new ToolboxItemCollection(all.ToArray());
        }

        public ToolboxItemCollection GetToolboxItems(IDesignerHost host)
        {
            return this.GetToolboxItems();
        }

        public ToolboxItemCollection GetToolboxItems(string category)
        {
            List<ToolboxItem> items;
            if (!this.m_categories.TryGetValue(category, out items))
            {
                // An unknown category gives an empty collection and, unlike the setter, is not
                // created.
                return new ToolboxItemCollection(new ToolboxItem[0]);
            }
            return new ToolboxItemCollection(items.ToArray());
        }

        public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host)
        {
            return this.GetToolboxItems(category);
        }

        public bool IsSupported(object serializedObject, IDesignerHost host)
        {
            // The host is ignored; data counts as supported whenever it can be turned into a tool.
            return this.IsToolboxItem(serializedObject);
        }

        public bool IsSupported(object serializedObject, ICollection filterAttributes)
        {
            // The filter attributes are ignored; support means only that the data can be
            // deserialized.
            return this.IsToolboxItem(serializedObject);
        }

        public bool IsToolboxItem(object serializedObject)
        {
            // Answering runs a full deserialization, including a creator callback when one
            // matches.
            return this.DeserializeToolboxItem(serializedObject) != null;
        }

        public bool IsToolboxItem(object serializedObject, IDesignerHost host)
        {
            return this.IsToolboxItem(serializedObject);
        }

        /// <summary>
        /// Shows the tools of the selected category again.
        /// </summary>
        public override void Refresh()
        {
            // Suspends redrawing while the list is cleared and filled again.
            this.BeginUpdate();
            this.Items.Clear();
            List<ToolboxItem> items;
            if (this.m_categories.TryGetValue(this.m_selectedCategory, out items))
            {
                foreach (ToolboxItem item in items)
                {
                    this.Items.Add(item);
                }
            }
            this.EndUpdate();
            base.Refresh();
        }

        public void RemoveCreator(string format)
        {
            this.m_creators.Remove(format);
        }

        public void RemoveCreator(string format, IDesignerHost host)
        {
            this.RemoveCreator(format);
        }

        public void RemoveToolboxItem(ToolboxItem toolboxItem)
        {
            // Removes the tool from every category, one occurrence per list.
            foreach (List<ToolboxItem> items in this.m_categories.Values)
            {
                items.Remove(toolboxItem);
            }
            this.Items.Remove(toolboxItem);
        }

        public void RemoveToolboxItem(ToolboxItem toolboxItem, string category)
        {
            List<ToolboxItem> items;
            if (this.m_categories.TryGetValue(category, out items))
            {
                items.Remove(toolboxItem);
            }
            // The visible list changes only when the category is the one shown.
            if (category == this.m_selectedCategory)
            {
                this.Items.Remove(toolboxItem);
            }
        }

        /// <summary>
        /// A tool places one component; afterwards the pointer is back.
        /// </summary>
        public void SelectedToolboxItemUsed()
        {
            // With no selection, GetSelectedToolboxItem returns null and SetCursor returns false
            // until another tool is chosen.
            this.ClearSelected();
        }

        public object SerializeToolboxItem(ToolboxItem toolboxItem)
        {
            // The format name matches the one DeserializeToolboxItem looks for first.
            return new DataObject(typeof(ToolboxItem).FullName, toolboxItem);
        }

        /// <summary>
        /// While a tool is chosen the surface shows a cross cursor.
        /// </summary>
        public bool SetCursor()
        {
            // With no tool chosen, the cursor is left as it is and false is returned.
            if (this.GetSelectedToolboxItem() == null)
            {
                return false;
            }
            Cursor.Current = Cursors.Cross;
            return true;
        }

        public void SetSelectedToolboxItem(ToolboxItem toolboxItem)
        {
            // Null clears the selection, which returns the surface to the pointer.
            if (toolboxItem == null)
            {
                this.ClearSelected();
            }
            else
            {
                this.SelectedItem = toolboxItem;
            }
        }

        #endregion

        #region ドラッグ

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Recorded on every press, whatever the button, and read when the mouse moves.
            this.m_dragStart = e.Location;
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Dragging the chosen tool further than the system drag size starts a drag the surface
        /// accepts.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Only a left-button move can start a drag.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            Size dragSize = SystemInformation.DragSize;
            // A drag begins once either distance reaches its limit. With a drag size of 4 by 4, a
            // move of 3 across and 5 down starts one.
            if (Math.Abs(e.X - this.m_dragStart.X) < dragSize.Width && Math.Abs(e.Y - this.m_dragStart.Y) < dragSize.Height)
            {
                return;
            }
            ToolboxItem item = this.GetSelectedToolboxItem();
            if (item != null)
            {
                // The data is the object SerializeToolboxItem makes, so DeserializeToolboxItem can
                // read the tool back when it is dropped.
                this.DoDragDrop(this.SerializeToolboxItem(item), DragDropEffects.Copy);
            }
        }

        #endregion
    }
}
