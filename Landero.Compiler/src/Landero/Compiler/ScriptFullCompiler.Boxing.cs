using System;
using System.Reflection.Emit;

namespace Landero.Compiler
{
	public sealed partial class ScriptFullCompiler
	{
		/// <summary>
		/// Follows the boxing of a value-type array element (LibraryRuntimeMaker packs arguments so):
		/// with store set, the boxed value is stored into the array element below it on the stack.
		/// </summary>
		internal static void Emit_Boxing(ILGenerator il, Type type, bool store)
		{
			if (store)
			{
				il.Emit(OpCodes.Stelem_Ref);
			}
		}
	}
}
