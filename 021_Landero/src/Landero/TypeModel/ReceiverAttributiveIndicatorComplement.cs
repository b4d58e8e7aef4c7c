using System;
using System.Reflection;
using System.Text;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.TypeModel
{
/// <summary>
/// 自分を受ける実補語定義
/// </summary>
[非表示]
public class SelfAttributiveIndicatorComplement : 外部実補語定義 , IReceiverComplement
{
	PType _receiverType;

	internal SelfAttributiveIndicatorComplement(PType receiverType,ParameterInfo parameterInfo, IPParticle info):base(parameterInfo,info)
	{
		this._receiverType=receiverType;
	}

	#region transaction
	/// <summary>
	/// 手順の引数の形を探る
	/// </summary>
	[非表示]
	public override PassedResult PassedAt(IProcedurePrototype prototype, PType receiverType, bool dontSayLazy, ref Int32 rank){
		// Matching rules are shared with other receiver complements through
		// PluginReceiverComplement.
		return PluginReceiverComplement.PassedAt(
			this._receiverType ,
			this as IReceiverComplement,
			receiverType,
			prototype,
			dontSayLazy,
			ref rank
		);
	}
	#endregion

	/// <summary>
	/// 単語呼び出し文字列
	/// </summary>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		// Display form, for example [自分]の【a】を, with the particle text at the end.
		sb.Append("[自分]").Append("の").Append("【").Append(this.ParameterName).Append("】").Append(this.Particle.Text);
		return sb.ToString();
	}
}
}
