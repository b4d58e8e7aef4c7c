/*
 * Statement marking the end of a block. It holds the token that ended the block and the block
 * type, and its text comes from that token.
 */
using System;

namespace Landero.Model.Statement
{
	/// <summary>
	/// ブロックの終わりを表す文を表します
	/// </summary>
	public class BlockEndStatement : IStatement
	{

		#region フィールド (2) 

		internal readonly Token Token;
		internal readonly BlockTypes BlockType;

		#endregion フィールド

		#region コンストラクタ (2) 

		public BlockEndStatement( Token token, BlockTypes blockType )
		{
			Token = token;
			BlockType = blockType;
		}

		public BlockEndStatement( string blockToken, BlockTypes blockType )
		{
			// Wraps a bare string in an UnknownToken whose position is CodePosition.Empty.
			Token = new UnknownToken(blockToken, CodePosition.Empty );
			BlockType = blockType;
		}

		#endregion コンストラクタ

		#region IStatement メンバ (4) 

		public string DisplayText
		{
			get { return this.Text; }
		}

		public string Text
		{
			get
			{
				// A null token reads as 終わり.
				if( Token == null ) return "終わり";
				return Token.Text;
			}
		}


		public int TextLength
		{
			get { return Text.Length; }
		}

		public CodePosition Position
		{
			get { return Token.Position; }
		}

		public PhraseTypes PhraseType
		{
			get { return PhraseTypes.BlockEndStatement; }
		}

		#endregion IStatement メンバ

		#region メソッド (1) 

		public override string ToString()
		{
			// Text comes first, then the type name, then the line number, for example
			// "終わり(BlockEndStatement):12".
			return String.Format( "{2}({0}):{1}", this.GetType().Name, this.Position.LineNo, this.Text );
		}

		#endregion メソッド
	}

}
