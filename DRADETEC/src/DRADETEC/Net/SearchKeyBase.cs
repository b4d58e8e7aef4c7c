using System.Text;

namespace DRADETEC.Net {
	/// <summary>
	/// 検索条件の基本クラスを表します。
	/// </summary>
	public abstract class SearchKeyBase {
		/// <summary>
		/// 検索文字列の文字コードを表します。既定値は UTF-8 です。
		/// </summary>
		internal static Encoding _Utf8 = Encoding.GetEncoding("utf-8");

		/// <summary>
		/// 送信するデータを表します。
		/// </summary>
		internal class SendData {
			/// <summary>
			/// データの部分を取得または設定します。
			/// </summary>
			public byte[] Data {
				get { return _Data; }
				protected set { _Data = value; }
			}

			/// <summary>
			/// テキストの部分を取得または設定します。
			/// </summary>
			public string Text {
				get { return _Text; }
				protected set { _Text = value; }
			}

			private byte[] _Data;
			private string _Text;

			/// <summary>
			/// 指定されたパラメーターで <see cref="SearchKeyBase.SendData"/> クラスのインスタンスを初期化します。
			/// </summary>
			/// <param name="text">テキストの部分。</param>
			/// <param name="data">データの部分。</param>
			public SendData(string text, byte[] data) {
                    Text = text;
                    Data = data;
			}
		}

		/// <summary>
		/// コマンドを取得する関数のデリゲート
		/// </summary>
		/// <param name="senddata">送信データ</param>
		/// <returns></returns>
		internal delegate string GetCommandMethod(SendData senddata);

		/// <summary>
		/// 送信データを組み立てる関数です
		/// </summary>
		/// <param name="getcommand">コマンドを取得する関数</param>
		/// <returns></returns>
		internal abstract SendData Serialize(GetCommandMethod getcommand);

		/// <summary>
		/// 送信データを取得します。
		/// </summary>
		/// <param name="getcommand">リテラルを含む部分をコマンド文字列にする関数</param>
		internal SendData GetSendData(GetCommandMethod getcommand) {
			return Serialize(getcommand);
		}

		#region 検索条件の状態
		private bool _NeedsLiteral;
		/// <summary>
		/// リテラルとして送信するかどうかを表す値を取得または設定します。
		/// </summary>
		internal bool NeedsLiteral {
			get { return _NeedsLiteral; }
			set { _NeedsLiteral = value; }
		}

		private bool _SendToFirst;
		/// <summary>
		/// 先に送信するかどうかを表す値を取得または設定します。
		/// </summary>
		internal bool SendToFirst {
			get { return _SendToFirst; }
			set { _SendToFirst = value; }
		}

		#endregion

		/// <summary>
		/// <see cref="SearchKeyBase"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		internal SearchKeyBase() {
		}


		#region 演算子オーバーロード
		/// <summary>
		/// 検索キーのロジカル OR を実装します。
		/// </summary>
		public static SearchKeyBase operator +(SearchKeyBase value1, SearchKeyBase value2) {
			return new SearchKey.OR(value1, value2);
		}

		/// <summary>
		/// 検索キーのロジカル AND NOT を実装します。
		/// </summary>
		public static SearchKeyBase operator -(SearchKeyBase value1, SearchKeyBase value2) {
			// Subtraction is built from AND and NOT, so a - b matches messages matching a that do
			// not match b.
			return new SearchKey.AND(value1, !value2);
		}

		/// <summary>
		/// 検索キーのロジカル AND を実装します。
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <returns></returns>
		public static SearchKeyBase operator *(SearchKeyBase value1, SearchKeyBase value2) {
			return new SearchKey.AND(value1, value2);
		}

		/// <summary>
		/// 検索キーのロジカル NOT を実装します。
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static SearchKeyBase operator !(SearchKeyBase value) {
            return new SearchKey.NOT(value);
		}
		#endregion
	}
}
