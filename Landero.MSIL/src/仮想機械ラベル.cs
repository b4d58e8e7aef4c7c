/*
 * Pairs an emitter Label with a name that starts null and is set only through 名前.
 */
using System.Reflection.Emit;

namespace Landero.MSIL
{
	[種類(DocUrl = "/plugins/msil/vlabel.htm")]
	public class 仮想機械ラベル : ILanderoClass
	{
		public Label Label;
		private string name;

		public 仮想機械ラベル(Label label)
		{
			Label = label;
		}

		public string 名前
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
	}
}
