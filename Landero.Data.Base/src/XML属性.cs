/*
 * Wraps an XmlAttribute for scripts. 名前 and 値 read the node on every access, so later changes to
 * the attribute show through. ToString gives the value, not the name.
 */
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

		/// <summary>
		/// 属性の名前です。
		/// </summary>
		public string 名前
		{
			get { return this.node.Name; }
		}

		/// <summary>
		/// 属性の値です。
		/// </summary>
		public string 値
		{
			get { return this.node.Value; }
		}

		public override string ToString()
		{
			return this.値;
		}
	}
}
