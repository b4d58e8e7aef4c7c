/*
 * Defines the overload-match enums and the scopes a procedure runs in: ProcedureRunner builds a
 * ProcedureScope and runs the procedure's statements in it. ObjectScope holds an object's fields,
 * ProcedureScope holds argument and local slots, BlockScope and InnerBlockScope nest inside those,
 * and GlobalScope sits at the top. Reads, writes, procedure lookups and overload searches check
 * the current scope first and then pass to outerScope, so a name resolves in the nearest enclosing
 * scope. Each scope keeps numbered variables in an array (fieldValues, argumentValues or
 * slotValues) and keeps variables with index -1 or created at run time in a name-keyed
 * VariableTable. Nested procedure and block scopes take sharedContext from their caller or context
 * and sit one depth lower.
 */
using System;
using System.Collections.Generic;
using Landero.Model.Phrase;
using Landero.Parser;
using Landero.RuntimeModel;
using Landero.Debugger;

namespace Landero.TypeModel
{
	/// <summary>
	/// This interface is implemented to PClass-If the complement with the particle is customized or with the customized type requirements.
	/// </summary>
	public interface IParticleComplement : IComplement, ILanderoClass
	{
		IPParticle Particle { get; set; }
		PType ValueType { get; }
	}

	/// <summary>
	/// FindOverload below accepts an outer scope's result only when it is PerfectMatch or Match,
	/// and reports Mismatch when no single candidate remains.
	/// </summary>
	public enum MatchLevel
	{
		PerfectMatch = 0,
		Match = 1,
		Mismatch = 2,
		MissingOne = 3,
	}

	public enum MatchResult
	{
		Passed = 0,
		CountMatched = 1,
		CountPerfect = 2,
		Mismatch = 3,
		Missing = 4,
	}
}
namespace Landero
{
    using Model;
    using TypeModel;
    using RuntimeModel;

    internal partial class ProcedureRunner : RunnerBase
    {
        /// <summary>
        /// Only stores the object scope and procedure; CreateScope uses them later to build the
        /// execution scope.
        /// </summary>
        public ProcedureRunner(ObjectScope objectScope, Procedure procedure)
            : base(objectScope.Engine)
        {
            this.objectScope = objectScope;
            this.procedure = procedure;
        }

        /// <summary>
        /// Uses the two-argument ProcedureScope constructor, so the new scope has no caller and
        /// takes no sharedContext or depth from one.
        /// </summary>
        protected override ExecutionScopeBase CreateScope()
        {
            return new ProcedureScope(procedure, objectScope);
        }


        /// <summary>
        /// A scope that starts in any state other than None skips the body entirely.
        /// </summary>
        protected override void ExecuteBody(ExecutionScopeBase scope)
        {
            if (scope.InitialState != ControlState.None)
            {
                return;
            }
            scope.ExecuteStatements(procedure.Statements);

            // An Exit state is reset to None here, so leaving the procedure does not pass on to
            // the code that called it; other states such as ExitLoop are left as they are.
            if (scope.State == ControlState.Exit)
            {
                scope.SetState(ControlState.None);
            }
        }

        /// <summary>
        /// A name the procedure does not declare as a special variable is silently ignored.
        /// </summary>
        protected override void SetSpecialVariable(ExecutionScopeBase scope, string name, ILanderoValue value)
        {
            PVariable specialVariable = procedure.GetSpecialVariable(name, false);
            if (specialVariable != null)
            {
                scope.Assign(specialVariable, value);
            }
        }
    }
}
namespace Landero.RuntimeModel
{
    using System.Collections.Generic;
    using Landero.Host;
    using Landero.Model;
    using Landero.Parser;
    using Landero.TypeModel;
    using Landero.ComponentModel;
    using Landero.Debugger;
    using Landero.Host.Process;
    using Quamelio.Hosting;

