/*
 * Declares the abstract members each kind of scope supplies: the current procedure, the current
 * value, and the construct and object the code runs on. Thin accessors are built on them. The
 * current file and its references come from DefaultConstruct's file, and the engine status and the
 * plug-in manager come from the engine. The active flag read by the error reporters is kept per
 * scope unless a subclass overrides IsActive.
 */
using System;
using Landero;
using Landero.Model;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        public abstract PVariable CreateVariable(string name, PType type, bool flag);

        internal abstract Procedure CurrentProcedure();

        internal abstract ILanderoValue CurrentValue();

        internal abstract void SetCurrentValue(ILanderoValue value);

        public abstract Construct DefaultConstruct();

        internal abstract PObjectConstruct CurrentObject();

        internal abstract IDeclarationCode CurrentDeclaration();

        [System.Runtime.CompilerServices.SpecialName]
        internal virtual PObjectConstruct ObjectConstruct()
        {
            return CurrentObject();
        }

        /// <summary>
        /// Gives null when the parent is not a ConstructScope, the root included;
        /// ExecuteAssignEvent then uses the running object's scope instead.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal virtual ConstructScope ParentScopeHandle()
        {
            return ParentScope as ConstructScope;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public EngineState EngineStatus()
        {
            return Engine.EngineStatus;
        }

        /// <summary>
        /// While this is true, ReportErrorAt and ReportErrorWithArgs report nothing for this scope;
        /// ParseAs and IsFaulted set it.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public virtual bool IsActive()
        {
            return isActive;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual void SetActive(bool active)
        {
            isActive = active;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal ScriptScope ParentOwner()
        {
            return ParentScope;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public LanderoFile CurrentFile()
        {
            return this.DefaultConstruct().LanderoFile;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public PluginManager Plugins()
        {
            return Engine.PluginManager;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal string CurrentName()
        {
            return CurrentDeclaration().Name;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public ReferenceCollection References()
        {
            return DefaultConstruct().LanderoFile.References;
        }

        /// <summary>
        /// The type of それ, or null when there is no current value.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public PType CurrentType()
        {
            ILanderoValue value = CurrentValue();
            if (value != null)
            {
                return value.LanderoType;
            }
            return null;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void OnTypeChanged(PType type)
        {
        }

        /// <summary>
        /// The name of the current declaration and the scope's class name, formatted by a resource
        /// string.
        /// </summary>
        public override string ToString()
        {
            return String.Format(Resources.StringTable.GetString194(), CurrentName(), GetType().Name);
        }
    }

}
