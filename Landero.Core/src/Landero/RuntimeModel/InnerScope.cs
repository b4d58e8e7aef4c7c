/*
 * Runs one recursion frame inside a procedure. It keeps a private slot array for its own inner
 * variables and a variable stack for locals it creates itself. Inner variables that this frame
 * owns are read and written in its slot array, and other variables fall back to ScopeBase, which
 * is built on the recursing frame, or to the parent frame. Context properties such as the current
 * procedure are taken from the parent frame, and only Value is held per frame.
 */
using System.Collections.Generic;
using System.Linq;
using Landero.Host;
using Landero.Model;
using Landero.Parse;
using Landero.TypeModel;
using Landero.Model.Products;
namespace Landero.RuntimeModel
{
    internal class InnerScope:ScopeBase
    { 
        
        #region members and constructor
        
        /// <summary>creates a recursing frame and stores the parent for locals (other frames) search
        /// </summary>
        internal InnerScope(ScriptEngine engine,ParentFrame parentFrame, ParentFrame recursingFrame, VariableList innerVariables)
        :base(engine,recursingFrame)
        {
            // The parent frame answers local lookups and context queries. The recursing frame goes
            // to the base and shares its iVlist, and this frame sits one level deeper: recursing
            // level 2 gives level 3 here.
            this.parentFrame = parentFrame;
            this.iVlist = recursingFrame.iVlist;
            this.recursionLevel = recursingFrame.RecursionLevel+1;
            // There is one slot per inner variable, addressed by IndexInScope, and every slot
            // stays null until it is assigned.
            this.scope = new ILanderoValue[innerVariables.Count];
            this.innerVariables = innerVariables;
        }
        #endregion
                
        #region variables handling
        /// <summary>
        /// Ownership is decided by reference identity of the variable list, so an inner variable
        /// from another frame's list goes to the base even if its name matches. An IndexInScope of
        /// -1 means the variable has no slot here.
        /// </summary>
        public override bool TryGetValue(PInnerVariable variable, out ILanderoValue value)
        {
            // is my own recursing frame variable?
            if (variable.InnerVariables == this.innerVariables && variable.IndexInScope != -1)
            {
                value = this.scope[variable.IndexInScope];
                return true;
            }
            else
                return base.TryGetValue(variable, out value);
        }

