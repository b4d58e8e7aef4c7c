/*
 * Base for formula phrases used as conditions: each reports the engine's Boolean type as its
 * PType, and its IConditionPhrase view returns the same phrase array that FormulaPhrase holds.
 */
using System;
using Landero.TypeModel;
using Landero.RuntimeModel;

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 条件式
	/// </summary>
	public abstract class ConditionPhrase : FormulaPhrase, IConditionPhrase
	{
		#region Constructor
		internal ConditionPhrase(IPhrase[] phrases)
			: base(phrases)
		{
		}
		#endregion

		public override PType GetPType()
		{
			return PluginManager.ConvertType(WKTypes.Boolean);
		}
		#region IConditionPhrase Members

		IPhrase[] IConditionPhrase.Formula
		{
			get { return this.Formula; }
		}
		#endregion
	}
}
