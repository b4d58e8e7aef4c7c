/*
 * Property of a script-defined 種類 backed by a getter and/or setter procedure. Reading, modifier,
 * static-ness, value type and description come from the getter, or the setter when there is no
 * getter. GetValue and SetValue run those procedures against the target object's field scope, with
 * the caller's scope passed along.
 */
using System;
using Converters;
using Landero.Model;
using Landero.RuntimeModel;

namespace Landero.TypeModel
{
	/// <summary>
	/// 種類（スクリプト）の設定項目を表します。値は取得手順・設定手順を実行して読み書きします。
	/// </summary>
	public class PPropertyInfoProcedure : IPPropertyInfo
	{
		readonly string name;
		readonly Construct declaringType;

		public PPropertyInfoProcedure(string name, Construct declaringType)
		{
			this.name = name;
			this.declaringType = declaringType;
		}

		/// <summary>値を取得する手順を取得または設定します。なければ null です。</summary>
		public Procedure GetterProcedure { get; set; }

		/// <summary>値を設定する手順を取得または設定します。なければ null です。</summary>
		public Procedure SetterProcedure { get; set; }

		/// <summary>設定項目を代表する手順（取得手順、なければ設定手順）です。</summary>
		Procedure Accessor
		{
			// At least one procedure must be set; with neither, every member that reads Accessor
			// fails.
			get { return GetterProcedure ?? SetterProcedure; }
		}

		public string Name
		{
			get { return name; }
		}

		public IPName Names
		{
			// A new PName is made on each read.
			get { return new PName(name); }
		}

		public string Yomigana
		{
			get { return Accessor.Yomigana; }
		}

		public AccessModifiers Modifier
		{
			get { return Accessor.Modifier; }
		}

		public PType DeclaringType
		{
			get { return declaringType; }
		}

		public bool CanWrite
		{
			get { return SetterProcedure != null; }
		}

		public bool CanRead
		{
			get { return GetterProcedure != null; }
		}

		public bool IsStatic
		{
			get { return Accessor.IsStatic; }
		}

		public bool IsDynamic
		{
			get { return false; }
		}

		/// <summary>取得手順の戻り値の種類です。設定手順だけなら、その手順に書かれた種類です。</summary>
		public PType ValueType
		{
			get { return Accessor.ReturnValueType; }
		}

		public Type ManagedType
		{
			get { return ValueType == null ? null : ValueType.ManagedType; }
		}

		public RequireActions RequireAction
		{
			get { return RequireActions.None; }
		}

		public bool IsVisible(VisibilityTarget target)
		{
			return true;
		}

		public string GetDescription()
		{
			return Accessor.GetDescription();
		}

		public Type GetEnumType()
		{
			return null;
		}

		/// <summary>対象のオブジェクトで取得手順を実行し、その結果を返します。</summary>
		internal ILanderoValue GetValue(PObjectConstruct target, ScriptScope scope)
		{
			// Needs GetterProcedure to be set (CanRead true); the procedure runs with no arguments
			// and its result is returned.
			return new ProcedureInvoker(GetterProcedure, target.GetScope(), scope).Execute(new ILanderoValue[0]);
		}

		/// <summary>対象のオブジェクトで、値を渡して設定手順を実行します。</summary>
		internal void SetValue(PObjectConstruct target, ILanderoValue value, ScriptScope scope)
		{
			var invoker = new ProcedureInvoker(SetterProcedure, target.GetScope(), scope);
			// The value reaches the setter as its one parameter; a setter written without a
			// parameter reads it through its special variable instead.
			foreach (PVariable variable in SetterProcedure.LocalVariables)
			{
				var argument = variable as PArgVariable;
				if (argument != null && argument.Declared == SetterProcedure)
				{
					// Stored before Execute, so the setter's own argument variable already holds
					// the value when its body starts.
					invoker.LocalStorage()[argument] = value;
				}
			}
			invoker.Execute(new ILanderoValue[] { value });
		}

		public override string ToString()
		{
			return name;
		}
	}
}
