using System;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero.Model.Phrase {
	/// <summary>
	/// 呼び出し連結フレーズを表します。
	/// </summary>
	public class CallChainPhrase : PhraseContainer {
		/// <summary>
		/// 左辺のフレーズを表します。
		/// </summary>
		public readonly IPhrase Left;
		/// <summary>
		/// 右辺のフレーズを表します。
		/// </summary>
		public readonly IPhrase Right;
		IPhrase[] phrases;
		/// <summary>
		/// <see cref="Landero.Model.Phrase.CallChainPhrase"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="left">左辺のフレーズを指定します。</param>
		/// <param name="right">右辺のフレーズを指定します。</param>
		/// <param name="phrases">左辺の式と右辺の動詞を期時とするフレーズ列を指定します。</param>
		public CallChainPhrase(IPhrase left, IPhrase right, IPhrase[] phrases) {
			// Only left is checked; ToString reads Right.Text, so a null right fails there rather
			// than here.
			if (left == null) {
				throw new ArgumentNullException("left");
			}
			Left = left;
			Right = right;
			// The array is kept as passed, not copied, so Phrases returns the same instance the
			// caller built.
			this.phrases = phrases;
		}
		/// <summary>
		/// フレーズリストを取得します。
		/// </summary>
		public override IPhrase[] Phrases {
			get {
				return phrases;
			}
		}
		/// <summary>
		/// フレーズの種類を取得します。
		/// </summary>
		public override PhraseTypes PhraseType {
			get { return PhraseTypes.CallChainPhrase; }
		}

		public override string ToString() {
			// The output joins left and right with an arrow and ends with the line number, for
			// example "a→b (CallChainPhrase):12".
			return string.Format("{0}→{1} ({2}):{3}", Left.Text, Right.Text, GetType().Name, Position.LineNo);
		}
	}
}
