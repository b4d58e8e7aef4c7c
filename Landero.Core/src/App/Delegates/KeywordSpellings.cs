using System.Collections.Generic;
using Landero;
using Landero.Parser;

namespace App.Delegates
{
	/// <summary>
	///		<see cref="Keywords"/> ごとの綴りの一覧です。
	/// </summary>
	/// <remarks>
	///		<see cref="TokenMatcher"/> registers the keywords under entries of the string table, whose
	///		text is not in this project. The same keywords are registered in plain text, keyed by the
	///		same <see cref="Keywords"/> members, by the other tokenizer (Parser/Tokenizer.cs, not
	///		built); those lists are repeated here, written with the word constants of
	///		<see cref="Words"/> where one exists. A member that tokenizer does not register takes
	///		the constant of <see cref="Words"/> or <see cref="CharacterTables"/> that spells its own
	///		name. 手順宣言 is 手順冒頭 under another name; TokenMatcher registers 時の手順 under a
	///		key of its own, so it is not repeated under 手順宣言.
	/// </remarks>
	internal static class KeywordSpellings
	{
		private static readonly Dictionary<Keywords, string[]> spellings = new Dictionary<Keywords, string[]>
		{
			// Parser/Tokenizer.cs
			{ Keywords.手順冒頭, new[] { Words.手順, Words.かどうかを判定する手順, Words.を求める手順, Words.を取得する手順, Words.を設定する手順, Words.を作る手順, Words.の手順 } },
			{ Keywords.とは, new[] { Words.とは } },
			{ Keywords.という名前空間, new[] { Words.という名前空間 } },
			{ Keywords.もの, new[] { Words.もの } },
			{ Keywords.である, new[] { Words.である } },
			{ Keywords.その他の場合, new[] { Words.その他の場合, Words.他の場合 } },
			{ Keywords.分岐, new[] { Words.分岐 } },
			{ Keywords.分岐終わり, new[] { Words.分岐終わり } },
			{ Keywords.によって分岐, new[] { "によって分岐", "について分岐" } },
			{ Keywords.の場合, new[] { Words.の場合 } },
			{ Keywords.もし, new[] { Words.もし } },
			{ Keywords.もし終わり, new[] { "もし終わり", "もしおわり" } },
			{ Keywords.他で, new[] { "他で", "その他で" } },
			{ Keywords.他なら, new[] { "その他なら", "他なら", "そうでなければ" } },
			{ Keywords.なら, new[] { Words.ならば, Words.なら } },
			{ Keywords.でなければ, new[] { Words.でなければ } },
			{ Keywords.のいずれか, new[] { "のいずれか" } },
			{ Keywords.のどちらか, new[] { "のどちらか" } },
			{ Keywords.のどれか, new[] { "のどれか" } },
			{ Keywords.繰り返し終わり, new[] { Words.繰り返し終わり } },
			{ Keywords.修飾子, new[] { "非公開の", "公開の", "保護された", "内輪の", "プライベートな", "パブリックな", "プロテクテッドな", "インターナルな" } },
			{ Keywords.例外監視, new[] { "例外監視" } },
			{ Keywords.発生した場合, new[] { "発生した場合" } },
			{ Keywords.監視終わり, new[] { CharacterTables.WatchEndWord } },
			{ Keywords.実装なし, new[] { "実装なし" } },
			{ Keywords.抽象的, new[] { "抽象的" } },
			{ Keywords.単一種類, new[] { "単一種類" } },
			{ Keywords.は助詞, RepeatVerbSpelling.SubjectParticleWords },
			// Words.cs and CharacterTables.cs, by the member's own name
			{ Keywords.時の手順, new[] { Words.時の手順 } },
			{ Keywords.とする, new[] { Words.とする } },
			{ Keywords.にする, new[] { Words.にする } },
			{ Keywords.すべて, new[] { Words.すべて } },
			{ Keywords.他でもし, new[] { Words.他でもし, Words.その他でもし } },
			{ Keywords.そして, new[] { CharacterTables.AndThenWord } },
			{ Keywords.であり, new[] { Words.であり } },
			{ Keywords.配列, new[] { CharacterTables.ArrayWord } },
			{ Keywords.配列形, new[] { CharacterTables.ArrayShapeWord } },
			{ Keywords.ネット型, new[] { Words.ネット型 } },
			{ Keywords.固定長配列, new[] { CharacterTables.FixedLengthArrayWord } },
			{ Keywords.多次元配列, new[] { CharacterTables.MultiDimArrayWord } },
			{ Keywords.可変長配列, new[] { CharacterTables.VariableLengthArrayWord } },
		};

		/// <summary>
		///		キーワードの綴りを取得します。綴りが知られていなければ <paramref name="lost"/> を返します。
		/// </summary>
		internal static string[] Of(Keywords keyword, params string[] lost)
		{
			return spellings.TryGetValue(keyword, out var words) ? words : lost;
		}
	}
}
