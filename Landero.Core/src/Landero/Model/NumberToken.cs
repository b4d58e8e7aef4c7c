using System;
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model
{
	/// <summary>
	/// 数値表現トークンを表します
	/// </summary>
	public class 数値字句<T> : 数値字句
	{
        #region フィールド (2)

        private T value;
        private PhraseTypes _phraseType;

        #endregion フィールド

        #region コンストラクタ (1)

        internal 数値字句( T number, string inputtext )
			: base( inputtext )
		{
			this.value = number;
			// Only int, long, float, double and decimal are matched. Any other value leaves
			// _phraseType at its default.
			if( number is int ) _phraseType = PhraseTypes.NumberTokenInt;
			else if( number is long ) _phraseType = PhraseTypes.NumberTokenLong;
			else if( number is float ) _phraseType = PhraseTypes.NumberTokenFloat;
			else if( number is double ) _phraseType = PhraseTypes.NumberTokenDouble;
			else if( number is decimal ) _phraseType = PhraseTypes.NumberTokenDecimal;
		}
		#endregion コンストラクタ

        #region メソッド (2)

        /// <summary>
        /// 型を取得する
        /// </summary>
        public override PType GetPType()
        {
            return PluginManager.ConvertType(typeof(T));
        }

        /// <summary>
        /// double型に変換する
        /// </summary>
        public override double ToDouble()
        {
            // A 浮動小数 literal (0.1) gives the decimal value written, as 浮動小数.ToDouble does.
            return value is float ? new CoreLibrary.浮動小数((float)(object)value).ToDouble() : Convert.ToDouble(value);
        }

        #endregion メソッド

        #region プロパティ (2)

        public T NumberValue
        {
            get { return value; }
        }

        public override PhraseTypes PhraseType
        {
            get { return this._phraseType; }
        }

        #endregion プロパティ
    }
}
