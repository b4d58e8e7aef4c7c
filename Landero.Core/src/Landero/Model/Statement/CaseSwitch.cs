/*
 * Models one case clause of a switch statement: the condition phrase, how that phrase is compared,
 * and the statements under the clause. The main constructor first combines the condition phrases.
 * Unless the result already supports equality comparison, it re-parses the text to split off a
 * trailing comparison token. CaseSwitchElse fills the same fields directly and adds an else
 * phrase.
 */
using System;
using System.Linq;

using Landero.Model.Phrase;
using Landero.Parser;

namespace Landero.Model.Statement
{
    /// <summary>
    /// switch文の、case一つ分をあらわす構文ステートメントです。
    /// </summary>
    public class CaseSwitch : IStatement
    {
        /// <summary>
        /// The condition value. After the main constructor it holds only the left operand when a
        /// comparison token was split off.
        /// </summary>
        protected IPhrase casePhrase;

        /// <summary>
        /// 比較の種類を取得します。
        /// </summary>
        internal readonly CompareTypes CompareType;

        /// <summary>
        /// この構文ステートメントに含まれる行ステートメントのコレクションを取得します。
        /// </summary>
        protected StatementCollection statements;

        /// <summary>
        /// switchのcase節一つの構文ステートメントを作成します。
        /// </summary>
        /// <param name="casePhrases">比較条件の句オブジェクトの配列。</param>
        /// <param name="context">比較条件に対しての型コンテキスト情報。</param>
        internal CaseSwitch(IPhrase[] casePhrases, ParseScope context)
        {
            this.statements = new StatementCollection();
            this.casePhrase = PPhrase.Combine(casePhrases);

            // A phrase that already supports equality comparison is not re-parsed and is compared
            // with Equal as it is.
            if (casePhrase is ISEqualCompareable)
            {
                CompareType = CompareTypes.Equal;
                return;
            }
            // When the combined phrases are null, CompareType keeps its default value and
            // casePhrase stays null, so Text and Position must not be read.
            if (casePhrase != null)
            {
                var parser = new ScriptParser();
                IPhrase[] cps = parser.ParsePhrases(casePhrase.Text, context);
                // A comparison type is taken only when the text re-parses into exactly two phrases
                // and the second is a CompareToken. For example, a value followed by a comparison
                // word gets that token's Type and keeps cps[0] as the phrase. Any other shape is
                // joined back into one phrase and compared with Equal.
                if (cps.Length == 2)
                {
                    var t = cps[1] as CompareToken;
                    if (t != null)
                    {
                        CompareType = t.Type;
                    }
                }
                casePhrase = CompareType != 0 ? cps[0] : PPhrase.Join(cps);
                if (CompareType == 0)
                {
                    CompareType = CompareTypes.Equal;
                }
            }
        }

        /// <summary>
        /// Leaves every field unset, so a subclass must assign statements and casePhrase itself;
        /// CompareType stays at its default value.
        /// </summary>
        protected CaseSwitch()
        {
        }

        /// <summary>
        /// このswitch-case単位の構文ステートメントに含まれる行ステートメントのコレクションを取得します。
        /// </summary>
        public StatementCollection Statements
        {
            get { return this.statements; }
        }

        public IPhrase CasePhrase
        {
            get { return casePhrase; }
        }

        public string Text
        {
            get { return casePhrase.Text; }
        }

        public CodePosition Position
        {
            get { return casePhrase.Position; }
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", GetType().Name, Position.LineNo);
        }
    }

    /// <summary>
    /// switchのcase もしくはelseで、case節一つのブロックをあらわすコレクションクラスです。
    /// </summary>
    public class CaseSwitchElse : CaseSwitch
    {
        private IPhrase elsePhrase;

        /// <summary>
        /// switchのcase もしくはelseで、case節一つのブロックを作成します。
        /// </summary>
        /// <param name="casePhrase">比較条件の句オブジェクト。</param>
        /// <param name="elsePhrase">条件にあてはまらなかった場合の句オブジェクト。</param>
        public CaseSwitchElse(IPhrase casePhrase, IPhrase elsePhrase)
        {
            // CompareType is never assigned here, so it keeps its default value rather than Equal.
            this.statements = new StatementCollection();
            this.casePhrase = casePhrase;
            this.elsePhrase = elsePhrase;
        }

        /// <summary>
        /// 条件にあてはまらなかった場合の句コレクションを取得します。
        /// </summary>
        public IPhrase ElsePhrase
        {
            get { return elsePhrase; }
        }
    }
}
