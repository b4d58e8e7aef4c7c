namespace Landero.RuntimeModel
{
	/// <summary>
	/// Wraps a script value so its type name can be read; 種類名 requires SetBaseObject first with an
	/// ILanderoValue.
	/// </summary>
	[対応型(typeof(ILanderoValue))]
	public class 基本オブジェクト : ILanderoClass, IPDriverType
	{
		private ILanderoValue 基本値;

		public string 種類名
		{
			get
			{
				return 基本値.LanderoType.Name;
			}
		}

		public void SetBaseObject(object baseObject)
		{
			基本値 = baseObject as ILanderoValue;
		}
	}
}
