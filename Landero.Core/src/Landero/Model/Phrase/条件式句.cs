/*
 * Abstract formula phrase for conditions. It reports its type as Boolean converted through
 * PluginManager, and it exposes the inherited Formula array through IConditionPhrase.
 */
using System;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 条件文に記述される式を表します。
	/// </summary>
	public abstract class 条件式句 : 演算式句, IConditionPhrase
	{
		internal 条件式句(IPhrase[] a) : base(a)
		{
		}

		public override PType GetPType()
		{
			return PluginManager.ConvertType(WKTypes.Boolean);
		}

		IPhrase[] IConditionPhrase.Formula
		{
			get { return this.Formula; }
		}
	}
}
