/*
 * Method attribute that passes its base verb attribute six strings from the localization string
 * table, so every method it tags shares one word list.
 */
namespace VerbAliases {
	using System;
	[AttributeUsage(System.AttributeTargets.Method)]
	internal class VerbAliasAttribute : Landero.動詞Attribute {
		public VerbAliasAttribute() : base( new[] {
			Localization.StringTable.LoadString7(),
			Localization.StringTable.LoadString8(),
			Localization.StringTable.LoadString9(),
			Localization.StringTable.LoadString10(),
			Localization.StringTable.LoadString11(),
			Localization.StringTable.LoadString12() } ) {}
	}
}
