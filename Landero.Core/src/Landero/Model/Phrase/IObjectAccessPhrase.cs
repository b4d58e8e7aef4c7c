namespace Landero.Model.Phrase {
	/// <summary>
	/// オブジェクトへのアクセスを表す句
	/// </summary>
	public interface IObjectAccessPhrase : IExpressionPhrase {
		/// <summary>
		/// 左辺値
		/// </summary>
		IPhrase ReceiverPhrase {
			get;
		}

		/// <summary>
		/// 右辺値
		/// </summary>
		IPhrase MemberPhrase {
			get;
		}

		/// <summary>
		/// 左辺値と右辺値
		/// </summary>
		IPhrase[] Phrases {
			// The receiver and member phrases together in one array.
			get;
		}
	}
}
