namespace Landero.Data
{
	/// <summary>
	/// XML文章の要素です。
	/// </summary>
	[種類]
	public class XML要素 : IXML項目
	{
		/// <summary>
		/// The document that made this wrapper.
		/// </summary>
		private XML文章 document;
		private System.Xml.XmlElement node;

		public XML要素(XML文章 document, System.Xml.XmlElement node)
		{
			this.document = document;
			this.node = node;
		}

		[除外]
		public System.Xml.XmlNode XmlNode
		{
			get { return this.node; }
		}

		/// <summary>
		/// 要素の名前です。
		/// </summary>
		public string 名前
		{
			get { return this.node.Name; }
		}

		/// <summary>
		/// 要素のテキストです。
		/// </summary>
		public string 値
		{
			get { return this.node.InnerText; }
		}

		public override string ToString()
		{
			return this.値;
		}
	}
}
