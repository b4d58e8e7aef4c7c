/*
 * Runs a block of statements inside a procedure with its own variable store. Questions about
 * identity are forwarded to the parent scope: entry procedure, owner construct, owner object, exit
 * flag and declaration code. Lookups search only the local store. Assignments to unknown names and
 * declarations outside a declaring area go up to the parent, so the block owns only the names
 * declared inside it.
 */
namespace Landero.RuntimeModel
{
	using System;
	using System.Collections.Generic;

	using Landero.Debugger;
	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.TypeModel;

	/// <summary>
	/// 手順内処理スコープを表します。
	/// </summary>
	internal class CodeBlockScope : ChildScope
    {
		#region コンストラクタ
		internal CodeBlockScope(ScriptEngine engine, ScopeBase parent, ScopeBase root)
                     : base(engine, root)
        {
			parentScope = parent;

			variableStore = new VariableStore();
			sharedContext = root.sharedContext;
			// Depth counts from root rather than from parent, so the block sits one level below
			// root whatever its direct parent is.
			depth = root.Depth + 1;
        }
        #endregion コンストラクタ

        #region メンバ

        internal ILanderoValue RunCodePhrase(CodePhrase code)
        {
			RunStatements(code.Statements);
			return resultValue;
		}

		/// <summary>
		/// An existing local name is assigned here. An unknown name is handed to the parent when
		/// outside a declaring area, and raises error 122 inside one.
		/// </summary>
		internal override PVariable SetVariable(string name, ILanderoValue value, bool isDeclaringArea )
        {
            PVariable variable;
            if (TryGetVariable( name, out variable ) )
            {
				TrySetVariableValue(variable, value);
			}
			else if (!isDeclaringArea)
            {
				variable = parentScope.Assign( name, value, isDeclaringArea );
            }
            else
            {
                RaiseError(122, name );
			}
			return variable;
        }

		public override bool TryGetVariable(string name, out PVariable retVar)
		{
            return variableStore.TryGetVariable( name, out retVar );
		}

        public override PVariable DeclareVariable(string name, PType type, bool isDeclaringArea )
        {
            PVariable variable;
            if (!isDeclaringArea)
			{
				variable = parentScope.DeclareVariable(name, type, isDeclaringArea);
			}
			else if (!variableStore.Contains( name ) )
            {
                // A new local belongs to the entry procedure and starts with a null value. It is
                // also added to the parser's watch targets under its name.
                variable = new PLocalVariable(name, type, this.EntryProcedure);
                variableStore.Add( variable, null );
                this.CurrentParser.WatchTargets.Add(new VariableEntry(variable), variable.Name);
            }
            else
            {
				// A name already in this block's store yields null rather than a second variable.
				variable = null;
			}
            if (variable == null)
			{
				return null;
			}
            return variable;
        }

        /// <summary>
        /// Lists this block's variables first, then the parent's, so inner names come before outer
        /// ones.
        /// </summary>
        internal override void CollectVariables( List<PVariable> list )
        {
            foreach (var variable in this.variableStore.Variables)
            {
				list.Add( variable );
			}
			if (this.parentScope != null)
			{
				this.parentScope.CollectVariables(list);
			}
		}
		#endregion メンバ

		#region プロパティ
		internal override Procedure EntryProcedure => this.parentScope.EntryProcedure;

		public override Construct OwnerConstruct => this.parentScope.OwnerConstruct;

		internal override PObjectConstruct OwnerObject => this.parentScope.OwnerObject;

		internal override ObjectScope OwnerObjectScope => this.parentScope.OwnerObjectScope;

		public override bool IsExiting
		{
			get
			{
				return this.parentScope.IsExiting;
			}
			set
			{
				this.parentScope.IsExiting = value;
			}
		}

		internal override IDeclarationCode DeclarationCode => this.parentScope.DeclarationCode;
		#endregion プロパティ
    }
}
