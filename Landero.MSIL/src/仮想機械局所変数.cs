/*
 * Wraps a LocalBuilder and exposes its LocalIndex, the slot of the local within its method.
 */
using System.Reflection.Emit;

namespace Landero.MSIL
{
	[種類(DocUrl = "/plugins/msil/vlocal.htm")]
	public class 仮想機械局所変数 : ILanderoClass
	{
		public LocalBuilder Local;

		public 仮想機械局所変数(LocalBuilder local)
		{
			Local = local;
		}

		public int 番号
		{
			get { return Local.LocalIndex; }
		}
	}
}
