/*
 * Runtime scopes that resolve variables, procedures and events while scripts run. ConstructScope
 * holds the storage of one construct instance. BlockScope is a nested local block that forwards
 * identity and state to its parent. GlobalScope is the top-level construct scope. Declared fields
 * live in a fieldValues array at the VarIndex given to them in the ConstructScope constructor.
 * Fields whose VarIndex is -1 live in the variable table. Lookups that a scope cannot satisfy walk
 * up the parent chain.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Landero.RuntimeModel
{
	using Landero.Model;
	using Landero.Parser;
	using Landero.TypeModel;
	using Landero.Model.Phrase;
	
	/// <summary>
	/// コンストラクトのインスタンスに対応するスコープです。
	/// </summary>
	internal partial class ConstructScope:Scope
	{
		/// <summary>
		/// Statics get slots only when variableAllocate is set. For example, with 3 fields and 2
		/// statics the array has 5 entries: fields take 0, 1 and 2, and statics take 3 and 4. When
		/// variableAllocate is not set, the array has 3 entries and the statics' VarIndex is left
		/// untouched. When the count is zero, no array is allocated. VarIndex is written onto the
		/// shared field definitions, so the latest scope built for a construct decides the indices.
		/// </summary>
		internal ConstructScope(ScriptEngine engine, PObjectConstruct instance, bool variableAllocate):base(engine)
		{
			AssignInheritance(engine, instance.Inheritance);
			this.construct=instance;
			constructDef=instance.LanderoType as Construct;
			
			variables=new VariableTable();
			int lastVarIndex=0;
			int allVarCnt=constructDef.FieldVariables.Count+(variableAllocate?constructDef.StaticVariables.Count:0);
			if(allVarCnt>0)
			{
				fieldValues=new ILanderoValue[allVarCnt];
				foreach(フィールド変数定義 ffield in constructDef.Fields)
				{
					ffield.VarIndex=lastVarIndex++;
				}
				if(variableAllocate)
				{
					foreach(フィールド変数定義 sfield in constructDef.StaticVariables)
					{
						sfield.VarIndex=lastVarIndex++;
					}
				}
			}
		}
		
		
		/// <summary>
		/// 継承元から親スコープを設定します。
		/// </summary>
		internal void AssignInheritance(ScriptEngine engine, IPObject o)
		{
			// The parent is the inheriting construct's scope when there is one. Otherwise it is
			// the scope of the engine's main-method parent, and null when that is absent.
			if(o is PObjectConstruct)
			{
				parent=((PObjectConstruct)o).getScope;
			}
			else
			{
				if(engine.ノードのあるメインメソッドの親!=null)
					parent=engine.ノードのあるメインメソッドの親.getScope;
				else
					parent=null;
			}
		}
		
		#region 変数、手順管理
		
		public override bool TryGetFieldValue(フィールド変数定義 field, out ILanderoValue value)
		{
			if(field.DeclaringType==constructDef)
			{
				// A static field read through a non-static instance is redirected to the instance
				// returned by selectStaticInstance. The read fails when no such instance exists.
				if(field.IsStatic&&!construct.IsStatic)
				{
					IPObject x=selectStaticInstance(constructDef);
					if(x==null)
					{
						value=null;
						return false;
					}
					
					// If the static instance is this construct itself, the read falls through to
					// local storage below.
					if(x!=construct)
					{
						//finalizeメソッド経由での、破棄後に呼ばれたときに救済される
						value=((ILanderoValue)x).LanderoType.GetFieldValue(x, field);
						return true;
					}
				}
				
				if(field.VarIndex==-1)
				{
					value=this.variables[field];
				}
				else
				{
					value=fieldValues[field.VarIndex];
				}
				
				return true;
			}
			else
			{
				// Fields declared by other types are resolved by the base scope.
				return base.TryGetFieldValue(field, out value);
			}
		}
		
		protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
		{
			
			switch(variable.Kind)
			{
				case VariableKinds.FieldVariable:
					
					フィールド変数定義 field=variable as フィールド変数定義;
					// Only fields declared by this construct are stored here. Other variables, and
					// static fields seen through a non-static instance, go elsewhere. When there
					// is no parent, the result is false.
					if(field.DeclaringType==constructDef)
					{
						if(field.IsStatic&&!construct.IsStatic)
						{
							IPObject x=selectStaticInstance(constructDef);
							if(x!=null)
							{
								((ILanderoValue)x).LanderoType.SetFieldValue(x,field,value);
							}
							else
							{
								return false;
							}
						}
						else
						{
							
							if(field.VarIndex==-1)
							{
								variables[field]=value;
							}
							else
							{
								if(value is ReferenceValue && VariableTable.check(ref value, fieldValues[field.VarIndex], variable.ValueType))
								{
									//valueはdeclの逆流防止バージョン。失敗したら本来のvalueを返す。
								}
								else
								{
									fieldValues[field.VarIndex]=value;
								}
							}
						}
						return true;
					}
					break;
			}
			
			return (this.parent==null?false:this.parent.SetVariable(variable, value));
		}
		
		
		/// <summary>
		/// Resolution order: this scope's own names, then the parent's direct lookup, then a new
		/// dynamic field on this construct. Error 122 is reported when thisLevelOnly forbids
		/// creation.
		/// </summary>
		internal override PVariable AssignVariable(string name, ILanderoValue value, bool thisLevelOnly)
		{
			PVariable variable;
			if(TryGetVariable(name, out variable))
			{
				SetVariableValue(variable,value);
			}
			else if(parent!=null && parent.TryGetVariable(name, out variable))
			{
				parent.SetVariable(variable, value);
			}
			else if(!thisLevelOnly)
			{
				variable=new フィールド変数定義(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, constructDef);
				variables.declVariable(variable, value);
			}
			else
			{
				ReportError(122, new object[]{name});
			}
			
			return variable;
		}
		
		/// <summary>
		/// A construct scope holds no locals, so it always defers to the parent chain.
		/// </summary>
		public override bool TryGetLocalValue(PLocalVariable variable, out ILanderoValue value)
		{
			if(parent!=null)
			{
				return parent.TryGetValue(variable, out value);
			}
			else
			{
				value=null;
				return false;
			}
		}
		
		public override bool TryGetVariable(string name, out PVariable variable)
		{
			
			// Instance field definitions are checked first, then dynamically added names, then
			// statics. The first hit wins, and the parent is never consulted here.
			if(constructDef.FieldVariables.TryGetVariable(name, out variable) || variables.TryGetVariable(name, out variable) || constructDef.StaticVariables.TryGetVariable(name, out variable))
			{
				return true;
			}
			
			return false;
		}
		
		public override PVariable CreateVariable(string name, PType type, bool thisLevelOnly)
		{
			//ローカル変数が既にあるならnullを返す
			if(variables.HasVariable(name)) return null;
			
			PVariable f=new フィールド変数定義(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, OwnerConstruct);
			variables.declVariable(f, null);
			
			return f;
		}
		
		/// <summary>
		/// The construct's own procedures shadow those of the parent chain.
		/// </summary>
		public override bool TryGetProcedure(string name, out Procedure procedure)
		{
			if(constructDef.Procedures.TryGetProcedure(name, out procedure))
			{
				return true;
			}
			else
			{
				if(parent!=null)
					return parent.TryGetProcedure(name, out procedure);
				else
				{
					procedure=null;
					return false;
				}
			}
		}
		
		/// <summary>
		/// Candidates from this construct are gathered first. Unless they give an exact One match,
		/// the parent is asked too. A parent One result replaces this scope's candidates. Any other
		/// non-mismatch result is appended unless it is already listed. Example: two local
		/// candidates and a parent One leave one entry, so that procedure and One are returned. A
		/// procedure is returned only when one candidate remains, or when this construct alone
		/// produced exactly one candidate. In that case its own candidate comes first.
		/// </summary>
		public override MatchLevel MatchProcedure(IProcedurePrototype scope, out Landero.TypeModel.手順定義 procedure)
		{
			OverloadCollection list=new OverloadCollection();
			MatchLevel r=OwnerConstruct.TryGetMethodInfo(scope, list, false);
			bool okFirst=(list.Count==1);

			if(r!=MatchLevel.One)
			{
				MatchLevel cr=MatchLevel.Mismatch;
				if(parent!=null)
					cr=parent.MatchProcedure(scope, out procedure);
				else
				{
					cr=MatchLevel.Mismatch;
					procedure=null;
				}

				if(cr!=MatchLevel.Mismatch)
				{
					if(cr==MatchLevel.One)
					{
						list.Clear();
					}
					
					r=cr;

					//既に入っていないか、
					if(!list.ContainsOverload(procedure))
					{
						//エントリ
						list.Add(procedure);
					}
				}
			}

			if(list.Count==1||okFirst)
			{
				procedure=list.FirstItem;
				return r;
			}
			else
			{
				procedure=null;
				return MatchLevel.Mismatch;
			}
		}
		
		/// <summary>
		/// The dictionary is created on first registration. Dictionary.Add throws for an event that
		/// already has a handler, so each event holds one handler per scope.
		/// </summary>
		internal void RegisterEvent(ConstructEvent constructEvent, Delegate handler)
		{
			if(eventHandlers==null)
			{
				eventHandlers=new Dictionary<ConstructEvent, Delegate>();
			}
			eventHandlers.Add(constructEvent, handler);
		}
		
		internal void RaiseEvent(ConstructEvent constructEvent, PObjectConstruct argument)
		{
			// Raising an event with no handler registered does nothing. The sender passed is this
			// scope's construct instance.
			if(eventHandlers==null) return;
			
			Delegate handler;
			if(eventHandlers.TryGetValue(constructEvent, out handler))
			{
				ConstructEventHandler eventHandler=handler as ConstructEventHandler;
				eventHandler(construct, argument);
			}
		}

		#endregion
		
		#region IProvideInstance メンバー
		
		internal override IDeclarationCode DeclarationCode
		{
			get { return constructDef; }
		}

		internal override Procedure EntryProcedure
		{
			get {return constructDef.EntryCode;}
		}

		public override Construct OwnerConstruct
		{
			get { return constructDef; }
		}

		internal override PObjectConstruct ConstructInstance
		{
			get { return construct; }
		}

		#endregion
		
		#region プロパティ
		
		/// <summary>
		/// The walk recurses only while the parent is a ConstructScope, so other parent kinds end
		/// the collection.
		/// </summary>
		internal override void CollectVariables(List<PVariable> array)
		{
			foreach(PVariable variable in constructDef.Fields)
			{
				array.Add(variable);
			}
			
			foreach(PVariable variable in constructDef.StaticVariables)
			{
				array.Add(variable);
			}
			
			foreach(PVariable variable in memberTemporary.Keys)
			{
				array.Add(variable);
			}
			
			if(this.parent is ConstructScope)
				((ConstructScope)this.parent).CollectVariables(array);
		}
		#endregion
	}


	/// <summary>
	/// プロデュースの実行時プログラム用のローカルスコープを表します。
	/// </summary>
	internal class BlockScope:LocalScope
	{
		/// <summary>
		/// The lexical parent and the caller can differ: the target and the nesting level come from
		/// the caller, with the level one deeper.
		/// </summary>
		internal BlockScope(ScriptEngine engine, Scope parentScope, Scope caller) : base(engine, caller)
		{
			this.parent=parentScope;
			this.variables=new VariableTable();
			_target=caller._target;
			relatedObjectNestLevel=caller.RelatedObjectNestLevel+1;
		}
		
		internal ILanderoValue ExecuteBlock(ブロック句 execBlock)
		{
			// The result is firstRetValue as left by ExecuteStatements, not the value of the last
			// statement.
			ExecuteStatements(execBlock.Statements);
			return firstRetValue;
		}

		
		#region 変数、手順管理
		
		/// <summary>
		/// A block never creates a name here. Unknown names are handed to the parent's SetVariable
		/// unless thisLevelOnly is set, in which case error 122 is reported.
		/// </summary>
		internal override PVariable AssignVariable(string name, ILanderoValue value, bool thisLevelOnly)
		{
			PVariable variable;
			if(TryGetVariable(name, out variable))
			{
				SetVariableValue(variable, value);
			}
			else if(!thisLevelOnly)
			{
				variable=parent.SetVariable(name, value, thisLevelOnly);
			}
			else
			{
				ReportError(122, new object[]{name});
			}
			
			return variable;
		}
		
		public override bool TryGetVariable(string name, out PVariable variable)
		{
			// Only this block's own table is searched; outer names are reached through the
			// parent-aware value lookups.
			return variables.TryGetVariable(name, out variable);
		}
		
		/// <summary>
		/// ローカルの変数宣言の検索
		/// </summary>
		public override bool TryGetLocalValue(PLocalVariable variable, out ILanderoValue value)
		{
			if(variables.TryGetValue(variable, out value))
			{
				return true;
			}
			else if(parent!=null)
			{
				return parent.TryGetValue(variable, out value);
			}
			value=null;
			return false;
		}
		
		public override bool TryGetArgValue(PArgVariable argument, out ILanderoValue value)
		{
			// A block variable with the same name as an argument shadows it.
			PVariable x;
			if(TryGetVariable(argument.Name, out x))
			{
				//通常の変数
				return TryGetValue(x, out value);
			}
			else
			{
				return base.TryGetArgValue(argument, out value);
			}
		}

		public override PVariable CreateVariable(string name, PType type, bool thisLevelOnly)
		{
			PVariable variable;
			// With thisLevelOnly false, creation is delegated upward. Otherwise a local owned by
			// EntryProcedure is declared here and, when parsing, registered as a symbol. The
			// result is null if the name already exists in this block.
			if(!thisLevelOnly)
			{
				variable=parent.CreateVariable(name, type, thisLevelOnly);
			}
			else
			{
				if(variables.HasVariable(name)) variable=null;
				else
				{
					variable=new PLocalVariable(name, type, EntryProcedure);
					variables.declVariable(variable, null);
					
					if(CurrentParseContext!=null)
					{
						CurrentParseContext.Symbols.Add(new VariableSymbol(variable), variable.Name);
					}
				}
			}
			
			return (variable==null?null:variable);
		}
		#endregion
		
		#region IProvideMethodClass メンバー

		/// <summary>
		/// These members forward to the parent, so nested blocks share the owner, entry procedure
		/// and declaration code of their enclosing scope.
		/// </summary>
		internal override Procedure EntryProcedure
		{
			get {return parent.EntryProcedure;}
		}

		public override Construct OwnerConstruct
		{
			get {return parent.OwnerConstruct;}
		}

		internal override PObjectConstruct ConstructInstance
		{
			get {return parent.ConstructInstance;}
		}

		internal override ConstructScope EnclosingConstructScope
		{
			get{ return parent.EnclosingConstructScope; }
		}
		/// <summary>
		/// Setting IsExiting inside a block writes through to the parent, so an exit propagates
		/// outward.
		/// </summary>
		public override bool IsExiting
		{
			get {return parent.IsExiting;}
			set {parent.IsExiting=value;}
		}

		internal override IDeclarationCode DeclarationCode
		{
			get {return parent.DeclarationCode;}
		}
		internal override ParseContext CurrentParseContext
		{
			get {return parent.CurrentParseContext;}
			set {parent.CurrentParseContext=value;}
		}

		#endregion
		


		#region プロパティ
		
		internal override void CollectVariables(List<PVariable> array)
		{
			foreach(PVariable variable in this.variables.Keys)
			{
				array.Add(variable);
			}
			
			if(this.parent!=null)
				this.parent.CollectVariables(array);
		}
		#endregion
	}




	/// <summary>
	/// インスタンススコープを表します。
	/// </summary>
	internal sealed partial class GlobalScope:ConstructScope
	{
		/// <summary>
		/// Passes true so static variables get slots in this instance's fieldValues array.
		/// </summary>
		internal GlobalScope(ScriptEngine engine, PObjectConstruct instance):base(engine, instance, true)
		{
			
		}
		
		public override bool IsAccessible(IPMemberInfo member)
		{
			// Members of any type that the primary file's Global inherits from are accessible.
			// Otherwise every referenced namespace is scanned for a global class that is the
			// member's declaring type.
			if(appWindow.PrimaryLanderoFile.Global.IsInherit(member.DeclaringType))
			{
				return true;
			}
			else
			{
				bool isGlobalClass=false;
				foreach(IPNamespace nameSpace in LanderoFile.References.所有空間リスト.Values)
				{
					foreach(PType type in nameSpace.Types.List)
					{
						//グローバルクラスとして同じクラスが宣言されているかどうか
						if(type.IsGlobalClass && type==member.DeclaringType)
						{
							isGlobalClass=true;
							break;
						}
					}
					if(isGlobalClass)
					{
						break;
					}
				}
				//グローバルクラスのメンバーは実行時から見られる
				if(isGlobalClass)
				{
					return true;
				}
			}
			
			return base.IsAccessible(member);
		}
		
		public override MatchLevel MatchProcedure(IProcedurePrototype scope, out Landero.TypeModel.手順定義 procedure)
		{
			// Bypasses the scope chain entirely. A PrototypeCall matches against its actual
			// overloads, and anything else against its verb's overload set.
			if(scope is PrototypeCall) return ((PrototypeCall)scope).ActualOverloads.Match(scope, out procedure);
			return scope.PVerb.Overloads.Match(scope, out procedure);
		}
		
		protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
		{
			// When the construct and parent chain cannot store the value, it is kept in this
			// scope's table, so assignment here always reports success.
			if(base.SetVariableValue(variable, value))
			{
				return true;
			}
			else
			{
				variables[variable]=value;
				return true;
			}
		}
		
		internal override void AddDisposable(System.IDisposable disposer)
		{
			//同じスコープが何度も設定されるのは嫌なので
			if(disposables==null) disposables=new List<IDisposable>();
			if(!disposables.Contains(disposer))
			disposables.Add(disposer);
		}

		/// <summary>
		/// 追加されているデストラクタを実行します。
		/// </summary>
		internal void DisposeAll()
		{
			// Disposes in insertion order. The list is not cleared, so a second call disposes the
			// same objects again.
			if(disposables!=null)
			{
				for(int i=0; i<disposables.Count; i++)
				{
					disposables[i].Dispose();
				}
			}
		}

		/// <summary>
		/// Keeps the parse context in its own field instead of forwarding it to a parent.
		/// </summary>
		internal override ParseContext CurrentParseContext
		{
			get
			{
				return parseContext;
			}
			set
			{
				parseContext=value;
			}
		}
	}
}
