namespace Landero.Data
{
	/// <summary>
	/// XML文章の属性です。
	/// </summary>
	[種類]
	public class XML属性 : IXML項目
	{
		private System.Xml.XmlAttribute node;

		public XML属性(System.Xml.XmlAttribute node)
		{
			this.node = node;
		}

		[除外]
		public System.Xml.XmlNode XmlNode
		{
			get { return this.node; }
		}
	}
}
