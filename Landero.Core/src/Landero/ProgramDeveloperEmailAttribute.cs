using System;

namespace Landero
{
	/// <summary>
	/// プログラムを開発した開発者のメールアドレスを表します。
	/// </summary>
	[AttributeUsage(System.AttributeTargets.Assembly)]
	public class ProgramDeveloperEmailAttribute:System.Attribute
	{

		/// <summary>
		/// Read by reflection from the assembly attribute; the value is stored as given, with no
		/// format check.
		/// </summary>
		public readonly string Email;

		/// <summary>
		/// 初期化。
		/// </summary>
		/// <param name="email">開発者のアドレスです。</param>
		public ProgramDeveloperEmailAttribute(string email)
		{
			this.Email = email;
		}
	}
}
