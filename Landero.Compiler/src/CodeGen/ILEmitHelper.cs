/*
 * Extension methods on ILGenerator that emit calls to members looked up by name through reflection
 * at emit time, plus an argument load that picks the shortest opcode.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace CodeGen
{
    static class ILEmitHelper
    {

        internal static void EmitGetterCall(this ILGenerator il, Type dictType, string propertyName)
        {
            // The instance the getter is called on must already be on the evaluation stack;
            // callvirt is emitted in every case.
            il.Emit(OpCodes.Callvirt, dictType.GetProperty(propertyName).GetGetMethod());
        }

        internal static void EmitSetterCall(this ILGenerator il,
                                             Type dictType, string propertyName)
        {
            il.Emit(OpCodes.Callvirt, dictType.GetProperty(propertyName).GetSetMethod());
        }

        internal static void EmitMethodCall(this ILGenerator il,
                                       Type dictType, string methodName, Type[] types)
        {
            // A null types array looks the method up by name alone; otherwise the parameter types
            // select one overload.
            if (types == null)
            {
                il.Emit(OpCodes.Callvirt, dictType.GetMethod(methodName));
            }
            else
            {
                il.Emit(OpCodes.Callvirt, dictType.GetMethod(methodName, types));
            }


        }

        internal static void EmitLoadArgument(this ILGenerator il, short index)
        {
            // -1 pushes null instead of an argument, 1 to 3 use the short opcodes, and any other
            // index, 0 included, takes the long form, so 5 emits ldarg 5.
            if (index == -1)
            {
                il.Emit(OpCodes.Ldnull);
            }
            else if (index == 1)
            {
                il.Emit(OpCodes.Ldarg_1);
            }
            else if (index == 2)
            {
                il.Emit(OpCodes.Ldarg_2);
            }
            else if (index == 3)
            {
                il.Emit(OpCodes.Ldarg_3);
            }
            else
            {
                il.Emit(OpCodes.Ldarg, index);
            }
        }

    }
}
