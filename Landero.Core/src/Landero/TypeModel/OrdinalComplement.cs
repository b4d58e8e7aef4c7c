/*
 * Defines a plug-in parameter that takes an ordinal such as 「3番目を」, pairing its measure word with
 * its particle in one OrdinalParticle built in the constructor. Matching against a parsed 序数詞句 or
 * a run-time POrdinal compares only the measure word text. So 「3番目」 and 「5番目」 both match a 番目
 * parameter, while a different measure word does not.
 */
using System.Reflection;
using System.Text;
using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// 序数詞（「3番目を」のように助数詞の付いた数）を受ける、プラグイン手順の実補語定義です。
	/// </summary>
	[非表示]
	public class OrdinalComplement : 外部実補語定義, IOrdinalComplement
	{
		private readonly OrdinalParticle ordinalParticle;

		internal OrdinalComplement(ParameterInfo parameterInfo, IPParticle info, string measureParticle)
			: base(parameterInfo, info)
		{
			// The base class gets the plain particle; this pair adds the measure word, so the text
			// reads like 「番目を」.
			this.ordinalParticle = new OrdinalParticle(measureParticle, info);
		}

		/// <summary>助数詞（「番目」など）を取得します。</summary>
		public string MeasureParticle
		{
			get { return this.ordinalParticle.MeasureWord; }
		}

		/// <summary>助数詞と助詞の組を取得します。</summary>
		public OrdinalParticle OrdinalParticle
		{
			get { return this.ordinalParticle; }
		}

		/// <summary>
		/// 序数詞句の助数詞がこの補語の助数詞と同じかどうかを判定します。
		/// </summary>
		public bool CompareOrdinal(序数詞句 ordinalPhrase)
		{
			return ordinalPhrase.MeasureWord == this.MeasureParticle;
		}

		public bool Match(序数詞句 ordinalPhrase)
		{
			return CompareOrdinal(ordinalPhrase);
		}

		public bool Match(Landero.RuntimeModel.POrdinal ord)
		{
			return ord.MeasureWord == this.MeasureParticle;
		}

		/// <summary>
		/// 単語呼び出し文字列
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// A parameter named 位置 with measure word 番目 and particle text を gives 【位置】番目を.
			sb.Append("【").Append(this.ParameterName).Append("】").Append(this.OrdinalParticle.Text);
			return sb.ToString();
		}
	}
}
