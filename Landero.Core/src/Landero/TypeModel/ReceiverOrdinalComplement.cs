/*
 * Grades how well a call prototype fits an ordinal parameter that also receives the receiver,
 * returning a PassedResult and raising rank for closer fits. PassedAt first checks that the
 * parameter is present, then checks the receiver's type. It then checks either a literal's
 * specific value or the written value's type. When dontSayLazy is false, it passes as CountPerfect
 * without any type check.
 */
using System;
using System.Reflection;
using System.Text;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Landero.RuntimeModel;

namespace Landero.TypeModel
{
 /// <summary>
 /// 自分を受ける序数詞補語定義
 /// </summary>
 [非表示]
 public class SelfOrdinalComplement : OrdinalComplement,IReceiverComplement
 {
	private PType _receiverType;

	internal SelfOrdinalComplement(PType receiverType,ParameterInfo parameterInfo, IPParticle info, string mesureParticle):base(parameterInfo,info,mesureParticle)
	{
		this._receiverType = receiverType;
	}

	/// <summary>
	/// 単語呼び出し文字列
	/// </summary>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		// Renders as [自分]の【name】 followed by the measure particle.
		sb.Append("[自分]").Append("の").Append("【").Append(this.ParameterName).Append("】").Append(this.MeasureParticle);
		return sb.ToString();
	}

	#region transaction
	/// <summary>
	/// 手順の引数の形を探る
	/// </summary>
	[非表示]
	public override PassedResult PassedAt(IProcedurePrototype prototype, PType receiverType, bool dontSayLazy, ref Int32 rank){
		//通らず
		if(prototype.Contains(this)==false && !this.IsEssential){
			return PassedResult.Missing;
		}else if(!dontSayLazy){
			return PassedResult.CountPerfect;
		}

		bool isLazy = true;
		PType recType = prototype.GetReceiverType(this);

		// An indefinite receiver type cannot be checked, so it lowers the result to CountMatched
		// instead of failing.
		if(this._receiverType.IsAssignable(recType)==false){
			if(PType.IsIndefinite(recType)){
				isLazy = false;
			}else{
				//型同士が矛盾しているためにエラー
				return PassedResult.Mismatch;
			}
		}

		if(IsLiteral){ //定数型（へ）のとき
			if(HasSpecificForCheckingType(prototype)){
				isLazy = false;
			}else{
				return PassedResult.Mismatch;
			}
		}else if(dontSayLazy && !IsEnum && (IsEssential || prototype.TryGetPhrase(this, out IPhrase written) && written is 序数詞句)){
			// (A receiver written without its position, 「文から」 or 「文：」, leaves the position to its default: there is none to check.)
			PType val_type = this.ValueType;
			recType = prototype.GetParameterType(this);

			//どちらかが不定なら解決しようがない
			if(recType==null || val_type==null){
				isLazy = false;
			}else{
				if(val_type.IsAssignable(recType)==false){
					return PassedResult.Mismatch;
				}
				// rank grows by 1 for an assignable type and by 2 for the exact type, so exact
				// matches outrank looser ones.
				rank+=1;
				if(val_type==recType){
					rank+=1;
				}
			}
		}

		// CountPerfect only when every check ran on known types; any unresolved type gives
		// CountMatched.
		return isLazy? PassedResult.CountPerfect : PassedResult.CountMatched ;
	}
	#endregion
}
}
