/*
 * Pairs a callable script procedure with the scope it was made in. Invoke runs it in that stored
 * scope, while the protected A runs it in a scope the caller supplies.
 */
using System.Collections.Generic;

namespace Landero
{
	/// <summary>
	/// 手順へ渡された処理（手順やブロック）を表します。作られたときのスコープで中の処理を実行します。
	/// </summary>
	public class PDelegate
	{
		/// <summary>実行する処理です。</summary>
		public readonly ILanderoDelegate pDelegate;

		/// <summary>処理が作られたスコープです。</summary>
		protected readonly IScope scope;

		public PDelegate(IScope scope, ILanderoDelegate pDelegate)
		{
			this.scope = scope;
			this.pDelegate = pDelegate;
		}

		/// <summary>指定したスコープで、引数を渡して処理を実行します。</summary>
		protected T A<T>(IScope scope, object[] parameters)
		{
			return pDelegate.Invoke<T>(scope, parameters);
		}

		/// <summary>
		/// 作られたスコープで処理を実行します。名前と値の表を一つの引数として渡し、処理はその名前の変数に値を受け取ります。
		/// </summary>
		public T Invoke<T>(Dictionary<string, object> values)
		{
			return pDelegate.Invoke<T>(this.scope, values);
		}
	}
}
