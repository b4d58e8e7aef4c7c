using System;

namespace Landero.TypeModel
{
	/// <summary>配列の種類を表します。</summary>
	public class PTypeArray : PType
	{
		public override Type ManagedType
		{
			get { return null; }
		}
	}
}
