/*
 * Represents a block of statements bounded by start and end phrases, with argument variables that
 * may be null. Its range runs from Start to End. Its text is the program text between them,
 * wrapped in two delimiter strings. SetProgramString cuts that inner text out of the source using
 * the range, and ProgramString falls back to the statements' string form until that happens. The
 * type is always the plugin type for 匿名手順. Position lookups and walker treatment are forwarded to
 * the statement collection.
 */
using System;
using System.CodeDom;
using Landero.CoreLibrary;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// ブロック句
    /// </summary>
    public class ブロック句 : Landero.Model.PhraseBase, IExpressionPhrase,IConstantPhrase, IStatementContainer, ICodeElementContainer, ITreatElement
    {
        /// <summary>
        /// 文集合
        /// </summary>
        public readonly StatementCollection Statements;

        /// <summary>
        /// 引数
        /// </summary>
        public readonly PVariable[] Args;

        /// <summary>
        /// 開始開術句
        /// </summary>
        public readonly IPhrase Start;

        /// <summary>
        /// 終了始術句
        /// </summary>
        public readonly IPhrase End;

        /// <summary>
        /// 変数一覧のポインタです
        /// </summary>
        internal readonly VariableList VariableList;

        /// <summary>
        /// 引数のないブロック句を作ります (Args は null です)。
        /// </summary>
        internal ブロック句(StatementCollection statements, IPhrase start, IPhrase end, VariableList vars)
            : this(statements, null, start, end, vars)
        {
        }

        /// <summary>
        /// Args stays null when created through the shorter constructor. The variable list is kept
        /// as given, not copied here.
        /// </summary>
        internal ブロック句(StatementCollection statements, PVariable[] args, IPhrase start, IPhrase end, VariableList vars)
        {
            Statements = statements;
            Args = args;
            Start = start;
            End = end;
            VariableList = vars;
        }

        /// <summary>
        /// コード要素に対応する範囲を取得します。
        /// </summary>
        public override CodeRange Range
        {
            get
            {
                // With either bound missing the range is Empty, and SetProgramString then keeps
                // the whole text it receives.
                if (Start == null || End == null)
                {
                    return CodeRange.Empty;
                }
                return CodeRange.Combine(Start.Range, End.Range);
            }
        }

        public override string Text
        {
            get
            {
                return oa.ph.dD() + ProgramString + oa.ph.gH();
            }
        }

        public string ProgramString
        {
            get
            {
                // Text cut out by SetProgramString takes priority over the statement collection's
                // own string form.
                if (_Text != null)
                {
                    return _Text;
                }
                return Statements.ToString();
            }
        }

        private string _Text;
        internal void SetProgramString(string text)
        {
            // The range must lie within text, or Substring throws. For Start.Index 10 and Length
            // 8, Substring(11, 6) keeps characters 11 to 16, leaving out the delimiter characters
            // at 10 and 17.
            CodeRange range = this.Range;
            if (range == CodeRange.Empty)
            {
                _Text = text;
            }
            else
            {
                _Text = text.Substring(range.Start.Index + 1, range.Length - 2);
            }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ブロック句; }
        }

        public override PType GetPType()
        {
            // The type does not depend on Args or on the statements. Every block has the same
            // anonymous-procedure type.
            return PluginManager.GetLanderoType(typeof(Landero.CoreLibrary.匿名手順));
        }

        #region ToString
        public override string ToString()
        {
            return string.Format(oa.ph.bz(), Text, this.GetType().Name);
        }

        #endregion

        public ICodeElement GetElementFromPosition(IPositionComparer comp)
        {
            // Position lookups search only the contained statements. The Start and End phrases are
            // not considered.
            return Statements.GetElementFromPosition(comp);
        }

        public IStatement GetStatementFromPosition(IPositionComparer position)
        {
            return Statements.GetStatementFromPosition(position);
        }

        #region ICodeModelTreater メンバ

        public bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class
        {
            return Statements.Treat<T>(walker, namedElement);
        }

        #endregion
    }

}
