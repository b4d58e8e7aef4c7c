/*
 * Lets a type name create objects of one script type and bind them to a name. CreateObject and
 * CreateControl both ask the ObjectFactory for a new object with no argument phrases. When a name
 * is given, the object is registered as a program variable and attached to the factory's frame,
 * and a control also takes the name as its Name. The ptype field fixes which type is created and
 * supplies Name and ToString.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;
using System.Windows.Forms;

namespace Landero.RuntimeModel
{
    public sealed class PTypeNameRdr : PTypeName
    {
        public readonly PType ptype;
        private ScriptEngine engine;
        private ObjectFactory script;
        internal PTypeNameRdr(ObjectFactory script, PType ptype)
        {
            this.script = script;
            this.engine = script.engine;
            this.ptype = ptype;
        }
        /// <summary>
        /// The result depends on what was created: a Control is returned as the managed object
        /// itself, anything else as its PObject wrapper. A null name skips registration, and a null
        /// from the factory is passed on as null.
        /// </summary>
        public override object CreateObject(string 名前)
        {
            PObject obj = script.CreateObject(this.ptype, false, new IPhrase[0]);
            if (obj == null) return null;
            object ret = obj.ManagedObject;
            Control control = ret as Control;
            if (control != null)
            {
                this.SetControl(名前, obj, control);
                return ret;
            }
            else
            {
                if (名前 != null)
                {
                    obj.SetVariable(script.frame, 名前);
                    script.SetProgramVariable(名前, obj);
                }
                return obj;
            }
        }

        /// <summary>
        /// If the created object is not a Control, control is null, SetControl does nothing, and
        /// null is returned even though an object was created.
        /// </summary>
        public override Control CreateControl(string 名前)
        {
            PObject obj = script.CreateObject(this.ptype, false, new IPhrase[0]);
            if (obj == null) return null;
            Control control = obj.ManagedObject as Control;
            SetControl(名前, obj, control);
            return control;
        }

        private void SetControl(string 名前, PObject obj, Control control)
        {
            // Both the name and the control must be non-null; otherwise nothing is named or
            // registered.
            if (名前 != null && control != null)
            {
                control.Name = 名前;
                script.SetProgramVariable(名前, obj);
                obj.SetVariable(script.frame, 名前);
            }
        }


        public override string ToString()
        {
            return this.ptype.Name;
        }
        public override string Name
        {
            get { return this.ptype.Name; }
        }
    }
}
