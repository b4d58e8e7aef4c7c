/*
 * Runtime scope for one block of statements, nested inside a procedure or another block. Names
 * declared here live in the block's own VariableSet; reads and writes that miss it walk up
 * `superScope`, the inheritance scope given at construction. That scope can differ from the
 * container passed to the base class, which supplies only the call context and nesting depth.
 * Procedure, construct, debug symbols and the interrupt flag are never held here; every such
 * property forwards to `superScope`, so a block shares them with the scope it sits in.
 */
using System;
using System.Collections.Generic;

using Landero.TypeModel;
using Landero.Model;
using Landero.Parser;

namespace Landero.RuntimeModel
{
	#region BlockScope

	class BlockScope : ExecutionScope
	{

		/// <summary>
		/// The depth is one more than the container's: a block directly inside a depth-2 scope gets
		/// ScopeIndex 3.
		/// </summary>
		internal BlockScope(ScriptEngine runtime, IScopeImpl inheritance, IScopeImpl container)
			: base(runtime, container)
		{
			this.superScope = inheritance;
			this.variables = new VariableSet();
			this.callContext = container.callContext;
			this.scopeIndex = container.ScopeIndex + 1;
		}

		/// <summary>
		/// Runs the block's statements in this scope and returns whatever LastResult holds once
		/// they finish.
		/// </summary>
		internal ILanderoValue InternalInvoke(Landero.Model.Phrase.ブロック句 block)
		{
			this.ExecuteStatements(block.Statements);
			return this.LastResult;
		}

		/// <summary>
		/// A name that already exists in this block is assigned in place. Otherwise a non-local
		/// assignment goes to `superScope`, which may find or create the name further up. A local
		/// assignment to an unknown name aborts with error 122.
		/// </summary>
		internal override PVariable TrySetVariable(string name, ILanderoValue value, bool local)
		{
			PVariable v;
			if (this.TryGetVariable(name, out v)) {
				this.TrySetVariable(v, value);
			} else if (local == false) {
				v = this.superScope.SetVariable(name, value, local);
			} else {
				this.Abort(122, name);
			}
			return v;
		}
		public override bool TryGetVariable(string key, out PVariable variable)
		{
			return this.variables.TryGetVariable(key, out variable);
		}

		/// <summary>
		/// Checks this block's own variables first and then the inheritance chain, so an inner
		/// declaration hides an outer one with the same name.
		/// </summary>
		public override bool TryGet(Landero.Model.PLocalVariable key, out ILanderoValue result)
		{
			if (this.variables.TryGet(key, out result)) {
				return true;
			} else if (this.superScope != null) {
				return this.superScope.TryGetValue(key, out result);
			} else {
				result = null;
				return false;
			}
		}
		/// <summary>
		/// Arguments are matched by name: an argument shadowed by a block variable of the same name
		/// resolves to that variable's value; otherwise the base lookup runs.
		/// </summary>
		public override bool TryGet(Landero.Model.PArgVariable key, out ILanderoValue result)
		{
			PVariable av;
			if (this.TryGetVariable(key.Name, out av)) {
				return this.TryGetValue(av, out result);
			}
			return base.TryGet(key, out result);
		}

		/// <summary>
		/// When `setUpping` is false the declaration is passed straight up, so it lands in an
		/// enclosing scope. When it is true, a new local bound to the enclosing Procedure starts
		/// with a null value. A name this block already holds yields null, which callers see as a
		/// duplicate.
		/// </summary>
		public override PVariable DeclareLocalVariable(string name, PType type, bool setUpping)
		{
			PVariable pv;
			if (setUpping == false) {
				pv = this.superScope.DeclareLocalVariable(name, type, setUpping);
			} else if (this.variables.Contains(name) == false) {
				pv = new Landero.Model.PLocalVariable(name, type, this.Procedure);
				this.variables.Add(pv, null);
				// Debug symbols belong to the enclosing scope, so a block's locals are recorded
				// with that scope's symbols.
				if (this.DebugSymbol != null)
					this.DebugSymbol.LocalSymbols.Add(new Landero.Model.LocalSymbol(pv), pv.Name);
			} else {
				pv = null;
			}
			if (pv == null) {
				return null;
			} else {
				return pv;
			}
		}


		/// <summary>
		/// Lists this block's variables first, then those of every scope up the inheritance chain,
		/// so inner names come before outer ones.
		/// </summary>
		internal override void __Rec(List<PVariable> variableSet)
		{
			foreach (var item in this.variables.Items) {
				variableSet.Add(item);
			}
			if (this.superScope != null) {
				this.superScope.__Rec(variableSet);
			}
		}

		internal override Procedure Procedure
		{
			get { return this.superScope.Procedure; }
		}

		public override Construct Construct
		{
			get { return this.superScope.Construct; }
		}

		internal override PObjectConstruct Container
		{
			get { return this.superScope.Container; }
		}

		internal override ConstructScope ObjectScope
		{
			get { return this.superScope.ObjectScope; }
		}

		/// <summary>
		/// The flag is stored in `superScope`, so stopping inside a block also stops the scope that
		/// contains it.
		/// </summary>
		public override bool Interrupted
		{
			get { return this.superScope.Interrupted; }
			set { this.superScope.Interrupted = value; }
		}

		internal override IDeclarationCode SrcCode
		{
			get { return this.superScope.SrcCode; }
		}

		internal override Landero.Parser.DebugSymbols DebugSymbol
		{
			get { return this.superScope.DebugSymbol; }
			set { this.superScope.DebugSymbol = value; }
		}
	}
	#endregion
}
