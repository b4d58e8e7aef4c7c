/*
 * Wraps an XmlWhitespace node for scripts; XmlNode returns the same node given in.
 */
namespace Landero.Data
{
	/// <summary>
	/// XML文章の空白です。
	/// </summary>
	[種類]
	public class XML空白要素 : IXML項目
	{
		private System.Xml.XmlWhitespace node;

		public XML空白要素(System.Xml.XmlWhitespace node)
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
