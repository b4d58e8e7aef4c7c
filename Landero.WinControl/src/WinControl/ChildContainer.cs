/*
 * Exposes a WinForms control collection under a fixed name: children can be looked up by key,
 * taken as an array snapshot, or reached as the live collection.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Landero;
using System.Collections;

namespace Landero.WinControl
{
    [コード出力("", false), 非表示]
    public class ChildContainer : IObjectContainer , Landero.IObjectCollection
    {
        protected string name;
        protected Control.ControlCollection controls;

        public ChildContainer(string name , Control.ControlCollection controls)
        {
            this.name = name;
            this.controls = controls;
        }

        public bool TryGeyValue(string key, out ILanderoClass value)
        {
            // A key that exists but names a control not implementing ILanderoClass still gives
            // null and false.
            if (controls.ContainsKey(key))
            {
                value = controls[key] as ILanderoClass;
            }
            else
            {
                value = null;
            }
            return (value != null);
        }

        [非生成]
        public object[] 子部品一覧
        {
            get
            {
                // Copying into a new array means later adds or removes on the controls leave the
                // returned array unchanged.
                var result = new object[controls.Count];
                controls.CopyTo(result, 0);
                return result;
            }
        }

        [除外]
        public IList Children
        {
            // Returns the live collection itself, so edits through it change the control's
            // children.
            get { return controls; }
        }
        public string Name
        {
            get { return name; }
        }
    }
}
