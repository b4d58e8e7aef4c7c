/*
 * A character trie maps each registered key to a chain of values that starts at the node where the
 * key's last character ends. Register creates missing child nodes along the key's path and then
 * appends to that node's chain. RegisterFirst instead puts the new value in front of the chain.
 * Total walks the text through the same tree and keeps the deepest node that holds a value, so the
 * longest registered key wins.
 */
using System;
using System.Collections.Generic;

namespace App.Delegates
{
	/// <summary>
	///		語を一文字ずつの木に登録し、本文の中で登録された語に前方一致する箇所を探す表です。
	/// </summary>
	internal sealed class ScopeTable<T>
	{
		private sealed class Node
		{
			internal readonly Dictionary<char, Node> Children = new Dictionary<char, Node>();
			/// <summary>
			/// Head of the value chain for the key that ends here; null or an entry without a value
			/// means no key ends at this node.
			/// </summary>
			internal ParseContext<T> Entry;
		}

		private readonly Node root = new Node();

		/// <summary>
		///		語と値を登録します。登録済みの語には値を後ろに繋ぎます。
		/// </summary>
		internal void Register(string key, T value)
		{
			var node = root;
			foreach (var ch in key)
			{
				if (node.Children.TryGetValue(ch, out var child) == false)
				{
					child = new Node();
					node.Children.Add(ch, child);
				}
				node = child;
			}
			var entry = new ParseContext<T>(key, value);
			// An empty or missing entry is replaced by the new one; otherwise the value joins the
			// existing chain behind earlier values.
			if (node.Entry == null || node.Entry.HasValue == false)
			{
				node.Entry = entry;
			}
			else
			{
				node.Entry.Append(entry);
			}
		}

		/// <summary>
		///		語と値を、その語の登録の先頭に登録します (後から宣言した変数が同じ名の語より先に読まれます)。
		/// </summary>
		internal void RegisterFirst(string key, T value)
		{
			var node = FindNode(key);
			if (node == null || node.Entry == null || node.Entry.HasValue == false)
			{
				Register(key, value);
				return;
			}
			var entry = new ParseContext<T>(key, value);
			// The old chain goes behind the new entry, so lookups return the newest value first.
			entry.Append(node.Entry);
			node.Entry = entry;
		}

		/// <summary>
		///		語が登録されていればその先頭の登録を返します。
		/// </summary>
		internal bool TryGetXTreeGroup(string key, out ParseContext<T> group)
		{
			var node = FindNode(key);
			group = (node != null && node.Entry != null && node.Entry.HasValue) ? node.Entry : null;
			return group != null;
		}

		/// <summary>
		///		語に登録された先頭の値を返します。登録がなければ既定値を返します。
		/// </summary>
		internal T TryGetElement(string key)
		{
			return TryGetXTreeGroup(key, out var group) ? group.Value : default(T);
		}

		internal bool Contains(string key)
		{
			return TryGetXTreeGroup(key, out _);
		}

		/// <summary>
		///		語の登録をすべて取り除きます。
		/// </summary>
		internal void Remove(string key)
		{
			var node = FindNode(key);
			if (node != null && node.Entry != null)
			{
				node.Entry.Clear();
				node.Entry = null;
			}
		}

		/// <summary>
		///		語の登録のうち、条件に合う値を一つ (last なら最後の、でなければ先頭の) 取り除きます。ほかの値は登録された順に残ります。
		/// </summary>
		internal void Remove(string key, Predicate<T> match, bool last)
		{
			var node = FindNode(key);
			if (node == null || node.Entry == null)
			{
				return;
			}
			var kept = new List<T>();
			int removed = -1;
			for (var entry = node.Entry; entry != null; entry = entry.NextElement)
			{
				if (entry.HasValue)
				{
					// With last false only the first match is recorded; with last true each match
					// overwrites it. For values A, B, A matching A, index 0 or 2 is dropped.
					if (match(entry.Value) && (last || removed < 0))
					{
						removed = kept.Count;
					}
					kept.Add(entry.Value);
				}
			}
			if (removed >= 0)
			{
				kept.RemoveAt(removed);
			}
			// The chain is cleared and rebuilt in kept order; the tree's nodes stay in place.
			node.Entry.Clear();
			node.Entry = null;
			foreach (var value in kept)
			{
				Register(key, value);
			}
		}

		/// <summary>
		///		<paramref name="index"/> から始まる最も長い登録語を探し、見つかれば
		///		<paramref name="index"/> をその語の終わりに進めます。
		/// </summary>
		internal ParseContext<T> Total(string text, ref int index)
		{
			return Total(text, ref index, null);
		}

		/// <summary>
		///		<paramref name="index"/> から始まる登録語を短い順に <paramref name="found"/> に集め、
		///		最も長いものを返します。
		/// </summary>
		internal ParseContext<T> Total(string text, ref int index, List<ParseContext<T>> found)
		{
			ParseContext<T> longest = null;
			var node = root;
			for (var i = index; i < text.Length; i++)
			{
				if (node.Children.TryGetValue(text[i], out node) == false)
				{
					break;
				}
				// Later hits are deeper, so longest ends as the longest key; with keys ab and abc,
				// text abcd yields both in found.
				if (node.Entry != null && node.Entry.HasValue)
				{
					longest = node.Entry;
					found?.Add(longest);
				}
			}
			// With no match, index is left unchanged.
			if (longest != null)
			{
				index += longest.XT.Length;
			}
			return longest;
		}

		/// <summary>
		/// Null when any character has no child; an empty key gives the root.
		/// </summary>
		private Node FindNode(string key)
		{
			var node = root;
			foreach (var ch in key)
			{
				if (node.Children.TryGetValue(ch, out node) == false)
				{
					return null;
				}
			}
			return node;
		}
	}
}
