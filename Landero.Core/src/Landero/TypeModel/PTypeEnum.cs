/*
 * Base for enumeration types, which list their names and have no .NET type.
 */
using System;

namespace Landero.TypeModel
{
	/// <summary>列挙型の種類を表します。</summary>
	public abstract class PTypeEnum : PType
	{
		public abstract string[] GetNames();

		public override Type ManagedType
		{
			get { return null; }
		}
	}
}
