/*
 * Wraps an XmlCDataSection node for scripts; XmlNode hands back the same node object given to the
 * constructor.
 */
namespace Landero.Data
{
	/// <summary>
	/// XML文章のデータセクション (CDATA) です。
	/// </summary>
	[種類]
	public class XMLデータセクション要素 : IXML項目
	{
		private System.Xml.XmlCDataSection node;

		public XMLデータセクション要素(System.Xml.XmlCDataSection node)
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
