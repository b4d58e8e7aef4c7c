/*
 * Models an assignment statement that holds a target phrase, a value phrase and the list of child
 * phrases. It can also be built from an XML AST element whose 左 and 右 children each hold one
 * expression.
 */
using System.Xml;
using Landero.Model.Phrase;
using Landero.Parser;

namespace Landero.Model.Statement
{
	public class AssignStatement : PhraseContainer, IStatement
	{
		public readonly IPhrase Left;
		public readonly IPhrase Right;
		private IPhrase[] mPhrases;

		/// <summary>
		/// Only the left side is checked; a null right side is stored as given.
		/// </summary>
		public AssignStatement(IPhrase left, IPhrase right, IPhrase[] phrases)
		{
			if (left == null)
			{
				throw new System.ArgumentNullException("left");
			}

			this.Left = left;
			this.Right = right;
			this.mPhrases = phrases;
		}

		public override IPhrase[] Phrases
		{
			get { return this.mPhrases; }
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.AssignStatement; }
		}

		public override string ToString()
		{
			// Prints the value first and the target second, joined by an arrow, then the class
			// name and line number.
			return string.Format("{0}→{1} ({2}):{3}", this.Right.Text, this.Left.Text, GetType().Name, this.Position.LineNo);
		}

		#region XML

		/// <summary>
		/// Reads sibling elements until the first end tag at this level, then returns a statement
		/// only if both sides parsed.
		/// </summary>
		internal static AssignStatement ParseXml(XmlReader xml, ParseContext context, XmlAstParser xmlParser)
		{
			IPhrase left = null;
			IPhrase right = null;
			while (xml.Read())
			{
				if (xml.NodeType == XmlNodeType.Element)
				{
					if (xml.Name == "左")
					{
						// Read steps into the child's content, ParseXmlOne parses the first node
						// there, and Skip moves past whatever is left of that child.
						xml.Read();
						// A parsed node that is not an IPrototypeExpression becomes null here,
						// which makes the whole method return null.
						left = xmlParser.ParseXmlOne(xml, context) as IPrototypeExpression;
						xml.Skip();
					}
					else if (xml.Name == "右")
					{
						xml.Read();
						right = xmlParser.ParseXmlOne(xml, context) as IPrototypeExpression;
						xml.Skip();
					}
				}
				else if (xml.NodeType == XmlNodeType.EndElement)
				{
					break;
				}
			}

			if (left == null || right == null)
			{
				return null;
			}
			else
			{
				// The child phrase list is the two sides, left first.
				return new AssignStatement(left, right, new IPhrase[] { left, right });
			}
		}
		#endregion
	}
}
