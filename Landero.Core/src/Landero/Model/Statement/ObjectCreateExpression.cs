/*
 * Represents an object-creation sentence. It forwards its text, position, phrases and position
 * lookups to the wrapped Sentence. The created type is resolved once, in the constructor, from the
 * phrase marked with を, and GetPType returns it.
 */
using Landero.TypeModel;
using Landero.Parser;
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
	public class ObjectCreateExpression : IPhrase, IStatement, IPhraseContainer, ICodeElementContainer, ICodeElement
	{
		public readonly Sentence Sentence;
		internal readonly ProcedureCallExpression procedureCall;
		private IPType cptype;
		
		internal ObjectCreateExpression( Sentence sentence, ProcedureCallExpression p, ae rules )
		{
			this.Sentence = sentence;
			this.procedureCall = p;
			IPhrase o;
			// With no を phrase, or a null one, cptype stays null and GetPType returns null.
			if( this.Sentence.TryGetPhrase( "を", out o ) )
			{
				// A bl contributes the type of its aph phrase. A type token gives its own type.
				// Any other phrase has its actual text looked up through rules.cof.References.aie.
				if( o is bl )
				{
					IPhrase inner = ( o as bl ).aph;
					cptype = inner.GetPType();
				}
				else if( o is PTypeToken )
				{
					cptype = o.GetPType();
				}
				else if( o != null )
				{
					cptype = rules.cof.References.aie( o.ActualText );
				}
			}
		}

		/// <summary>
		/// Reads the を phrase again on every call rather than caching it.
		/// </summary>
		public IPhrase CreateTypePhrase
		{
			get
			{
				IPhrase o;
				if( this.Sentence.TryGetPhrase( "を", out o ) )
					return o;
				return null;
			}
		}

		#region IPhrase メンバ

		public string ActualText
		{
			get { return Text; }
		}

		public string DisplayText
		{
			get { return Text; }
		}

		public string Text
		{
			get { return Sentence.Text; }
		}

		public int TextLength
		{
			get { return Sentence.TextLength; }
		}

		public CodePosition Position
		{
			get { return Sentence.Position; }
		}

		#endregion
		#region システム定義

		public IPType GetPType()
		{
			return cptype;
		}

		public override string ToString()
		{
			return string.Format( "{2}({0}):{1}",
										 GetType().Name,
										 Position.LineNo,
										 Text );
		}
		#endregion

		#region IPhraseContainer メンバ

		public ICodeElement GetElementFromPosition( int position )
		{
			return Sentence.GetElementFromPosition( position );
		}

		public Phrase.IPhrase[] Phrases
		{
			get { return Sentence.Phrases; }
		}

		#endregion

	}
}
