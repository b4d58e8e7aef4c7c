/*
 * Runtime object for a script-defined 種類. Field values live in a ConstructScope built on first
 * use, and an optional inheritance object, an instance of the inherited type, supplies the managed
 * object, children and conversions the construct itself lacks. RawInitialize is the full creation
 * path: it takes or creates the inheritance object, builds the scope, binds event-handler
 * procedures to events of the inherited object, then runs the entry procedure chosen by the
 * argument types; Initialize stops after the scope. SelectPObject, GetChild and ToManagedValue try
 * this object first and then pass down the inheritance chain.
 */
using System;
using Converters;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// スクリプトで定義された種類（<see cref="Construct"/>）のオブジェクトを表します。
	/// フィールドの値はこのオブジェクトのスコープが持ちます。
	/// </summary>
	public class PObjectConstruct : IPObject
	{
		readonly ScriptEngine engine;
		readonly Construct construct;
		readonly bool isStatic;
		/// <summary>
		/// Null until GetScope first runs; RawInitialize and Initialize both build it.
		/// </summary>
		Converters.ConstructScope scope;
		IPObject inheritance;
		/// <summary>
		/// Created by the first AddChild call; GetChild treats null as having no children.
		/// </summary>
		System.Collections.Generic.Dictionary<string, IPObject> children;

		public PObjectConstruct(ScriptEngine engine, Construct construct, bool asStatic)
		{
			this.engine = engine;
			this.construct = construct;
			this.isStatic = asStatic;
		}

		/// <summary>このオブジェクトの種類を取得します。</summary>
		public PType LanderoType
		{
			get { return construct; }
		}

		/// <summary>継承元の種類のオブジェクトを取得します。継承元がなければ null です。</summary>
		public IPObject Inheritance
		{
			get { return inheritance; }
		}

		/// <summary>静的なフィールドも持つ（共有の）オブジェクトかどうかを取得します。</summary>
		public bool IsStatic
		{
			get { return isStatic; }
		}

		public bool IsRemoved
		{
			get { return false; }
		}

		/// <summary>
		/// 継承元のオブジェクトがあればその管理オブジェクトを、なければこのオブジェクト自身を返します。
		/// </summary>
		public object ManagedObject
		{
			// Follows the chain, so a construct inheriting another construct that inherits a
			// plug-in type returns the plug-in's managed object.
			get { return inheritance != null ? inheritance.ManagedObject : this; }
		}

		/// <summary>このオブジェクトのフィールドを持つスコープを取得します。</summary>
		internal Converters.ConstructScope GetScope()
		{
			// Built once; field initializers run only on this first call and later calls return
			// the same scope.
			if (scope == null)
			{
				scope = new Converters.ConstructScope(engine, this, isStatic);
				// Fields declared with a starting value (「+値=5」) hold it from the start; a shared (!) field only in the shared object;
				// a field given a value in the 種類 (「足は、4」) holds it too, as in a compiled program.
				foreach (ICodeElement element in construct.CodeList)
				{
					// Assignments and declarations are handled in CodeList order, so a later
					// initializer sees values set by earlier ones.
					if (element is Landero.Model.Statement.代入文 assignment)
					{
						scope.ExecuteAssign(assignment.Left, assignment.Right);
					}
					var declaration = element as Landero.Model.Statement.DeclareFieldStatement;
					// If the starting value cannot be evaluated, the field is left without that
					// value and no error is raised here.
					if (declaration != null && declaration.ValuePhrase != null && (isStatic || !(declaration.Variable is フィールド変数定義 field && field.IsStatic))
						&& scope.EvaluateValue(declaration.ValuePhrase, out ILanderoValue value))
					{
						scope.AssignVariable(declaration.Variable, value);
					}
				}
			}
			return scope;
		}

		/// <summary>
		/// このオブジェクトで手順を引数なしに実行します。エンジンが止まらなければ（手順が誤りで終わらなければ）真です。
		/// </summary>
		public bool Run(Procedure procedure)
		{
			// Runs against this object's scope with no caller scope; the result reflects only the
			// engine state, not any value the procedure returns.
			new ProcedureInvoker(procedure, GetScope(), null).Execute(new ILanderoValue[0]);
			return engine.EngineStatus != EngineState.Stop;
		}

		/// <summary>
		/// 継承元のオブジェクトを作り、呼び出し元のスコープで「はじめ」手順を実行します。
		/// </summary>
		/// <param name="callerScope">呼び出し元のスコープ。</param>
		/// <param name="parameters">「はじめ」手順へ渡す値。</param>
		/// <param name="inherit">作成済みの継承元オブジェクト。null なら継承型から作ります。</param>
		internal void RawInitialize(ScriptScope callerScope, ILanderoValue[] parameters, IPObject inherit)
		{
			// A supplied inherit object is used as given; otherwise one is made only when the
			// inherited type can be instanced, so inheritance may stay null.
			inheritance = inherit;
			var baseType = construct.継承型;
			if (inheritance == null && baseType != null && baseType.CanInstancing)
			{
				// A created value that is not an IPObject leaves inheritance null.
				inheritance = baseType.CreateInstance(engine, isStatic) as IPObject;
			}
			// The scope must exist before event binding and the entry procedure, since both use
			// the scope field directly.
			GetScope();
			// A procedure named after an event of the inherited object (「閉じた時の手順」 in a 種類 inheriting ウィンドウ) handles it.
			foreach (Procedure procedure in inheritance == null ? new Procedure[0] : construct.GetProcedures(Procedure.ProcedureKinds.EventHandle))
			{
				if (inheritance.LanderoType.TryGetEvent(procedure.Name, out IPEvent inherited))
				{
					scope.BindEvent(inheritance, inherited, procedure);
				}
			}
			if (parameters == null)
			{
				parameters = new ILanderoValue[0];
			}
			var types = new PType[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				// A null argument contributes a null type; GetEntryCode picks the entry procedure
				// by these types, so two calls with differently typed arguments can run different
				// overloads.
				types[i] = parameters[i] == null ? null : parameters[i].LanderoType;
			}
			// A null entry means no matching 「はじめ」; the object is then left initialized with no
			// procedure run and no error.
			FixedProcedure entry = construct.GetEntryCode(types);
			if (entry != null)
			{
				var invoker = new ProcedureInvoker(entry, scope, callerScope);
				invoker.Execute(parameters);
			}
		}

		/// <summary>
		/// 継承元のオブジェクトとスコープだけを作り、「はじめ」手順は実行しません（設計画面が使います。
		/// 設計画面は初期化する手順を自分で実行し、設計画面の書く「はじめ」は初期化する手順を呼ぶためです）。
		/// </summary>
		internal void Initialize(ScriptScope callerScope, ILanderoValue[] parameters, IPObject inherit)
		{
			inheritance = inherit;
			var baseType = construct.継承型;
			if (inheritance == null && baseType != null && baseType.CanInstancing)
			{
				inheritance = baseType.CreateInstance(engine, isStatic) as IPObject;
			}
			GetScope();
		}

		public bool EqualReference(IPObject pobject)
		{
			return ReferenceEquals(this, pobject);
		}

		/// <summary>
		/// このオブジェクトか継承元のうち、指定した種類のものを選びます。
		/// </summary>
		public bool SelectPObject(PType searchType, out IPObject result)
		{
			// A null searchType matches at once; otherwise this object is chosen when the search
			// type is assignable from the construct.
			if (searchType == null || searchType.IsAssignable(construct))
			{
				result = this;
				return true;
			}
			if (inheritance != null)
			{
				return inheritance.SelectPObject(searchType, out result);
			}
			result = null;
			return false;
		}

		public string GetDebugName()
		{
			return construct.Name;
		}

		/// <summary>名前を付けて作った子のオブジェクトを登録します。同じ名前なら置き換えます。</summary>
		internal void AddChild(IPObject child, string name)
		{
			if (children == null)
			{
				children = new System.Collections.Generic.Dictionary<string, IPObject>();
			}
			children[name] = child;
		}

		/// <summary>登録した子のオブジェクトを名前で探し、無ければ継承元のオブジェクトに尋ねます。</summary>
		public IPObject GetChild(Landero.Model.IPhrase phrase, bool recursive, IScope scope)
		{
			IPObject child;
			// Matches on the phrase's ActualText; recursive and scope are only passed on to the
			// inheritance object.
			if (children != null && children.TryGetValue(phrase.ActualText, out child))
			{
				return child;
			}
			return inheritance != null ? inheritance.GetChild(phrase, recursive, scope) : null;
		}

		public bool ToManagedValue(Type managedType, out object result)
		{
			// The wrapper itself is tried first, so asking for IPObject or PObjectConstruct
			// returns this rather than the inherited object.
			if (managedType.IsInstanceOfType(this))
			{
				result = this;
				return true;
			}
			if (inheritance != null)
			{
				return inheritance.ToManagedValue(managedType, out result);
			}
			result = null;
			return false;
		}

		public override string ToString()
		{
			return construct.Name;
		}
	}
}
