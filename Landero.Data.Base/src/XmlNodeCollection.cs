/*
 * Maps System.Xml DOM nodes to this library's wrapper types, with one Create overload per node
 * kind. Each overload returns the wrapper already held in the children dictionary for that node,
 * or else a newly constructed one. Only element wrappers receive the owning document.
 */
using System.Collections.Generic;
using System.Xml;
namespace Landero.Data
{
internal class XmlNodeCollection
{
internal XmlNodeCollection(XML文章 rdrDocument)
: base()
{
this.rdrDocument = rdrDocument;
return;
}
internal XML要素 Create(XmlElement node)
{
// Only this overload checks for null; in the others a null node reaches Dictionary.ContainsKey,
// which throws ArgumentNullException.
if (node == null)
{
return null;
}
if (children.ContainsKey(node))
{
// The as cast yields null if the stored entry for this node is a different wrapper type.
return children[node] as XML要素;
}
return new XML要素(rdrDocument, node);
}

internal XML属性 Create(XmlAttribute node)
{
if (children.ContainsKey(node))
{
return children[node] as XML属性;
}
return new XML属性(node);
}

internal XMLプロセッサ処理 Create(XmlProcessingInstruction node)
{
if (children.ContainsKey(node))
{
return children[node] as XMLプロセッサ処理;
}
return new XMLプロセッサ処理(node);
}

internal XMLコメント要素 Create(XmlComment node)
{
if (children.ContainsKey(node))
{
return children[node] as XMLコメント要素;
}
return new XMLコメント要素(node);
}

internal XMLデータセクション要素 Create(XmlCDataSection node)
{
if (children.ContainsKey(node))
{
return children[node] as XMLデータセクション要素;
}
return new XMLデータセクション要素(node);
}

internal XML空白要素 Create(XmlWhitespace node)
{
if (children.ContainsKey(node))
{
return children[node] as XML空白要素;
}
return new XML空白要素(node);
}

internal XMLテキスト要素 Create(XmlText node)
{
if (children.ContainsKey(node))
{
return children[node] as XMLテキスト要素;
}
return new XMLテキスト要素(node);
}
private XML文章 rdrDocument;
/// <summary>
/// This is the shared lookup for all Create overloads, keyed by the DOM node.
/// </summary>
private Dictionary<XmlNode, IXML項目> children = new Dictionary<XmlNode, IXML項目>();
}
}
