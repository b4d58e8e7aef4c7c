/*
 * Declares how a type name used as a value makes objects and controls. The generic CreateObject
 * passes the result through PConverter.CastTo.
 */
using System.Windows.Forms;

namespace Landero
{
	/// <summary>種類名を値として扱い、その種類のオブジェクトを作ります。</summary>
	public abstract class PTypeName
	{
		public abstract object CreateObject(string 名前);

		public abstract Control CreateControl(string 名前);

		/// <summary>
		/// 指定した名前でこの種類のオブジェクトを作り、指定した型として返します（名前が無ければ名無しのオブジェクトです）。
		/// </summary>
		public virtual T CreateObject<T>(PVariableName 名前)
		{
			return PConverter.CastTo<T>(CreateObject(名前 == null ? null : 名前.Name));
		}

		public abstract string Name { get; }
	}
}
