/*
 * Tracks one read position in a Tokenizer's source, together with the token last read there. The
 * Advance methods ask the owner to scan the next token. The generic overloads request every
 * candidate tokenization through ScanPhrases and copy the first acceptable candidate back with
 * Restore. The tokenizer moves the cursor with Step, StartNewLine and SetToken, and SetToken
 * stamps each token's position. The line and column offsets are added to the reported positions.
 */
using System;
using System.Diagnostics;

using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.Parser
{
    internal class TokenCursor
    {
        internal readonly Tokenizer Owner;
        private Token current;
        private int index;
        /// <summary>
        /// Zero-based count of lines from the cursor's start. Line adds lineOffset, and SetToken
        /// adds one more.
        /// </summary>
        internal int lineNumber;
        private int lineStart;
        /// <summary>
        /// One-based column where the current token starts, set by the tokenizer before each scan.
        /// </summary>
        internal int columnBase;
        private bool isEnd;
        private int lineOffset;
        private int columnOffset;

        internal TokenCursor(Tokenizer owner)
        {
            Owner = owner;
        }

        internal TokenCursor(Tokenizer owner, int lineOffset, int columnOffset)
            : this(owner)
        {
            this.lineOffset = lineOffset;
            this.columnOffset = columnOffset;
        }

        /// <summary>
        /// At the source end the cursor marks itself ended, clears the current token and returns
        /// false. Otherwise the owner scans one token.
        /// </summary>
        public bool Advance()
        {
            if (index == Owner.SourceLength)
            {
                isEnd = true;
                current = null;
                return false;
            }
            current = Owner.ScanToken(this);
            return true;
        }

        public bool Advance<T>() where T : Token
        {
            // Candidates are tried in the order ScanPhrases returns them, and the first whose
            // token is assignable to T wins. If none fits, an ordinary single-token scan is used
            // instead.
            TokenCursor[] candidates;
            Owner.ScanPhrases(this, out candidates);
            foreach (TokenCursor candidate in candidates)
            {
                if (typeof(T).IsAssignableFrom(candidate.current.GetType()))
                {
                    Restore(candidate);
                    return true;
                }
            }
            return Advance();
        }

        public bool Advance<T1, T2>() where T1 : Token where T2 : Token
        {
            TokenCursor[] candidates;
            Owner.ScanPhrases(this, out candidates);
            Type type;
            foreach (TokenCursor candidate in candidates)
            {
                type = candidate.current.GetType();
                if (typeof(T1).IsAssignableFrom(type) || typeof(T2).IsAssignableFrom(type))
                {
                    Restore(candidate);
                    return true;
                }
            }
            return Advance();
        }

        /// <summary>
        /// Same selection, except that it takes the first candidate whose token is not a T.
        /// </summary>
        public bool AdvanceUnlessType<T>() where T : Token
        {
            TokenCursor[] candidates;
            Owner.ScanPhrases(this, out candidates);
            foreach (TokenCursor candidate in candidates)
            {
                if (!typeof(T).IsAssignableFrom(candidate.current.GetType()))
                {
                    Restore(candidate);
                    return true;
                }
            }
            return Advance();
        }

        /// <summary>
        /// Like Advance, but the owner scans with only the trivia rules.
        /// </summary>
        public bool AdvanceTrivia()
        {
            if (index == Owner.SourceLength)
            {
                isEnd = true;
                current = null;
                return false;
            }
            current = Owner.ScanTrivia(this);
            return true;
        }

        public TokenCursor Clone()
        {
            return new TokenCursor(Owner, lineOffset, columnOffset)
            {
                index = index,
                lineNumber = lineNumber,
                lineStart = lineStart,
                columnBase = columnBase,
                current = current,
                isEnd = isEnd
            };
        }

        /// <summary>
        /// Copies the read state but keeps this cursor's own line and column offsets.
        /// </summary>
        public void Restore(TokenCursor other)
        {
            index = other.index;
            lineNumber = other.lineNumber;
            lineStart = other.lineStart;
            columnBase = other.columnBase;
            current = other.current;
            isEnd = other.isEnd;
        }

        [DebuggerStepThrough]
        internal bool IsOperatorKind(TokenKind kind)
        {
            OperatorToken token = current as OperatorToken;
            return token != null && token.Kind == kind;
        }

        [DebuggerStepThrough]
        internal bool IsSymbolKind(TokenKind kind)
        {
            SymbolToken token = current as SymbolToken;
            return token != null && token.Kind == kind;
        }

        [DebuggerStepThrough]
        internal bool IsKeyword(Keywords keyword)
        {
            KeywordToken token = current as KeywordToken;
            return token != null && token.Keyword == keyword;
        }

        [DebuggerStepThrough]
        internal bool IsTokenType<T>() where T : IToken
        {
            return current is T;
        }

        /// <summary>
        /// The cursor moves on only when the current token matches, so a failed check can be
        /// followed by another check on the same token.
        /// </summary>
        internal bool ConsumeKeyword(Keywords keyword)
        {
            KeywordToken token = current as KeywordToken;
            bool matched = token != null && token.Keyword == keyword;
            if (matched)
            {
                Advance();
            }
            return matched;
        }

        internal bool ConsumeTokenType<T>() where T : Token
        {
            bool matched = current is T;
            if (matched)
            {
                Advance();
            }
            return matched;
        }

        internal void SetToken(Token token, int end)
        {
            if (token == null)
            {
                throw new ArgumentException("nullは適用できません。", "token");
            }
            current = token;
            index = end;
            if (token is NewLineToken)
            {
                // A newline reports its column one less than other tokens. With columnBase set to
                // start − lineStart + 1, both length expressions reduce to end − start. For
                // example, lineStart 10, start 14 and end 17 give columnBase 5 and length 17 − 10
                // + 1 − 5 = 3.
                token.Position = new CodePosition(Line + 1, Column - 1, Index - (LineStartIndex + columnBase - 1));
                return;
            }
            token.Position = new CodePosition(Line + 1, Column, Index - LineStartIndex + 1 - columnBase);
        }

        /// <summary>
        /// The new line starts at the current index. Clearing columnOffset means the column offset
        /// shifts only the first line, while lineOffset keeps applying to every line.
        /// </summary>
        internal void StartNewLine()
        {
            lineNumber++;
            lineStart = index;
            columnOffset = 0;
        }

        internal void Step()
        {
            index++;
        }

        public Token Current
        {
            get { return current; }
        }

        public bool IsEnd
        {
            get { return isEnd; }
        }

        public int Line
        {
            get { return lineNumber + lineOffset; }
        }

        public int Column
        {
            get { return columnBase + columnOffset; }
        }

        internal int LineStartIndex
        {
            get { return lineStart; }
        }

        public bool IsNewLine
        {
            get { return current is NewLineToken; }
        }

        internal int Index
        {
            get { return index; }
        }

        /// <summary>
        /// The end and line-end states show the raw lineNumber and columnBase, without offsets.
        /// </summary>
        public override string ToString()
        {
            if (isEnd)
            {
                return string.Format("(末尾) @{0}行{1}桁", lineNumber, columnBase);
            }
            if (current is NewLineToken)
            {
                return string.Format("(行末) @{0}行{1}桁", lineNumber, columnBase);
            }
            return string.Format("\"{0}\"@{1}", Current.Text, Current.Position);
        }
    }
}
