using System.Xml;
using Landero.Data;

namespace XmlSupport
{
	/// <summary>
	/// Makes the script-side wrapper for each kind of node an XML文章 hands out. It is the later
	/// name of XmlNodeCollection, whose Create overloads do the work.
	/// </summary>
	internal class XmlItemFactory : XmlNodeCollection
	{
		internal XmlItemFactory(XML文章 document) : base(document)
		{
		}

		internal XML要素 WrapElement(XmlElement node)
		{
			return this.Create(node);
		}

		internal XML属性 WrapAttribute(XmlAttribute node)
		{
			return this.Create(node);
		}

		internal XMLプロセッサ処理 WrapProcessingInstruction(XmlProcessingInstruction node)
		{
			return this.Create(node);
		}

		internal XMLコメント要素 WrapComment(XmlComment node)
		{
			return this.Create(node);
		}

		internal XMLデータセクション要素 WrapCData(XmlCDataSection node)
		{
			return this.Create(node);
		}

		internal XML空白要素 WrapWhitespace(XmlWhitespace node)
		{
			return this.Create(node);
		}

		internal XMLテキスト要素 WrapText(XmlText node)
		{
			return this.Create(node);
		}
	}
}
