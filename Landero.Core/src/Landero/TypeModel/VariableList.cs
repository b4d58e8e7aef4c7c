/*
 * A list of variables that can also be looked up by name, using a linear scan that returns the
 * first match.
 */
using System.Collections.Generic;

namespace Landero.Model
{
	/// <summary>
	/// 変数定義の一覧です。変数名でも引けます。
	/// </summary>
	public class VariableList : List<PVariable>
	{
		/// <summary>指定した名前の変数を探します。</summary>
		public bool TryGetVariable(string name, out PVariable variable)
		{
			foreach (var v in this)
			{
				// With duplicate names, the earlier entry wins.
				if (v.Name == name)
				{
					variable = v;
					return true;
				}
			}
			variable = null;
			return false;
		}

		/// <summary>指定した名前の変数を取得します。なければ null です。</summary>
		public PVariable GetVariable(string name)
		{
			// Null means no match.
			TryGetVariable(name, out PVariable variable);
			return variable;
		}

		/// <summary>指定した名前の変数があるかどうかを判定します。</summary>
		public bool Contains(string name)
		{
			return TryGetVariable(name, out _);
		}
	}
}
