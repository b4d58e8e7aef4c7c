/*
 * Finds the 手順定義 entries whose names match a given name and gathers them into an
 * OverloadCollection. FindMatchingIndexes returns matching positions in ascending order, and
 * AddMatchingMethods copies those entries across. An entry with IsFixedSuffix matches only when
 * NamingComparer.Default calls the names equal; other entries go through
 * PhraseMatcher.PartialMatch. The second overload applies the same rule to 動詞語 entries by
 * ShortName.
 */
using System;
using System.Collections.Generic;
using Landero.Model.Phrase;

namespace Landero.TypeModel
{
	/// <summary> 手順定義のコレクションクラスです。 </summary>
	public class PMethodInfoCollection : List<手順定義>
	{
		/// <summary>指定した手順名を検索して結果をOverloadCollectionに追加します。</summary>
		/// <param name="name">名前</param>
		/// <param name="parent">結果の格納先</param>
		/// <returns>指定した手順があった場合はtrueを返します。</returns>
		internal bool AddMatchingMethods(string name, OverloadCollection parent)
		{
			List<int> sIndexArray = FindMatchingIndexes(this, name);

			if (sIndexArray.Count == 0)
			{
				// When no name matches, parent is left untouched.
				return false;
			}

			for (int i = 0; i < sIndexArray.Count; i++)
			{
				var method = this[sIndexArray[i]];

				// An entry is skipped when parent.FindFormalArguments returns true for it, so true
				// is still returned even if every match was skipped.
				if (parent.FindFormalArguments(method) == false)
				{
					parent.Add(method);
				}
			}
			return true;
		}


		/// <summary>指定した名前で手順を検索して、検索にヒットした手順のインデックスの配列を返します。</summary>
		/// <param name="list">手順のリスト</param>
		/// <param name="name">手順名</param>
		/// <returns>見つかった項目の配列</returns>
		internal static List<int> FindMatchingIndexes(List<手順定義> list, string name)
		{
			// This is set at the first match of either kind. Before that the list is still empty,
			// so the result holds every matching index in list order.
			bool partialMatched = false;
			var indexList = new List<int>();

			int mCount = list.Count;
			char[] cars = name.ToCharArray();

			for (int i = 0; i < mCount; i++)
			{
				var verb = list[i];
				for (int cc = 0; cc < verb.Verbs.Length; cc++)
				{
					string verbSrc = verb.Verbs[cc];

					if (verb.IsFixedSuffix)
					{
						if (!NamingComparer.Default.Equals(verbSrc, name))
						{
							continue;
						}
						if (partialMatched == false)
						{
							indexList.Clear();
						}

						indexList.Add(i);
						partialMatched = true;
						// A method is added only once, at its first matching name, even if later
						// names also match.
						break;
					}
					else
					{
						if (partialMatched)
						{
							if (PhraseMatcher.PartialMatch(cars, verbSrc))
							{
								indexList.Add(i);
								break;
							}
						}
						else
						{
							if (PhraseMatcher.PartialMatch(cars, verbSrc))
							{
								indexList.Clear();
								indexList.Add(i);
								partialMatched = true;
								break;
							}
						}
					}
				}
			}

			return indexList;
		}


		/// <summary>指定した名前で手順を検索して、検索にヒットした手順のインデックスの配列を返します。</summary>
		/// <param name="list">手順のリスト</param>
		/// <param name="name">手順名</param>
		/// <returns>見つかった項目の配列</returns>
		internal static List<int> FindMatchingIndexes(List<動詞語> list, string name)
		{
			bool partialMatched = false;
			var indexList = new List<int>();
			int mCount = list.Count;
			char[] cars = name.ToCharArray();

			for (int i = 0; i < mCount; i++)
			{
				var verb = list[i];
				{
					// Each 動詞語 has a single ShortName, so no inner loop or break is needed to keep
					// the indexes unique.
					if (verb.Overloads.IsFixedSuffix)
					{
						if (NamingComparer.Default.Equals(verb.ShortName, name))
						{
							if (partialMatched == false)
							{
								indexList.Clear();
							}
							indexList.Add(i);
							partialMatched = true;
						}
					}
					else
					{
						if (partialMatched)
						{
							if (PhraseMatcher.PartialMatch(cars, verb.ShortName))
							{
								indexList.Add(i);
							}
						}
						else
						{
							if (PhraseMatcher.PartialMatch(cars, verb.ShortName))
							{
								indexList.Clear();
								indexList.Add(i);
								partialMatched = true;
							}
						}
					}
				}
			}

			return indexList;
		}
	}
}
