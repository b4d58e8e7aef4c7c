namespace Landero
{
	/// <summary>
	/// Base of the script classes that wrap one .NET object (a control, a strip item, a statement ...).
	/// The plug-in loader hands the wrapped object over through SetBaseObject.
	/// </summary>
	public class ClassWarpper<T> : ILanderoClass, IExtraTypeInfo
	{
		protected T baseObject;

		public virtual void SetBaseObject(object baseObject)
		{
			this.baseObject = (T)baseObject;
		}
	}
}
