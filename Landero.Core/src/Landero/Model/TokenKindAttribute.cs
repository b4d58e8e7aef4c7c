/*
 * A class-only attribute that tags a class with one PhraseTypes value, kept in a public read-only
 * field.
 */
using System;

namespace Landero.Model
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TokenKindAttribute : Attribute
	{
		/// <summary>
		/// 字句の型識別種別。
		/// </summary>
		public readonly PhraseTypes PhraseType;
		public TokenKindAttribute(PhraseTypes phraseType)
		{
			PhraseType = phraseType;
		}
	}
}
