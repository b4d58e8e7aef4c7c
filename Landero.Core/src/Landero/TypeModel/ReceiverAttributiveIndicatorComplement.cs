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
		PassedResult result = PluginReceiverComplement.PassedAt(
			this._receiverType ,
			this as IReceiverComplement,
			receiverType,
			prototype,
			dontSayLazy,
			ref rank
		);
		// The element (「名前」 of 「Rの「名前」へ」, or written after ： as 「R：「名前」へ」) of a known type that is not the
		// parameter's passes only loosely, so a text picks データ行.設定(String 列名) over 設定(データ列 列).
		IPhrase phrase;
		if (result == PassedResult.CountPerfect && dontSayLazy && prototype is Converters.ProcedureInvocation
			&& ((Converters.ProcedureInvocation)prototype).TryGetPhrase(this.Particle, out phrase))
		{
			PType elementType = (phrase is ObjectAccessPhrase ? ((ObjectAccessPhrase)phrase).MemberPhrase : phrase).GetPType();
			if (elementType != null && !PType.IsIndefinite(elementType) && !ManagedValueType.IsAssignableFrom(PTypeManaged.GetCorrespondType(elementType)))
			{
				return PassedResult.CountMatched;
			}
		}
		return result;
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
