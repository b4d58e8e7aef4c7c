/*
 * Acts as the top-level object scope: it widens member access, resolves overloads directly,
 * accepts writes to undeclared variables and keeps a list of disposables. A member is accessible
 * when it is declared by the primary file's global class or a class that one inherits from. It is
 * also accessible when declared by a global class in a referenced namespace; otherwise the base
 * rules decide. Registered disposables are held until DisposeRegistered disposes them in the order
 * they were added.
 */
using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.RuntimeModel;
using Landero.TypeModel;
using Landero.Model.Phrase;
using Landero.Misc;

namespace Landero.RuntimeModel
{
	sealed class GlobalScope : ObjectScope
	{
		internal GlobalScope(ScriptEngine engine, PObjectConstruct PObjectConstruct)
			: base(engine, PObjectConstruct, true)
		{
		}

		public override bool IsAccessibleMember(IPMemberInfo call)
		{

			//グローバルクラスとその親ならばOKに決まってるだろー
			if (aoc.PrimaryLanderoFile.Global.IsInherit(call.DeclaringType))
			{
				return true;
			}
			bool matchfrontlibraryglobal = false;

			//ライブラリーのグローバルクラスならＯＫだし、
			foreach (IPNamespace ns in clg.References.cio.Values)
			{
				foreach (PType pubtype in ns.Types.List)
				{
					if (pubtype.IsGlobalClass && pubtype == call.DeclaringType)
					{
						matchfrontlibraryglobal = true;
						break;
					}
				}
				if (matchfrontlibraryglobal)
				{
					break;
				}
			}
			if (matchfrontlibraryglobal)
			{
				return true;
			}

			return base.IsAccessibleMember(call);

		}

		public override MatchLevel ResolveOverload(IProcedurePrototype proto, out PMethodInfo result)
		{
			if (proto is BoundPrototype)
			{
				// A bound prototype is resolved against its own cne overload set, and any other
				// prototype uses the overloads of its verb.
				return (proto as BoundPrototype).cne.ahb(proto, out result);
			}
			else {
				return proto.PVerb.Overloads.ahb(proto, out result);
			}
		}

		protected override bool TryWriteVariable(PVariable variable, ILanderoValue value)
		{
			if (base.TryWriteVariable(variable, value))
			{
				return true;
			}

			//同じならば代入してよい
			if (value is PlaceholderValue)
			{
				ILanderoValue OldVal;
				this.aof.aqc(variable, out OldVal);

                if (ScopeBase.aow(ref value, OldVal, variable.ValueType))
				{
					return true;
				}
			}

			//無かった場合はその場に作る
			aof[variable] = value;
			return true;
		}

		internal override void __n5feceb66ffc86f38d952786c(IDisposable disposable)
		{
			if (bze == null)
			{
				bze = new List<IDisposable>();
			}
			bze.Add(disposable);

		}

		internal void DisposeRegistered()
		{
			if (bze != null)
			{
				for (int index = 0; index < bze.Count; index++)
				{
					bze[index].Dispose();
				}
			}
		}

		internal override Landero.Parser.ParseContext ParseState
		{
			get
			{
				return bzf;
			}
			set
			{
				bzf = value;
			}
		}


	}
}
