using System;

namespace App.Delegates
{
	/// <summary>
	///		<see cref="ScopeTable{T}"/> に登録された一つの語と、その語に結び付けられた値を表します。
	/// </summary>
	/// <remarks>
	///		A word registered more than once keeps every value: the later ones hang on
	///		<see cref="NextElement"/> in the order they were registered.
	/// </remarks>
	internal sealed class ParseContext<T>
	{
		internal ParseContext(string text, T value)
		{
			XT = text;
			Value = value;
			HasValue = true;
		}

		/// <summary>
		///		登録された語を取得します。
		/// </summary>
		internal string XT { get; }

		/// <summary>
		///		語に結び付けられた値を取得します。
		/// </summary>
		internal T Value { get; }

		/// <summary>
		///		値が登録されているかを示す値を取得します。削除された語では false です。
		/// </summary>
		internal bool HasValue { get; private set; }

		/// <summary>
		///		同じ語に続けて登録された値を取得します。
		/// </summary>
		internal ParseContext<T> NextElement { get; private set; }

		/// <summary>
		///		一致した値を取得します。
		/// </summary>
		internal T GetMatchedRule() => Value;

		/// <summary>
		///		一致した語を取得します。
		/// </summary>
		internal string GetMatchedText() => XT;

		internal void Append(ParseContext<T> next)
		{
			var last = this;
			while (last.NextElement != null)
			{
				last = last.NextElement;
			}
			last.NextElement = next;
		}

		internal void Clear()
		{
			HasValue = false;
			NextElement = null;
		}
	}
}
