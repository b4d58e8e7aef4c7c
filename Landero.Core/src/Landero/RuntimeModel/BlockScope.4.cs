/*
 * A nested block scope inside a procedure that keeps its own local variables and forwards
 * everything else to the enclosing scope. EvaluateBlock runs a block's statements and returns
 * whatever value they set as the result. Name lookups see only this block's store. Declaring an
 * unknown name is handed to the parent unless it is restricted to this scope. The current
 * procedure, declaration, owner construct and instance all come from the parent.
 */
using Landero.TypeModel;
using Landero.Model;

namespace Landero.RuntimeModel
{
	/// <summary>手順スコープの元になる、メソッド内の部分スコープです。</summary>
	sealed class BlockScope : ExecutionScopeBase
	{
		#region インスタンスの作成

		/// <summary>インスタンスを初期化します。</summary>
		internal BlockScope (ScriptEngine engine, IScope outer, ScopeBase fromMethodScope) : this(engine, outer)
		{
			callerScope = fromMethodScope;
			// The engine is taken from the calling method scope, replacing the one passed to the
			// chained constructor.
			this.engine = fromMethodScope.engine;
		}

		/// <summary>インスタンスを初期化します。</summary>
		internal BlockScope (ScriptEngine engine, IScope outer) : base (engine)
		{
			// An outer scope that is not a ScopeBase leaves the parent null.
			parentScope = outer as ScopeBase;
			variables = new VariableStore();
		}
		#endregion

		#region プロセスの実行メソッド
		internal ILanderoValue EvaluateBlock (Landero.Model.Phrase.PhraseBlock block)
		{
			ExecuteStatements (block.Statements);

			return returnedValue;
		}
		#endregion

		#region 変数操作

		/// <summary>導出先のスコープで変数を作成します。</summary>
		internal override PVariable DeclareVariable (string name, ILanderoValue initialValue, bool onlyParent)
		{
			PVariable ret;
			// Order: update an existing variable in this block, otherwise let the parent assign
			// the name unless onlyParent is set.
			if(TryGetVariable(name, out ret)){
				SetVariableValue (ret, initialValue);
			}else if(!onlyParent){
				ret = parentScope.AssignVariable(name, initialValue, onlyParent);
			}else{
				// With onlyParent set, an unknown name is reported as error 122 instead of being
				// created.
				FireError (122, name);
			}
			return ret;
		}

		/// <summary>手順が持つ変数を取得します。</summary>
		public override bool TryGetVariable(string name, out PVariable variable)
		{
			if(!(variables.TryGetVariable(name, out variable)))
			{
				return false;
			}
			return true;
		}

		/// <summary>導出先のスコープに引数を作成します。</summary>
		public override PVariable CreateVariable (string name, IPType type, bool onlyLocal)
		{
			PVariable variable;
			if(!onlyLocal)
			{
				variable = parentScope.CreateVariable (name, type, onlyLocal);
			}
			else if(!variables.ContainsVariable(name))
			{
				variable = new PLocalVariable (name, type, CurrentProcedure);
				variables.Add (variable, null);
				// The new local is also added to the parser's symbols under its name.
				ParserState.Symbols.Add (new ParserVariableItem (variable), variable.Name);
			}
			else
			{
				variable = null;
			}
			return variable;
		}
		#endregion

		#region 内部用
		internal override Procedure CurrentProcedure
		{
			get{ return parentScope.CurrentProcedure; }
		}
		internal override IDeclarationCode DeclarationCode
		{
			get{ return parentScope.DeclarationCode; }
		}
		public override Construct OwnerConstruct
		{
			get{ return parentScope.OwnerConstruct; }
		}
		internal override PObjectConstruct InstanceObject
		{
			get { return parentScope.InstanceObject; }
		}
		#endregion
	}
}
