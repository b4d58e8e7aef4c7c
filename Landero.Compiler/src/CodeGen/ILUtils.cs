using System.Reflection;
using System.Reflection.Emit;

namespace CodeGen
{
    /// <summary>
    /// Short forms the full compiler uses for constants and calls.
    /// </summary>
    internal static class ILUtils
    {
        /// <summary>
        /// Pushes an int constant in the shortest form (ldc.i4.m1 ... ldc.i4.8, ldc.i4.s, ldc.i4).
        /// </summary>
        internal static void EmitFastInt(ILGenerator il, int value)
        {
            switch (value)
            {
                case -1: il.Emit(OpCodes.Ldc_I4_M1); return;
                case 0: il.Emit(OpCodes.Ldc_I4_0); return;
                case 1: il.Emit(OpCodes.Ldc_I4_1); return;
                case 2: il.Emit(OpCodes.Ldc_I4_2); return;
                case 3: il.Emit(OpCodes.Ldc_I4_3); return;
                case 4: il.Emit(OpCodes.Ldc_I4_4); return;
                case 5: il.Emit(OpCodes.Ldc_I4_5); return;
                case 6: il.Emit(OpCodes.Ldc_I4_6); return;
                case 7: il.Emit(OpCodes.Ldc_I4_7); return;
                case 8: il.Emit(OpCodes.Ldc_I4_8); return;
            }
            if (value >= sbyte.MinValue && value <= sbyte.MaxValue)
            {
                il.Emit(OpCodes.Ldc_I4_S, (sbyte)value);
                return;
            }
            il.Emit(OpCodes.Ldc_I4, value);
        }

        /// <summary>
        /// Calls a method: callvirt for instance methods of reference types, call otherwise.
        /// </summary>
        internal static void EmitCall(ILGenerator il, MethodInfo method)
        {
            if (method.IsStatic || (method.DeclaringType != null && method.DeclaringType.IsValueType))
            {
                il.Emit(OpCodes.Call, method);
                return;
            }
            il.Emit(OpCodes.Callvirt, method);
        }
    }
}
