/*
 * Holds the field values of one construct instance and resolves names for code running in it.
 * Declared fields and static variables sit in the bkm array at slot indexes numbered in the
 * constructor. Variables added at run time use slot -1 and live in the aof table. Static fields
 * may be read from or written to the object apc returns for the construct instead of this
 * instance. Names not found here fall back to the outer scope in aog, which is taken from the cmc
 * referencer or the engine's avd.
 */
using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// 構築体のインスタンスを実行するスコープです。
	/// </summary>
	class ObjectScope : ScopeBase
	{

		internal ObjectScope(ScriptEngine engine, PObjectConstruct PObjectConstruct,bool topinstance)
			: base(engine)
		{
			this.ResolveOuterConstruct(engine, PObjectConstruct.cmc);
			this.bkl = PObjectConstruct;
			this.bkk = PObjectConstruct.LanderoType as Landero.Model.Construct;

			this.aof = new VariableTable();
			int index = 0;

			// Every instance uses the same slot layout; e.g. 2 statics and 3 fields give slots
			// 0-1 for statics and 2-4 for fields.
			int varcount = bkk.Fields.Count + bkk.StaticVariables.Count;
			//フィールド変数分の作業領域を確保。
			if (varcount > 0)
			{
				this.bkm = new ILanderoValue[varcount];
				// Only a top instance assigns slot numbers to static variables. Any other instance
				// starts field numbering after the static slots and leaves the static indexes
				// unchanged.
				if (topinstance)
				{
					foreach (PFieldVariable var in bkk.StaticVariables)
					{
						var.xu = index++;
					}
				}
				else
				{
					index = bkk.StaticVariables.Count;
				}
				foreach (PFieldVariable var in bkk.Fields)
				{
					var.xu = index++;
				}
			}
		}


		internal void ResolveOuterConstruct(ScriptEngine engine, PObject referencer)
		{
			// The outer scope is the cmb of the referencing construct when there is one, otherwise
			// the cmb of the engine's avd object, otherwise null.
			if (referencer is PObjectConstruct)
			{
				this.aog = (referencer as PObjectConstruct).cmb;
			}
			else if (engine.avd != null)
			{
				this.aog = engine.avd.cmb;
			}else{
				this.aog = null;
			}
		}

		public override bool TryReadVariable(PVariable variable, out ILanderoValue result)
		{
			if (variable is PFieldVariable)
			{
				PFieldVariable pfield = variable as PFieldVariable;
				if (pfield.DeclaringType == bkk)
				{
					if (pfield.IsStatic)
					{
						// For a static field, a different object returned by apc holds the value,
						// so the read is taken from that object instead of this instance's slots.
						var obj = apc(bkk);
						if (obj != bkl) //静的フィールド変数は値が異なる場合があるので、
						{
							result = obj.GetFieldValue(pfield);
							return true;
						}
					}

					// Slot -1 marks a variable added at run time, which is kept in the aof table
					// rather than in bkm.
					if(pfield.xu == -1){
						result = this.aof[variable];
					}else{
						result = this.bkm[pfield.xu ];
					}
					return true;
				}
			}
			return base.TryReadVariable(variable, out result);
		}

		protected override bool TryWriteVariable(PVariable variable, ILanderoValue value)
		{
			if (variable is PFieldVariable)
			{
				PFieldVariable field = variable as PFieldVariable;
				if (field.DeclaringType == bkk)
				{
					// A static field written from a non-static instance is stored on the object
					// apc returns instead of locally.
					if (field.IsStatic && !bkl.IsStatic)
					{
						var obj = apc(bkk);
						if (obj != null)//¶点スコープの場合などで、参照すべきオブジェクトがないことがある(エラーが出た場合に、使われる)
						{
							obj.SetFieldValue(field, value);
							return true;
						}
						else
						{
							return false;//失敗。
						}
					}

					//同じならば代入してよい
					if (value is PlaceholderValue)
					{
						ILanderoValue OldVal;
						if (field.xu == -1)
						{
							this.aof.aqc(field, out OldVal);
						}
						else
						{
							OldVal = bkm[field.xu];
						}

						// When aow returns true for the placeholder against the old value, the
						// stored value is left as it is and the write reports success.
						if (ScopeBase.aow(ref value, OldVal, variable.ValueType))
						{
							return true;
						}
					}

					//変数に結果を代入
					if (field.xu == -1)
					{
						this.aof[variable] = value;
					}
					else
					{
						bkm[field.xu] = value;
					}
					return true;
				}
			}

			// Fields of other constructs and non-field variables are passed to the outer scope.
			// With no outer scope, the write fails.
			return aog != null && aog.aov(variable, value);
		}

		internal override PVariable DeclareAndAssign(string name, ILanderoValue value,bool secure)
		{
			PVariable pvar;
			//インスタンスフィールド
			if (TryFindVariable(name, out pvar))
			{
				TryWriteVariable(pvar, value);
				return pvar;
			}
			else if (aog != null && aog.TryFindVariable(name, out pvar))
			{
				aog.aov(pvar, value);
				return pvar;
			}
			else if (!secure)
			{
				// In non-secure mode, an unknown name becomes a new untyped field of this
				// construct and is stored in aof together with the value.
				pvar = new PFieldVariable(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.bkk);
				this.aof.apx(pvar, value);
				return pvar;
			}
			app(122, name);//"インスタンス変数「{0}」は使用していません。"
			return null;
		}

		public override bool TryFindVariable(string name, out PVariable variable)
		{
			// The search order is declared fields, then run-time variables in aof, then static
			// variables, and the first match wins.
			if (!bkk.Fields.TryGetVariable(name, out variable) && !aof.aqa(name, out variable) && !bkk.StaticVariables.TryGetVariable(name, out variable))
			{
				return false;
			}
			return true;
		}

		public override PVariable DeclareVariable(string name, PType type, bool issecure)
		{
			//フィールドをろーかるな変数風に無理やり埋め込む。
			if (aof.aqb(name))
			{
				return null;
			}

			PFieldVariable var = new PFieldVariable(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.ConstructType);
			aof.apx(var, null);
			return var;
		}

		internal System.EventHandler CreateEventHandler(Landero.Model.Procedure procedure)
		{
			return new EventHandlerFactory(this, procedure).bys();
		}

		internal LanderoEventHandler CreateLanderoEventHandler(Landero.Model.Procedure procedure)
		{
			return new EventHandlerFactory(this, procedure).byt();
		}

		public override bool TryFindProcedure(string name, out Landero.Model.Procedure procedure)
		{
			if (bkk.Procedures.agw(name, out procedure))
			{
				return true;
			}

			//見つからなかった場合、上位を探す。
			if (aog != null)
			{
				return this.aog.TryFindProcedure(name, out procedure);
			}
			else
			{
				procedure = null;
			}
			return false;
		}

		public override Landero.TypeModel.MatchLevel ResolveOverload(IProcedurePrototype proto, out PMethodInfo result)
		{
			OverloadCollection list = new Landero.TypeModel.OverloadCollection();
			MatchLevel llvl = this.ConstructType.__n4a44dc15364204a80fe80e90(proto, list, false);
			// QuitByFind records whether exactly one candidate was found in this construct before
			// the outer scope is asked.
			bool QuitByFind = list.Count == 1;
			if (llvl != MatchLevel.Perfect)
			{//自分のタイプで完全に一致しなかった場合、さらに上でたしかめる。
				MatchLevel rlvl;
				if (this.aog != null)
				{
					rlvl = aog.ResolveOverload(proto, out result);
				}
				else
				{
					rlvl = MatchLevel.Mismatch;
					result = null;
				}
				if (rlvl != MatchLevel.Mismatch)
				{
					//返ってきたもっと優先度の高いものがマッチするぞ。
					if (rlvl == MatchLevel.Perfect)
					{
						list.Clear();
					}
					llvl = rlvl;
					if (!list.ahd(result))
					{
						list.Add(result);
					}
				}
			}
			// A single candidate gives the result, and several remaining candidates count as a
			// Mismatch. For example, two local partial matches plus a different outer partial
			// match give three candidates, so the result is null.
			if (list.Count == 1 || QuitByFind)
			{
				result = list[0];
			}
			else
			{
				result = null;
				llvl = MatchLevel.Mismatch;
			}

			return llvl;
		}

		internal override IDeclarationCode DeclaringCode
		{
			get { return this.bkk; }
		}

		internal override Landero.Model.Procedure EntryProcedure
		{
			get { return bkk.EntryCode; }
		}

		public override Construct ConstructType
		{
			get { return this.bkk; }
		}
		
		internal override PObjectConstruct ObjectConstruct
		{
			get { return this.bkl; }
		}

		internal override void CollectVariables(List<PVariable> dest)
		{
			foreach (PVariable var in bkk.Fields)
			{
				dest.Add(var);
			}

			//選言時のローカルフィールドを追加する
			foreach (PVariable var in ckx.clr)
			{
				dest.Add(var);
			}

			// Only outer scopes that are object scopes are followed, so other kinds of outer scope
			// add no variables.
			if (this.aog is ObjectScope)
			{
				ObjectScope constructcode = this.aog as ObjectScope;
				constructcode.CollectVariables(dest);
			}
		}
	}
}
