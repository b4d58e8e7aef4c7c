/*
 * Token that refers to a named variable. It holds the PVariable and reads the variable's value
 * type on every GetPType call. DisplayText shows the name, the type and the display mode. Rename
 * updates the text only when the renamed element is this same variable object.
 */
using System;
using Landero.Parser;
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model
{
	/// <summary>
	/// 命名変数参照表現を表現します。
	/// </summary>
	public class 変数字句 : TerminalToken, IVariableToken, IRefactorableElement
	{
		#region フィールド (1)

		private PVariable variable;

		#endregion フィールド

		#region コンストラクタ (4)

		/// <summary>
		/// With no text argument, the text defaults to the variable's name, as in the position and
		/// range overloads.
		/// </summary>
		internal 変数字句( PVariable variable )
			: this( variable, variable.Name )
		{
			this.variable = variable;
		}

		internal 変数字句( PVariable variable, string value )
			: base( value )
		{
			this.variable = variable;
		}

		internal 変数字句( PVariable variable, CodePosition position )
			: this( variable, variable.Name, position )
		{
		}

		internal 変数字句( PVariable variable, string value, CodePosition position )
			: base( value, position )
		{
			this.variable = variable;
		}

		internal 変数字句( PVariable variable, CodeRange range )
			: this( variable, variable.Name, range )
		{
		}

		internal 変数字句( PVariable variable, string value, CodeRange range )
			: base( value, range )
		{
			this.variable = variable;
		}
		#endregion コンストラクタ

		#region プロパティ (2)

		/// <summary>
		/// 表されている変数を取得します
		/// </summary>
		public PVariable Variable
		{
			get { return variable; }
		}

		public override string DisplayText
		{
			get
			{
				string type;
				// Name a, type T and mode M give "a:T (M)". With no value type, the ":T" part is
				// left out.
				if (variable.ValueType != null) type = ":" + variable.ValueType.Name; else type = "";
				return variable.Name + type + " (" + variable.DisplayMode + ")";
			}
		}

		#endregion プロパティ

		#region IPhrase メンバ

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.VariableToken;
			}
		}

		/// <summary>
		/// Phrase が表すPTypeを取得します
		/// </summary>
		public override PType GetPType()
		{
			return variable.ValueType;
		}

		#endregion IPhrase メンバ

		#region IRefactorableElement メンバ

		public bool Rename(string oldName, INamedElement namedElement)
		{
			// The comparison is by reference, so an unrelated element with an equal name does not
			// match. On a match the text takes the new name and true is returned.
			if( object.ReferenceEquals(namedElement, variable) )
			{
				this.text = namedElement.Name;
				return true;
			}
			return false;
		}

		public void Replace(IPhrase oldPhrase, IPhrase newPhrase)
		{
			// do nothing
		}
		#endregion
	}
}
