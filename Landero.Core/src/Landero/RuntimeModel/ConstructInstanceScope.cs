/*
 * Holds the runtime state of one construct object: a flat array of field values, slot indices
 * written onto the field definitions, and a lookup chain that falls back to yw for anything the
 * construct does not declare. A static field that is read or written through a non-static instance
 * is redirected to the object that zt returns. Non-local assignments to unknown names become new
 * field definitions kept in yv. The scope also keeps a per-event handler table and attaches script
 * procedures to object events through EventHandlerBridge.
 */
namespace Landero.RuntimeModel
{
	using System;
	using System.Collections.Generic;
	using Landero.Runtime;
	using Landero.Parser;
	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.TypeModel;

	internal class ConstructInstanceScope : ExecutionScope
	{
		Construct construct;
		PObjectConstruct instance;
		ILanderoValue[] fieldValues;
		Dictionary<ConstructEvent, Delegate> registrationEvents;

		/// <summary>
		/// Slots are numbered in order: instance fields first, then static variables, but only when
		/// isInheritInnerCode is true. For example, 2 fields and 1 static variable give slots 0, 1
		/// and 2 and a capacity of 3. The indices are stored in bdt on the shared definition
		/// objects, so every scope of the same construct reads them from there. When the capacity
		/// is 0, fieldValues stays null and no bdt is assigned.
		/// </summary>
		internal ConstructInstanceScope(ScriptEngine host, PObjectConstruct obj, bool isInheritInnerCode) : base(host)
		{
			ResolveParentScope(host, obj.Inheritance);
			instance = obj;
			construct = obj.LanderoType as Construct;
			int index = 0;
			int capacity = construct.FieldVariables.Count
				+ (isInheritInnerCode ? construct.StaticVariables.Count : 0);
			if (capacity > 0)
			{
				fieldValues = new ILanderoValue[capacity];
				foreach (フィールド変数定義 v in construct.Fields)
					v.bdt = index++;
				if (isInheritInnerCode)
				{
					foreach (フィールド変数定義 v in construct.StaticVariables)
						v.bdt = index++;
				}
			}
		}
		/// <summary>
		/// yw comes from the inheritance parent when that is a PObjectConstruct, otherwise from
		/// host.lx when present, and is null otherwise. Every later fallback in this class checks
		/// for a null yw.
		/// </summary>
		internal void ResolveParentScope(ScriptEngine host, IPObject parent)
		{
			if (parent is PObjectConstruct)
			{
				yw = ((PObjectConstruct)parent).cie;
			}
			else if (host.lx != null)
			{
				yw = host.lx.cie;
			}
			else
			{
				yw = null;
			}
		}
		public override bool TryGetFieldValue(フィールド変数定義 variable, out ILanderoValue val)
		{
			if (variable.DeclaringType == construct)
			{
				// Static field reached through a non-static instance: if zt returns null the read
				// fails, and if it returns a different object the value comes from that object's
				// type. If it returns this instance, the read falls through to this scope's own
				// storage.
				if (variable.IsStatic && !instance.IsStatic)
				{
					// このオブジェクトで生成された継承オブジェクトに
					// このクラスのオブジェクトが含まれている場合は、
					// そのクラスオブジェクトの変数に対して操作を行う。
					var obj = zt(construct);
					if (obj == null)
					{
						val = null;
						return false;
					}
					else if (obj != this.instance)
					{
						val = ((ILanderoValue)obj).LanderoType.GetFieldValue(obj, variable);
						return true;
					}
				}
				// A bdt of -1 means no slot was assigned, so the value is looked up in yv instead
				// of fieldValues.
				if (variable.bdt == -1)
				{
					return yv.bcx(variable, out val);
				}
				val = this.fieldValues[variable.bdt];
				return true;
			}
			// Fields declared by other constructs are resolved by the base lookup.
			return base.TryGetFieldValue(variable, out val);
		}
		/// <summary>
		/// Writes follow the same routing as reads, with one difference. A static field reached
		/// through a non-static instance is always written through the object from zt, even when
		/// that object is this instance, and the write fails only when zt returns null. Anything
		/// that is not a field of this construct goes to yw.zk and fails when yw is null.
		/// </summary>
		protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
		{
			if (variable.Kind == VariableKind.Field)
			{
				フィールド変数定義 f = variable as フィールド変数定義;
				if (f.DeclaringType == construct)
				{
					if (f.IsStatic && !instance.IsStatic)
					{
						// このオブジェクトで生成された継承オブジェクトに
						// このクラスのオブジェクトが含まれている場合は、
						// そのクラスオブジェクトの変数に対して操作を行う。
						var obj = zt(construct);
						if (obj != null)
						{
							((ILanderoValue)obj).LanderoType.SetFieldValue(obj, f, value);
						}
						else
						{
							return false;
						}
					}
					else if (f.bdt == -1)
					{
						this.yv[f] = value;
					}
					else
					{
						this.fieldValues[f.bdt] = value;
					}
					return true;
				}
			}
			return yw != null && yw.zk(variable, value);
		}
		/// <summary>
		/// Resolution order: a name known here is set here; otherwise a name known to yw is set
		/// there. Failing both, a non-local assignment creates a new read-write field on this
		/// construct, held in yv. A local assignment to an unknown name is reported through aaj
		/// with code 122.
		/// </summary>
		internal override PVariable AssignVariable(string name, ILanderoValue value, bool isLocal)
		{
			PVariable v;
			if (this.TryGetVariable(name, out v))
			{
				this.SetVariableValue(v, value);
			}
			else if (this.yw != null && yw.TryGetVariable(name, out v))
			{
				yw.zk(v, value);
			}
			else if(!isLocal)
			{
				v = new フィールド変数定義(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.construct);
				this.yv.bcs(v, value);
			}
			else
			{
				aaj(122, new object[] { name });
			}
			return v;
		}
		/// <summary>
		/// Local variables are never stored on a construct scope, so reads go to yw or fail when
		/// there is none.
		/// </summary>
		public override bool TryGetLocalValue(PLocalVariable variable, out ILanderoValue val)
		{
			if (yw != null)
			{
				return this.yw.zm(variable, out val);
			}
			else
			{
				val = null;
				return false;
			}
		}
		/// <summary>
		/// Lookup order: declared fields, then names added at run time in yv, then static
		/// variables.
		/// </summary>
		public override bool TryGetVariable(string name, out PVariable result)
		{
			if (!this.construct.FieldVariables.TryGetVariable(name, out result))
			{
				if (!this.yv.bcv(name, out result))
				{
					if (!construct.StaticVariables.TryGetVariable(name, out result))
					{
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Returns null when yv already holds the name. Otherwise it registers a new field of the
		/// given type with a null value. isLocal is not consulted.
		/// </summary>
		public override PVariable __nef2d127de37b942baad06145(string name, PType type, bool isLocal)
		{
			if (this.yv.bcw(name)) return null;
			フィールド変数定義 f;
			this.yv.bcs(f = new フィールド変数定義(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, construct), null);
			return f;
		}
		public override bool TryGetProcedure(string vbName, out Procedure procedure)
		{
			if (this.construct.Procedures.TryGetProcedure(vbName, out procedure))
				return true;
			else if (this.yw != null && this.yw.TryGetProcedure(vbName, out procedure))
				return true;
			else
				return false;
		}
		/// <summary>
		/// A PerfectMatch among this construct's own overloads returns at once. Otherwise yw's
		/// result is added to col when be.bjf accepts its state and col does not already hold it.
		/// If be.bjf rejects that state and the own search found exactly one candidate, the own
		/// state is restored. The result is col's first item when col ends with one entry or the
		/// own search had one (halfMatched), so an own single candidate wins even after yw adds a
		/// second. In every other case the result is null and Mismatch.
		/// </summary>
		public override MatchState __nd59eced1ded07f84c145592f(IProcedurePrototype matching, out 手順定義 procInfo)
		{
			OverloadCollection col = new OverloadCollection();
			MatchState state = construct.TryGetMethodInfo(matching, col, false);
			MatchState ownState = state;
			bool halfMatched = col.Count == 1;
			if (state != MatchState.PerfectMatch)
			{
				if (this.yw != null)
				{
					state = this.yw.__nd59eced1ded07f84c145592f(matching, out procInfo);
				}
				else
				{
					state = MatchState.Mismatch;
					procInfo = null;
				}
				if (be.bjf(state) && !col.ahc(procInfo))
				{
					col.Add(procInfo);
				}
				else if (!be.bjf(state) && halfMatched)
				{
					state = ownState;
				}
			}
			if (col.Count == 1 || halfMatched)
			{
				procInfo = col.FirstItem;
			}
			else
			{
				procInfo = null;
				state = MatchState.Mismatch;
			}
			return state;
		}
		/// <summary>
		/// The dictionary is created on first use. Registering the same event twice throws from
		/// Dictionary.Add.
		/// </summary>
		internal void AddEventHandler(ConstructEvent evt, Delegate d)
		{
			if (registrationEvents == null)
				registrationEvents = new Dictionary<ConstructEvent, Delegate>();
			registrationEvents.Add(evt, d);
		}
		/// <summary>
		/// Does nothing when no handler was ever registered or none exists for evt. The stored
		/// delegate must be a ConstructEventHandler; it receives this scope's instance and obj.
		/// </summary>
		internal void RaiseConstructEvent(ConstructEvent evt, PObjectConstruct obj)
		{
			if (registrationEvents == null) return;
			Delegate fi;
			if (registrationEvents.TryGetValue(evt, out fi))
			{
				((ConstructEventHandler)fi).Invoke(instance, obj);
			}
		}
		// イベントハンドラーを登録する。
		internal bool BindProcedureEvent(IPObject obj, IPEventInfo mt, Procedure proc)
		{
			// Wraps proc in an EventHandlerBridge over this scope, asks it through art for a
			// delegate of the event's handler type, and lets the object's own type attach it. That
			// call's result is returned.
			var type = ((ILanderoValue)obj).LanderoType;
			var h = new EventHandlerBridge(this, proc);
			var c = h.art(mt.EventHandlerType);
			return type.__n4e07408562bedb8b60ce05c1(obj, mt, c);
		}
		internal override IDeclarationCode DeclarationCode
		{
			get { return construct; }
		}
		internal override Procedure EntryProcedure
		{
			get { return construct.EntryCode; }
		}
		public override Construct ConstructDefinition
		{
			get { return construct; }
		}
		internal override PObjectConstruct ObjectConstruct
		{
			get { return instance; }
		}
		/// <summary>
		/// Gathers fields, static variables and chj.cjn entries. It recurses only while yw is also
		/// a ConstructInstanceScope, so collection stops at the first scope of another kind.
		/// </summary>
		internal override void CollectVariables(List<PVariable> variables)
		{
			foreach (PVariable v in construct.Fields)
			{
				variables.Add(v);
			}
			foreach (PVariable v in construct.StaticVariables)
			{
				variables.Add(v);
			}
			foreach (PVariable v in this.chj.cjn)
			{
				variables.Add(v);
			}
			if (this.yw is ConstructInstanceScope)
			{
				((ConstructInstanceScope)this.yw).CollectVariables(variables);
			}
		}
	}
}
