/*
 * An object scope whose access check also admits members whose declaring type passes the primary
 * file's global IsInherit check or appears in a namespace referenced by the declaring file. Its
 * overload resolution consults only the verb's own overloads.
 */
using Landero.Model;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>稼働初期化オブジェクトが使用するスコープです。</summary>
	sealed partial class ReferenceObjectScope : ObjectScope
	{
		#region インスタンスの作成
		internal ReferenceObjectScope (ScriptEngine engine, PObjectConstruct obj) : base (engine, obj)
		{
		}
		#endregion

		#region 変数操作

		/// <summary>指定された IPMemberInfo にアクセスできるか判定します。</summary>
		public override bool AllowAccess (IPMemberInfo member)
		{
			// Access is granted by the first check that succeeds; the base rule decides only when
			// both fail.
			if (Engine.PrimaryLanderoFile.Global.IsInherit (member.DeclaringType))
			{
				return true;
			}

			bool inNamespace = false;
			foreach(var names in DeclaringFile.References.Namespaces.Values)
			{
				foreach(PType pt in names.Types.List)
				{
					if(pt == member.DeclaringType)
					{
						inNamespace = true;
						break;
					}
				}

				if(inNamespace)
				{
					break;
				}
			}

			if(inNamespace)
			{
				return true;
			}

			return base.AllowAccess (member);
		}

		#endregion

		/// <summary>動詞から操作を解決します。</summary>
		public override MatchLevel ResolveOverload (IProcedurePrototype prototype, out PMethodInfo methodInfo)
		{
			// Unlike ObjectScope, no candidates are gathered from parent scopes; matching runs
			// directly against the verb's overloads with the owner construct.
			return prototype.PVerb.Overloads.Match (prototype, out methodInfo, OwnerConstruct);
		}
		#region 内部用

		internal override Parser.ParserState ParserState
		{
			get { return runtimeOptimizeVerb; }
			set { runtimeOptimizeVerb = value; }
		}
		#endregion
	}
}
