/*
 * Wraps a StatementCollection as a phrase. Its text is the collection's text between 『 and 』, and
 * its position is taken from its statements. Lookups by position and code-model walks are all
 * handed to the collection.
 */
using Landero.TypeModel;
using Landero.Model.Statement;
using Landero.Parser;

namespace Landero.Model.Phrase {
	/// <summary>
	/// ブロック フレーズのモデルを表します。
	/// </summary>
	public class BlockPhrase : PhraseBase, IExpressionPhrase, IConstantPhrase, IStatementContainer, ICodeElementContainer, ITreatElement {
		/// <summary>
		/// ブロックに含まれる文の集まりを表します。
		/// </summary>
		public readonly StatementCollection Statements;

		internal BlockPhrase(StatementCollection statements) {
			Statements = statements;
		}

		public override CodePosition Position {
			get {
				int lineNo = 0;
				int pos = 0;
				int row = 0;

				if (Statements.Count != 0) {
					foreach (var st in Statements) {
						if (st != null) {
							var p = st.Position;
							if (p != CodePosition.Empty) {
								lineNo = p.LineNo;
								if (pos == 0) {
									pos = p.StartPosition;
								}
								row = p.Row;
								break;
							}
						}
					}
				}
				return new CodePosition(lineNo, row, pos);
			}
		}

		public override string Text {
			get {
				return "『" + ProgramString + "』";
			}
		}

		public string ProgramString {
			get {
				return Statements.ToString();
			}
		}

		public override int TextLength {
			get {
				// The +2 counts the 『 and 』 added by Text, so statements of 10 characters give a
				// length of 12.
				return ((ICodeElement)Statements).TextLength + 2;
			}
		}

		public override PhraseTypes PhraseType {
			get { return PhraseTypes.BlockPhrase; }
		}

		public override string ToString() {
			return string.Format("{0}({1})", Text, GetType().Name);
		}

		public ICodeElement GetElementFromPosition(int position) {
			return Statements.GetCodeElementFromPosition(position);
		}

		public IStatement GetStatementFromPosition(int position) {
			return Statements.GetStatementFromPosition(position);
		}

		public bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class {
			return ((ICodeElementContainer)Statements).Treat<T>(walker, namedElement);
		}
	}
}
