/*
 * Wraps a parsed statement as a Landero object whose 内容 property returns that statement's source
 * text.
 */
using Landero.Model.Phrase;
using Landero.Model;

namespace Landero.CoreLibrary
{
	/// <summary>プロデル組込み関数「プロデル文」で生成する、プロデル文を表現するオブジェクトです。</summary>
	public class プロデル文 : ILanderoClass
	{
		private IStatement bzt;

		/// <summary>プロデル文を初期化します。</summary>
		/// <param name="statement">プロデル文の元になる文節。</param>
		public プロデル文 (IStatement statement)
		{
			bzt = statement;
		}
		/// <summary>このプロデル文が表わす文字列を取得します。</summary>
		public string 内容
		{
			get
			{
				return bzt.Text;
			}
		}
	}
}
