/*
 * Runs a nested block of statements with its own variable table in aof and hands everything else
 * to the owner scope in aog. Lookups and secure declarations use the block's own table. Non-secure
 * declarations and assignments to unknown names go to the owner. The entry procedure, construct,
 * object scope, interruption flag and declaring code are all the owner's. The block shares the
 * caller's aoi and takes a level one above the caller's cln.
 */
using System.Collections.Generic;
using Landero.Model;
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.RuntimeModel
{
	class BlockScope : ExecutionScope
	{

		internal BlockScope(ScriptEngine engine, ScopeBase owner, ScopeBase caller)
			: base(engine, caller)
		{
			this.aog = owner;
			this.aof = new VariableTable();
			this.aoi = caller.aoi;
			this.aol = caller.cln + 1;
		}

		internal ILanderoValue ExecuteCode(CodePhrase phrase)
		{
			// The statements run through the base executor, and the value that run left in byu is
			// returned.
			base.aon(phrase.Statements);
			return this.byu;
		}

		internal override PVariable DeclareAndAssign(string name, ILanderoValue value,bool secure)
		{
			PVariable pvar;
			//ローカル変数
			if (TryFindVariable(name, out pvar))
			{
				TryWriteVariable(pvar, value);
				return pvar;
			}
			else if (!secure)
			{
				//上位の言語スコープに問い合わせ、実際のスコープにDefineしてもらう。
				return aog.aov(name, value, secure);
			}
			// This is reached for an unknown name under secure mode: error 122 is raised and null
			// is returned.
			app(122, name);//"インスタンス変数「{0}」は使用していません。"
			return null;
		}

		protected override bool TryWriteVariable(PVariable variable, ILanderoValue value)
		{
			if (variable is PLocalVariable)
			{
				PLocalVariable lv = variable as PLocalVariable;

				if (lv.Declared == null) {
					// A local with no declaring procedure is registered in this block's table with
					// a null value before the base write.
					this.aof[variable] = null;
				}
			}
			return base.TryWriteVariable(variable, value);
		}

		public override bool TryFindVariable(string name, out PVariable variable)
		{
			return aof.aqa(name, out variable);
		}

		/// <summary>
		/// ローカル変数を宣言します。
		/// </summary>
		public override PVariable DeclareVariable(string name, PType type, bool issecure)
		{
			PVariable pvar;

			if (issecure)
			{

				// A name already in this block returns null, so a duplicate secure declaration
				// fails.
				if (!aof.aqb(name))
				{
					//自身で作った変数は、自身で宣言ではなくNull渡しとする。
					pvar = new PLocalVariable(name, type, this.EntryProcedure);
					this.aof.apx(pvar, null);
					ParseState.cjf.agc(new VariableReference(pvar), pvar.Name);
				}
				else {
					pvar = null;
				}
			}
			else {
				//ownerのローカル変数として認知する
				pvar = aog.DeclareVariable(name, type, issecure);
			}

			if (pvar == null)
			{
				return null;
			}
			return pvar;
		}

		internal override void CollectVariables(List<PVariable> dest)
		{
			foreach (PVariable var in this.aof.clr)
			{
				dest.Add(var);
			}

			if (this.aog != null)
			{
				this.aog.CollectVariables(dest);
			}
		}

		internal override Landero.Model.Procedure EntryProcedure
		{
			get
			{
				return aog.EntryProcedure;
			}
		}

		public override Construct ConstructType
		{
			get
			{
				return this.aog.ConstructType;
			}
		}

		internal override PObjectConstruct ObjectConstruct
		{
			get
			{
				return this.aog.ObjectConstruct;
			}
		}

		internal override ObjectScope ObjectScope
		{
			get
			{
				return this.aog.ObjectScope;
			}
		}

		public override bool IsInterrupted
		{
			get { return this.aog.IsInterrupted; }
			set
			{
				this.aog.IsInterrupted = value;
			}
		}

		internal override IDeclarationCode DeclaringCode
		{
			get
			{
				return this.aog.DeclaringCode;
			}
		}
	}
}
