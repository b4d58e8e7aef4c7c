/*
 * Token naming a type. It holds a PType that both GetPType and LanderoType return, and
 * SetPendingType can swap that PType later once the type is resolved. Rename rewrites the token's
 * text only when the renamed element is that exact PType instance. Replace has no effect.
 */
using Landero.Parser;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// PType名を表します
	/// </summary>
	public class 種類字句 : TerminalToken, IRefactorableElement, IPTypeToken, IPendingType
	{
		#region フィールド (1)

		protected PType ptype;

		#endregion フィールド

		#region コンストラクタ (2)

		internal 種類字句( string inputtext, PType ptype )
			: base( inputtext )
		{
			this.ptype = ptype;
		}

		internal 種類字句( string inputtext, CodePosition position, PType ptype )
			: base( inputtext, position )
		{
			this.ptype = ptype;
		}

		internal 種類字句( string inputtext, CodeRange range, PType ptype )
			: base( inputtext, range )
		{
			this.ptype = ptype;
		}

		#endregion コンストラクタ

		#region プロパティ (1)

		/// <summary>
		/// Adds a type label: a base display text X shows as "X (種類)".
		/// </summary>
		public override string DisplayText
		{
			get { return base.DisplayText + " (種類)"; }
		}

		#endregion プロパティ

		#region メソッド (1)

		// IPType メンバ
		public override PType GetPType()
		{
			return ptype;
		}


		#region IPendingType メンバ
		/// <summary>
		/// Replaces the type once it is resolved. GetPType and LanderoType read the same field, so
		/// both follow.
		/// </summary>
		public void SetPendingType( PType ptype )
		{
			this.ptype = ptype;
		}
		#endregion

		#endregion メソッド

		#region IToken メンバ

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.PTypeToken;
			}
		}

		#endregion


		#region IPTypePhrase メンバ
		public PType LanderoType
		{
			get { return ptype; }
		}

		#endregion

		#region IRefactorableElement メンバ
		public bool Rename(string oldName, INamedElement namedElement)
		{
			// The comparison is by reference, so a different PType object with the same name does
			// not match. On a match the text becomes the new name and true is returned.
			if( object.ReferenceEquals(namedElement, ptype) )
			{
				this.text = namedElement.Name;
				return true;
			}
		
			return false;
		}

		public void Replace(IPhrase oldPhrase, IPhrase newPhrase)
		{
			// Do nothing
		}
		#endregion
	}
}
