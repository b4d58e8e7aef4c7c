/*
 * Document-level scope for the static global object. It widens member access to the global classes
 * of referenced files and matches procedures directly against overload sets. It keeps variables
 * that the base scope refuses in its own store, and it owns the disposables registered during a
 * run.
 */
namespace Landero.RuntimeModel
{
	using System;
	using System.Collections.Generic;
	using Landero.Debugger;
	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.Parser;
	using Landero.TypeModel;

	/// <summary>
	/// ドキュメントレベルのスコープを表します。
	/// </summary>
	internal sealed partial class GlobalScope : ObjectScope
    {
		#region コンストラクタ
		internal GlobalScope(ScriptEngine engine, PObjectConstruct construct ) 
						: base( engine, construct, isStatic: true )
        {
        }
        #endregion コンストラクタ

		#region メンバ
		
		public override bool IsAccessibleMember(IPMemberInfo member)
		{
			// Members whose declaring type passes the primary file's Global.IsInherit check are
			// accessible without further search.
			if ( Engine.PrimaryLanderoFile.Global.IsInherit(member.DeclaringType) )
			{
				return true;
			}

			// 依存ファイルのクラスのグローバル名前空間も、暗黙に含める。
			bool hit = false;
			foreach (IPNamespace nspace in SourceFile.References.Namespaces.Values)
			{
				foreach (PType type in nspace.Types.List)
				{
					if (type.IsGlobalClass && type == member.DeclaringType)
					{
						hit = true;
						break;
					}
				}
				if (hit)
				{
					break;
				}
			}
			if ( hit )
			{
				return true;
			}

			return base.IsAccessibleMember(member);
		}

		public override MatchLevel MatchProcedure(IProcedurePrototype prototype, out PMethodInfo declaration, PType receiverType)
		{
			// There is no parent lookup here: the prototype's own overload set, or its verb's,
			// decides the match.
			if (prototype is OverloadedPrototype)
			{
				return (prototype as OverloadedPrototype).Overloads.Match( prototype, out declaration, receiverType );
			}
			return prototype.PVerb.Overloads.Match( prototype, out declaration, receiverType );
        }

		protected override bool TrySetVariableValue( PVariable variable, ILanderoValue value )
		{
			if ( base.TrySetVariableValue( variable, value ) )
            {
                return true;
            }
            // When the base store refuses the variable, it is kept in this scope's store, so
            // assignment here never fails.
            variableStore[variable] = value;
			return true;
		}


		internal override void RegisterDisposable(IDisposable disposable)
        {
            // The list is created on first registration, so a run that registers nothing allocates
            // none.
            if (disposables == null)
            {
				disposables = new List<IDisposable>();
            }
            disposables.Add( disposable );
        }

        internal void DisposeAll()
        {
            if (disposables != null)
            {
                // Disposes in registration order. The list is not cleared, so a second call
                // disposes the same objects again.
                for (int i = 0; i < disposables.Count; i++)
                {
                    disposables[i].Dispose();
                }
            }
        }
        #endregion メンバ

        #region プロパティ
        internal override ParserContext CurrentParser
        {
            get
            {
                return currentParser;
            }
            set
            {
                currentParser = value;
            }
        }
        #endregion プロパティ
    }
}
