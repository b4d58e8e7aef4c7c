/*
 * Separator token whose index picks one of three comma characters, and whose phrase type always
 * marks it as a comma.
 */
using Landero.Parser;

namespace Landero.Model
{
	/// <summary>
	/// 切り出し文字を表します
	/// </summary>
	public sealed class カンマ字句 : SymbolCharsToken
	{
		#region コンストラクタ (1)

		internal カンマ字句( int index )
			: base( index )
		{
		}

		#endregion コンストラクタ

		#region プロパティ (1)

		public override char this[int index]
		{
			// Index 0 to 2 picks a character; any other index throws from the string indexer.
			get { return "、，,"[index]; }
		}

		#endregion プロパティ

		#region IPhrase メンバ

		/// <summary>
		/// 型を表す列挙体の要素を取得する
		/// </summary>
		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.CommaToken;
			}
		}

		#endregion IPhrase メンバ
	}
}