        protected override bool TryAssignVariable(PVariable variable, ILanderoValue value)
        {
            if (variable.Kind == VariableKind.Inner)
            {
                // A Kind of Inner is taken to mean that the object is a PInnerVariable.
                PInnerVariable innerVariable = variable as PInnerVariable;
                // i am the owner
                if (innerVariable.InnerVariables == this.innerVariables
                    && innerVariable.IndexInScope != -1)
                {
                    StoreInnerValue(variable, value, innerVariable);
                    return true;
                }
            }
            return base.TryAssignVariable(variable, value);
        }
        /// <summary>
        /// A name found in this frame's own stack is assigned here. Otherwise the parent frame sets
        /// it, or, when noVariableCheck is true, an error is reported and null is returned.
        /// </summary>
        internal override PVariable ResolveVariable(string name, ILanderoValue value, bool noVariableCheck)
        {
            // check if recursion has locally declared this variable
            PVariable localVar = null;
            if (TryFindVariable(name, out localVar))
            {
                // The result of the assignment is not checked, and the found variable is returned
                // either way.
                TryAssignVariable(localVar, value);
            }
            else
            {
                if (!noVariableCheck)
                {
                    // get final value from parent
                    localVar=this.parentFrame.SetVariable(name, value, noVariableCheck);
                }
                else
                {
                    this.ReportError(122,name);
                    return null;
                }
            }
            return localVar;
        }
        public override bool TryFindVariable(string name, out PVariable foundVariable)
        {
            // Only this frame's variable stack is searched, not its inner variables or the parent
            // frame.
            return this.vs.TryFind(name, out foundVariable);
        }
        public override bool TryGetValue(PLocalVariable variable, out ILanderoValue value)
        {
            // This frame's stack is tried first and then the parent frame. With no parent frame
            // the value is null and the result is false.
            if (this.vs.TryGetValue(variable, out value))
                return true;
            if(this.parentFrame!=null)
                return this.parentFrame.GetValue(variable, out value);
            value = null;
            return false;
        }
        public override bool TryGetValue(PArgVariable variable, out ILanderoValue value)
        {

            PVariable foundVariable;
            // A local in this frame with the same name as the argument shadows it.
            if (TryFindVariable(variable.Name, out foundVariable))
            {
                return GetValue(foundVariable, out value);
            }
            else
                return base.TryGetValue(variable, out value);
        }
        /// <summary>
        /// Ordinary declarations go to the parent frame, so the variable lives in the procedure
        /// frame. With noErrorOnExisting true the variable lives only in this frame and is bound to
        /// null, and a name that is already declared here yields null.
        /// </summary>
        public override PVariable CreateVariable(string name, Landero.TypeModel.PType type, bool noErrorOnExisting)
        {
            PVariable xxx;
            if (!noErrorOnExisting)
            {
                // only check parent for var... this is not to look for locals by the recursing procedure
                xxx = this.parentFrame.CreateVariable(name, type, noErrorOnExisting);
            }
            else
            {
                // ok. create a variable, the hard way (no handle in the var stack)
                if (this.vs.IsDeclared(name))
                    xxx = null;
                else
                {
                    xxx = new PLocalVariable(name, type, this.CurrentProcedure);
                    this.vs.Bind(xxx, null);
                    // A watcher is registered only when a listener is attached, and it is keyed by
                    // the variable's name.
                    if (this.Listener != null)
                        this.Listener.Watchers.Register(new LocalVariableWatcher(xxx), xxx.Name);
                }
            }
            if (xxx == null)
                return null;
            return xxx;
        }
        /// <summary>
        /// The list is filled in this order: inner variables, then this frame's locals, then the
        /// parent chain upward.
        /// </summary>
        internal override void CollectVariables(List<PVariable> list)
        {
            // my own variables
            foreach (PVariable vv in this.innerVariables)
            {
                list.Add(vv);
            }
            // locals of this frame
            foreach (PVariable vv in this.vs.Variables)
            {
                list.Add(vv);
            }
            // go on going up 
            if (this.parentFrame != null)
                this.parentFrame.CollectVariables(list);
        }
        #endregion      

        #region delegated getters, properties
        /// <summary>
        /// The recursion frame reports the same procedure, construct and scope as its parent frame.
        /// </summary>
        internal override Procedure CurrentProcedure
        {
            get { return this.parentFrame.CurrentProcedure; }
        }
        public override Construct CurrentConstruct
        {
            get { return this.parentFrame.CurrentConstruct; }
        }
        internal override PObjectConstruct CurrentObjectConstruct
        {
            get { return this.parentFrame.CurrentObjectConstruct; }
        }
        internal override ScopeInfo CurrentScope
        {
            get { return this.parentFrame.CurrentScope; }
        }
        /// <summary>
        /// Unlike the other properties, Value is stored in this frame and is not forwarded.
        /// </summary>
        internal override ILanderoValue Value
        {
            get
            {
                return this._self;
            }
            set
            {
                this._self = value;
            }
        }
        /// <summary>
        /// Setting this property changes the parent frame's state, so the change is seen by every
        /// frame that uses that parent.
        /// </summary>
        public override bool IsSealed
        {
            get
            {
                return this.parentFrame.IsSealed;
            }
            set
            {
                this.parentFrame.IsSealed = value;
            }
        }
        internal override IDeclarationCode DeclarationCode
        {
            get { return this.parentFrame.DeclarationCode; }
        }
        internal override ExecutionHook Listener
        {
            get
            {
                return this.parentFrame.Listener;
            }
            set
            {
                this.parentFrame.Listener = value;
            }
        }
        #endregion
    }
}
