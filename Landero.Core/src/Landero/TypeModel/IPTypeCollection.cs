/*
 * Contract for a collection of PTypes, with lookup by name and retrieval as an array.
 */
using System.Windows.Forms;
using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// 変数の種類の集合のインターフェイスを提供します。
	/// </summary>
	public interface IPTypeCollection
	{
		bool TryGetValue(string name, out PType result);
		PType[] GetList();
	}
}
