/*
 * Wraps an XmlText node for scripts; XmlNode returns the same node given to the constructor.
 */
namespace Landero.Data
{
	/// <summary>
	/// XML文章のテキストです。
	/// </summary>
	[種類]
	public class XMLテキスト要素 : IXML項目
	{
		private System.Xml.XmlText node;

		public XMLテキスト要素(System.Xml.XmlText node)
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
