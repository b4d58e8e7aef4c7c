/*
 * Whitespace token that keeps the exact input text, so the spacing comes back through Text. It is
 * an ISpaceRemarkToken, which list phrases skip.
 */
using System;

namespace Landero.Model
{
	/// <summary>
	/// 　記号の空白シンボルを表します
	/// </summary>
	public sealed class 空白字句 : Token, ISpaceRemarkToken
	{
		#region フィールド (1) 

		private string _value;

		#endregion フィールド

		#region コンストラクタ (1) 

		internal 空白字句( string inputtext )
		{
			// Interned so that equal spacing strings share one instance; a null input throws from
			// String.Intern.
			_value = String.Intern(inputtext);
		}

		#endregion コンストラクタ

		#region プロパティ (1) 

		public override string Text
		{
			get { return this._value; }
		}

		#endregion プロパティ

		#region メソッド (1) 

		// IPhrase メンバ
		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.SpaceToken;
			}
		}

		#endregion メソッド
	}
}
