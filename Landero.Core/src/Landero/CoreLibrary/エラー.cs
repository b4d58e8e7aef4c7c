/*
 * Exposes a script verb that sets IsFaulted on the calling scope, which must be a
 * Converters.ScriptScope or the cast throws.
 */
namespace Landero.CoreLibrary
{
	using Landero;
	using Landero.RuntimeModel;
	using Landero.Parser;

	[種類(LoadMode = ClassLoadMode.ObjectOnly)]
	public class エラー : ILanderoStaticClass
	{
		[動詞("無視"), 自分を]
		public void SuppressError(IScope scope)
		{
			((Converters.ScriptScope)scope).IsFaulted = true;
		}
	}
}
