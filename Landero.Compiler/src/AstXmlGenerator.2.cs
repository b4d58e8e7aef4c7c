using System.Xml;
using Landero.Model;

namespace Landero.Compiler {
    /// <summary>
    /// The generators registered in InitializePhraseTable that the first part does not hold.
    /// </summary>
    public partial class AstXmlGenerator {
        /// <summary>
        /// A literal is written with its text as the value, as string literals are.
        /// </summary>
        private void GenerateLiteralPhrase(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("定数");
            writer.WriteAttributeString("値", element.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A special phrase is written as a plain Phrase element holding its text.
        /// </summary>
        private void GenerateSpecialPhrase(IStatement element, XmlWriter writer) {
            writer.WriteStartElement("Phrase");
            writer.WriteAttributeString("value", element.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// An embedded phrase writes its inner phrases into the caller's element; one without inner
        /// phrases is written as its text.
        /// </summary>
        private void GenerateEmbeddedPhrase(IStatement element, XmlWriter writer) {
            var container = element as IPhraseContainer;
            if (container != null && container.Phrases != null) {
                Generate(container.Phrases, writer);
                return;
            }
            GenerateSpecialPhrase(element, writer);
        }
    }
}
