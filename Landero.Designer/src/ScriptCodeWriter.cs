/*
 * Colours a script's text by the phrases its parse marks. The Walk overrides collect every phrase
 * whose kind maps to a coloured parts type, first from the file itself and then from each global
 * procedure. Write then turns each phrase's 1-based line and column into a character offset and
 * sorts the phrases by that offset. It sends the text to the builder in order: gaps as plain text,
 * each phrase with its type. Every '\n' becomes a WriteLine call.
 */
using System.Collections.Generic;
using Landero.Model;

namespace Landero.Designer
{
    /// <summary>
    /// 解析したスクリプトのコードを、字句ごとの部品の種類を付けてコードビルダ (RTFCodeBuilder など) に書き出します。
    /// 字句の位置は解析結果の範囲から取り、範囲のない部分はテキストとして書きます。
    /// </summary>
    public class ScriptCodeWriter : CodeModelWalker<List<ICodeElement>>
    {
        /// <summary>スクリプトのテキストを、その解析結果の字句の種類で色分けして書き出します。</summary>
        public void Write(LanderoFile file, string text, ICodeBuilder builder)
        {
            // Filled by the Walk overrides while Treat walks the code model.
            var parts = new List<ICodeElement>();
            file.Treat(this, parts);
            // The global procedures are walked after the file, into the same list.
            foreach (Procedure procedure in file.Global.Procedures)
            {
                procedure.Treat(this, parts);
            }
            var lineStarts = new List<int> { 0 };
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    lineStarts.Add(i + 1);
                }
            }
            // Keyed by character offset, so the phrases come out in text order. A second phrase
            // starting at the same offset replaces the first.
            var starts = new SortedDictionary<int, ICodeElement>();
            foreach (ICodeElement part in parts)
            {
                // LineNo and Row are 1-based. In "ab\ncde", LineNo 2 and Row 2 give 3 + 2 - 1 = 4,
                // the 'd'.
                int line = part.Range.Start.LineNo - 1;
                // A phrase outside the text's lines, or with no column, is dropped, and its
                // characters are written as plain text.
                if (line >= 0 && line < lineStarts.Count && part.Range.Start.Row > 0)
                {
                    starts[lineStarts[line] + part.Range.Start.Row - 1] = part;
                }
            }
            builder.StartBuild();
            int index = 0;
            foreach (KeyValuePair<int, ICodeElement> start in starts)
            {
                // A phrase that starts inside the previous one, or runs past the end of the text,
                // is skipped. Its characters fall into the next plain-text gap.
                if (start.Key < index || start.Key + start.Value.TextLength > text.Length)
                {
                    continue;
                }
                WriteText(builder, text, index, start.Key, CodePartsType.Text);
                index = start.Key + start.Value.TextLength;
                WriteText(builder, text, start.Key, index, GetPartsType(start.Value.PhraseType));
            }
            // The remainder after the last phrase.
            WriteText(builder, text, index, text.Length, CodePartsType.Text);
            builder.FinishBuild();
        }

        /// <summary>
        /// Writes text[start, end) one line at a time, with a WriteLine call at each '\n'. A
        /// trailing '\r' is trimmed, so "a\r\nb" gives "a", a line break, then "b".
        /// </summary>
        static void WriteText(ICodeBuilder builder, string text, int start, int end, CodePartsType type)
        {
            while (start < end)
            {
                // The search stops at end, so a break after the range is left to the next call.
                int newLine = text.IndexOf('\n', start, end - start);
                int stop = newLine < 0 ? end : newLine;
                builder.Write(text.Substring(start, stop - start).TrimEnd('\r'), type);
                if (newLine < 0)
                {
                    break;
                }
                builder.WriteLine();
                start = newLine + 1;
            }
        }

        /// <summary>
        /// Any phrase kind not listed here counts as plain text, and Walk collects only phrases
        /// that map to another type.
        /// </summary>
        static CodePartsType GetPartsType(PhraseTypes type)
        {
            switch (type)
            {
                case PhraseTypes.KeywordToken:
                    return CodePartsType.Keyword;
                case PhraseTypes.文字列定数句:
                case PhraseTypes.StringLiteral:
                    return CodePartsType.String;
                case PhraseTypes.PTypeToken:
                case PhraseTypes.KindWord:
                    return CodePartsType.TypeName;
                case PhraseTypes.VerbToken:
                    return CodePartsType.Function;
                case PhraseTypes.設定項目名字句:
                    return CodePartsType.Property;
                case PhraseTypes.コメント字句:
                case PhraseTypes.一行コメント字句:
                    return CodePartsType.Comment;
                default:
                    return CodePartsType.Text;
            }
        }

        /// <summary>
        /// A coloured phrase is collected whole. Any other phrase is handed to the base walker.
        /// </summary>
        public override bool Walk(IPhrase phrase, List<ICodeElement> parts)
        {
            if (GetPartsType(phrase.PhraseType) != CodePartsType.Text)
            {
                parts.Add(phrase);
                return true;
            }
            return base.Walk(phrase, parts);
        }

        /// <summary>
        /// An element that holds no phrases yields false. Otherwise its phrases are walked.
        /// </summary>
        public override bool Walk(IRefactorableElement refactorableElement, List<ICodeElement> parts)
        {
            var container = refactorableElement as IPhraseContainer;
            return container != null && Walk(container.Phrases, parts);
        }
    }
}
