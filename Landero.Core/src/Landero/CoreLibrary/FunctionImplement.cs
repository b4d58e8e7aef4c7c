/*
 * Wraps an unnamed procedure so scripts can run it with or without arguments and read its source
 * text.
 */
using System;

namespace Landero.CoreLibrary
{
	[種類(DocUrl = "/core/delegate.htm")]
	[変換型(typeof(ILanderoDelegate))]
	[説明("名前が付けられていない手順を表すオブジェクトです。")]
	public partial class 匿名手順 : PDelegate, ILanderoClass
	{
		/// <summary>
		/// Stays null unless the wrapped delegate's type carries the main-thread attribute,
		/// inherited or its own.
		/// </summary>
		private IUIThreadInvoker afh;

		[自分を()]
		public object 実行(IScope scope) => A<object>(scope, Array.Empty<object>());

		public 匿名手順(IScope scope, ILanderoDelegate pDelegate) : base(scope, pDelegate)
		{
			//匿名手順がメインスレッド属性を保持していた場合サービスを取得する
			if (pDelegate.GetType().IsDefined(typeof(メインスレッドAttribute), true))
				afh = scope.GetSerivce<IUIThreadInvoker>();
		}

		[自分を()]
		public object 実行([で()] object[] 引数, IScope scope) => A<object>(scope, 引数);

		public string 内容
		{
			get
			{
				// Only code-block delegates carry program text; any other delegate yields null.
				if (pDelegate is CodeBlockDelegate)
					return (pDelegate as CodeBlockDelegate).ProgramString;
				else
					return null;
			}
		}
	}
}
