using System;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model.Statement {
	/// <summary>
	/// `と` 文を表します。ジャグリング文。
	/// </summary>
	public class WithStatement : PhraseContainer, IControlStatement {

		private StatementCollection actionStatements;
		private IPhrase expression;
		private IPhrase[] phrases;

		/// <summary>
		/// WithStatement クラスのインスタンスを初期設定で作成します。 
		/// </summary>
		/// <param name="expression"></param>
		/// <param name="statements"></param>
		/// <param name="phrases"></param>
		public WithStatement(IPhrase expression, StatementCollection statements, IPhrase[] phrases) {
			this.actionStatements = statements;
			this.expression = expression;
			this.phrases = phrases;
		}

		internal IPhrase Expression {
			get { return expression; }
		}

		/// <summary>
		/// 句のコレクションを返します。
		/// </summary>
		public override IPhrase[] Phrases {
			get { return phrases; }
		}

		/// <summary>
		/// 文の本体の中にある文の一覧を返します。
		/// </summary>
		public StatementCollection Statements {
			get { return actionStatements; }
		}

		/// <summary>
		/// 文の種類を表す値を返します。
		/// </summary>
		public override PhraseTypes PhraseType {
			get { return PhraseTypes.WithStatement; }
		}

		/// <summary>
		/// ウォーカーの通過を許可するかぎりにおいて内部の要素にウォーカーを走らせます。
		/// </summary>
		/// <param name="walker"></param>
		/// <param name="namedElement"></param>
		/// <returns>ウォーカーを通した場合に true 、すべての要素がウォーカーに回避された場合に false 。</returns>
		public bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class {
			bool passed = false;
			// Both parts are always walked; the result is true if either one let the walker
			// through.
			if (walker.Walk(phrases, namedElement)) {
				passed = true;
			}
			if (actionStatements.atu(walker, namedElement)) {
				passed = true;
			}
			return passed;
		}

		public override string ToString() {
			return string.Format("{0}:{1}", GetType().Name, Range.Start.LineNo);
		}
	}
}
