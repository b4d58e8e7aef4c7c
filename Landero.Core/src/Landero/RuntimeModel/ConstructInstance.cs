/*
 * Holds the runtime state of one script object: field slots, dynamically created fields, a parent
 * context and construct-event callbacks. The constructor gives each declared field, and each
 * static variable when requested, a slot index into parallel value and assigned arrays. Fields
 * with SlotIndex -1 live in DynamicVariables instead. Lookups of fields, variables, procedures and
 * methods try this object's construct first and then fall back to the parent. The parent is the
 * inherited object's instance, or else the engine's main object. A static field accessed from a
 * non-static instance is redirected to the object FindInstance returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Landero;
using Landero.Board;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using System.Runtime.CompilerServices;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// オブジェクトのスコープを表します。
	/// </summary>
	internal partial class ConstructInstance : ExecutionContext
	{
		internal ConstructInstance(ScriptEngine a, PObjectConstruct b, bool e) : base(a)
		{
			SetParentInstance(a, b.Inheritance);
			instance = b;
			construct = b.LanderoType as Construct;
			// Example: if Fields and FieldVariables both hold 3 entries and StaticVariables holds
			// 2, then with e true x is 5. The fields get slots 0, 1 and 2, and the statics get
			// slots 3 and 4.
			int i = 0;
			int x = this.construct.FieldVariables.Count + (e ? this.construct.StaticVariables.Count : 0);
			// When x is 0 the arrays stay null, so only fields with SlotIndex -1 can then be read
			// or written without an exception.
			if (x > 0)
			{
				this.fieldValues = new ILanderoValue[x];
				this.fieldAssigned = new bool[x];
				foreach (フィールド変数定義 field in this.construct.Fields) field.SlotIndex = i++;
				if (e) foreach (フィールド変数定義 field in this.construct.StaticVariables) field.SlotIndex = i++;
			}
			return;
		}

		/// <summary>
		/// The parent is the inherited script object's instance. For any other inheritance it is
		/// the engine's main object instance, or null when the engine has no main object.
		/// </summary>
		internal void SetParentInstance(ScriptEngine a, IPObject b)
		{
			if (b is PObjectConstruct)
			{
				this.parent = ((PObjectConstruct)b).Instance;
			}
			else
			{
				if (a.MainObject != null)
				{
					this.parent = a.MainObject.Instance;
				}
				else
				{
					this.parent = null;
				}
			}
		}

		/// <summary>
		/// Only fields declared by this exact construct are served here; all others go to the base.
		/// A static field read from a non-static instance comes from the FindInstance result, or
		/// fails when there is none. When that result is this instance, the read falls through to
		/// the local slot. An unassigned slot yields false and null.
		/// </summary>
		public override bool TryGetFieldValue(フィールド変数定義 a, out ILanderoValue b)
		{
			if (a.DeclaringType == this.construct)
			{
				if (a.IsStatic && !this.instance.IsStatic)
				{
					IPObject i = this.FindInstance(this.construct);
					if (i == null)
					{
						b = null;
						return false;
					}
					else if (i != instance)
					{
						b = i.LanderoType.GetFieldValue(i, a);
						return true;
					}
				}
				if (a.SlotIndex == -1)
				{
					return this.DynamicVariables.TryGetValue(a, out b);
				}
				else
				{
					if (this.fieldAssigned[a.SlotIndex])
					{
						b = this.fieldValues[a.SlotIndex];
						return true;
					}
					else
					{
						b = null;
						return false;
					}
				}
			}
			return base.TryGetFieldValue(a, out b);
		}

		/// <summary>
		/// Mirrors TryGetFieldValue. An own field goes to its slot (marking it assigned) or to
		/// DynamicVariables. A static field on a non-static instance goes to the found instance.
		/// Anything else is handed to the parent, and the result is false when there is no parent.
		/// </summary>
		protected override bool TrySetVariable(PVariable a, ILanderoValue b)
		{
			if (a.Kind == VariableKind.Field)
			{
				フィールド変数定義 b1 = a as フィールド変数定義;
				if (b1.DeclaringType == this.construct)
				{
					if (b1.IsStatic && !this.instance.IsStatic)
					{
						IPObject i = this.FindInstance(this.construct);
						if (i != null)
						{
							i.LanderoType.SetFieldValue(i, b1, b);
							return true;
						}
						return false;
					}
					if (b1.SlotIndex == -1)
					{
						this.DynamicVariables[b1] = b;
					}
					else
					{
						this.fieldValues[b1.SlotIndex] = b;
						this.fieldAssigned[b1.SlotIndex] = true;
					}
					return true;
				}
			}
			return (this.parent != null ? this.parent.SetVariable(a, b) : false);
		}

		/// <summary>
		/// An existing variable found here, or else in the parent, is assigned b. Otherwise, when e
		/// is false, a new untyped dynamic field holding b is added. When e is true, error 122 is
		/// reported for the name instead.
		/// </summary>
		internal override PVariable CreateVariable(string a, ILanderoValue b, bool e)
		{
			PVariable i;
			if (this.TryGetVariable(a, out i))
			{
				this.TrySetVariable(i, b);
			}
			else if (this.parent != null && this.parent.TryGetVariable(a, out i))
			{
				this.parent.SetVariable(i, b);
			}
			else if (!e)
			{
				i = new フィールド変数定義(a, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.construct);
				this.DynamicVariables.Add(i, b);
			}
			else
			{
				this.ReportError(122, new object[] { a });
			}
			return i;
		}

		/// <summary>
		/// Properties are looked up by the phrase's text on the construct. A LanderoException from
		/// the getter is reported and turned into false. A name that is not a property of this
		/// construct goes to the base lookup.
		/// </summary>
		internal override bool TryGetPropertyValue(IPhrase a, out ILanderoValue b)
		{
			IPPropertyInfo n;
			if (this.construct.TryGetPropertyInfo(a.Text, out n))
			{
				try
				{
					b = this.construct.GetPropertyValue(this.instance, n, this);
				}
				catch (LanderoException e)
				{
					b = null;
					this.ReportError(e);
					return false;
				}
			}
			else
			{
				return base.TryGetPropertyValue(a, out b);
			}
			return true;
		}

		/// <summary>
		/// This context holds no locals of its own, so local variables are resolved through the
		/// parent, and the lookup fails without one.
		/// </summary>
		public override bool TryGetLocalValue(PLocalVariable a, out ILanderoValue b)
		{
			if (this.parent != null)
			{
				return this.parent.GetLocalValue(a, out b);
			}
			b = null;
			return false;
		}

		public override bool TryGetVariable(string a, out PVariable b)
		{
			// Search order is declared fields, then dynamic fields, then statics. The first hit
			// wins, so a dynamic field cannot shadow a declared field of the same name.
			if (!this.construct.FieldVariables.TryGetVariable(a, out b) && !this.DynamicVariables.TryGetVariable(a, out b)  && !this.construct.StaticVariables.TryGetVariable(a, out b)) return false;
			return true;
		}

		public override PVariable DeclareVariable(string a, PType b, bool e)
		{
			// A name already among the dynamic fields yields null rather than a duplicate. Unlike
			// CreateVariable, the new field keeps the given type b.
			if (this.DynamicVariables.Contains(a)) return null;
			フィールド変数定義 i = new フィールド変数定義(a, b, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.ConstructDefinition);
			this.DynamicVariables.Add(i, null);
			return i;
		}

		public override bool TryGetProcedure(string a, out Procedure b)
		{
			if (this.construct.Procedures.TryGetProcedure(a, out b)) return true;
			if (this.parent != null)
			{
				return this.parent.TryGetProcedure(a, out b);
			}
			b = null;
			return false;
		}

		/// <summary>
		/// Collects candidates from this construct. When they are not a perfect match, the parent's
		/// result is added if it matches and is not already present. If this construct alone gave
		/// exactly one candidate, that candidate wins and its state is kept. Otherwise the parent's
		/// state is used and exactly one candidate must remain, or the result is Mismatch with
		/// null. Example: two own PerfectMatch candidates leave p false, so the result is Mismatch.
		/// </summary>
		public override MatchState MatchMethod(IProcedurePrototype a, out 手順定義 b)
		{
			OverloadCollection c = new OverloadCollection();
			MatchState k = this.ConstructDefinition.TryGetMethodInfo(a, c, false);
			// p is taken before any parent candidate is added, and it later lets a sole own
			// candidate win over a parent match.
			Boolean p = (c.Count == 1);
			if (k != MatchState.PerfectMatch)
			{
				MatchState m;
				if (this.parent != null)
				{
					m = this.parent.MatchMethod(a, out b);
				}
				else
				{
					m = MatchState.Mismatch;
					b = null;
				}
				if (m.IsMatch() && !c.ContainsMethod(b))
					c.Add(b);
				if (!p)
					k = m;
			}
			if (c.Count == 1 || p)
				b = c.FirstItem;
			else
			{
				b = null;
				k = MatchState.Mismatch;
			}
			return k;
		}

		/// <summary>
		/// オブジェクトの構成時に処理するイベントのコールバックを登録します。
		/// </summary>
		/// <param name="a">イベントの種類。</param>
		/// <param name="b">登録するコールバック。</param>
		internal void AddEventHandler(ConstructEvent a, Delegate b)
		{
			if (this.constructEvents == null) this.constructEvents = new Dictionary<ConstructEvent, Delegate>();
			// Dictionary.Add throws ArgumentException if a callback for this event is already
			// registered, so each event holds at most one callback.
			this.constructEvents.Add(a, b);
		}

		/// <summary>
		/// オブジェクトの構成中に登録されたイベントコールバックのうち、指定されたイベントに登録されたものがあれば呼び出します。
		/// </summary>
		/// <param name="a">イベントの種類。</param>
		/// <param name="b">オブジェクトのインスタンスを表すオブジェクト。</param>
		internal void RaiseConstructEvent(ConstructEvent a, PObjectConstruct b)
		{
			if (this.constructEvents == null) return;
			Delegate d;
			if (this.constructEvents.TryGetValue(a, out d))
			{
				(d as ConstructEventHandler).Invoke(this.instance, b);
			}
		}

		/// <summary>
		/// Wraps procedure e in a ConstructEventInvoker scoped to this object and aimed at a. It
		/// converts the invoker to a delegate of the event's handler type and returns whether a's
		/// type attached it.
		/// </summary>
		internal bool BindEvent(IPObject a, IPEventInfo b, Procedure e)
		{
			PType t = a.LanderoType;
			ConstructEventInvoker c = new ConstructEventInvoker(this, e);
			c.Target = a;
			Delegate d = c.CreateDelegate(b.EventHandlerType);
			return t.AttachEventHandler(a, b, d);
		}

		internal override IDeclarationCode DeclarationCode
		{
			get { return this.construct; }
		}

		internal override Procedure ScriptProcedure
		{
			get { return this.construct.EntryCode; }
		}

		public override Construct ConstructDefinition
		{
			get { return this.construct; }
		}

		internal override PObjectConstruct ObjectInstance
		{
			get { return this.instance; }
		}

		internal override ILanderoValue ResultValue
		{
			get { return this.resultValue; }
			set { this.resultValue = value; }
		}

		/// <summary>
		/// Gathers declared fields, statics and VariableTable entries, then recurses only when the
		/// parent is itself a ConstructInstance.
		/// </summary>
		internal override void CollectVariables(List<PVariable> a)
		{
			foreach (PVariable variable in this.construct.Fields)
			{
				a.Add(variable);
			}
			foreach (PVariable variable in this.construct.StaticVariables)
			{
				a.Add(variable);
			}
			foreach (PVariable variable in this.VariableTable.Variables)
			{
				a.Add(variable);
			}
			if (this.parent is ConstructInstance)
			{
				(this.parent as ConstructInstance).CollectVariables(a);
			}
			return;
		}
	}
}
