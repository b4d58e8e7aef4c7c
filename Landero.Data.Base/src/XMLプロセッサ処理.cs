/*
 * Wraps an XmlProcessingInstruction node for scripts; XmlNode hands back the same node given to
 * the constructor.
 */
namespace Landero.Data
{
	/// <summary>
	/// XML文章の処理命令です。
	/// </summary>
	[種類]
	public class XMLプロセッサ処理 : IXML項目
	{
		private System.Xml.XmlProcessingInstruction node;

		public XMLプロセッサ処理(System.Xml.XmlProcessingInstruction node)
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
