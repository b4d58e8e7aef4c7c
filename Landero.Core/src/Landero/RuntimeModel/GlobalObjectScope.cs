/*
 * Top-level construct scope of a script file, which always gives static variables their own slots.
 * It widens member visibility to global classes and resolves overloads directly from the verb's
 * overload list. A variable write that the base chain rejects is kept in yv. Objects registered
 * for disposal are kept until DisposeRegistered releases them.
 */
namespace Landero.RuntimeModel
{
	using System;
	using System.Collections.Generic;
	using Landero.Parser;
	using Landero.Model;
	using Landero.TypeModel;

	/// <summary>
	/// クラスフレームを表します。
	/// </summary>
	internal sealed class GlobalObjectScope : ConstructInstanceScope
	{
		List<IDisposable> disposables;
		CurrentHandler currentHandler;

		internal GlobalObjectScope(ScriptEngine host, PObjectConstruct obj) : base(host, obj, true)
		{
		}
		/// <summary>
		/// Members of types that Global inherits from are visible, and so are members of any global
		/// class in the referenced namespaces. Otherwise the base rule decides.
		/// </summary>
		public override bool IsMemberVisible(IPMemberInfo member)
		{
			if (this.yr.PrimaryLanderoFile.Global.IsInherit(member.DeclaringType))
				return true;
			// 型のグローバル記号表に含まれている型か調べる。
			bool found = false;
			foreach (var ns in this.chs.References.Namespaces.Values)
			{
				foreach (var type in ns.Types.GetList())
				{
					if (type.IsGlobalClass && type == member.DeclaringType)
					{
						found = true;
						break;
					}
				}
				if (found) break;
			}
			if (found) return true;
			return base.IsMemberVisible(member);
		}
		/// <summary>
		/// Skips the construct and parent search entirely: an ai prototype uses its own cje
		/// overloads, and any other uses its verb's overloads.
		/// </summary>
		public override MatchState __nd59eced1ded07f84c145592f(IProcedurePrototype matching, out 手順定義 procInfo)
		{
			if (matching is ai)
				return ((ai)matching).cje.ahg(matching, out procInfo);
			return matching.PVerb.Overloads.ahg(matching, out procInfo);
		}

		/// <summary>
		/// Writes rejected by the base chain are stored in yv instead, so assignment at this level
		/// always reports success.
		/// </summary>
		protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
		{
			if (base.SetVariableValue(variable, value))
			{
				return true;
			}
			else
			{
				this.yv[variable] = value;
				return true;
			}
		}
		/// <summary>
		/// Fields owned by a GlobalConstruct from a different file are read through RootScope.ays.
		/// </summary>
		public override bool TryGetFieldValue(フィールド変数定義 variable, out ILanderoValue val)
		{
			if (variable.Owner is GlobalConstruct && ((GlobalConstruct)variable.Owner).LanderoFile != this.chs)
			{
				return this.yr.RootScope.ays(variable, out val, this);
			}
			return base.TryGetFieldValue(variable, out val);
		}

		/// <summary>このプロセスが終了した後にCloseする</summary>
		internal override void __n5feceb66ffc86f38d952786c(IDisposable disp)
		{
			// The list is created on first use, and an object already registered is ignored.
			if (this.disposables == null)
				this.disposables = new List<IDisposable>();
			if (this.disposables.Contains(disp))
				return;
			this.disposables.Add(disp);
		}
		/// <summary>参照をCloseする。</summary>
		internal void DisposeRegistered()
		{
			// Each registered object is passed to yr.rb in order, then the list is dropped, so a
			// second call does nothing.
			if (this.disposables != null)
			{
				for (int i = 0; i < this.disposables.Count; i++)
				{
					yr.rb(disposables[i]);
				}
				this.disposables.Clear();
				this.disposables = null;
			}
		}
		internal override CurrentHandler CurrentHandler
		{
			get { return this.currentHandler; }
			set { this.currentHandler = value; }
		}
	}
}
