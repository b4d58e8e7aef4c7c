using System.Reflection;
using System.Collections.Generic;
using Landero.TypeModel;
using System.Runtime.CompilerServices;
using Landero.CoreLibrary;

namespace Landero.TypeModel
{
    // 基本ライブラリの名前空間 PCommonLibaryとの違いは、どの名前空間にも帰属していないこと
    public class PNamespaceBaseLibary : PNamespacePlugin
    {
        internal PNamespaceBaseLibary(): base(typeof(ScriptEngine).Assembly)
        {
        }

        public override void LoadMember(bool throwsOnError)
        {
            // Loads only once; later calls return at once.
            if (isComplete) return;

            var plist = new List<PTypePlugin>();
            foreach (var t in assembly.GetTypes())
            {
                AddType(t, plist);
            }

            // The drawing values of window properties (Size, Point, Rectangle ...) come from arrays.
            PluginManager.Namespaces.AddConverter(new Converters.DrawingConverter());

            // SetMembers runs only after every type has been added, so each type can see all the others.
            foreach (var pt in plist)
            {
                pt.SetMembers();
            }

            isComplete = true;
        }

        public override string Location {
            get {
                var s = typeof(ScriptEngine).Assembly.Location;
                if (string.IsNullOrEmpty(s))
                {
                    // Falls back to the namespace name when the assembly has no file location.
                    s = typeof(ScriptEngine).Namespace;
                }
                return s;
            }
        }
    }
}
