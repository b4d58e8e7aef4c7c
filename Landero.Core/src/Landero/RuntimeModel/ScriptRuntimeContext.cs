/*
 * A script-level construct instance that overrides member access, overload lookup, variable
 * assignment and field reads, and holds a lazily created list of registered disposables that
 * DisposeRegistered empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Landero.TypeModel;
using Landero.Model;
using Microsoft.Win32;

namespace Landero.RuntimeModel
{
	internal sealed class ScriptRuntimeContext : ConstructInstance
	{
		internal ScriptRuntimeContext(ScriptEngine engine, PObjectConstruct construct) : base(engine, construct, true)
		{
		}

		public override bool IsMemberAccessible(IPMemberInfo member)
		{
			if (xx.PrimaryLanderoFile.Global.IsInherit(member.DeclaringType))
			{
				return true;
			}
			// Otherwise the member is accessible when its declaring type is, by reference
			// identity, a global class in any referenced namespace; the flag stops both loops at
			// the first match.
			bool flag = false;
			foreach (IPNamespace ns in cnx.References.Namespaces.Values)
			{
				foreach (PType type in ns.Types.GetList())
				{
					if (!type.IsGlobalClass || (object)type != (object)member.DeclaringType)
					{
						continue;
					}
					flag = true;
					break;
				}
				if (flag)
				{
					break;
				}
			}
			if (flag)
			{
				return true;
			}
			return base.IsMemberAccessible(member);
		}

		public override MatchState MatchMethod(IProcedurePrototype prototype, out 手順定義 method)
		{
			// Dynamic calls resolve against their own overload set instead of the verb's.
			if (prototype is IDynamicCall)
			{
				return (prototype as IDynamicCall).Overloads.ajy(prototype, out method);
			}
			return prototype.PVerb.Overloads.ajy(prototype, out method);
		}

		protected override bool TrySetVariable(PVariable variable, ILanderoValue value)
		{
			if (base.TrySetVariable(variable, value))
			{
				return true;
			}
			// Assignments the base rejects are still stored here, so this method returns true in
			// every case.
			xz[variable] = value;
			return true;
		}

		public override bool TryGetFieldValue(フィールド変数定義 field, out ILanderoValue value)
		{
			GlobalConstruct globalConstruct = field.Owner as GlobalConstruct;
			// Global fields owned by a different file are read through the root scope instead of
			// this instance.
			if (globalConstruct != null && (object)globalConstruct.LanderoFile != (object)cnx)
			{
				return xx.RootScope.beg(field, out value, this);
			}
			return base.TryGetFieldValue(field, out value);
		}

		internal override void __n5feceb66ffc86f38d952786c(IDisposable disposable)
		{
			if (btb == null)
			{
				btb = new List<IDisposable>();
			}
			// Registering the same object twice keeps a single entry.
			if (!btb.Contains(disposable))
			{
				btb.Add(disposable);
			}
		}

		internal void DisposeRegistered()
		{
			if (btb != null)
			{
				for (int i = 0; i < btb.Count; i++)
				{
					xx.uz(btb[i]);
				}
				btb.Clear();
				// Nulling the list makes repeated calls do nothing and lets later registrations
				// start a fresh list.
				btb = null;
			}
		}

		internal override Landero.Model.ExecutionContext ActiveContext
		{
			get
			{
				return btc;
			}
			set
			{
				btc = value;
			}
		}
	}
}
