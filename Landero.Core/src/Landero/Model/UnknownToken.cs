/*
 * Word that the parser could not match to a reserved word. It can later be resolved to a variable
 * or another phrase, and after that GetPType reports the resolved phrase's type. If a container
 * has registered through DefinedByRemesh, resolving calls that container's Replace to swap this
 * token for the resolved phrase. A container must register before resolution, or it is not told.
 */
using System;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// Landeroの予約語以外の文字列クラス
    /// </summary>
	public class 未知語字句 : Token, ILiteralPhrase, IUnknownToken
	{
        #region フィールド (3)

        private string _text;
        private IPhrase _actualPhrase;
        private IRefactorableElement _oldName;

        #endregion フィールド

        #region コンストラクタ (2)

        internal 未知語字句( string inputtext )
        {
            // Empty or whitespace-only input is rejected. A null input throws from Trim before
            // this check.
            if( inputtext.Trim().Length == 0 )
                throw new ArgumentNullException( "value" );
            // Interned so that equal words share one string instance.
            this._text = String.Intern( inputtext );
        }

        internal 未知語字句( string inputtext, CodePosition position)
            : this(inputtext)
        {
            this.Position = position;
        }

        internal 未知語字句( string inputtext, CodeRange range )
            : this(inputtext)
        {
            this.Range = range;
        }

        #endregion コンストラクタ

        #region メソッド (3)

        internal void SetVariable(PVariable variable)
        {
            // The new variable token reuses this word's text and position.
            _actualPhrase = new 変数字句(variable, _text, this.Position);
            if( _oldName != null )
                _oldName.Replace(this, _actualPhrase);
        }

        internal void DefinedByRemesh(IRefactorableElement element)
        {
            // Only one container is kept; a later call overwrites the earlier one.
            _oldName = element;
        }

        /// <summary>
        /// Resolves this word to the given variable, as SetVariable does.
        /// </summary>
        public void SetActualVariable(PVariable variable)
        {
            SetVariable(variable);
        }

        /// <summary>
        /// Resolves this word to the given phrase and tells the registered container.
        /// </summary>
        public void SetActualPhrase(IPhrase phrase)
        {
            // Same flow as SetVariable, but with any phrase in place of a new variable token.
            _actualPhrase = phrase;
            if( _oldName != null )
                _oldName.Replace(this, _actualPhrase);
        }

        #endregion メソッド

        #region プロパティ (3)

        public bool IsHiragana
        {
            get
            {
                return StringUtils.IsHiragana( _text );
            }
        }

        public IPhrase ActualPhrase
        {
            get
            {
                return _actualPhrase;
            }
        }

        #endregion プロパティ

        #region IPhrase メンバ (3)

        public override string DisplayText
		{
			get
			{
                return _text + " (未知語)";
			}
		}

		public override string Text
		{
			get { return _text; }
		}

		/// <summary>
		/// Phrase が表すPTypeを取得します
		/// </summary>
		public override PType GetPType()
		{
			// An unresolved word falls back to the base type.
			if( _actualPhrase == null )
				return base.GetPType();
			return _actualPhrase.GetPType();
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.UnknownToken;
			}
		}

		#endregion IPhrase メンバ
    }
}
