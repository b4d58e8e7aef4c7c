using System.Windows.Forms;

namespace Landero
{
	/// <summary>種類名を値として扱い、その種類のオブジェクトを作ります。</summary>
	public abstract class PTypeName
	{
		public abstract object CreateObject(string 名前);

		public abstract Control CreateControl(string 名前);

		public abstract string Name { get; }
	}
}
