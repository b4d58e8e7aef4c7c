/*
 * Holds the text of a newline token, interned, and always reports the NewLineToken phrase type.
 * The private constructor leaves Create as the only way to build one.
 */
using System;

namespace Landero.Model
{
    /// <summary>
    /// 改行文字トークンを表します
    /// </summary>
	public sealed class 改行字句 : Token
	{
        #region フィールド (1)

        private readonly string _value;

        #endregion フィールド

        #region コンストラクタ (1)

        /// <summary>
        /// Private; instances are made only through Create.
        /// </summary>
        private 改行字句( string inputtext )
        {
            // Interning lets newline tokens with equal text share one string instance, so many
            // line breaks hold no extra copies.
            _value = String.Intern(inputtext);
        }
        #endregion コンストラクタ

        #region プロパティ (1)

        public override string Text
        {
            get { return this._value; }
        }

        #endregion プロパティ

        #region メソッド (2)

        // IPhrase メンバ
        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.NewLineToken;
            }
        }

        public static Landero.Model.改行字句 Create(string text)
        {
            return new 改行字句(text);
        }

        #endregion メソッド
    }
}
