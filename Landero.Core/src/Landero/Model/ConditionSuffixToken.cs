using Landero.Parser;
using Landero.Model.Phrase;
namespace Landero.Model
{
	/// <summary>
	/// 条件接尾辞「ごと・以上・以下・を越える・を越えない・未満」を表します
	/// </summary>
	public class 条件末尾字句 : StringsToken, IConstantPhrase
	{

		#region コンストラクタ (1)

		internal 条件末尾字句( int index )
			: base( index )
		{
		}

		#endregion コンストラクタ

		#region プロパティ (2)

		/// <summary>
		/// Maps the index into Words.条件末尾 to a comparison kind. Several
		/// indexes share one kind, and any index outside 0 to 6 gives None. This must stay aligned
		/// with the order of that table.
		/// </summary>
		public OperatorTypes CompareType
		{
			get
			{
				switch( this.index )
				{
					case 0:
						return OperatorTypes.LargerEqual;
					case 1:
						return OperatorTypes.SmallEqual;
					case 2:
					case 3:
						return OperatorTypes.LargerThan;
					case 4:
					case 5:
					case 6:
						return OperatorTypes.SmallerThan;
				}
				return OperatorTypes.None;
			}
		}


		public override string this[int index]
		{
			get
			{
				return Words.条件末尾[index];
			}
		}

		#endregion プロパティ

		#region IStatement メンバ (1)

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.ConditionSuffixToken;
			}
		}

		#endregion IStatement メンバ
	}
}
