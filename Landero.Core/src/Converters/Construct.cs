/*
 * Resolves names while script source is converted: a chain of scopes answers variable, procedure
 * and verb lookups and keeps the parser's token matcher in step with which variables are visible.
 * FileContext is the root and works on the file's global construct. ConstructScope2,
 * ProcedureScope and PropertyScope wrap an inner context, answer from their own construct or
 * procedure first and pass the rest inward. StatementScope can sit on any IVariableStore and holds
 * block-level inner variables. Declaring a variable adds a keyword rule under its name to the
 * loader's matcher, and undeclaring removes it, so the two calls must be paired as scopes open and
 * close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Landero.Parser;
using Resources;
using Rules;
using brirevo;
namespace Converters {
	/// <summary>
	/// Base of the scope chain: subclasses supply storage and lookups, while this class turns a
	/// variable into a matcher keyword rule through the abstract BindVariable and ScriptFile.
	/// </summary>
	abstract class ExecutionContext : IVariableStore, IProcedureLookup {
		bool isActive;
		public abstract PVariable CreateVariable (string name, PType type, bool local);
		public abstract bool TryGetVariable3 (string name, out PVariable variable);
		public abstract bool TryGetProcedure (string name, out Procedure procedure);
		public abstract MatchState MatchProcedure (IProcedurePrototype prototype, out 手順定義 procedure);
		public abstract bool IsDeclared (IPMemberInfo member);
		public abstract Construct DefaultConstruct();
		internal abstract LibraryLoader ScriptFile();
		public abstract PluginManager Plugins();
		internal abstract IPhraseResolver BindVariable (PVariable variable);
		public virtual void AddVariable (PVariable variable) {}
		public virtual bool IsActive() {
			return isActive;
		}
		public virtual void SetActive(bool value) {
			isActive = value;
		}
		public LanderoFile CurrentFile() {
			return ScriptFile().File;
		}
		internal TokenMatcher GetVariableTable() {
			return ScriptFile().Matcher();
		}
		internal void DeclareVariable (PVariable variable) {
			// Registers the resolver returned by BindVariable as a keyword rule under the
			// variable's name, so the parser can recognise that name as a token.
			GetVariableTable().KeywordRules().Add(BindVariable(variable), variable.Name);
		}
		internal void UndeclareVariable (PVariable variable) {
			// Removes only rules under this name whose type is VariableTokenFactory, so other
			// keyword rules with the same text stay.
			GetVariableTable().KeywordRules().RemoveIfType<VariableTokenFactory>(variable.Name);
		}
		public bool TryGetVerb (string name, out 動詞語 verb) {
			// Verbs come from the current file's referenced verb list, not from any construct or
			// procedure in the chain.
			return this.CurrentFile().References.VerbList.TryGetVerb(name, out verb);
		}
	}
}namespace Converters {
	/// <summary>
	/// Forwards lookups, binding, loader and plugins to innerContext, so subclasses override only
	/// what their own construct or procedure answers first. DefaultConstruct stays abstract, so
	/// each subclass picks the construct that receives new fields.
	/// </summary>
	abstract class DelegatingContext : ExecutionContext {
		protected ExecutionContext innerContext;
		public DelegatingContext(ExecutionContext inner) {
			innerContext = inner;
		}
		public override PVariable CreateVariable (string name, PType type, bool local) {
			// A name that is already a field of the construct yields null instead of a second
			// field. Otherwise a read-write instance field is created, added and declared to the
			// matcher.
			if (DefaultConstruct().FieldVariables.Contains(name)) {
				return null;
			}
			フィールド変数定義 v = new フィールド変数定義(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, DefaultConstruct());
			DefaultConstruct().FieldVariables.Add(v);
			DeclareVariable(v);
			return v;
		}
		public override void AddVariable (PVariable variable) {
			// A variable that is one of the construct's fields is removed along with its keyword
			// rule. Any other variable goes to the inner context, which applies its own removal.
			if (DefaultConstruct().FieldVariables.Contains(variable)) {
				DefaultConstruct().FieldVariables.Remove(variable);
				UndeclareVariable(variable);
			}
			else {
				innerContext.AddVariable(variable);
			}
		}
		public override bool TryGetVariable3 (string name, out PVariable variable) {
			return innerContext.TryGetVariable3(name, out variable);
		}
		public override bool IsDeclared (IPMemberInfo member) {
			return innerContext.IsDeclared(member);
		}
		public override bool TryGetProcedure (string name, out Procedure procedure) {
			return innerContext.TryGetProcedure(name, out procedure);
		}
		public override MatchState MatchProcedure (IProcedurePrototype prototype, out 手順定義 procedure)
		{
			return innerContext.MatchProcedure(prototype, out procedure);
		}
		internal override IPhraseResolver BindVariable (PVariable variable) {
			return innerContext.BindVariable(variable);
		}
		internal override LibraryLoader ScriptFile() {
			return innerContext.ScriptFile();
		}
		public override PluginManager Plugins() {
			return innerContext.Plugins();
		}
	}
}namespace Converters {
	/// <summary>
	/// Root of the chain for one script file: variables and procedures resolve against the file's
	/// global construct, and binding goes through the parser's variable adapter.
	/// </summary>
	class FileContext : ExecutionContext {
		readonly ScriptParser parser;
		internal readonly NamespacePart namespacePart;
		readonly LibraryLoader loader;
		readonly PluginManager plugins;
		internal FileContext(ScriptParser parser, LibraryLoader loader, PluginManager plugins) {
			this.loader = loader;
			this.plugins = plugins;
			this.parser = parser;
		}
		internal FileContext(ScriptParser parser, NamespacePart namespacePart, LibraryLoader loader, PluginManager plugins) {
			this.loader = loader;
			this.namespacePart = namespacePart;
			this.plugins = plugins;
			this.parser = parser;
		}
		public override PVariable CreateVariable (string name, PType type, bool local) {
			// Creation is refused at file level and throws, so only a wrapping scope can create
			// variables.
			throw new System.InvalidOperationException();
		}
		public override bool TryGetVariable3 (string name, out PVariable variable) {
			if (CurrentFile().Global.TryGetVariable(name, out variable))
				return true;
			variable = null;
			return false;
		}
		public override void AddVariable (PVariable variable)
		{
			CurrentFile().Global.RemoveVariable(variable);
			UndeclareVariable(variable);
		}
		public override bool IsDeclared (IPMemberInfo member) {
			// A member counts as declared when the global construct inherits its declaring type,
			// or when that type is a global class in any referenced namespace. Both loops stop at
			// the first hit.
			if (CurrentFile().Global.IsInherit(member.DeclaringType))
				return true;
			var flg = false;
			foreach (var ns in CurrentFile().References.Namespaces.Values) {
				foreach (var t in ns.Types.GetList()) {
					if (t.IsGlobalClass && t == member.DeclaringType) {
						flg = true;
						break;
					}
				}
				if (flg)
					break;
			}
			return flg;
		}
		public override bool TryGetProcedure (string name, out Procedure procedure) {
			if (CurrentFile().Global.Procedures.TryGetProcedure(name, out procedure))
				return true;
			return false;
		}
		public override MatchState MatchProcedure (IProcedurePrototype prototype, out 手順定義 procedure)
		{
			// Overload resolution is left to the prototype's verb: procedure receives the found
			// overload and only its state is returned.
			return prototype.PVerb.Overloads.FindOverload(prototype, out procedure).State;
		}
		internal override IPhraseResolver BindVariable (PVariable variable) {
			return parser.GetVariableAdapter(variable);
		}
		public override string ToString() {
			return string.Format(StringTable.GetString194(), FileUtils.OnlyFileName(loader.File.FullPath), GetType().Name);
		}
		public override Construct DefaultConstruct() {
			return loader.File.Global;
		}
		internal override LibraryLoader ScriptFile() {
			return loader;
		}
		public override PluginManager Plugins() {
			return plugins;
		}
	}
}namespace Converters {
	/// <summary>
	/// Scope for a construct body: the construct's fields, procedures and inherited types are
	/// checked before the inner context. It also records a referred phrase.
	/// </summary>
	class ConstructScope2 : DelegatingContext, IReferredPhraseHolder {
		internal readonly Construct construct;
		IItReferedPhrase phrase;
		bool isReferred;
		internal ConstructScope2(Construct construct, ExecutionContext inner) : base(inner) {
			this.construct = construct;
		}
		public override bool IsDeclared (IPMemberInfo member) {
			if (DefaultConstruct().IsInherit(member.DeclaringType)) {
				return true;
			}
			return base.IsDeclared(member);
		}
		public override bool TryGetVariable3 (string name, out PVariable variable) {
			if (DefaultConstruct().TryGetVariable(name, out variable)) {
				return true;
			}
			return innerContext.TryGetVariable3(name, out variable);
		}
		public override bool TryGetProcedure (string name, out Procedure procedure) {
			if (DefaultConstruct().Procedures.TryGetProcedure(name, out procedure)) {
				return true;
			}
			return base.TryGetProcedure(name, out procedure);
		}
		public override MatchState MatchProcedure (IProcedurePrototype prototype, out 手順定義 procedure)
		{
			// Merges the construct's candidates with the inner context's answer. Example: the
			// construct yields one Match candidate and the inner context another Match, so the
			// list holds two, but er is true and the construct's candidate is returned with Match.
			// With no local candidates and an inner Match, the single inner candidate is returned.
			var list = new List<手順定義>();
			var state = DefaultConstruct().MatchProcedure(prototype, list, false);
			// er records whether the construct alone produced exactly one candidate, so that
			// candidate still wins after an inner one is appended.
			var er = list.Count == 1;
			if (state != MatchState.PerfectMatch) {
				var s = base.MatchProcedure(prototype, out procedure);
				if (s == MatchState.PerfectMatch) {
					// An inner perfect match replaces every local candidate and clears er.
					list.Clear();
					list.Add(procedure);
					state = MatchState.PerfectMatch;
					er = false;
				}
				else if (s == MatchState.MissingOne) {
					// An inner MissingOne replaces the local state only when
					// MatchCandidate.IsSuccessful rejects it, so a successful local result is
					// kept.
					if (!MatchCandidate.IsSuccessful(state))
						state = MatchState.MissingOne;
				}
				else if (s == MatchState.Match) {
					list.Add(procedure);
					state = MatchState.Match;
				}
			}
			if (list.Count == 1 || er) {
				procedure = list[0];
			}
			else if (state == MatchState.MissingOne) {
				procedure = null;
			}
			else {
				// Otherwise no procedure is returned and the state becomes Mismatch, whether the
				// list is empty or holds several candidates.
				procedure = null;
				state = MatchState.Mismatch;
			}
			return state;
		}
		public override Construct DefaultConstruct() {
			return construct;
		}
		public IItReferedPhrase Phrase {
			get {
				return phrase;
			}
			set {
				// Any assignment, null included, marks the scope as referred, and nothing here
				// clears the flag.
				phrase = value;
				isReferred = true;
			}
		}
		public bool IsReferred() {
			return isReferred;
		}
	}
}namespace Converters {
	/// <summary>
	/// Scope for a procedure body: locals are checked first, and ApplyPType widens the procedure's
	/// return type as returned values are seen.
	/// </summary>
	class ProcedureScope : DelegatingContext, IProcedureContext, IReferredPhraseHolder {
		internal readonly Procedure procedure;
		IItReferedPhrase phrase;
		bool isReferred;
		public ProcedureScope(Procedure procedure, ExecutionContext inner) : base(inner) {
			this.procedure = procedure;
		}
		public override PVariable CreateVariable (string name, PType type, bool local) {
			// Non-local names, and every name created in the construct's entry code, become
			// members of the construct; other names become procedure locals. A name that is
			// already a field, static or local returns null.
			if (!local || procedure == DefaultConstruct().EntryCode) {
				if (!DefaultConstruct().FieldVariables.Contains(name) && !DefaultConstruct().StaticVariables.Contains(name)) {
					var v = new フィールド変数定義(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, DefaultConstruct());
					// In a GlobalConstruct the new member is made static and stored among the
					// static variables; in any other construct it becomes an instance field.
					if (DefaultConstruct() is GlobalConstruct) {
						(v as フィールド変数定義).IsStatic = true;
						DefaultConstruct().StaticVariables.Add(v);
					}
					else {
						DefaultConstruct().FieldVariables.Add(v);
					}
					DeclareVariable(v);
					return v;
				}
			}
			else if (!procedure.LocalVariables.Contains(name)) {
				var v = new PLocalVariable(name, type, procedure);
				procedure.LocalVariables.Add(v);
				DeclareVariable(v);
				return v;
			}
			return null;
		}
		public PArgVariable GetArgument (string name) {
			// The first lookup, with false, only tests whether the argument exists; the keyword
			// rule is added only when that lookup returned null, so repeated calls register the
			// name once.
			var exists = procedure.GetSpecialVariable(name, false) != null;
			var argument = procedure.GetSpecialVariable(name, true);
			if (!exists) DeclareVariable(argument);
			return argument;
		}
		public override bool TryGetVariable3 (string name, out PVariable variable) {
			if (procedure.LocalVariables.TryGetVariable(name, out variable)) {
				return true;
			}
			return base.TryGetVariable3(name, out variable);
		}
		public override void AddVariable (PVariable variable)
		{
			// Locals are removed and undeclared here; anything else goes to
			// DelegatingContext.AddVariable, which checks the construct's fields.
			if (procedure.LocalVariables.Contains(variable)) {
				procedure.LocalVariables.Remove(variable);
				UndeclareVariable(variable);
			}
			else {
				base.AddVariable(variable);
			}
		}
		public override bool TryGetProcedure (string name, out Procedure result) {
			// Searches the procedure's construct, then the file's global construct; the inner
			// context is not consulted.
			if (!procedure.Construct.Procedures.TryGetProcedure(name, out result) && !procedure.Construct.LanderoFile.Global.Procedures.TryGetProcedure(name, out result)) {
				return false;
			}
			return true;
		}
		PType returnType;
		public void ApplyPType (PType type) {
			// Procedures with static typing keep their declared return type. Otherwise a first
			// call with T stores T, a second call with U stores PType.MergeType(T, U), and the
			// result is written back with TypingMode.Dynamic.
			if (procedure.GetTypingMode() == TypingMode.Static) 
				return;
			if (returnType == null) returnType = type;
			else
				returnType = PType.MergeType(returnType, type);
			procedure.SetReturnValueType(returnType, TypingMode.Dynamic);
		}

		Landero.Parser.ScopeEnds scopeEnd;
		public void ApplyScopeEnd (ScopeEnds end)
		{
			// Only a stored value of EndBlockEntering can be replaced; once any other end is
			// stored, later calls leave it unchanged.
			if (scopeEnd == ScopeEnds.EndBlockEntering)
				scopeEnd = end;
		}
		/// <summary>
		/// Re-registers every local with the token matcher; UndeclareLocals takes them out again.
		/// </summary>
		internal void DeclareLocals() {
			foreach (var v in procedure.LocalVariables) {
				DeclareVariable(v);
			}
		}
		internal void UndeclareLocals() {
			foreach (var v in procedure.LocalVariables) {
				UndeclareVariable(v);
			}
		}
		public override Construct DefaultConstruct() {
			return procedure.Construct;
		}
		public IItReferedPhrase Phrase {
			get {
				return phrase;
			}
			set {
				phrase = value;
				isReferred = true;
			}
		}
		public bool IsReferred() {
			return isReferred;
		}
		public Procedure GetProcedure {
			get {
				return procedure;
			}
		}
	}
}namespace Converters {
	/// <summary>
	/// Scope for a property accessor: new fields go to the property's construct, and every lookup
	/// passes straight to the inner context.
	/// </summary>
	class PropertyScope : DelegatingContext {
		internal readonly PropertyProcedure propertyProcedure;
		public PropertyScope(PropertyProcedure procedure, ExecutionContext inner) : base(inner) {
			this.propertyProcedure = procedure;
		}
		public override Construct DefaultConstruct() {
			return propertyProcedure.Construct;
		}
	}
}namespace Converters {
	/// <summary>
	/// Block-level scope over any IVariableStore, including another StatementScope. Names created
	/// here as locals live in innerVariables and shadow the parent's names; everything else is
	/// forwarded to parentScope.
	/// </summary>
	class StatementScope : IProcedureContext, IVariableStore, IProcedureLookup, IReferredPhraseHolder {
		protected IStatement statement;
		readonly LibraryLoader loader;
		protected IVariableStore parentScope;
		readonly LanderoFile file;
		bool isActive;
		internal readonly VariableList innerVariables = new VariableList();
		public StatementScope(IVariableStore parent) : this(parent, null) {
		}
		public StatementScope(IVariableStore parent, IStatement statement) {
			file = parent.CurrentFile();
			// The loader, whose matcher receives the keyword rules, is shared with an
			// ExecutionContext or StatementScope parent; for any other parent a new LibraryLoader
			// is built over the parent's file.
			if (parent is ExecutionContext) {
				var fs = parent as ExecutionContext;
				loader = fs.ScriptFile();
			}
			else if (parent is StatementScope) {
				var us = parent as StatementScope;
				loader = us.ScriptFile();
			}
			else {
				loader = new LibraryLoader(StringTable.GetString77(), file);
			}
			parentScope = parent;
			this.statement = statement;
		}
		/// <summary>
		/// With this form parentScope stays null, so DefaultConstruct returns null and IsActive
		/// reports only this scope's own flag.
		/// </summary>
		public StatementScope(LibraryLoader loader) {
			this.loader = loader;
			file = loader.File;
		}

		public PVariable CreateVariable (string name, PType type, bool local) {
			PVariable v;
			// A local name becomes a PInnerVariable of this block, or null if the block already
			// has that name; non-local requests are passed up with local false.
			if (local) {
				if (innerVariables.Contains(name)) {
					v = null;
				}
				else {
					v = new PInnerVariable(name, type, innerVariables);
					innerVariables.Add(v);
					this.DeclareVariable(v);
				}
			}
			else {
				v = parentScope.CreateVariable(name, type, local);
			}
			return v;
		}
		public PArgVariable GetArgument (string name) {
			if (parentScope is IProcedureContext) {
				return (parentScope as IProcedureContext).GetArgument(name);
			}
			return null;
		}
		public void AddVariable (PVariable variable)
		{
			// Removes the variable from this block and drops its keyword rule whether or not it
			// was an inner variable.
			innerVariables.Remove(variable);
			this.UndeclareVariable(variable);
		}
		public virtual bool IsDeclared (IPMemberInfo member) {
			return parentScope.IsDeclared(member);
		}
		public bool TryGetVariable3 (string name, out PVariable variable) {
			if (innerVariables.TryGetVariable(name, out variable))
				return true;

			return parentScope.TryGetVariable3(name, out variable);
		}
		public bool TryGetProcedure (string name, out Procedure procedure) {
			// The parent must implement IProcedureLookup, or the cast throws InvalidCastException.
			return ((IProcedureLookup)parentScope).TryGetProcedure(name, out procedure);
		}
		public virtual MatchState MatchProcedure (IProcedurePrototype prototype, out 手順定義 procedure)
		{
			return ((IProcedureLookup)parentScope).MatchProcedure(prototype, out procedure);
		}
		internal void UndeclareInner() {
			foreach (var v in innerVariables) {
				UndeclareVariable(v);
			}
		}
		internal void NumberInnerVariables() {
			// Numbers only the PInnerVariable entries, in list order: three such entries get 0, 1
			// and 2.
			int i = 0;
			foreach (var v in innerVariables) {
				if (v is PInnerVariable)
					(v as PInnerVariable).aok = i++;
			}
		}
		public Construct DefaultConstruct() {
			if (parentScope == null)
				return null;
			return parentScope.DefaultConstruct();
		}
		public bool IsActive() {
			// A true flag on this scope wins; when it is false the parent answers, so an active
			// enclosing scope makes its inner blocks active.
			if (!isActive && parentScope != null)
				return parentScope.IsActive();
			
			return isActive;
		}
		public void SetActive(bool value) {
			isActive = value;
		}
		internal LibraryLoader ScriptFile() {
			return loader;
		}
		internal IStatement GetStatement {
			get {
				return statement;
			}
		}

		public PluginManager Plugins() {
			return parentScope.Plugins();
		}
		public virtual IItReferedPhrase Phrase { 
			get {
				// The phrase is kept by the nearest parent that holds one; without such a parent
				// the getter returns null and the setter drops the value.
				if (parentScope is IReferredPhraseHolder) {
					return (parentScope as IReferredPhraseHolder).Phrase;
				}
				return null;
			}
			set {
				if (parentScope is IReferredPhraseHolder) {
					(parentScope as IReferredPhraseHolder).Phrase = value;
				}
			}
		}

		public virtual bool IsReferred() {
			if (parentScope is IReferredPhraseHolder) {
				return (parentScope as IReferredPhraseHolder).IsReferred();
			}
			return false;
		}

		public LanderoFile CurrentFile() {
			return file;
		}

		public virtual void ApplyPType (PType type) {
			// Returned types are passed up to the parent's procedure context and are ignored when
			// there is none.
			if (parentScope is IProcedureContext) {
				(parentScope as IProcedureContext).ApplyPType(type);
			}
		}
		Landero.Parser.ScopeEnds scopeEnd;
		public void ApplyScopeEnd (ScopeEnds end)
		{
			// Each end is stored until a returned value has been recorded, which is then kept
			// so HasReturnedValue reports it.
			if (scopeEnd != ScopeEnds.ReturnedValue)
				scopeEnd = end;
		}

		public virtual Procedure GetProcedure {
			get {
				if (parentScope is IProcedureContext) {
					return (parentScope as IProcedureContext).GetProcedure;
				}
				return null;
			}
		}

		public bool HasReturnedValue() {
			return scopeEnd == ScopeEnds.ReturnedValue;
		}
		internal void DeclareVariable(PVariable variable) {
			// No BindVariable step is used here: a VariableTokenFactory for the variable goes
			// directly into this scope's loader.
			loader.Matcher().KeywordRules().Add(new VariableTokenFactory(variable), variable.Name);
		}
		internal void UndeclareVariable(PVariable variable) {
			loader.Matcher().KeywordRules().RemoveIfType<VariableTokenFactory>(variable.Name);
		}
		public bool TryGetVerb (string name, out 動詞語 verb) {
			return this.CurrentFile().References.VerbList.TryGetVerb(name, out verb);
		}
	}
}
