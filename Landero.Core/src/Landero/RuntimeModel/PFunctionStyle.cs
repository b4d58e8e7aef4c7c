/*
 * Holds a verb-style call's name and arguments. When a managed value is requested, it resolves the
 * call through the owning scope's GetDynamicObjectAccessValue using only the first argument, then
 * casts the result to the requested type.
 */
using System;
using Landero.TypeModel;

namespace Landero.RuntimeModel {
	/// <summary>
	/// 動詞スタイル関数のコンテキスト格納クラス。
	/// </summary>
	[非表示]
	public class PFunctionStyle : IPConvertable {

		public readonly string FunctionName;
		public readonly object[] Args;
		private ConstructScopeIL ownerScope;

		public PFunctionStyle(ConstructScopeIL scope, string functionName, object[] args) {
			FunctionName = functionName;
			Args = args;
			ownerScope = scope;
		}

		public bool ToManagedValue(Type managedType, out object result) {
			result = ownerScope.GetDynamicObjectAccessValue(null, FunctionName, Args[0]);
			result = PConverter.CastTo(result, managedType);
			return true;
		}
	}
}
