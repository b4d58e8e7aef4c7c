/*
 * Wraps an XmlComment node for scripts and exposes only that node through XmlNode.
 */
namespace Landero.Data
{
	/// <summary>
	/// XML文章のコメントです。
	/// </summary>
	[種類]
	public class XMLコメント要素 : IXML項目
	{
		private System.Xml.XmlComment node;

		public XMLコメント要素(System.Xml.XmlComment node)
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
