/*
 * Holds the runtime state of one object instance and acts as the outer scope for its procedures,
 * which is how ProcedureScope reaches it. Declared fields live in a fixed array indexed by each
 * field's FieldIndex. Fields created at run time go in a separate variable store, and static
 * fields may be redirected to the object holding static state. Variable lookups, procedure lookups
 * and overload resolution fall back to a parent scope. That parent is the enclosing object's scope
 * or the current startup object's scope.
 */
using System;
using Landero.Model;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>プロデルの最上位のスコープの補助クラスです。</summary>
	partial class ObjectScope : ScopeBase
	{
		#region コンストラクタ
		internal ObjectScope (ScriptEngine engine, PObjectConstruct obj) : base (engine)
		{
			// Parent choice: the owner's runtime scope when the owner is a constructed object,
			// otherwise the current startup object's scope, otherwise none.
			PObject owner = obj.OwnerObject;
			if(owner is PObjectConstruct){
				parentScope = ((PObjectConstruct)owner).RuntimeScope;
			}else if(engine.CurrentStartup != null){
				parentScope = engine.CurrentStartup.RuntimeScope;
			}else{
				parentScope = null;
			}

			construct = obj;
			proceDecl = obj.LanderoType as Construct;

			variables = new VariableStore();
			fieldValues = new ILanderoValue[proceDecl.Fields.Count];
			// Indices follow declaration order, so three fields map to slots 0, 1 and 2 of
			// fieldValues. The index is written onto the shared field declarations each time an
			// instance scope is built.
			int count = 0;
			foreach(PFieldVariable var in proceDecl.Fields){
				var.FieldIndex = count++;
			}
		}
		#endregion


		#region 変数
		/// <summary>変数の値を取得します。</summary>
		public override bool TryGetVariableValue (PVariable variable, out ILanderoValue value)
		{
			if(variable is PFieldVariable){
				PFieldVariable field = variable as PFieldVariable;
				// Only fields declared by this construct are served here; anything else goes to
				// the base lookup.
				if(field.DeclaringType == proceDecl)
				{
					//本来のオーナーでない場合
					if(field.IsStatic){
						// For a static field held by a different object than this one, the value
						// is read from that object.
						PObject dynamicStaticOwner = foundStaticObject(proceDecl);
						if(dynamicStaticOwner != construct){
							value = dynamicStaticOwner.GetFieldValue(field);
							return true;
						}
					}

					//自分の変数
					if(field.FieldIndex == -1){
						value = variables[field];
					}else{
						value = fieldValues[field.FieldIndex];
					}
					return true;
				}
			}

			return base.TryGetVariableValue (variable, out value);
		}

		/// <summary>変数に値をセットします。</summary>
		protected override bool SetVariableValue (PVariable variable, ILanderoValue value)
		{
			if(variable is PFieldVariable){
				PFieldVariable field = variable as PFieldVariable;
				if(field.DeclaringType == proceDecl)
				{
					//本来のオーナーでない場合
					if(field.IsStatic && !construct.IsStatic){
						// Writes to a static field from a non-static instance go to the object
						// holding static state.
						PObject dynamicStaticOwner = foundStaticObject(proceDecl);
						dynamicStaticOwner.SetFieldValue(field, value);
						return true;
					}

					//自分の変数
					if(field.FieldIndex == -1){
						variables[variable] = value;
					}else{
						fieldValues[field.FieldIndex] = value;
					}
					return true;
				}
			}

			// Variables not owned here are assigned through the parent; with no parent the
			// assignment fails and false is returned.
			return parentScope != null && parentScope.AssignVariable (variable, value);
		}

		/// <summary>導出先のスコープで変数を作成します。</summary>
		internal override PVariable DeclareVariable (string name, ILanderoValue initialValue, bool onlyParent)
		{
			PVariable v;
			// Order: update a variable found here, else one found in the parent, else create a
			// dynamic field unless onlyParent is set, which reports error 122.
			if(TryGetVariable(name, out v)){
				SetVariableValue (v, initialValue);
			}else if(parentScope != null && parentScope.TryGetVariable(name, out v)){
				parentScope.AssignVariable (v, initialValue);
			}else if(!onlyParent){
				v = new PFieldVariable (name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, proceDecl);
				variables.Add (v, initialValue);
			}else{
				FireError (122, name);
			}
			return v;
		}

		/// <summary>指定された名前の変数を検索します。</summary>
		/// <param name="name">変数名。</param>
		/// <param name="variable">この引数に変数が格納されます。</param>
		/// <returns>見つかった場合は true。</returns>
		public override bool TryGetVariable (string name, out PVariable variable)
		{
			// Search order is declared fields, then dynamic variables, then the declaration's
			// static variables; the first hit wins.
			if(!proceDecl.Fields.TryGetVariable(name, out variable)
				&& !variables.TryGetVariable(name, out variable)
				&& !proceDecl.StaticVariables.TryGetVariable(name, out variable))
			{
				return false;
			}
			return true;
		}
	
		public override PVariable CreateVariable (string name, IPType type, bool onlyLocal)
		{
			// Only the dynamic store is checked; a name already there makes creation return null
			// instead of replacing it.
			if(variables.ContainsVariable(name)){
				return null;
			}
			var v = new PFieldVariable (name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, OwnerConstruct);
			variables.Add (v, null);
			return v;
		}
		#endregion


		#region 手順
		/// <summary>デリゲートを作成します。</summary>
		internal EventHandler CreateSystemHandler (Procedure procedure)
		{
			return new ProcedureHandlerFactory (this, procedure).CreateEventHandler ();
		}

		/// <summary>デリゲートを作成します。</summary>
		internal LanderoEventHandler CreateLanderoHandler (Procedure procedure)
		{
			return new ProcedureHandlerFactory (this, procedure).CreateLanderoEventHandler ();
		}

		/// <summary>指定された手順を検索します。</summary>
		/// <param name="name">手順名。</param>
		public override bool TryGetProcedure (string name, out Procedure proc)
		{
			// Procedures declared by this construct shadow same-named ones in parent scopes.
			if(proceDecl.Procedures.TryGetItem(name, out proc)){
				return true;
			}
			if(parentScope != null){
				return parentScope.TryGetProcedure (name, out proc);
			}
			proc = null;
			return false;
		}


		/// <summary>動詞から操作を解決します。</summary>
		public override MatchLevel ResolveOverload (IProcedurePrototype prototype, out PMethodInfo methodInfo)
		{
			// Candidates from this construct collect in crash, and the parent is asked only when
			// there is no exact match here.
			OverloadCollection crash = new OverloadCollection();
			MatchLevel lv1 = OwnerConstruct.GetOperation (prototype, crash, false);

			if(lv1 != MatchLevel.Equal){
				MatchLevel lv2;
				if(parentScope != null){
					lv2 = parentScope.ResolveOverload (prototype, out methodInfo);
				}else{
					lv2 = MatchLevel.Mismatch;
					methodInfo = null;
				}

				if(lv2 != MatchLevel.Mismatch){
					// An exact match in the parent discards this construct's partial candidates.
					// For example, one partial candidate here plus an exact parent match leaves
					// one candidate and returns Equal. Two partial candidates here with a parent
					// Mismatch leave two and return Mismatch.
					if(lv2 == MatchLevel.Equal){
						crash.Clear();
					}
					lv1 = lv2;
					if(!crash.ContainsMethod(methodInfo)){
						crash.Add (methodInfo);
					}
				}
			}

			// Anything other than a single remaining candidate becomes a Mismatch with no method.
			if(crash.Count == 1){
				methodInfo = crash[0];
			}else{
				methodInfo = null;
				lv1 = MatchLevel.Mismatch;
			}

			return lv1;
		}
		#endregion

		#region 内部用

		/// <summary>静的属性や静的手順の所有者となるスコープの要素を取得します。</summary>
		internal override IDeclarationCode DeclarationCode
		{
			get { return proceDecl; }
		}

		/// <summary>現在のスコープの所属する方法を取得します。</summary>
		internal override Procedure CurrentProcedure
		{
			get { return proceDecl.EntryCode; }
		}

		/// <summary>スコープの元になっている変数宣言を取得します。こちらで用意されているのは手順の宣言・クラスの宣言となっています。</summary>
		public override Construct OwnerConstruct
		{
			get { return proceDecl; }
		}

		/// <summary>現在のスコープが属しているオブジェクトを取得します。グローバルスコープなら null を返します。</summary>
		internal override PObjectConstruct InstanceObject
		{
			get { return construct; }
		}
		#endregion


		/// <summary>ローカル変数が参照できます。プロジェクタ用です。</summary>
		internal override void CollectInspectableVariables (System.Collections.Generic.List<Debugger.InspecterVariableInfo> variables)
		{
			//自分が持つフィールド
			foreach(PVariable v in proceDecl.Fields){
				// Only declared fields are listed here; dynamic fields in the variables store are
				// not.
				variables.Add (new Debugger.InspecterVariableInfo (v, DeclarationCode));
			}

			//静的変数
			foreach(PVariable v in GlobalDeclaration.Variables){
				variables.Add (new Debugger.InspecterVariableInfo (v, DeclarationCode));
			}

			//親インスタンスも
			{
				ObjectScope parent;
				// Only an enclosing object scope is walked further; other kinds of parent add
				// nothing.
				if(parentScope is ObjectScope){
					parent = (ObjectScope)parentScope;
					parent.CollectInspectableVariables (variables);
				}
			}
		}

	}
}
