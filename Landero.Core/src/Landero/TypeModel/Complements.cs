/*
 * Describes three kinds of complements used when matching procedure prototypes. One passes a
 * reflected parameter and its particle to its base, one matches by membership in the prototype,
 * and one matches by the declared type of a reflected parameter and keeps its position.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Landero.TypeModel
{
	[非表示]
	public class DefaultComplement : 外部実補語定義, IAttributiveComplement
	{
		public DefaultComplement( ParameterInfo parameterInfo, IPParticle particleInfo )
			: base( parameterInfo, particleInfo ) { }

	}

	public class 形式補語定義 : IComplementMatch, IVirtualComplement
	{
		public readonly string NamePart;

		public 形式補語定義( string namePart )
		{
			this.NamePart = namePart;
		}

		public virtual PhraseTypes PhraseType
		{
			get { return PhraseTypes.形式補語定義; }
		}

		public override string ToString()
		{
			return string.Format( "{0}_{1}", this.NamePart, GetType().Name );
		}

		public string 名前
		{
			get { return this.NamePart; }
		}

		/// <summary>
		/// receiverType and dontSayLazy are unused; the result is Matched only when the prototype
		/// contains this instance, otherwise Mismatched.
		/// </summary>
		public MatchLevels Match( IProcedurePrototype prototype, PType receiverType, Boolean dontSayLazy )
		{
			if ( prototype.Contains( this ) ) {
				return MatchLevels.Matched;
			}
			return MatchLevels.Mismatched;
		}
	}

	public class PTypeManagedParameter : ISimpleComplement
	{
		public readonly ParameterInfo Info;
		private readonly int _Index;

		public PTypeManagedParameter( ParameterInfo info, int index )
		{
			this.Info = info;
			this._Index = index;
		}

		public MatchLevels MatchType( PType ptype )
		{
			// Compares the parameter's declared type with the given PType through PType.Match.
			return PType.Match( this.Info.ParameterType, ptype );
		}

		public int Index { get { return this._Index; } }

		public Type ParameterType { get { return this.Info.ParameterType; } }

		public PType ParameterPType { get { return null; } }

		public override string ToString()
		{
			// A parameter named "x" yields "x_PTypeManagedParameter".
			return string.Format( "{0}_{1}", this.Info.Name, GetType().Name );
		}
	}
}
