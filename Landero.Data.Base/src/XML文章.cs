/*
 * Wraps a System.Xml XmlDocument for the Landero layer and offers lookup, creation, removal and
 * bulk update of nodes, along with writing the document out. Most returned nodes pass through an
 * XmlItemFactory built over this instance, but a few properties construct XML要素 and sibling
 * wrappers directly. There are two lookup styles. One is XPath through
 * XmlDocument.SelectNodes/SelectSingleNode, sometimes with the shared NamespaceManager, so
 * prefixes must be registered with 名前空間へ追加 before those queries use them. The other is a private
 * name-path matcher, SelectNodes, used by 取得, 内容だけ取得, 内容更新, 削除 and 更新. Separator and marker
 * strings come from TextTable, which decodes each one from a byte array on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Strings;

namespace Landero.Data
{
	/// <summary>
	/// All state lives in the wrapped XmlDocument. The factory and namespace manager are built once
	/// from it in the XmlDocument constructor, and both other constructors chain to that one.
	/// </summary>
	[種類(DocUrl = "/data/xml/xmldocument.htm")]
	public class XML文章 : ILanderoClass, IObjectContainer, IObjectCollection
	{
		// XMLドキュメントオブジェクト
		internal XmlDocument Document;
		// XMLオブジェクト作成クラス
		private XmlSupport.XmlItemFactory itemFactory;
		// 名前空間マネージャオブジェクト
		internal XmlNamespaceManager NamespaceManager;
		// 整形しますか？
		private bool indented = false;
		// インデント数
		private int indentCount = 2;
		// インデント文字
		private char indentChar = ' ';

		// コンストラクタ
		public XML文章() : this(new XmlDocument())
		{
			// Adds an XML declaration as the first child. Its version and encoding arguments come
			// from TextTable, and the standalone argument is null, so none is written.
			Document.AppendChild(Document.CreateXmlDeclaration(TextTable.GetText24(), TextTable.GetText25(), null));
		}
		// DTDへのアクセスしないコンストラクタ
		public XML文章(string filename, bool ignoreDTD) : this(new XmlDocument())
		{
			// When ignoreDTD is set, a null XmlResolver stops Load from fetching external
			// resources such as a referenced DTD.
			if (ignoreDTD)
			{
				Document.XmlResolver = null;
			}
			// Loads immediately. Load failures are not wrapped here, so they reach the caller as
			// the original exceptions.
			Document.Load(filename);
		}

		// コンストラクタ
		public XML文章(XmlDocument xmlDocument)
		{
			// Must be assigned first, because the factory and the namespace manager on the next
			// two lines are built from it.
			this.Document = xmlDocument;
			this.itemFactory = new XmlSupport.XmlItemFactory(this);
			this.NamespaceManager = new System.Xml.XmlNamespaceManager(this.Document.NameTable);
		}

		#region IClass メンバ

		/// <summary>
		/// A null key or either of two fixed names returns the root element. Any other key is tried
		/// as XPath first (an element or an attribute it selects), then as an attribute name of the
		/// root element (a document holds none of its own). The method returns false when neither finds anything.
		/// </summary>
		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
			if (key == null || key == TextTable.GetText43() || key == TextTable.GetText44())
			{
				value = itemFactory.WrapElement(Document.DocumentElement);
			}
			else
			{
				// Runs as XPath without the namespace manager. A key that is not valid XPath
				// throws XPathException here, before the attribute fallback is tried.
				XmlNode xmlNode = Document.SelectSingleNode(key);
				if (xmlNode is XmlElement)
				{
					value = itemFactory.WrapElement((System.Xml.XmlElement)xmlNode);
				}
				else if (xmlNode is XmlAttribute)
				{
					value = itemFactory.WrapAttribute((XmlAttribute)xmlNode);
				}
				else
				{
					// The null-conditional covers a document with no root element; in that case
					// value ends up null and the method returns false.
					XmlAttribute attribute = Document.DocumentElement?.Attributes[key];
					if (attribute != null)
					{
						value = itemFactory.WrapAttribute(attribute);
					}
					else
					{
						value = null;
					}
				}
			}
			return value != null;
		}

		/// <summary>
		/// Returns the raw XmlNode objects, not wrappers, for each direct child of the document
		/// node in document order, including declarations and comments.
		/// </summary>
		public object[] 子部品一覧
		{
			get
			{
				object[] d = new object[Document.ChildNodes.Count];
				for (int i = 0; i < d.Length; i++)
				{
					d[i] = Document.ChildNodes.Item(i);
				}
				return d;
			}
		}

		/// <summary>
		/// Returns a fixed TextTable entry. 内容だけ取得 returns that same entry when nothing is found.
		/// </summary>
		[除外]
		public string Name
		{
			get
			{
				return TextTable.GetText27();
			}
		}

		#endregion
		
		#region 機能

		/// <summary>
		/// With 整形 on, the file is created afresh (an older, longer file would otherwise keep its
		/// trailing bytes). Every failure is rethrown as LanderoException.
		/// </summary>
		[自分を]
		public void 保存([へ]string ファイル名 )
		{
			try
			{
				if (整形)
				{
					// File.Create truncates or creates the file. The stream is closed once
					// WriteFormatted has written and rewound it.
					FileStream outFile = System.IO.File.Create(ファイル名);
					this.WriteFormatted(outFile);
					outFile.Close();
				}
				else
				{
					Document.Save(ファイル名);
				}
			}
			catch (Exception e)
			{
				throw new LanderoException(e);
			}
		}

		/// <summary>
		/// Writes the document's children through an indenting XmlTextWriter in UTF-8, then flushes
		/// and rewinds the stream to position 0 so ソース can read it back. The writer is flushed but
		/// never closed, because closing an XmlTextWriter would also close the caller's stream.
		/// </summary>
		private void WriteFormatted(System.IO.Stream stream) {
			System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(stream, System.Text.Encoding.UTF8);
			xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
			// XmlTextWriter rejects a negative Indentation with ArgumentException, so a negative
			// インデント数 fails here.
			xmlTextWriter.Indentation = インデント数;
			xmlTextWriter.IndentChar = インデント文字;
			Document.WriteContentTo(xmlTextWriter);
			xmlTextWriter.Flush();
			stream.Flush();
			stream.Position = 0;
		}

		[自分から]
		[補語("要素を"), 手順("すべて取得", "すべて得る")]
		public IXML項目[] 要素をすべて取得([という]string 名前)
		{
			// Full XPath with the namespace manager. Only XPathException is turned into
			// LanderoException; any other exception propagates unchanged.
			XmlNodeList nodeList;
			try
			{
				nodeList = this.Document.SelectNodes(名前, this.NamespaceManager);
			}
			catch (XPathException e)
			{
				throw new LanderoException(e);
			}

			List<IXML項目> nodeArray = new List<IXML項目>();
			foreach (object o in nodeList) 
			{
				// Attributes become attribute wrappers. Every other node reaches WrapElement
				// through an 'as' cast, so a text or comment match, for example from //text(), is
				// passed as null.
				nodeArray.Add(o is XmlAttribute ? (IXML項目)itemFactory.WrapAttribute((XmlAttribute)o) : itemFactory.WrapElement(o as System.Xml.XmlElement));
			}
			return nodeArray.ToArray();
		}

		[自分から]
		[補語("要素を"), 手順("得る", "取得")]
		public XML要素  要素を取得([という]string 名前)
		{
			XmlNode xmlNode;
			try
			{
				// Takes only the first match. When nothing matches, or the match is not an element
				// (an attribute, say), null goes to WrapElement.
				xmlNode = this.Document.SelectSingleNode(名前, this.NamespaceManager);
			}
			catch (XPathException e)
			{
				throw new LanderoException(e);
			}

			return itemFactory.WrapElement(xmlNode as System.Xml.XmlElement);
		}

		[自分から]
		[補語("属性を"), 手順("得る", "取得")]
		public XML属性  属性を取得([という]string 名前)
		{
			// Not XPath. 名前 is looked up as an attribute name on the root element only, and the
			// result is null when there is no root or no such attribute.
			XmlAttribute xmlAttribute = this.Document.DocumentElement?.Attributes[名前];
			XML属性 xMl属性;
			if (xmlAttribute != null)
			{
				xMl属性 = itemFactory.WrapAttribute(xmlAttribute);
			}
			else
			{
				xMl属性 = null;
			}
			return xMl属性;
		}


		[自分から]
		[手順("得る", "取得", "選ぶ", "選択")]
		public XML要素[] 取得 ([を] string 選択パス)
		{
			XML要素[] XMLNodeArray;
			// Matches the name-path against the top-level children. For example, with root
			// <a><b/></a>, the path "a" followed by the TextTable separator and "b" recurses into
			// a and selects b.
			System.Xml.XmlNode[] nodeArray = SelectNodes(選択パス, Document.ChildNodes );

			if (nodeArray != null)
			{
				XMLNodeArray = new XML要素[nodeArray.Length];
				for (int i = 0; i < nodeArray.Length; i++)
				{
					// The 'as' cast means an attribute or other non-element match becomes null
					// before it is wrapped.
					XMLNodeArray[i] = itemFactory.WrapElement(nodeArray[i] as System.Xml.XmlElement);
				}
			}
			else
			{
				XMLNodeArray = new XML要素[0];
			}
			return XMLNodeArray;
		}

		[自分から]
		public string 内容だけ取得([を] string 選択パス, [で, 省略()] string モード) 
		{
			// With null モード this test fails and the name-path branch runs. Otherwise モード is
			// upper-cased, and only an exact match with the TextTable keyword switches to XPath.
			if (モード != null && モード.ToUpper() == TextTable.GetText26()) {
				try {
					// XPath without the namespace manager. In this branch every exception, not
					// only XPathException, is wrapped as LanderoException.
					XmlNode xmlNode = Document.SelectSingleNode(選択パス);
					if (xmlNode != null) 
					{
						return xmlNode.InnerText;
					} 
					else 
					{
						return TextTable.GetText27();
					}
				} catch (Exception e) {
					throw new LanderoException(e);
				}
			} else {
				// Name-path branch: only the first match's InnerText is returned. As in the XPath
				// branch, no match yields the TextTable not-found entry.
				System.Xml.XmlNode[] nodeArray = SelectNodes(選択パス, Document.ChildNodes);
				if (nodeArray != null&&nodeArray.Length>0)
				{
					return nodeArray[0].InnerText;
				}
				else
				{
					return TextTable.GetText27();
				}
			}
		}

		[自分から]
		public void 内容更新([を] string 更新元, [へ] string 内容)
		{
			System.Xml.XmlNode xmlNode;

			System.Xml.XmlNode[] nodeArray = SelectNodes(更新元, Document.ChildNodes ); 
			if (nodeArray.Length == 0) 
			{
				return;
			}
			// Only the first match is updated, even when the path selects several nodes.
			xmlNode = nodeArray[0];

			// An empty 内容 leaves the node unchanged, so this method cannot clear content. A
			// non-empty value replaces all of the node's children through the InnerText setter.
			if (内容.Length > 0) 
			{
				xmlNode.InnerText = 内容;
			}
		}


		[自分へ]
		[補語("要素を"), 手順("作る", "作成")]
		public XML要素 要素を作る([という]string 名前, [で, 省略()]string 値 )
		{
			System.Xml.XmlElement xmlElement = Document.CreateElement(名前);
			xmlElement.InnerText = 値;
			// The element is appended to the document node itself. XmlDocument allows one document
			// element, so this throws InvalidOperationException when a root already exists.
			Document.AppendChild(xmlElement);
			return itemFactory.WrapElement(xmlElement);
		}

		[自分へ]
		[補語("プロセッサ処理を"), 手順("作る", "作成")]
		public XMLプロセッサ処理 プロセッサ処理を作る([という]string 名前, [で, 省略()]string 値)
		{
				// The 作る methods only create nodes owned by this document without inserting them.
				// The caller must attach the returned wrapper's node somewhere.
				System.Xml.XmlProcessingInstruction processingInstruction = Document.CreateProcessingInstruction(名前, 値);
				return itemFactory.WrapProcessingInstruction(processingInstruction);
		}

		[自分へ]
		[補語("コメントを"), 手順("作る", "作成")]
		public XMLコメント要素 コメントを作る([で] string  内容)
		{
			System.Xml.XmlComment xmlComment = Document.CreateComment(内容);
			return itemFactory.WrapComment(xmlComment);
		}
		[自分へ]
		[補語("データセクションを"), 手順("作る", "作成")]
		public XMLデータセクション要素 データセクションを作る([で] string 内容)
		{
			System.Xml.XmlCDataSection xmlCDataSection = Document.CreateCDataSection(内容);
			return itemFactory.WrapCData(xmlCDataSection);
		}
		[自分へ]
		[補語("空白を"), 手順("作る", "作成")]
		public XML空白要素 空白を作る([で] string 内容)
		{
			System.Xml.XmlWhitespace xmlWhitespace = Document.CreateWhitespace(内容);
			return itemFactory.WrapWhitespace(xmlWhitespace);
		}

		[自分へ]
		[補語("テキストを"), 手順("作成")]
		public XMLテキスト要素 テキストを作成([で] string 内容)
		{
			System.Xml.XmlText xmlText = Document.CreateTextNode(内容);
			return itemFactory.WrapText(xmlText);
		}

		[自分へ]
		[補語("プロセッサ処理を"), 手順("加える", "追加")]
		public XMLプロセッサ処理 プロセッサ処理を加える([という] string 名前, [で , 省略()]string 値)
		{
			// The 加える methods append to the document node, after any root element, so
			// XmlDocument's rules about what may appear at document level apply.
			System.Xml.XmlProcessingInstruction processingInstruction = Document.CreateProcessingInstruction(名前, 値);
			Document.AppendChild(processingInstruction);
			return itemFactory.WrapProcessingInstruction(processingInstruction);
		}

		[自分へ]
		[補語("コメントを"), 手順("加える", "追加")]
		public XMLコメント要素 コメントを加える([で] string  内容)
		{
			System.Xml.XmlComment xmlComment = Document.CreateComment(内容);
			Document.AppendChild(xmlComment);
			return itemFactory.WrapComment(xmlComment);
		}
		[自分へ]
		[補語("データセクションを"), 手順("加える", "追加")]
		public XMLデータセクション要素 データセクションを加える([で] string 内容)
		{
			System.Xml.XmlCDataSection xmlCDataSection = Document.CreateCDataSection(内容);
			Document.AppendChild(xmlCDataSection);
			return itemFactory.WrapCData(xmlCDataSection);
		}
		[自分へ]
		[補語("空白を"), 手順("加える", "追加")]
		public XML空白要素 空白を加える([で , 省略()] string 内容)
		{
			// CreateWhitespace accepts only whitespace characters and throws ArgumentException for
			// anything else.
			System.Xml.XmlWhitespace xmlWhitespace = Document.CreateWhitespace(内容);
			Document.AppendChild(xmlWhitespace);
			return itemFactory.WrapWhitespace(xmlWhitespace);
		}

		[自分へ]
		[補語("テキストを"), 手順("加える", "追加")]
		public XMLテキスト要素 テキストを加える([で] string 内容)
		{
			System.Xml.XmlText xmlText = Document.CreateTextNode(内容);
			Document.AppendChild(xmlText);
			return itemFactory.WrapText(xmlText);
		}

		[自分("の名前空間へ"), 手順("追加")]
		public void 名前空間へ追加([を] string URI, [として] string 接頭辞)
		{
			// Note the order swap: this method takes the URI first, while AddNamespace takes the
			// prefix first. The binding lives only in the manager, not in the document's markup,
			// and it affects later 要素をすべて取得 and 要素を取得 calls.
			this.NamespaceManager.AddNamespace(接頭辞, URI);
		}

		[自分を]
		public void クリアする()
		{
			// RemoveAll also removes the declaration and the root. Afterwards DocumentElement is
			// null, which ルート要素名 and ルート要素 depend on.
			Document.RemoveAll();
		}

		[自分から]
		public void 消す([を]IXML項目 node)
		{
			// The node must be a direct child of the document node; XmlNode.RemoveChild throws
			// ArgumentException otherwise.
			Document.RemoveChild(node.XmlNode);
		}

		[自分から]
		[手順("削除", "消す")]
		public void 削除([を] string 選択パス)
		{
			// Every node that matches is removed, and each one is detached from its own parent
			// (an attribute, which has none, from its owner element).
			System.Xml.XmlNode[] nodeArray = SelectNodes(選択パス, Document.ChildNodes );
			if (nodeArray.Length == 0)
			{
				return;
			}
			// Matches are collected in full before any removal, so detaching one does not disturb
			// the loop.
			foreach (System.Xml.XmlNode node in nodeArray)
			{
				if (node is System.Xml.XmlAttribute)
				{
					((System.Xml.XmlAttribute)node).OwnerElement.RemoveAttributeNode((System.Xml.XmlAttribute)node);
				}
				else
				{
					node.ParentNode.RemoveChild(node);
				}
			}
		}

		/// <summary>
		/// Applies Hashtables to the name-path matches of 更新元, pairing them by position: the first
		/// table updates the first match, and so on. In each table, the first character of a key is
		/// compared with TextTable markers to choose the action, and the rest of the key is a name.
		/// The attribute, text and nested markers are the same ones ToHashtable writes, so tables
		/// in that shape can be fed back in.
		/// </summary>
		public void 更新([をAttribute] string 更新元, [へAttribute] System.Collections.Hashtable[] データ)
		{
			string key;
			string value;
			System.Xml.XmlNode node;
			System.Xml.XmlNode[] nodeArray = SelectNodes(更新元, Document.ChildNodes);
			if (nodeArray.Length == 0)
			{
				return;
			}
			int j = 0;
			foreach (System.Collections.Hashtable h in データ)
			{
				node = nodeArray[j++];
				foreach (System.Collections.DictionaryEntry entry in h)
				{
					key = (string)entry.Key;
					// Any non-string value, including a nested table, becomes null here. The
					// nested branch reads entry.Value directly instead.
					if (entry.Value is string)
					{
						value = (string)entry.Value;
					}
					else
					{
						value = null;
					}
					string kind = key.Substring(0, 1);
					System.Xml.XmlNode childNode;
					if (kind == TextTable.GetText28())
					{
						System.Xml.XmlAttribute attribute = Document.CreateAttribute(key.Substring(1));
						attribute.Value = value;
						// Attributes.Append replaces an existing attribute with the same name, so
						// this both sets and adds attributes.
						node.Attributes.Append(attribute);
					}
					else if (kind == TextTable.GetText29())
					{
						// The whole key, marker plus an optional position, goes to the matcher,
						// which reads that form as a text child index. For example, marker+"1"
						// picks the second text child.
						System.Xml.XmlText xmlText = (System.Xml.XmlText)SelectNodes(key, node.ChildNodes).FirstOrDefault();
						if (xmlText != null)
						{
							xmlText.Value =value;
						}
					}
					else if (kind == TextTable.GetText30())
					{
						System.Collections.Hashtable h2 = entry.Value as System.Collections.Hashtable;
						if (h2 != null)
						{
							// Recurses with the path extended by the separator and the name after
							// the marker, wrapping the single nested table in a one-element array.
							// A non-table value throws LanderoException 104.
							更新(更新元 + TextTable.GetText33() + key.Substring(1), new System.Collections.Hashtable[]{h2});
						}
						else
						{
							throw new LanderoException(104, new object[]{TextTable.GetText34() });
						}
					}
					else if (kind == TextTable.GetText31())
					{
						childNode = SelectNodes(key, node.ChildNodes).FirstOrDefault();
						// The text after the marker is upper-cased and compared with two TextTable
						// words to choose between a CDATA section and a comment. The child itself
						// is found with the whole key.
						string subKind = key.Substring(1).ToUpper();
						if (childNode != null && subKind == TextTable.GetText35())
						{
							((System.Xml.XmlCDataSection)childNode).Value = value;
						}
						else if (childNode != null && subKind == TextTable.GetText36())
						{
							((System.Xml.XmlComment)childNode).Value = value;
						}
					}
					else if (kind == TextTable.GetText32())
					{
						childNode = SelectNodes(key, node.ChildNodes).FirstOrDefault();
						if (childNode != null)
						{
							((System.Xml.XmlProcessingInstruction)childNode).Data = value;
						}
					}
					else
					{
						// Fallback: the key is a child name, and that child's InnerText is
						// replaced by the value, removing its previous children.
						childNode = SelectNodes(key, node.ChildNodes).FirstOrDefault();
						if (childNode != null)
						{
							childNode.InnerText = value;
						}
					}
				}
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// Passes straight through to Document.PreserveWhitespace. The file-name constructor has
		/// already parsed by the time this can be set, so it cannot affect that load.
		/// </summary>
		public bool スペース保持
		{
			get
			{
				return Document.PreserveWhitespace;
			}
			set
			{
				Document.PreserveWhitespace = value;
			}
		}

		public bool 整形
		{
			get
			{
				return indented;
			}
			set
			{
				indented = value;
			}
		}

		/// <summary>
		/// Used only when 整形 is on, by 保存 and ソース through WriteFormatted.
		/// </summary>
		public int インデント数
		{
			get
			{
				return indentCount;
			}
			set
			{
				indentCount = value;
			}
		}

		public char インデント文字
		{
			get
			{
				return indentChar;
			}
			set
			{
				indentChar = value;
			}
		}

		public string ソース
		{
			get
			{
				if (整形)
				{
					// Formatted text is produced by writing into memory and then reading it back
					// as a string.
					MemoryStream outFile = new MemoryStream();
					this.WriteFormatted(outFile);
					outFile.Position = 0;
					return new StreamReader(outFile).ReadToEnd();
				}
				else
				{
					return Document.InnerXml;
				}
			}
		}

		public string ルート要素名
		{
			get
			{
				// Requires a root element: after クリアする, or on a fresh document with no root,
				// DocumentElement is null here.
				return Document.DocumentElement.Name;
			}
		}

		public XML要素 ルート要素
		{
			get
			{
				// Builds a new wrapper directly, not through the factory, so each read returns a
				// different wrapper object over the same element.
				return new XML要素(this, Document.DocumentElement);
			}
		}

		public string ファイル名
		{
			get
			{
				return Document.NamespaceURI;
			}
		}

		public XML要素[] 要素一覧
		{
			get
			{
				// Only element children of the document node are kept, so the array holds at most
				// one entry, the root.
				List<XML要素> result = new List<XML要素>(Document.ChildNodes.Count);
				foreach (System.Xml.XmlNode node in Document.ChildNodes)
				{
					if (node is System.Xml.XmlElement)
					{
						result.Add(new XML要素(this, (System.Xml.XmlElement)node));
					}
				}
				return result.ToArray();
			}
		}

		public Landero.Data.IXML項目[] 一覧
		{
			get
			{
				// Looks at top-level children only, with no recursion. CollectItems drops
				// declarations, processing instructions and other node types it does not list.
				List<Landero.Data.IXML項目> result = new List<Landero.Data.IXML項目>(Document.ChildNodes.Count);
				foreach (System.Xml.XmlNode node in Document.ChildNodes)
				{
					this.CollectItems(result, node);
				}
				return result.ToArray();
			}
		}		

		public string 接頭辞
		{
			get
			{
				return Document.Prefix;
			}
		}

		public string 名前空間
		{
			get
			{
				return Document.NamespaceURI;
			}
		}

		/// <summary>
		/// Returns the live document, so changes made through it are seen by every method here.
		/// </summary>
		public System.Xml.XmlDocument 元実体
		{
			get
			{
				return Document;
			}
		}

		#endregion

		#region 内部機能

		/// <summary>
		/// Wrappers are built directly. Only XML要素 receives this container.
		/// XmlSignificantWhitespace nodes are not XmlWhitespace, so they are skipped.
		/// </summary>
		internal void CollectItems(List<IXML項目> resultArray, XmlNode node)
		{
			if (node is System.Xml.XmlElement)
			{
				resultArray.Add(new XML要素(this, (System.Xml.XmlElement)node));
			}
			else if (node is System.Xml.XmlText)
			{
				resultArray.Add(new XMLテキスト要素((System.Xml.XmlText)node));
			}
			else if (node is System.Xml.XmlComment)
			{
				resultArray.Add(new XMLコメント要素((System.Xml.XmlComment)node));
			}
			else if (node is System.Xml.XmlCDataSection)
			{
				resultArray.Add(new XMLデータセクション要素((System.Xml.XmlCDataSection)node));
			}
			else if (node is System.Xml.XmlWhitespace)
			{
				resultArray.Add(new XML空白要素((System.Xml.XmlWhitespace)node));
			}
		}

		internal static System.Xml.XmlNode[] SelectNodes(string path, System.Xml.XmlNodeList parent )
		{
			// A null prefix means top-level node names are compared bare.
			return SelectNodes(path, null, parent );
		}

		/// <summary>
		/// Matches nodes against a slash-free path syntax built from node names joined by a
		/// separator, not XPath. Text nodes are addressed by a marker plus their position among
		/// text siblings, and the bare marker also means position 0. An element whose name is a
		/// prefix of the path is searched in its children first, and the first non-empty result
		/// from a subtree is returned at once, so later siblings are not searched. A null path
		/// always raises LanderoException.
		/// </summary>
		static System.Xml.XmlNode[] SelectNodes(string path, string prefix, System.Xml.XmlNodeList parent )
		{
			// position counts only text siblings within this node list. For children text,
			// element, text, the texts get positions 0 and 1, so marker+"1" selects the second one
			// and the bare marker selects the first.
			int position=0;
			if (path==null)
			{
				throw new LanderoException(104, new object[]{TextTable.GetText37()});
			}
			else
			{
				List<System.Xml.XmlNode> resultArray = new List<System.Xml.XmlNode>(parent.Count);
				foreach (System.Xml.XmlNode node in parent)
				{
					if (node is System.Xml.XmlText)
					{
						if (path==TextTable.GetText29()+position.ToString() || (path==TextTable.GetText29()&&position==0))
						{
							resultArray.Add(node);
						}
						position++;
					}
					else
					{
						string key;
						if (prefix==null)
						{
							key = node.Name;
						}
						else
						{
							key = prefix + node.Name;
						}
						if (path==key)
						{
							resultArray.Add(node);
						}
						else if (path.Length>=key.Length && path.Substring(0,key.Length)==key )
						{
							if (node.ChildNodes.Count!=0)
							{
								// 下位要素を検索
								System.Xml.XmlNode[] nodeArray=SelectNodes(path,key+TextTable.GetText33(), node.ChildNodes);
								// Returns at once, which also discards any matches already
								// gathered at this level.
								if (nodeArray.Length > 0)
								{
									return nodeArray;
								}
							}
							System.Xml.XmlAttributeCollection attributes = node.Attributes;
							if (attributes != null && attributes.Count > 0)
							{
								foreach (System.Xml.XmlAttribute attribute in attributes)
								{
									// Builds the element key followed by the attribute marker, the
									// attribute name, a second TextTable string and the attribute
									// value. For <item id="7">, a path built that way selects the
									// element itself.
									string key2 = key+TextTable.GetText28()+attribute.Name+TextTable.GetText38()+attribute.Value;
									if (path==key2)
									{
										resultArray.Add(node);
									}
									else if (path.Length > key2.Length && path.Substring(0, key2.Length)==key2)
									{
										// A longer path that begins with that attribute-qualified
										// key searches the element's children, with that key plus
										// the separator as the new prefix.
										if (node.ChildNodes.Count!=0)
										{
											System.Xml.XmlNode[] nodeArray=SelectNodes(path,key2+TextTable.GetText33(), node.ChildNodes);
											if (nodeArray.Length!=0)
											{
												return nodeArray;
											}
										}
										else
										{
											if (attributes.Count > 0)
											{
												// 属性値を検索
												foreach (System.Xml.XmlAttribute attribute2 in attributes)
												{
													// For an element with no children, the
													// attribute-qualified key plus a third TextTable
													// string and an attribute name selects that
													// attribute node.
													if (path==key2+TextTable.GetText39()+attribute2.Name)
													{
														resultArray.Add(attribute2);
													}
												}
											}
										}
									}
									else	if (path==key+TextTable.GetText39()+attribute.Name)
									{
										resultArray.Add(attribute);
									}
								}
							}
						}
					}
				}
				return resultArray.ToArray();
			}
		}

		/// <summary>
		/// Recursively lists path-like strings for nodes and their attributes. Element entries are
		/// prefix+name. Attribute entries add the separator, the marker and the name. With onlyName
		/// false, text entries (prefix+InnerText) and bare attribute values are interleaved with
		/// them.
		/// </summary>
		string[] CollectPaths(string prefix, System.Xml.XmlNodeList nodes, bool onlyName)
		{
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>(nodes.Count);
			string childPrefix;
			foreach (System.Xml.XmlNode node in nodes)
			{
				if (node is System.Xml.XmlText)
				{
					if (!onlyName)
					{
						list.Add(prefix + node.InnerText);
					}
				}
				else
				{
					childPrefix=prefix + node.Name;
					list.Add(childPrefix);
					childPrefix += TextTable.GetText33();
					if (node.Attributes != null)
					{
						foreach (System.Xml.XmlAttribute attribute in node.Attributes)
						{
							list.Add(childPrefix + TextTable.GetText28() + attribute.Name);
							if (!onlyName)
							{
								list.Add(attribute.InnerText);
							}
						}
					}
					if (node.ChildNodes.Count > 0)
					{
						list.AddRange(this.CollectPaths(childPrefix, node.ChildNodes, onlyName));
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Flattens a node into a Hashtable using the key markers that 更新 reads. Attributes are
		/// keyed by marker+name. Element children become either a plain name with their text or a
		/// nested table under the nested marker. Hashtable.Add throws ArgumentException on
		/// duplicate keys, for example two sibling elements with the same name.
		/// </summary>
		System.Collections.Hashtable ToHashtable(System.Xml.XmlNode node)
		{
			System.Collections.Hashtable table = new System.Collections.Hashtable();
			if (node.Attributes != null && node.Attributes.Count > 0)
			{
				foreach (System.Xml.XmlAttribute attribute in node.Attributes)
				{
					table.Add(TextTable.GetText28() + attribute.Name, attribute.Value);
				}
			}
			if (node.ChildNodes.Count > 0)
			{
				string key;
				// One counter is shared by text, CDATA and comment children. Children text,
				// comment, text give the keys: text marker, comment prefix+"1", text marker+"2".
				int cnt=0;
				foreach (System.Xml.XmlNode childNode in node.ChildNodes)
				{
					if (childNode is System.Xml.XmlText)
					{
						if (cnt==0)
						{
							key=TextTable.GetText29();
						}
						else
						{
							key=TextTable.GetText29()+cnt.ToString();
						}
						table.Add(key,childNode.Value);
						cnt++;
					}
					else if (childNode is System.Xml.XmlCDataSection)
					{
						if (cnt!=0)
						{
							key=cnt.ToString();
						}
						else
						{
							key=TextTable.GetText27();
						}
						table.Add(TextTable.GetText40()+key,childNode.Value);
						cnt++;
					}
					else if (childNode is System.Xml.XmlComment)
					{
						if (cnt != 0)
						{
							key = cnt.ToString();
						}
						else
						{
							key = TextTable.GetText27();
						}
						table.Add(TextTable.GetText41() + key, childNode.Value);
						cnt++;
					}
					else
					{
						if (childNode.ChildNodes.Count==1)
						{
							// An element whose single child has a name equal to the TextTable
							// entry is stored as name to InnerText. Every other element is stored
							// as a nested table built recursively.
							if (childNode.ChildNodes[0].Name==TextTable.GetText42())
							{
								table.Add(childNode.Name, childNode.InnerText);
							}
							else
							{
								table.Add(TextTable.GetText30() + childNode.Name, this.ToHashtable(childNode));
							}
						}
						else
						{
							table.Add(TextTable.GetText30() + childNode.Name, this.ToHashtable(childNode));
						}
					}
				}
			}
			return table;
		}

		#endregion
	}
}
namespace Strings
{
	/// <summary>
	/// Keeps literal strings as one byte array. The static constructor restores the bytes in place,
	/// and each GetTextN decodes its own UTF-8 slice on the first call and caches it in
	/// DecodedStrings. The offset and length in each getter must stay in step with the array's
	/// layout.
	/// </summary>
	internal class TextTable 
	{		
		internal static byte[] EncodedBytes;
		internal static string[] DecodedStrings;

		/// <summary>
		/// Stores the decoded slice at index, so later calls for that entry skip decoding.
		/// </summary>
		private static string Decode(int index, int offset, int length) {
			string text = System.Text.Encoding.UTF8.GetString(TextTable.EncodedBytes, offset, length);
			TextTable.DecodedStrings[index] = text;
			return text;
		}

		public static string GetText0() {
			return TextTable.DecodedStrings[0] ?? TextTable.Decode(0, 0, 4);
		}

		public static string GetText1() {
			return TextTable.DecodedStrings[1] ?? TextTable.Decode(1, 4, 5);
		}

		public static string GetText2() {
			return TextTable.DecodedStrings[2] ?? TextTable.Decode(2, 9, 4);
		}

		public static string GetText3() {
			return TextTable.DecodedStrings[3] ?? TextTable.Decode(3, 13, 2);
		}

		public static string GetText4() {
			return TextTable.DecodedStrings[4] ?? TextTable.Decode(4, 15, 2);
		}

		public static string GetText5() {
			return TextTable.DecodedStrings[5] ?? TextTable.Decode(5, 17, 2);
		}

		public static string GetText6() {
			return TextTable.DecodedStrings[6] ?? TextTable.Decode(6, 19, 2);
		}

		public static string GetText7() {
			return TextTable.DecodedStrings[7] ?? TextTable.Decode(7, 21, 2);
		}

		public static string GetText8() {
			return TextTable.DecodedStrings[8] ?? TextTable.Decode(8, 23, 2);
		}

		public static string GetText9() {
			return TextTable.DecodedStrings[9] ?? TextTable.Decode(9, 25, 2);
		}

		public static string GetText10() {
			return TextTable.DecodedStrings[10] ?? TextTable.Decode(10, 27, 1);
		}

		public static string GetText11() {
			return TextTable.DecodedStrings[11] ?? TextTable.Decode(11, 28, 36);
		}

		public static string GetText12() {
			return TextTable.DecodedStrings[12] ?? TextTable.Decode(12, 64, 37);
		}

		public static string GetText13() {
			return TextTable.DecodedStrings[13] ?? TextTable.Decode(13, 101, 28);
		}

		public static string GetText14() {
			return TextTable.DecodedStrings[14] ?? TextTable.Decode(14, 129, 28);
		}

		public static string GetText15() {
			return TextTable.DecodedStrings[15] ?? TextTable.Decode(15, 157, 28);
		}

		public static string GetText16() {
			return TextTable.DecodedStrings[16] ?? TextTable.Decode(16, 185, 34);
		}

		public static string GetText17() {
			return TextTable.DecodedStrings[17] ?? TextTable.Decode(17, 219, 25);
		}

		public static string GetText18() {
			return TextTable.DecodedStrings[18] ?? TextTable.Decode(18, 244, 34);
		}

		public static string GetText19() {
			return TextTable.DecodedStrings[19] ?? TextTable.Decode(19, 278, 22);
		}

		public static string GetText20() {
			return TextTable.DecodedStrings[20] ?? TextTable.Decode(20, 300, 25);
		}

		public static string GetText21() {
			return TextTable.DecodedStrings[21] ?? TextTable.Decode(21, 325, 1);
		}

		public static string GetText22() {
			return TextTable.DecodedStrings[22] ?? TextTable.Decode(22, 326, 64);
		}

		public static string GetText23() {
			return TextTable.DecodedStrings[23] ?? TextTable.Decode(23, 390, 60);
		}

		public static string GetText24() {
			return TextTable.DecodedStrings[24] ?? TextTable.Decode(24, 450, 3);
		}

		public static string GetText25() {
			return TextTable.DecodedStrings[25] ?? TextTable.Decode(25, 453, 5);
		}

		public static string GetText26() {
			return TextTable.DecodedStrings[26] ?? TextTable.Decode(26, 458, 5);
		}

		public static string GetText27() {
			return TextTable.DecodedStrings[27] ?? TextTable.Decode(27, 463, 0);
		}

		public static string GetText28() {
			return TextTable.DecodedStrings[28] ?? TextTable.Decode(28, 463, 1);
		}

		public static string GetText29() {
			return TextTable.DecodedStrings[29] ?? TextTable.Decode(29, 464, 1);
		}

		public static string GetText30() {
			return TextTable.DecodedStrings[30] ?? TextTable.Decode(30, 465, 1);
		}

		public static string GetText31() {
			return TextTable.DecodedStrings[31] ?? TextTable.Decode(31, 466, 1);
		}

		public static string GetText32() {
			return TextTable.DecodedStrings[32] ?? TextTable.Decode(32, 467, 1);
		}

		public static string GetText33() {
			return TextTable.DecodedStrings[33] ?? TextTable.Decode(33, 468, 1);
		}

		public static string GetText34() {
			return TextTable.DecodedStrings[34] ?? TextTable.Decode(34, 469, 27);
		}

		public static string GetText35() {
			return TextTable.DecodedStrings[35] ?? TextTable.Decode(35, 496, 5);
		}

		public static string GetText36() {
			return TextTable.DecodedStrings[36] ?? TextTable.Decode(36, 501, 7);
		}

		public static string GetText37() {
			return TextTable.DecodedStrings[37] ?? TextTable.Decode(37, 508, 9);
		}

		public static string GetText38() {
			return TextTable.DecodedStrings[38] ?? TextTable.Decode(38, 517, 1);
		}

		public static string GetText39() {
			return TextTable.DecodedStrings[39] ?? TextTable.Decode(39, 518, 2);
		}

		public static string GetText40() {
			return TextTable.DecodedStrings[40] ?? TextTable.Decode(40, 520, 6);
		}

		public static string GetText41() {
			return TextTable.DecodedStrings[41] ?? TextTable.Decode(41, 526, 8);
		}

		public static string GetText42() {
			return TextTable.DecodedStrings[42] ?? TextTable.Decode(42, 534, 5);
		}

		public static string GetText43() {
			return TextTable.DecodedStrings[43] ?? TextTable.Decode(43, 539, 9);
		}

		public static string GetText44() {
			return TextTable.DecodedStrings[44] ?? TextTable.Decode(44, 548, 3);
		}

		public static string GetText45() {
			return TextTable.DecodedStrings[45] ?? TextTable.Decode(45, 551, 40);
		}

		public static string GetText46() {
			return TextTable.DecodedStrings[46] ?? TextTable.Decode(46, 591, 1);
		}

		public static string GetText47() {
			return TextTable.DecodedStrings[47] ?? TextTable.Decode(47, 592, 15);
		}

		public static string GetText48() {
			return TextTable.DecodedStrings[48] ?? TextTable.Decode(48, 607, 12);
		}

		public static string GetText49() {
			return TextTable.DecodedStrings[49] ?? TextTable.Decode(49, 619, 24);
		}

		public static string GetText50() {
			return TextTable.DecodedStrings[50] ?? TextTable.Decode(50, 643, 6);
		}

		static TextTable() {
			// Sized 51 to hold one slot for each getter, GetText0 through GetText50.
			TextTable.DecodedStrings = new string[51];
			TextTable.EncodedBytes = new byte[] {
				222, 217, 221, 204, 200, 206, 192, 222, 199, 205, 213, 205, 202, 251, 214, 249, 212, 231, 204, 229, 226, 
				227, 158, 225, 208, 239, 214, 157, 80, 33, 51, 83, 57, 30, 107, 8, 2, 105, 33, 46, 97, 2, 
				23, 98, 7, 8, 103, 4, 24, 120, 26, 19, 125, 30, 34, 126, 19, 8, 115, 19, 5, 116, 20, 
				23, 145, 8, 105, 78, 11, 72, 103, 14, 99, 93, 3, 99, 109, 2, 91, 96, 18, 93, 121, 26, 
				127, 115, 31, 124, 112, 16, 114, 123, 21, 118, 74, 22, 75, 82, 43, 73, 76, 245, 47, 76, 78, 
				43, 102, 74, 37, 70, 96, 38, 91, 80, 59, 91, 84, 60, 93, 99, 49, 82, 75, 50, 84, 68, 
				55, 85, 168, 7, 203, 168, 162, 203, 148, 160, 202, 149, 147, 194, 167, 176, 199, 164, 156, 216, 185, 
				189, 221, 190, 130, 222, 179, 170, 211, 177, 180, 106, 215, 180, 134, 239, 176, 132, 230, 185, 191, 238, 
				131, 148, 227, 128, 160, 228, 133, 129, 249, 154, 166, 250, 159, 134, 255, 157, 144, 72, 243, 144, 177, 
				242, 179, 158, 137, 234, 214, 138, 236, 228, 137, 210, 231, 139, 198, 224, 133, 230, 232, 134, 251, 249, 
				155, 251, 244, 156, 253, 195, 145, 242, 233, 44, 149, 246, 248, 145, 242, 198, 160, 255, 253, 172, 205, 
				218, 161, 194, 230, 162, 199, 195, 167, 196, 228, 184, 217, 192, 124, 188, 221, 250, 183, 244, 219, 178, 
				215, 233, 183, 215, 33, 78, 23, 44, 70, 9, 45, 78, 35, 47, 67, 32, 36, 68, 38, 47, 
				89, 58, 6, 90, 63, 38, 91, 57, 19, 86, 58, 8, 85, 54, 30, 83, 28, 12, 109, 36, 25, 
				108, 13, 42, 97, 2, 25, 187, 164, 100, 5, 9, 126, 35, 21, 113, 40, 44, 127, 28, 5, 112, 
				17, 55, 117, 22, 16, 118, 107, 85, 11, 104, 119, 230, 10, 97, 101, 6, 78, 123, 5, 102, 115, 
				6, 123, 100, 160, 180, 178, 28, 126, 68, 17, 113, 79, 18, 116, 83, 23, 118, 97, 40, 74, 126, 
				45, 76, 112, 46, 65, 75, 35, 64, 74, 47, 98, 78, 57, 90, 124, 58, 95, 84, 63, 95, 88, 
				48, 81, 111, 53, 86, 79, 54, 168, 184, 203, 169, 172, 37, 116, 96, 110, 192, 162, 152, 197, 165, 155, 
				198, 184, 159, 219, 186, 149, 220, 190, 138, 209, 176, 140, 210, 181, 191, 215, 180, 164, 227, 162, 164, 
				237, 142, 179, 229, 188, 191, 227, 128, 185, 228, 133, 174, 255, 191, 169, 255, 139, 136, 255, 156, 133, 
				240, 145, 175, 245, 150, 131, 246, 235, 244, 89, 71, 94, 26, 24, 11, 79, 91, 56, 49, 39, 51, 
				44, 37, 89, 81, 89, 70, 34, 154, 209, 237, 154, 213, 241, 150, 194, 215, 151, 244, 228, 174, 200, 
				237, 173, 206, 231, 174, 195, 236, 168, 255, 216, 161, 223, 253, 25, 31, 25, 13, 31, 28, 19, 16, 
				31, 22, 30, 5, 14, 26, 24, 182, 41, 58, 75, 43, 23, 146, 240, 237, 131, 224, 228, 224, 242, 
				230, 133, 230, 245, 246, 245, 252, 240, 235, 159, 201, 215, 203, 196, 82, 53, 28, 87, 54, 54, 104, 11, 
				1, 104, 47, 53, 199, 209, 204, 206, 100, 59, 37, 97, 57, 21, 120, 25, 21, 120, 50, 63, 126, 
				19, 4, 115, 16, 25, 116, 21, 23, 9, 105, 98, 10, 111, 81, 15, 108, 121, 0, 98, 114, 5, 
				103, 102, 197, 28, 109, 127, 28, 83, 104, 27, 102, 92, 23, 75, 105, 30, 72, 101, 22, 73, 77, 
				43, 75, 99, 44, 78, 116, 33, 64, 72, 34, 69, 64, 39, 70, 102, 56, 90, 102, 61, 93, 103, 
				62, 80, 124, 51, 83, 97, 52, 87, 114, 201, 168, 155, 206, 135, 149, 203, 180, 159
			};
			// XORs each byte with its index and the constant 170, in place. This runs once, before
			// any getter can read the array.
			for (int i = 0; i < TextTable.EncodedBytes.Length; i++) {
				TextTable.EncodedBytes[i] = (byte)(TextTable.EncodedBytes[i] ^ i ^ 170);
			}
		}
	}
}
namespace Landero.Data
{
	/// <summary>
	/// Lets callers and 消す reach the XmlNode underneath any wrapper.
	/// </summary>
	public interface IXML項目 : ILanderoClass
	{
		/// <summary>
		/// The node that 消す detaches from the document node.
		/// </summary>
		System.Xml.XmlNode XmlNode { get; }
	}
}
