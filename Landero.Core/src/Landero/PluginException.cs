/*
 * Defines the plugin-definition error, whose message ends by naming the member at fault.
 */
using System.Reflection;

namespace Landero
{
	/// <summary>
	/// プラグインの定義（属性や型）が誤っているときの例外です。メッセージの後に問題のメンバを示します。
	/// </summary>
	public class PluginException : LanderoException
	{
		/// <summary>
		/// A null member leaves the message unchanged; otherwise "Bad" for member Run of type
		/// Ns.Foo becomes "Bad (Ns.Foo.Run)".
		/// </summary>
		public PluginException(string message, MemberInfo member)
			: base(member == null ? message : message + " (" + (member.DeclaringType != null ? member.DeclaringType.FullName + "." : "") + member.Name + ")")
		{
		}
	}
}
