using System;

namespace Landero.TypeModel
{
	/// <summary>.NET の型をそのまま扱う種類を表します。</summary>
	public class PTypeManaged : PType
	{
		protected Type correspondType;

		public override Type ManagedType
		{
			get { return correspondType; }
		}
	}
}
