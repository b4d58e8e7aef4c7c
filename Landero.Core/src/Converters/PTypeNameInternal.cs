using System.Windows.Forms;
using Landero;
using Landero.Model;
using Landero.TypeModel;
using Landero.RuntimeModel;

namespace Converters
{
    /// <summary>
    /// A type name a plug-in method asks for as PTypeName: it makes objects of the type written in
    /// the script, the name given becoming a variable of the script that holds the new object.
    /// </summary>
    internal sealed class PTypeNameInternal : PTypeName
    {
        private readonly ScriptScope scope;
        private readonly IPhrase typePhrase;

        internal PTypeNameInternal(ScriptScope scope, IPhrase typePhrase)
        {
            this.scope = scope;
            this.typePhrase = typePhrase;
        }

        public override string Name
        {
            get { return typePhrase.ActualText; }
        }

        public override object CreateObject(string 名前)
        {
            PType type = scope.ResolveType(typePhrase);
            if (type == null)
            {
                throw new LanderoException(305, typePhrase.ActualText);
            }
            ILanderoValue instance = scope.CreateInstanceOfType(type, false);
            if (!string.IsNullOrEmpty(名前))
            {
                scope.DeclareVariable(名前, instance, scope.CurrentFile().StrictDeclaration);
                scope.BindNamedEvents(名前, instance);
            }
            IPObject pobject = instance as IPObject;
            return pobject != null ? pobject.ManagedObject : instance;
        }

        public override Control CreateControl(string 名前)
        {
            return CreateObject(名前) as Control;
        }
    }
}
