/*
 * Describes the receiver (自分) slot of a plug-in procedure: its type is the declaring PTypePlugin,
 * it cannot be omitted, and matching a call against it is done by a static helper that ranks how
 * well the call's receiver type fits.
 */
using System.Text;

namespace Landero.TypeModel
{
	/// <summary>
	/// プラグイン手順の [自分] 属性が表す、受け手（自分）の補語定義です。型は手順を持つ種類です。
	/// </summary>
	[非表示]
	public class PluginReceiverComplement : 実補語定義, IReceiverComplement
	{
		private readonly PTypePlugin declaringType;

		public PluginReceiverComplement(PTypePlugin declaringType, IPParticle particle)
			: base(particle)
		{
			this.declaringType = declaringType;
		}

		/// <summary>受け手の名前は常に「自分」です。</summary>
		public override string ParameterName
		{
			get { return "自分"; }
		}

		public override PType ValueType
		{
			get { return this.declaringType; }
		}

		/// <summary>受け手は省略できません。</summary>
		public override bool IsEssential
		{
			get { return true; }
			// Assignments are ignored, so IsEssential stays true.
			set { }
		}

		public override PassedResult PassedAt(IProcedurePrototype prototype, PType receiverType, bool dontSayLazy, ref int rank)
		{
			// Delegates to the static helper, which takes any declaring type and
			// IReceiverComplement.
			return PassedAt(this.declaringType, this, receiverType, prototype, dontSayLazy, ref rank);
		}

		/// <summary>
		/// 受け手の補語の照合です。呼び出しに受け手の句が無ければ Missing（呼び出し元の受け手で補えるかは手順の照合が決めます）、
		/// 受け手の型が分からなければ CountMatched、手順の種類に代入できれば CountPerfect（同じ種類なら rank を 2、代入できるなら 1 上げます）、
		/// それ以外は Mismatch です。
		/// </summary>
		internal static PassedResult PassedAt(PType declaringType, IReceiverComplement complement, PType receiverType, IProcedurePrototype prototype, bool dontSayLazy, ref int rank)
		{
			if (!prototype.Contains(complement))
			{
				return PassedResult.Missing;
			}
			// Without dontSayLazy, the receiver is accepted as CountPerfect without a type check
			// and rank is left unchanged.
			if (!dontSayLazy)
			{
				return PassedResult.CountPerfect;
			}
			PType recType = prototype.GetReceiverType(complement);
			if (recType == null || PType.IsIndefinite(recType))
			{
				return PassedResult.CountMatched;
			}
			if (!declaringType.IsAssignable(recType))
			{
				return PassedResult.Mismatch;
			}
			// A receiver of exactly the declaring type raises rank by 2; one only assignable to it
			// raises rank by 1.
			rank++;
			if (ReferenceEquals(declaringType, recType))
			{
				rank++;
			}
			return PassedResult.CountPerfect;
		}

		/// <summary>
		/// 単語呼び出し文字列
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// With a particle whose Text is "を", this gives "[自分]を".
			sb.Append("[自分]").Append(this.Particle.Text);
			return sb.ToString();
		}
	}
}
