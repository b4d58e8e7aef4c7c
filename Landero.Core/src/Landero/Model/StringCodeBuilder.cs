/*
 * Collects generated code as plain text in a StringBuilder. StartBuild discards earlier text, and
 * ToString returns everything written since then.
 */
using System.Text;

namespace Landero.Model
{
	/// <summary>コードを組み立てるためのクラスです。</summary>
	class StringCodeBuilder : ICodeBuilder
	{
		private StringBuilder sb = new StringBuilder();

		/// <summary>インスタンスを初期化します。</summary>
		internal StringCodeBuilder(){
		}

		#region ICodeBuilder メンバ

		/// <summary>文字列を追加します。</summary>
		/// <param name="text">追加する文字列。</param>
		/// <param name="type">文字列の種類。</param>
		public void Write (string text, CodePartsType type)
		{
			// The part type is ignored; every kind of text is appended the same way.
			sb.Append (text);
		}

		/// <summary>文字列を追加し、改行します。</summary>
		public void WriteLine ()
		{
			sb.AppendLine();
		}

		/// <summary>文字列を追加します。</summary>
		/// <param name="text">追加する文字列。</param>
		public void Write (string text)
		{
			sb.Append (text);
		}

		/// <summary>テキストの生成を開始します。</summary>
		public void StartBuild ()
		{
			// Replaces the buffer, so anything written before this call is lost.
			sb = new StringBuilder ();
		}

		/// <summary>テキストの生成が終わったときの処理をします。</summary>
		public void FinishBuild ()
		{
		}
		#endregion

		/// <summary>
		/// このインスタンスが示す値の文字列表現を返します。
		/// </summary>
		/// <returns>このインスタンスの文字列形式。</returns>
		public override string ToString()
		{
			return sb.ToString();
		}
	}
}
