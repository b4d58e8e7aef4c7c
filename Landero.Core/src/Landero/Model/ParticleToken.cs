/*
 * Particle token. IsWellKnown checks the token text against a fixed list of particles, and
 * Particle builds a particle object from the actual text on each read. Create copies a phrase's
 * text and starting position into a new token.
 */
using System;
using Landero.TypeModel;
using Landero.Parser;

namespace Landero.Model
{
	/// <summary>
	/// 助詞のトークンを表します
	/// </summary>
	public class 助詞字句 : TerminalToken
	{

		#region 変数 (1)

		/// <summary>
		/// Holds six particles shared by all instances. The last one is built with PParticle.Create
		/// instead of a named member.
		/// </summary>
		private static IPParticle[] WellKnownParticles = new IPParticle[]
			{
				PParticle.を,PParticle.へ,PParticle.から,PParticle.まで,
				PParticle.として, PParticle.Create( "で" )
			};

		#endregion 変数


		#region コンストラクタ (1)

		public 助詞字句( string value ) : base( value ) { }
		public 助詞字句( string value, CodePosition position ) : base( value, position ) { }
		public 助詞字句( string value, CodeRange range ) : base( value, range ) { }

		#endregion コンストラクタ

		#region メソッド (1)

		public static 助詞字句 Create( IPhrase phrase )
		{
			string text = phrase.Text;
			return new 助詞字句( text ) { Position = phrase.Range.Start };
		}

		#endregion メソッド

		#region プロパティ (2)

		/// <summary>
		/// このトークンが表現する助詞を取得します
		/// </summary>
		internal IPParticle Particle
		{
			// Not cached: each read calls PParticle.Create again.
			get { return PParticle.Create( base.ActualText ); }
		}

		/// <summary>
		/// 標準的な助詞であるかどうかを判定します
		/// </summary>
		public bool IsWellKnown
		{
			get
			{
				bool result = false;
				for( int i = 0; i < WellKnownParticles.Length; i++ )
				{
					// Each listed particle is tested with Contains against this.text, and the loop
					// stops at the first hit. With no hit the result stays false.
					if( WellKnownParticles[i].Contains( this.text ) )
					{
						result = true;
						break;
					}
				}
				return result;
			}
		}

		#endregion プロパティ

		#region IToken メンバ

		/// <summary>
		/// 現在のPhraseが何を表しているかを表す列挙子を取得する
		/// </summary>
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.ParticleToken; }
		}
		#endregion IToken メンバ

		public override string DisplayText
		{
			get
			{
				return this.Text + " [助詞]";
			}
		}
	}
}
