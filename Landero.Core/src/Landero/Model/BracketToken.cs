/*
 * Base for bracket tokens that converts between a numeric index and a bracket kind. BracketType
 * reads the index inherited from SymbolCharsToken and splits it into ranges, and GetIndex goes the
 * other way from a kind and an open flag. The two must stay aligned: Brace with isopen false gives
 * 5, and index 5 reads back as Brace.
 */
using System;
using Landero.TypeModel;
using Landero.Parser;

namespace Landero.Model
{
	/// <summary>
	/// 括弧を表します
	/// </summary>
	public abstract class BracketToken : SymbolCharsToken
	{

		#region コンストラクタ (1)

		/// <summary>
		/// BracketTokenクラスの新しいインスタンスを初期化します
		/// </summary>
		protected BracketToken( int index )
			: base( index )
		{
		}

		#endregion コンストラクタ

		#region プロパティ (2)

		/// <summary>
		/// Each subclass says whether it opens or closes; the index ranges below do not record
		/// this.
		/// </summary>
		public abstract bool IsOpen
		{
			get;
		}

		#endregion プロパティ

		#region プロパティ (1)

		/// <summary>
		/// 括弧の意味合いを取得します
		/// </summary>
		internal BracketTypes BracketType
		{
			get
			{
				// The ranges are tested in ascending order, so each branch needs only its upper
				// bound. For example, index 11 fails every test up to "< 13" and gives Special.
				// Any index of 14 or more gives PseudoCodeEnd.
				if( index < 2 )		// (,)
					return BracketTypes.Normal;
				else if( index < 4 )	// [,]
					return BracketTypes.Square;
				else if( index < 6 )	// {,}
					return BracketTypes.Brace;
				else if( index < 8 )	// <,>
					return BracketTypes.Analy;
				else if( index < 9 )	// "
					return BracketTypes.Double;
				else if( index < 10 )	// '
					return BracketTypes.Single;
				else if( index < 13 )	// 【,】
					return BracketTypes.Special;
				else if( index < 14 )	// ［＜＜
					return BracketTypes.PseudoCode;
				else									// ＞＞］
					return BracketTypes.PseudoCodeEnd;
			}
		}

		#endregion プロパティ

		#region メソッド (1)

		/// <summary>
		/// 指定された括弧タイプ、開き括弧かどうかのフラグから、
		/// 対応する括弧のIndexを割り出します
		/// </summary>
		internal static int GetIndex(BracketTypes type, bool isopen)
		{
			// The Double and Single quote kinds ignore isopen and return one index. Special gives
			// 10 when opening and 12 when closing, skipping 11.
			switch( type )
			{
				case BracketTypes.Normal:
					return isopen ? 0 : 1;
				case BracketTypes.Square:
					return isopen ? 2 : 3;
				case BracketTypes.Brace:
					return isopen ? 4 : 5;
				case BracketTypes.Analy:
					return isopen ? 6 : 7;
				case BracketTypes.Double:
					return 8;
				case BracketTypes.Single:
					return 9;
				case BracketTypes.Special:
					return isopen ? 10 : 12;
				case BracketTypes.PseudoCode:
					return 13;
			}
			// Kinds without a case, including PseudoCodeEnd, return -1, which is not an index that
			// BracketType maps.
			return -1;
		}

		#endregion メソッド
	}
}
