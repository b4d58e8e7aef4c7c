/*
 * Verb token that holds the verb word it stands for and, once assigned, its parent sentence.
 * DisplayText prefers the called procedure's name and return type from that sentence, and falls
 * back to the verb's short name.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;
using Landero.Parser;

namespace Landero.Model
{
	/// <summary>
	/// 動詞のトークンを表します
	/// </summary>
	public class 動詞字句 : TerminalToken
	{

		#region フィールド (2)

		private Sentence _cmd;
		public readonly 動詞語 Verb;

		#endregion フィールド

		#region コンストラクタ (3)

		internal 動詞字句( string stopperToken, 動詞語 verb ) : base( stopperToken ) { Verb = verb; }
		internal 動詞字句( string stopperToken, 動詞語 verb, CodeRange range ) : base( stopperToken, range ) { Verb = verb; }
		internal 動詞字句( IPhrase phrase, 動詞語 verb ) : base( phrase.Text, phrase.Range.Start ) { Verb = verb; }
		/// <summary>
		/// Takes new text but copies the position and verb from another token.
		/// </summary>
		internal 動詞字句( string stopperToken, 動詞字句 token ) : base( stopperToken, token.Position ) { Verb = token.Verb; }

		#endregion コンストラクタ

		#region プロパティ (2)

		public Sentence ParentSentence
		{
			get{ return _cmd; }
			set{ _cmd = value; }
		}

		public override string DisplayText
		{
			get
			{
				// For example, procedure 足す returning 整数 shows "「足す」手順:整数 [動詞]", and without a
				// return type ":整数" is dropped. With no sentence, call or method, the verb's short
				// name is shown instead.
				if( _cmd != null && _cmd.CallExpression != null )
				{
					手順定義 method = _cmd.CallExpression.MethodInfo;
					if( method != null )
					{
						string name = "「" + method.Name + "」手順";
						if( method.ReturnValueType == null ) return name + " [動詞]";
						return name + ":" + method.ReturnValueType.Name + " [動詞]";
					}
				}
				return Verb.ShortName + " [動詞]";
			}
		}

		/// <summary>
		/// 否定の形 (「～しなければ」など) の動詞かどうかを取得します。否定の形の字句が真を返します。
		/// </summary>
		public virtual bool IsNegative
		{
			// Returns false here; a derived token can override it.
			get { return false; }
		}

		#endregion プロパティ

		#region IToken メンバ

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.VerbToken; }
		}

		#endregion IToken メンバ
	}
}
