using System;

namespace Landero.Debugger
{
    /// <summary>
    /// A child in the inspector that is expanded only when it is opened: its name, the name of
    /// its type, and the value that gives its own inspect data then.
    /// </summary>
    [Serializable]
    public class VirtualInspectData : IInspectData
    {
        public readonly string Name;
        public readonly string TypeName;
        public readonly IInspectable Target;

        public VirtualInspectData(string name, string typeName, IInspectable target)
        {
            Name = name;
            TypeName = typeName;
            Target = target;
        }

        public VirtualInspectData(string name, IInspectable target)
            : this(name, null, target)
        {
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