    internal partial class ObjectScope : ObjectScopeBase
    {
        /// <summary>
        /// Numbers the construct's fields into one fieldValues array, adding the static variables
        /// after them when includeStatic is true, as GlobalScope passes. Example: three fields and
        /// two statics with includeStatic give count 5, fields 0 to 2 and statics 3 and 4; without
        /// statics count is 3. When count is 0, no array is made and no index is assigned.
        /// </summary>
        internal ObjectScope(ScriptEngine engine, PObjectConstruct objectConstruct, bool includeStatic)
            : base(engine)
        {
            // Runs first so that outerScope is in place before the object's own storage is built.
            this.ResolveParent(engine, objectConstruct.Inheritance);
            this.objectConstruct = objectConstruct;
            this.construct = (objectConstruct.LanderoType as Construct);
            this.variableTable = new VariableTable();
            int index = 0;
            int count = this.construct.FieldVariables.Count + (includeStatic ? this.construct.StaticVariables.Count : 0);
            if (0 < count)
            {
                this.fieldValues = new ILanderoValue[count];
                foreach (フィールド変数定義 フィールド変数定義 in this.construct.Fields)
                {
                    フィールド変数定義.FieldIndex = index++;
                }
                if (includeStatic)
                {
                    foreach (フィールド変数定義 フィールド変数定義 in this.construct.StaticVariables)
                    {
                        フィールド変数定義.FieldIndex = index++;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the scope that names fall back to: the parent object's scope when the parent is a
        /// PObjectConstruct, otherwise the engine's global instance scope, otherwise null, which
        /// makes this scope the end of the chain.
        /// </summary>
        internal void ResolveParent(ScriptEngine engine, IPObject parent)
        {
            if (parent is PObjectConstruct)
            {
                outerScope = (parent as PObjectConstruct).Scope;
                return;
            }
            if (engine.GlobalInstance != null)
            {
                outerScope = engine.GlobalInstance.Scope;
                return;
            }
            outerScope = null;
        }

        /// <summary>
        /// Handles only fields declared by this construct and passes all others to the base class.
        /// </summary>
        public override bool TryGetValue(フィールド変数定義 field, out ILanderoValue value)
        {
            if (field.DeclaringType == this.construct)
            {
                // A static field read through a non-static instance is taken from the static
                // instance. If there is no static instance the read fails, and if the static
                // instance is this object the read falls through to local storage.
                if (field.IsStatic && !this.objectConstruct.IsStatic)
                {
                    IPObject iPObject = FindStaticInstance(construct);
                    if (iPObject == null)
                    {
                        value = null;
                        return false;
                    }
                    else if (iPObject != this.objectConstruct)
                    {
                        value = iPObject.LanderoType.GetFieldValue(iPObject, field);
                        return true;
                    }
                }
                // FieldIndex -1 marks a field that has no slot in fieldValues, so its value lives
                // in variableTable.
                if (field.FieldIndex == -1)
                {
                    value = this.variableTable[field];
                }
                else
                {
                    value = this.fieldValues[field.FieldIndex];
                }
                return true;
            }
            return base.TryGetValue(field, out value);
        }

        /// <summary>
        /// Mirrors the field read: a static field set through a non-static instance is written to
        /// the static instance, and fails when there is none. Numbered fields go to fieldValues and
        /// index -1 goes to variableTable.
        /// </summary>
        protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
        {
            if (variable.Kind == VariableKind.Field)
            {
                フィールド変数定義 フィールド変数定義 = variable as フィールド変数定義;
                if (フィールド変数定義.DeclaringType == this.construct)
                {
                    if (フィールド変数定義.IsStatic && !this.objectConstruct.IsStatic)
                    {
                        IPObject iPObject = FindStaticInstance(construct);
                        if (iPObject != null)
                        {
                            iPObject.LanderoType.SetFieldValue(iPObject, フィールド変数定義, value);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (フィールド変数定義.FieldIndex == -1)
                        {
                            this.variableTable[フィールド変数定義] = value;
                        }
                        else
                        {
                            this.fieldValues[フィールド変数定義.FieldIndex] = value;
                        }
                        return true;
                    }
                }
            }

            // Variables that are not fields of this construct go to the outer scope, and the write
            // fails at the end of the chain.
            return outerScope != null && outerScope.Assign(variable, value);
        }

        /// <summary>
        /// Looks for the name in this scope, then in the outer scope. If it is found in neither and
        /// mustExist is false, a new untyped field is created and stored in variableTable, outside
        /// the fieldValues array that the constructor sized. If mustExist is true, an error is
        /// raised instead.
        /// </summary>
        internal override PVariable SetVariable(string name, ILanderoValue value, bool mustExist)
        {
            PVariable pVariable;

            if (TryGetVariable(name, out pVariable))
            {
                SetVariableValue(pVariable, value);
            }
            else if (outerScope != null && outerScope.TryGetVariable(name, out pVariable))
            {
                outerScope.Assign(pVariable, value);
            }
            else
            {
                if (!mustExist)
                {
                    pVariable = new フィールド変数定義(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.construct);
                    this.variableTable.Add(pVariable, value);
                }
                else
                {
                    RaiseError(ErrorCodes.UvariableNotExistsInMember, name);
                }
            }
            return pVariable;
        }

        /// <summary>
        /// An object scope has no locals of its own, so local reads always go outward and fail at
        /// the top of the chain.
        /// </summary>
        public override bool TryGetValue(PLocalVariable localVariable, out ILanderoValue value)
        {
            if (outerScope != null)
            {
                return outerScope.TryReadVariable(localVariable, out value);
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Declared fields are checked before variableTable entries and statics, so a name created
        /// at run time cannot shadow a declared field.
        /// </summary>
        public override bool TryGetVariable(string name, out PVariable variable)
        {
            return this.construct.FieldVariables.TryGetVariable(name, out variable) || this.variableTable.TryGetVariable(name, out variable) || this.construct.StaticVariables.TryGetVariable(name, out variable);
        }

        /// <summary>
        /// Only variableTable is checked for a duplicate, and a duplicate gives null. isLocal is
        /// ignored, because every declaration at object level becomes a field.
        /// </summary>
        public override PVariable DeclareVariable(string name, PType type, bool isLocal)
        {
            if (this.variableTable.Contains(name))
            {
                return null;
            }
            フィールド変数定義 フィールド変数定義 = new フィールド変数定義(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.Construct);
            this.variableTable.Add(フィールド変数定義, null);
            return フィールド変数定義;
        }

        /// <summary>
        /// Procedures of this construct take precedence over those of enclosing scopes with the
        /// same name.
        /// </summary>
        public override bool TryGetProcedure(string name, out Procedure procedure)
        {
            if (this.construct.Procedures.TryGetProcedure(name, out procedure))
            {
                return true;
            }

            if (this.outerScope != null)
            {
                return this.outerScope.TryGetProcedure(name, out procedure);
            }
            procedure = null;
            return false;
        }

        /// <summary>
        /// Gathers candidates from this construct, then from outer scopes if no perfect match was
        /// found. Returns a procedure only when exactly one candidate survives or this construct
        /// alone found exactly one. Example: two local candidates plus an outer PerfectMatch are
        /// cleared down to the outer one and give PerfectMatch. Two local candidates plus a new
        /// outer Match make three, which gives Mismatch and null.
        /// </summary>
        public override MatchLevel FindOverload(IProcedurePrototype prototype, out 手順定義 procedure)
        {
            OverloadCollection overloadCollection = new OverloadCollection();
            MatchLevel matchLevel = this.Construct.TryGetMethodInfo(prototype, overloadCollection, false);
            // Saved before outer results are merged. If this construct found one candidate and the
            // outer scope adds a different Match, the count becomes 2, but FirstItem is still
            // returned.
            bool singleMatch = overloadCollection.Count == 1;
            if (matchLevel != MatchLevel.PerfectMatch)
            {
                MatchLevel outerLevel;
                if (this.outerScope != null)
                {
                    outerLevel = this.outerScope.FindOverload(prototype, out procedure);
                }
                else
                {
                    outerLevel = MatchLevel.Mismatch;
                    procedure = null;
                }
                // If the outer result is a Mismatch or worse, matchLevel keeps the local level.
                if (outerLevel == MatchLevel.PerfectMatch || outerLevel == MatchLevel.Match)
                {
                    if (outerLevel == MatchLevel.PerfectMatch)
                    {
                        // An outer perfect match replaces every weaker local candidate.
                        overloadCollection.Clear();
                    }
                    matchLevel = outerLevel;
                    if (!overloadCollection.HasOverload(procedure))
                    {
                        overloadCollection.Add(procedure);
                    }
                }
            }
            if (overloadCollection.Count == 1 || singleMatch)
            {
                procedure = overloadCollection.FirstItem;
            }
            else
            {
                procedure = null;
                matchLevel = MatchLevel.Mismatch;
            }
            return matchLevel;
        }

        /// <summary>
        /// The dictionary is created on first use. Because Dictionary.Add throws on a duplicate
        /// key, each event can have only one handler here.
        /// </summary>
        internal void AddConstructEvent(ConstructEvent constructEvent, Delegate handler)
        {
            if (this.constructEvents == null)
            {
                this.constructEvents = new Dictionary<ConstructEvent, Delegate>();
            }
            this.constructEvents.Add(constructEvent, handler);
        }

        /// <summary>
        /// Does nothing if no handler was ever registered or none exists for this event. The
        /// handler receives this scope's object and the target.
        /// </summary>
        internal void RaiseConstructEvent(ConstructEvent constructEvent, PObjectConstruct target)
        {
            Delegate @delegate;
            if (this.constructEvents == null)
            {
                return;
            }
            if (this.constructEvents.TryGetValue(constructEvent, out @delegate))
            {
                (@delegate as ConstructEventHandler).Invoke(this.objectConstruct, target);
            }
        }

        internal override IDeclarationCode DeclarationCode
        {
            get
            {
                return this.construct;
            }
        }

        #region ObjectScopeBase の実装

        internal override Procedure EntryCode
        {
            get
            {
                return this.construct.EntryCode;
            }
        }

        public override Construct Construct
        {
            get
            {
                return this.construct;
            }
        }

        internal override PObjectConstruct ObjectConstruct
        {
            get
            {
                return this.objectConstruct;
            }
        }

        /// <summary>
        /// Adds fields, statics and variables created at run time, then recurses only when the
        /// outer scope is another ObjectScope, so other kinds of outer scope are not listed.
        /// </summary>
        internal override void CollectVariables(List<PVariable> variables)
        {
            foreach (PVariable pVariable in this.construct.Fields)
            {
                variables.Add(pVariable);
            }
            foreach (PVariable staticVariable in this.construct.StaticVariables)
            {
                variables.Add(staticVariable);
            }
            foreach (PVariable dynamicVariable in this.DynamicVariables.Variables)
            {
                variables.Add(dynamicVariable);
            }
            if (this.outerScope is ObjectScope)
            {
                (this.outerScope as ObjectScope).CollectVariables(variables);
            }
        }
        #endregion
    }

    internal sealed partial class ProcedureScope : ExecutionScopeBase
    {
        /// <summary>
        /// Inherits the caller's sharedContext and sits one level deeper: a caller at depth 2 gives
        /// depth 3. With a null caller, this is the same as the two-argument constructor.
        /// </summary>
        internal ProcedureScope(Procedure procedure, ObjectScope objectScope, ObjectScopeBase caller)
            : this(procedure, objectScope)
        {
            if (caller != null)
            {
                this.sharedContext = caller.sharedContext;
                this.callerScope = caller;
                this.depth = caller.Depth + 1;
            }
        }

        /// <summary>
        /// Sizes argumentValues for the regular plus extra parameters, for example two parameters
        /// and one extra give 3. slotValues gets one slot for each PLocalVariable in
        /// LocalVariables, and other kinds in that list get none.
        /// </summary>
        internal ProcedureScope(Procedure procedure, ObjectScope objectScope)
            : base(objectScope.Engine, null)
        {
            this.procedure = procedure;
            this.construct = procedure.Construct;
            this.objectConstruct = objectScope.ObjectConstruct;
            this.outerScope = objectScope;
            int extraCount = 0;
            if (procedure.ExtraParameters != null)
            {
                extraCount += procedure.ExtraParameters.Count;
            }
            this.variableTable = new VariableTable();
            this.argumentValues = new ILanderoValue[procedure.Parameters.Length + extraCount];
            int localCount = 0;
            foreach (PVariable item in procedure.LocalVariables)
            {
                if (item is PLocalVariable)
                {
                    localCount++;
                }
            }
            this.slotValues = new ILanderoValue[localCount];
        }

        /// <summary>
        /// Binds the arguments by position, runs the body, turns stray loop-control states into
        /// errors, and checks that a required result was set. A null args array skips binding and
        /// its missing-argument checks.
        /// </summary>
        internal ILanderoValue RunWithArguments(params ILanderoValue[] args)
        {
            if (args != null)
            {
                IUserParameter[] parameters = this.procedure.Parameters;
                for (int index = 0; index < parameters.Length; index++)
                {
                    // Only variable parameters are bound, but positions still count every
                    // parameter, so a parameter of another kind uses up its index in args.
                    IUserParameter local = parameters[index];
                    if (local is IVariableParameter)
                    {
                        IVariableParameter parameter = local as IVariableParameter;
                        // A missing argument becomes null here and passes the type check, so the
                        // count check below reports it. Example: three variable parameters and two
                        // args give null at index 2 and the missing-information error.
                        ILanderoValue value = index < args.Length ? args[index] : null;
                        if (value != null && !parameter.Variable.AcceptsType(value.LanderoType))
                        {
                            // Errors are raised on the caller when there is one, so they are
                            // reported at the call rather than inside the callee.
                            var errorScope = this.callerScope != null ? this.callerScope : this;
                            // Only 実補語定義 parameters have a particle to name in the message, and
                            // others pass an empty string.
                            if (local is 実補語定義)
                            {
                                errorScope.RaiseError(ErrorCodes.ProcedureArgumentsTypeUnmatch2, (local as 実補語定義).Particle.Text, parameter.Variable.ValueType.Name);
                            }
                            else
                            {
                                errorScope.RaiseError(ErrorCodes.ProcedureArgumentsTypeUnmatch2, "", parameter.Variable.ValueType.Name);
                            }
                            return null;
                        }
                        if (index >= args.Length)
                        {
                            (this.callerScope != null ? this.callerScope : this).RaiseError(new LanderoException("必要な情報が不足しています。"));
                            return null;
                        }
                        base.Assign(parameter.Variable, args[index]);
                    }
                }
            }
            // If preparation fails, null is returned without running any statement.
            if (!this.PrepareExecution())
            {
                return null;
            }
            this.ExecuteStatements(this.procedure.Statements);
            // ExitLoop or ContinueLoop reaching this point means a loop break or continue ran
            // outside any loop, which is an error. Exit is consumed so that it does not pass on to
            // the caller.
            switch (this.state)
            {
                case ControlState.ExitLoop:
                case ControlState.ContinueLoop:
                    this.RaiseError(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
                    break;
                case ControlState.Exit:
                    SetState(ControlState.None);
                    break;
            }
            // After the reset above, None means the body reached its end or exited, so a
            // required result that was never set is reported.
            if (!this.hasReturned && this.procedure.IsReturnRequired && this.state == ControlState.None)
            {
                this.RaiseError(new LanderoException("この手順では必ず結果を返す必要があります。"));
            }
            // This is null when the body never set a result, even after the error above was
            // raised.
            return this.result;
        }

        /// <summary>
        /// A null value or a procedure with no declared return type accepts anything. An
        /// unassignable value throws instead of going through RaiseError, and hasReturned stays
        /// false in that case.
        /// </summary>
        internal override void SetReturnValue(ILanderoValue value)
        {
            var type = this.procedure.ReturnValueType;
            if (value == null || type == null || type.IsAssignable(value.LanderoType))
            {
                base.SetReturnValue(value);
                this.hasReturned = true;
                return;
            }
            throw new LanderoException("戻り値は、" + type.Name + "型でなければなりません。");
        }

        /// <summary>
        /// Adds this scope's callees, then walks the caller chain, giving the call stack from the
        /// innermost scope outward.
        /// </summary>
        internal override void CollectCallees(List<InspectorCalleeInfo> callees)
        {
            base.CollectCallees(callees);
            if (this.callerScope != null)
            {
                this.callerScope.CollectCallees(callees);
            }
        }

        /// <summary>
        /// Rejects arguments of other procedures. A by-reference argument slot holds a
        /// PVariableNameInternal wrapper that is read through, while a by-value slot holds the
        /// value itself.
        /// </summary>
        public override bool TryGetValue(PArgVariable argVariable, out ILanderoValue value)
        {
            PArgVariable PArgVariable = argVariable;
            if (PArgVariable.Declared != this.procedure)
            {
                throw new ArgumentException("不適切な変数操作です。" + argVariable.Name);
            }
            if (PArgVariable.IsRef)
            {
                PVariableNameInternal pvi = this.argumentValues[PArgVariable.ArgumentIndex] as PVariableNameInternal;
                value = pvi.GetValue<ILanderoValue>();
            }
            else
            {
                value = this.argumentValues[PArgVariable.ArgumentIndex];
            }
            return true;
        }

        /// <summary>
        /// Locals with no declaring procedure are accepted. Index -1 marks a local declared at run
        /// time in DeclareVariable, whose value is kept in variableTable.
        /// </summary>
        public override bool TryGetValue(PLocalVariable localVariable, out ILanderoValue value)
        {
            PLocalVariable pLocalVariable = localVariable;
            if (pLocalVariable.Declared != null && pLocalVariable.Declared != this.procedure)
            {
                throw new ArgumentException("不適切な変数操作です。" + localVariable.Name);
            }
            if (pLocalVariable.LocalIndex == -1)
            {
                return this.variableTable.TryGetValue(localVariable, out value);
            }
            else
            {
                value = this.slotValues[pLocalVariable.LocalIndex];
                return true;
            }
        }

        /// <summary>
        /// Stores to arguments and locals of this procedure and passes every other variable, such
        /// as fields, to the object scope.
        /// </summary>
        protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
        {
            if (variable.Kind == VariableKind.Argument)
            {
                PArgVariable argvar = variable as PArgVariable;
                if (argvar.Declared != this.procedure)
                {
                    throw new ArgumentException("不適切な変数操作です。" + variable.Name);
                }
                // Assigning a plain value to a by-reference argument writes through the wrapper to
                // the referenced variable, and assigning a PVariableName replaces the slot,
                // binding a new reference. If the slot holds no wrapper, the write is dropped.
                if (argvar.IsRef && !(value is PVariableName))
                {
                    var vari = this.argumentValues[argvar.ArgumentIndex] as PVariableNameInternal;
                    if (vari != null)
                        vari.SetValue<ILanderoValue>(value);
                }
                else
                {
                    this.argumentValues[argvar.ArgumentIndex] = value;
                }
            }
            else if (variable is PLocalVariable)
            {
                PLocalVariable pLocalVariable = variable as PLocalVariable;
                if (pLocalVariable.Declared != null && pLocalVariable.Declared != this.procedure)
                {
                    throw new ArgumentException("不適切な変数操作です。" + variable.Name);
                }
                this.StoreSlot(variable, value, pLocalVariable);
            }
            else
            {
                return this.outerScope.Assign(variable, value);
            }
            return true;
        }

        /// <summary>
        /// Names not found among this procedure's locals are handed to the outer scope when
        /// mustExist is false, and that scope may create them as fields.
        /// </summary>
        internal override PVariable SetVariable(string name, ILanderoValue value, bool mustExist)
        {
            PVariable pVariable;
            if (TryGetVariable(name, out pVariable))
            {
                SetVariableValue(pVariable, value);
            }
            else if (!mustExist)
            {
                pVariable = outerScope.Assign(name, value, mustExist);
            }
            else
            {
                RaiseError(ErrorCodes.UvariableNotExistsInMember, name);
            }
            return pVariable;
        }
        internal void AddLocal(PVariable variable, ILanderoValue value)
        {
            this.variableTable.Add(variable, value);
        }

        /// <summary>
        /// Declared locals are checked before locals created at run time.
        /// </summary>
        public override bool TryGetVariable(string name, out PVariable variable)
        {
            return this.procedure.LocalVariables.TryGetVariable(name, out variable) || this.variableTable.TryGetVariable(name, out variable);
        }

        /// <summary>
        /// Non-local declarations, and any declaration made while running the construct's entry
        /// code, go to the object scope as fields. Otherwise a new PLocalVariable goes into
        /// variableTable, or null comes back if the name is already there.
        /// </summary>
        public override PVariable DeclareVariable(string name, PType type, bool isLocal)
        {
            PVariable pVariable;
            if (!(isLocal && this.procedure != this.Construct.EntryCode))
            {
                pVariable = this.outerScope.DeclareVariable(name, type, isLocal);
            }
            else if (!this.variableTable.Contains(name))
            {
                pVariable = new PLocalVariable(name, type, this.procedure);
                this.AddLocal(pVariable, null);
            }
            else
            {
                pVariable = null;
            }
            return pVariable;
        }

        internal override void CollectVariables(List<PVariable> variables)
        {
            foreach (PVariable variable in this.procedure.LocalVariables)
            {
                variables.Add(variable);
            }
            foreach (PVariable item in this.variableTable.Variables)
            {
                variables.Add(item);
            }
            if (this.outerScope != null)
            {
                this.outerScope.CollectVariables(variables);
            }
        }

        /// <summary>
        /// BlockScope.EntryCode forwards to this, so locals declared in nested blocks name this
        /// procedure as their declaring code.
        /// </summary>
        internal override Procedure EntryCode
        {
            get
            {
                return this.procedure;
            }
        }

        internal override IDeclarationCode DeclarationCode
        {
            get
            {
                return this.procedure;
            }
        }

        #region  ObjectScopeBase の実装
        public override Construct Construct
        {
            get
            {
                return this.construct;
            }
        }

        internal override PObjectConstruct ObjectConstruct
        {
            get
            {
                return this.objectConstruct;
            }
        }
        #endregion
    }

    /// <summary>
    /// outer is the scope names fall back to, and outerContext supplies the base context,
    /// sharedContext and a depth one lower.
    /// </summary>
    internal class BlockScope : ExecutionScopeBase
    {
        internal BlockScope(ScriptEngine engine, ObjectScopeBase outer, ObjectScopeBase outerContext)
            : base(engine, outerContext)
        {
            this.outerScope = outer;
            this.variableTable = new VariableTable();
            this.sharedContext = outerContext.sharedContext;
            this.depth = outerContext.Depth + 1;
        }

        /// <summary>
        /// Returns whatever result the block's statements set, or null if none set one.
        /// </summary>
        internal ILanderoValue ExecuteBlock(ブロック句 block)
        {
            this.ExecuteStatements(block.Statements);
            return base.result;
        }

        /// <summary>
        /// Variables are found in this block's own table only, and other names are passed to the
        /// outer scope when mustExist is false.
        /// </summary>
        internal override PVariable SetVariable(string name, ILanderoValue value, bool mustExist)
        {
            PVariable pVariable;
            if (TryGetVariable(name, out pVariable))
            {
                SetVariableValue(pVariable, value);
            }
            else if (!mustExist)
            {
                pVariable = outerScope.Assign(name, value, mustExist);
            }
            else
            {
                RaiseError(ErrorCodes.UvariableNotExistsInMember, name);
            }
            return pVariable;
        }

        #region ObjectScopeBase の実装
        /// <summary>
        /// Sees only this block's own variables, and outer names are reached through SetVariable
        /// and the read methods.
        /// </summary>
        public override bool TryGetVariable(string name, out PVariable variable)
        {
            return this.variableTable.TryGetVariable(name, out variable);
        }

        /// <summary>
        /// A local not held by this block is read from the outer scope, so enclosing procedure
        /// locals stay visible.
        /// </summary>
        public override bool TryGetValue(PLocalVariable localVariable, out ILanderoValue value)
        {
            if (this.variableTable.TryGetValue(localVariable, out value))
            {
                return true;
            }
            if (this.outerScope != null)
            {
                return this.outerScope.TryReadVariable(localVariable, out value);
            }
            value = null;
            return false;
        }

        /// <summary>
        /// A block variable with the same name as an argument hides the argument when it is read.
        /// </summary>
        public override bool TryGetValue(PArgVariable argVariable, out ILanderoValue value)
        {
            PVariable pVariable;
            if (this.TryGetVariable(argVariable.Name, out pVariable))
            {
                return this.TryReadVariable(pVariable, out value);
            }
            return base.TryGetValue(argVariable, out value);
        }

        /// <summary>
        /// Non-local declarations go outward. A new local is tied to the enclosing procedure's
        /// entry code and registered with the parser context, if there is one, so later parsing can
        /// resolve its name. A duplicate name gives null.
        /// </summary>
        public override PVariable DeclareVariable(string name, PType type, bool isLocal)
        {
            PVariable pVariable;
            if (!isLocal)
            {
                pVariable = this.outerScope.DeclareVariable(name, type, isLocal);
            }
            else if (!this.variableTable.Contains(name))
            {
                pVariable = new PLocalVariable(name, type, this.EntryCode);
                this.variableTable.Add(pVariable, null);
                if (this.ParserContext != null)
                {
                    this.ParserContext.Declarations.Register(new VariableReference(pVariable), pVariable.Name);
                }
            }
            else
            {
                pVariable = null;
            }
            if (pVariable == null)
            {
                return null;
            }
            return pVariable;
        }

        internal override void CollectVariables(List<PVariable> variables)
        {
            foreach (PVariable item in this.variableTable.Variables)
            {
                variables.Add(item);
            }
            if (this.outerScope != null)
            {
                this.outerScope.CollectVariables(variables);
            }
        }
        /// <summary>
        /// This and the properties below forward to outerScope, so a chain of blocks reports the
        /// procedure, object and construct of the nearest scope that is not a block.
        /// </summary>
        internal override Procedure EntryCode
        {
            get
            {
                return this.outerScope.EntryCode;
            }
        }

        public override Construct Construct
        {
            get
            {
                return this.outerScope.Construct;
            }
        }

        internal override PObjectConstruct ObjectConstruct
        {
            get
            {
                return this.outerScope.ObjectConstruct;
            }
        }

        internal override ObjectScope ObjectScope
        {
            get
            {
                return this.outerScope.ObjectScope;
            }
        }

        /// <summary>
        /// Setting termination inside a block marks the enclosing scope, so the whole enclosing run
        /// sees it.
        /// </summary>
        public override bool IsTerminated
        {
            get
            {
                return this.outerScope.IsTerminated;
            }
            set
            {
                this.outerScope.IsTerminated = value;
            }
        }

        internal override IDeclarationCode DeclarationCode
        {
            get
            {
                return this.outerScope.DeclarationCode;
            }
        }
        #endregion

        #region ParserContext の実装
        /// <summary>
        /// Blocks have no parser context of their own, and reads and writes reach the nearest scope
        /// that stores one, such as GlobalScope.
        /// </summary>
        internal override Landero.Parser.ParserContext ParserContext
        {
            get
            {
                return this.outerScope.ParserContext;
            }
            set
            {
                this.outerScope.ParserContext = value;
            }
        }
        #endregion
    }

    internal sealed partial class InnerBlockScope : BlockScope
    {
        /// <summary>
        /// Uses outerContext both for name fallback and for context. depth is then overwritten with
        /// callerScope's depth, replacing the value the BlockScope constructor derived. One slot is
        /// made for each entry in variables.
        /// </summary>
        internal InnerBlockScope(ScriptEngine engine, ObjectScopeBase outerContext, VariableList variables)
            : base(engine, outerContext, outerContext)
        {
            this.depth = this.callerScope.Depth;
            this.slotValues = new ILanderoValue[variables.Count];
            this.innerVariables = variables;
        }

        /// <summary>
        /// Uses the slot array only for inner variables that belong to this scope's list and have
        /// an index, and anything else goes to the base lookup.
        /// </summary>
        public override bool TryGetValue(PInnerVariable innerVariable, out ILanderoValue value)
        {
            if (innerVariable.LocalVariables == this.innerVariables && innerVariable.LocalIndex != -1)
            {
                value = this.slotValues[innerVariable.LocalIndex];
                return true;
            }
            return base.TryGetValue(innerVariable, out value);
        }

        /// <summary>
        /// Same ownership test as the read: only this scope's indexed inner variables are stored in
        /// slots.
        /// </summary>
        protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
        {
            if (variable.Kind == VariableKind.Inner)
            {
                PInnerVariable pInnerVariable = variable as PInnerVariable;
                if (pInnerVariable.LocalVariables == this.innerVariables && pInnerVariable.LocalIndex != -1)
                {
                    this.StoreSlot(variable, value, pInnerVariable);
                    return true;
                }
            }
            return base.SetVariableValue(variable, value);
        }

        /// <summary>
        /// Hands the block's result to the given scope and sets it to Exit, so that scope stops.
        /// ProcedureRunner and RunWithArguments later reset Exit to None.
        /// </summary>
        internal void ReturnFromBlock(ObjectScopeBase scope)
        {
            scope.SetReturnValue(this.result);
            scope.SetState(ControlState.Exit);
        }

        #region BlockScope の実装
        /// <summary>
        /// Adds nothing of its own and reports only the caller chain's callees.
        /// </summary>
        internal override void CollectCallees(List<InspectorCalleeInfo> callees)
        {
            this.callerScope.CollectCallees(callees);
        }

        /// <summary>
        /// Lists inner variables first, then variables created at run time, then those of the outer
        /// scopes.
        /// </summary>
        internal override void CollectVariables(List<PVariable> variables)
        {
            foreach (PVariable item in this.innerVariables)
            {
                variables.Add(item);
            }
            foreach (PVariable tableItem in this.variableTable.Variables)
            {
                variables.Add(tableItem);
            }
            if (this.outerScope != null)
            {
                this.outerScope.CollectVariables(variables);
            }
        }

        /// <summary>
        /// Forwards to callerScope, so a return value set inside the block lands on the enclosing
        /// scope.
        /// </summary>
        internal override ILanderoValue ReturnValue
        {
            get
            {
                return this.callerScope.ReturnValue;
            }
            set
            {
                this.callerScope.ReturnValue = value;
            }
        }
        #endregion
    }

    internal sealed partial class GlobalScope : ObjectScope
    {
        /// <summary>
        /// Passes includeStatic as true, so static variables also get slots in fieldValues.
        /// </summary>
        internal GlobalScope(ScriptEngine engine, PObjectConstruct objectConstruct)
            : base(engine, objectConstruct, true)
        {
        }

        /// <summary>
        /// A member is accessible if a type that the primary file's global inherits declares it. It
        /// is also accessible if it is declared by a global class in any namespace referenced by
        /// this scope's source file. Otherwise the base rule decides.
        /// </summary>
        public override bool IsAccessibleMember(IPMemberInfo memberInfo)
        {
            if (base.Engine.PrimaryLanderoFile.Global.IsInherit(memberInfo.DeclaringType))
            {
                return true;
            }
            bool found = false;
            foreach (IPNamespace ipnamespace in this.SourceFile.References.Namespaces.Values)
            {
                foreach (PType ptype in ipnamespace.Types.GetList())
                {
                    if (ptype.IsGlobalClass && ptype == memberInfo.DeclaringType)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }
            return found || base.IsAccessibleMember(memberInfo);
        }

        /// <summary>
        /// Skips this construct and the outer scopes and resolves directly against the adapter's
        /// target or the verb's own overload list.
        /// </summary>
        public override MatchLevel FindOverload(IProcedurePrototype prototype, out 手順定義 procedure)
        {
            if (prototype is PrototypeAdapter)
            {
                return (prototype as PrototypeAdapter).Target.FindMatch(prototype, out procedure);
            }
            return prototype.PVerb.Overloads.FindMatch(prototype, out procedure);
        }

        /// <summary>
        /// Assignment at global level never fails: a variable the base cannot place is stored in
        /// variableTable under that variable.
        /// </summary>
        protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
        {
            if (base.SetVariableValue(variable, value))
            {
                return true;
            }
            this.variableTable[variable] = value;
            return true;
        }

        /// <summary>
        /// Globals owned by a different Landero file are read through the engine's root scope, and
        /// this scope is passed along with them.
        /// </summary>
        public override bool TryGetValue(フィールド変数定義 field, out ILanderoValue value)
        {
            GlobalConstruct globalConstruct = field.Owner as GlobalConstruct;
            if (globalConstruct != null && globalConstruct.LanderoFile != this.SourceFile)
            {
                return Engine.RootScope.TryGetGlobalValue(field, out value, this);
            }
            return base.TryGetValue(field, out value);
        }

        /// <summary>
        /// The list is created on first use. Duplicates, by Contains equality, are ignored, so each
        /// object is disposed once.
        /// </summary>
        internal override void RegisterDisposable(IDisposable disposable)
        {
            if (this.disposables == null)
            {
                this.disposables = new List<IDisposable>();
            }
            if (!this.disposables.Contains(disposable))
            {
                this.disposables.Add(disposable);
            }
        }

        /// <summary>
        /// Disposes in registration order, then drops the list, and a later registration starts a
        /// new one. An exception from one Dispose stops the loop and leaves the list in place.
        /// </summary>
        internal void DisposeRegistered()
        {
            if (this.disposables != null)
            {
                for (int i = 0; i < this.disposables.Count; i++)
                {
                    this.disposables[i].Dispose();
                }
                this.disposables.Clear();
                this.disposables = null;
            }
        }

        #region ParserContext の実装

        /// <summary>
        /// The parser context is stored here, and block scopes forward to it.
        /// </summary>
        internal override Landero.Parser.ParserContext ParserContext
        {
            get
            {
                return this.parserContext;
            }
            set
            {
                this.parserContext = value;
            }
        }
        #endregion
    }
}
