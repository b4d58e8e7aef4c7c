/*
 * Generates IL for member access, indexing, ordinal access, compound statements and procedure
 * calls, so that each phrase leaves its value on the evaluation stack for the code that follows.
 * Indexing picks its route from the phrase's static type: fixed arrays use 1-based element loads,
 * other arrays and dictionaries use their Item getters, and anything else becomes an array read by
 * index list or a function invocation. EmitProcedureCall first turns by-ref and variable-name
 * arguments into locals (PrepareArgument, then EmitArgumentArray). It then pushes the receiver and
 * the complements in parameter order, calls the method, and copies changed locals back to their
 * source phrases (EmitWriteBack). The helpers share the static binderField, the variableType and
 * scopeType used for variable objects, and the scope callback that EmitCompoundPhrase stores on
 * the compile context for later verb invocations.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Compiler
{
    partial class ScriptFullCompiler
    {
        /// <summary>
        /// Looks the member up by name at run time. It pushes the static binder, the value of the
        /// first sub-phrase and the text of the third sub-phrase, then calls objectMemberGetter;
        /// the second sub-phrase is never emitted.
        /// </summary>
        private bool EmitObjectAccess(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            ObjectAccessPhrase access = phrase as ObjectAccessPhrase;
            gen.Emit(OpCodes.Ldsfld, binderField);
            this.EmitPhraseValue(gen, access.ActualPhrases[0], ns);
            gen.Emit(OpCodes.Ldstr, access.ActualPhrases[2].ActualText);
            this.EmitMethodCall(gen, objectMemberGetter);
            return true;
        }

        /// <summary>
        /// The pushes must match dynamicMemberGetter's parameter order: context field, the current
        /// instance (argument 0), the verb's short name, then the receiver's value.
        /// </summary>
        private bool EmitDynamicNounAccess(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            DynamicNounAccessPhrase access = phrase as DynamicNounAccessPhrase;
            EmitLoadContextField(gen, ns);
            gen.Emit(OpCodes.Ldarg_0);
            gen.Emit(OpCodes.Ldstr, access.PVerb.ShortName);
            EmitPhraseValue(gen, access.ReceiverPhrase, ns);
            gen.Emit(OpCodes.Call, dynamicMemberGetter);
            return true;
        }

        /// <summary>
        /// Indexer access goes through the same path as function-style calls; the array, dictionary
        /// or invocation route is chosen there from the name's type.
        /// </summary>
        private bool EmitIndexerAccess(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            IndexerAccessPhrase func = phrase as IndexerAccessPhrase;
            return EmitFunctionStyleCall(gen, func, ns);
        }

        /// <summary>
        /// The name's static type decides the route. Arrays (PTypeArray or a subclass of 配列ベース)
        /// read an element, and dictionaries read by key. When the type is null or fits neither, a
        /// comma list becomes a multi-index array read and any other argument becomes a function
        /// invocation. It returns false only after recording an error.
        /// </summary>
        private bool EmitFunctionStyleCall(ILGenerator gen, MathFunctionStylePhrase func, CompileContext ns)
        {
            PType type = func.FunctionName.GetPType();
            if (type != null)
            {
                if (type is PTypeArray || WKTypes.配列ベース.IsAssignableFrom(type.ManagedType))
                {
                    // 配列型は添え字で取得
                    EmitOperand(gen, func.FunctionName, WKTypes.配列ベース, ns);
                    // elemType stays null when the fixed-array status comes only from the managed
                    // type rather than from a PTypeArray.
                    PType elemType;
                    bool isFixedArray;
                    if (type is PTypeArray)
                    {
                        PTypeArray arrayType = type as PTypeArray;
                        elemType = arrayType.ElementType;
                        isFixedArray = arrayType.IsFixedArray;
                    }
                    else
                    {
                        isFixedArray = typeof(Landero.CoreLibrary.固定長配列).IsAssignableFrom(type.ManagedType);
                        elemType = null;
                    }
                    if (isFixedArray)
                    {
                        // The operand was pushed as 配列ベース, so it is cast to 固定長配列 only when the
                        // static managed type is not already assignable to it.
                        if (!typeof(Landero.CoreLibrary.固定長配列).IsAssignableFrom(type.ManagedType))
                        {
                            EmitCastValue(gen, typeof(Landero.CoreLibrary.固定長配列), false);
                        }

                        // String elements are loaded with Ldelem_Ref on the reference as it
                        // stands. Other element types first get a cast to their CLR array type, so
                        // the typed element load matches.
                        if (toType(elemType) == WKTypes.String)
                        {
                            EmitPhraseAsType(gen, func.ParameterPhrase, WKTypes.Int, ns);
                            // Worked example: script index 3 becomes 3 - 1 = 2, so the first
                            // script element, index 1, reads slot 0.
                            gen.Emit(OpCodes.Ldc_I4_1);		// 添え字は1からなので
                            gen.Emit(OpCodes.Sub);
                            gen.Emit(OpCodes.Ldelem_Ref);	// araay[index - 1]
                        }
                        else
                        {
                            Type 原始型 = toType(elemType);

                            // For an int element type this casts to int[], so EmitLoadElement can
                            // use the matching typed load.
                            EmitCastValue(gen, 原始型.MakeArrayType(), false);
                            EmitPhraseAsType(gen, func.ParameterPhrase, WKTypes.Int, ns);
                            gen.Emit(OpCodes.Ldc_I4_1);		// 添え字は1からなので
                            gen.Emit(OpCodes.Sub);
                            EmitLoadElement(gen, 原始型, false);
                        }
                    }
                    else
                    {
                        // Non-fixed arrays pass indices to the Item indexer unchanged, with no
                        // 1-based adjustment here. A comma list such as a(2,3) builds new int[]
                        // {2, 3} and calls the int[] overload.
                        if (func.ParameterPhrase is カンマ列挙句)
                        {
                            IPhrase[] arguments = (func.ParameterPhrase as カンマ列挙句).GetElements();
                            EmitLoadInt(gen, arguments.Length);
                            gen.Emit(OpCodes.Newarr, WKTypes.Int);
                            for (int i = 0; i < arguments.Length; i++)
                            {
                                // Dup keeps the array reference on the stack, because Stelem_I4
                                // consumes the array, index and value on each pass.
                                gen.Emit(OpCodes.Dup);
                                EmitLoadInt(gen, i);

                                EmitPhraseAsType(gen, arguments[i], WKTypes.Int, ns);

                                gen.Emit(OpCodes.Stelem_I4);
                            }
                            gen.Emit(OpCodes.Callvirt, FindItemIndexer(type, new Type[] { typeof(int[]) }).GetGetMethod());
                        }
                        else
                        {
                            // 要素の取得
                            EmitPhraseAsType(gen, func.ParameterPhrase, WKTypes.Int, ns);
                            gen.Emit(OpCodes.Callvirt, FindItemIndexer(type, new Type[] { WKTypes.Int }).GetGetMethod());
                        }

                        // プラグイン配列の場合は、UnBoxingが必要
                        Type ベースclType = toType(func.GetPType());
                        // The indexer result is converted to the phrase's type unless that type is
                        // already an ILanderoValue or object.
                        if (!WKTypes.ILanderoValue.IsAssignableFrom(ベースclType) && (ベースclType != WKTypes.Object))
                        {
                            // For all other types, EmitConvertTo turns the indexer's result into
                            // the phrase's CLR type.
                            EmitConvertTo(gen, ベースclType);
                        }
                    }
                    return true;
                }
                else if (WKTypes.辞書.IsAssignableFrom(type.ManagedType))
                {
                    // コレクションは、添え字で取得
                    EmitOperand(gen, func.FunctionName, WKTypes.辞書, ns);
                    // Dictionary keys are passed as ILanderoValue, whatever the phrase's own
                    // type.
                    EmitPhraseAsType(gen, func.ParameterPhrase, WKTypes.ILanderoValue, ns);
                    // Reads via the dictionary's "Item" getter on the 辞書 base type, whatever the
                    // runtime dictionary class is.
                    gen.Emit(OpCodes.Callvirt, WKTypes.辞書.GetProperty("Item").GetGetMethod());
                    return true;
                }
            }

            // Reached when the type is null or is neither an array nor a dictionary. A comma list
            // is still read as an array: the operand is pushed as 配列ベース, and FindItemIndexer falls
            // back to that base type's int[] indexer.
            if (func.ParameterPhrase is カンマ列挙句)
            {
                カンマ列挙句 列 = func.ParameterPhrase as カンマ列挙句;

                // objectとして定義された配列
                EmitOperand(gen, func.FunctionName, WKTypes.配列ベース, ns);
                IPhrase[] arguments = 列.GetElements();
                EmitLoadInt(gen, arguments.Length);
                gen.Emit(OpCodes.Newarr, WKTypes.Int);
                for (int i = 0; i < arguments.Length; i++)
                {
                    gen.Emit(OpCodes.Dup);
                    EmitLoadInt(gen, i);

                    EmitPhraseAsType(gen, arguments[i], WKTypes.Int, ns);

                    gen.Emit(OpCodes.Stelem_I4);
                }
                gen.Emit(OpCodes.Callvirt, FindItemIndexer(type, new Type[] { typeof(int[]) }).GetGetMethod());
            }
            else
            {
                // 配列型じゃない
                if (func.ParameterPhrase is ComplementContainer)
                {
                    // A complement container in argument position means no callable name was
                    // found. The error is recorded at the phrase's range and false is returned
                    // without pushing a value.
                    AddError(func.FunctionName.ActualText + "という手順名はありません。", ns, func.Range);
                    return false;
                }

                // メソッド
                EmitPhrase(gen, func.FunctionName, ns);
                this.EmitPhraseValue(gen, func.ParameterPhrase, ns);
                gen.EmitCall(OpCodes.Call, functionInvoker, null);
            }
            return true;
        }

        /// <summary>
        /// Array types are searched on their own managed type, so their specific Item overloads are
        /// found. A null or non-array type uses the 配列ベース base type instead.
        /// </summary>
        private PropertyInfo FindItemIndexer(PType type, Type[] parameterTypes)
        {
            if (type != null && type.IsArray)
            {
                return FindIndexedProperty("Item", type.ManagedType, parameterTypes);
            }
            return FindIndexedProperty("Item", WKTypes.配列ベース, parameterTypes);
        }

        /// <summary>
        /// Returns the first property with this name, in GetProperties order, whose index
        /// parameters all equal the requested types by position; the test is exact type equality,
        /// not assignability. Example: for requested {int[]}, Item[int] leaves remaining = 1 and is
        /// skipped, while Item[int[]] reaches 0 and is returned. Only positions present in both
        /// arrays are compared. A property with no index parameters therefore matches at once. The
        /// result is null when nothing matches.
        /// </summary>
        private static PropertyInfo FindIndexedProperty(string name, Type type, Type[] parameterTypes)
        {
            PropertyInfo result = null;
            foreach (PropertyInfo property in type.GetProperties())
            {
                if (property.Name != name)
                {
                    continue;
                }
                ParameterInfo[] parameters = property.GetIndexParameters();
                int remaining = parameters.Length;
                for (int i = 0; i < parameters.Length && i < parameterTypes.Length; i++)
                {
                    if (parameters[i].ParameterType == parameterTypes[i])
                    {
                        remaining--;
                    }
                }
                if (remaining == 0)
                {
                    result = property;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Compiles "receiver, Nth measure-word" as a call to IOrdinalObject's Item getter. The
        /// arguments are the receiver, the index as int and the measure word string, in that order.
        /// </summary>
        private bool EmitOrdinalAccess(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            主序数詞句 func = phrase as 主序数詞句;

            Type nType = typeof(IOrdinalObject);
            EmitPhraseValue(gen, func.ReceiverPhrase, ns);
            // When the receiver's static CLR type does not already implement IOrdinalObject, the
            // value goes through EmitPopValue and a cast to IOrdinalObject before the index is
            // pushed.
            if (!nType.IsAssignableFrom(GetPhraseClrType(func.ReceiverPhrase)))
            {
                EmitPopValue(gen);
                EmitCastValue(gen, nType, true);
            }

            EmitPhraseAsType(gen, func.Index, WKTypes.Int, ns);

            gen.Emit(OpCodes.Ldstr, func.MeasureWord);
            gen.Emit(OpCodes.Callvirt, nType.GetProperty("Item").GetGetMethod());
            return true;
        }

        private bool EmitOrdinalVerb(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            OrdinalVerbPhrase func = phrase as OrdinalVerbPhrase;
            // Ordinal verbs are compiled as a plain verb invocation, passing false for the last
            // argument.
            return EmitVerbInvocation(gen, ns, func, false);
        }

        private bool EmitOrdinalIndex(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            序数詞句 func = phrase as 序数詞句;
            // Only the index phrase produces code; the ordinal wrapper itself adds nothing.
            EmitPhrase(gen, func.Index, ns);
            return true;
        }

        private bool EmitAttributeNoun(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            ComplementAttrNounPhrase func = phrase as ComplementAttrNounPhrase;
            return EmitVerbInvocation(gen, ns, func, false);
        }

        /// <summary>
        /// The left statement's value is kept in a newly allocated local, and the scope callback is
        /// set before the right side is emitted. Verb invocations inside the right side that ask
        /// for scope then call ns.Scope, which is the CompoundScope holding that local. The scope
        /// is not restored afterwards.
        /// </summary>
        private bool EmitCompoundPhrase(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            CompoundScope var = new CompoundScope();

            複文 複文 = phrase as 複文;

            EmitPhraseValue(gen, 複文.Left, ns);
            var.lastVariable = ns.AllocLocal(gen);
            gen.Emit(OpCodes.Stloc, var.lastVariable);

            ns.SetScope(new CodeEmitAction(var.EmitScope));
            EmitPhrase(gen, 複文.Right, ns);
            return true;
        }

        #region 関数呼び出し

        private bool EmitStaticCall(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            // With no target type, EmitProcedureCall falls back to the call phrase's own PType.
            return EmitStaticCall(gen, phrase, (PType)null, ns);
        }

        /// <summary>
        /// External procedures whose MethodInfo carries the Private flag are not called directly.
        /// They are dispatched by verb name at run time, and the result is cast to the declared
        /// return type. All other procedures go through a direct call.
        /// </summary>
        private bool EmitStaticCall(ILGenerator gen, IPhrase phrase, PType tType, CompileContext ns)
        {
            StaticCallExpression func = phrase as StaticCallExpression;

            bool flag = false;
            手順定義 info = func.MethodInfo;
            if (info is 外部手順定義)
            {
                外部手順定義 外部メソッド = info as 外部手順定義;
                if ((外部メソッド.MethodInfo.Attributes & MethodAttributes.Private) != MethodAttributes.Private)
                {
                    flag = EmitProcedureCall(gen, func, tType, ns);
                }
                else
                {
                    flag = EmitVerbInvocation(gen, ns, func.Expression, false);
                    if (flag)
                    {
                        this.EmitCastValue(gen, 外部メソッド.ReturnValueType, true);
                    }
                }
            }
            else
            {
                flag = EmitProcedureCall(gen, func, tType, ns);
            }
            return flag;
        }

        /// <summary>
        /// Emits a direct call in a fixed order: argument locals are prepared and filled, the
        /// receiver is pushed for instance methods, then each complement, and the method is called.
        /// The return value is converted and possibly negated, parked in a local while by-ref
        /// values are written back, and reloaded. The result tells the caller whether a value is
        /// left on the stack.
        /// </summary>
        private bool EmitProcedureCall(ILGenerator gen, StaticCallExpression func, PType tType, CompileContext ns)
        {
            手順定義 info = func.MethodInfo;
            IComplement[] complements = info.Complements;
            IPrototypeExpression expression = func.Expression;
            if (tType == null)
            {
                tType = func.GetPType();
            }
            Type type = toType(tType);

            IPhrase receiver;
            // Without an explicit receiver, the phrase bound to the self complement's particle is
            // used. Ordinal and attributive self phrases are narrowed to their receiver, because
            // their index or member is pushed separately in the complement loop.
            if (expression is IReceiverExpression)
            {
                receiver = (expression as IReceiverExpression).Receiver;
            }
            else
            {
                receiver = null;
                ISelfComplement selfComplement = info.レシーバ補語;
                if (selfComplement != null && ((IComplementOwner)expression).TryGetPhrase(((実補語定義型)selfComplement).Particle, out receiver))
                {
                    if (selfComplement is SelfOrdinalComplement && receiver is 主序数詞句)
                    {
                        receiver = (receiver as 主序数詞句).ReceiverPhrase;
                    }
                    else if (selfComplement is SelfAttributiveIndicatorComplement && receiver is ObjectAccessPhrase)
                    {
                        receiver = (receiver as ObjectAccessPhrase).ReceiverPhrase;
                    }
                }
            }

            // argSlots runs parallel to complements by index. An entry is non-null only where
            // PrepareArgument needed a local, so the push loop can find it at the same index.
            global::ArgumentSlot[] argSlots = new global::ArgumentSlot[complements.Length];
            for (int i = 0; i < complements.Length; i++)
            {
                IComplement complement = complements[i];
                if (!(complement is ISelfComplement) && complement is 実補語定義)
                {
                    実補語定義 def = complement as 実補語定義;
                    IPhrase aPhrase;
                    if (((IComplementOwner)expression).TryGetPhrase(def.Particle, out aPhrase))
                    {
                        global::ArgumentSlot slot = PrepareArgument(gen, aPhrase, def.ManagedValueType, def.IsByRef, false);
                        if (slot != null)
                        {
                            argSlots[i] = slot;
                        }
                    }
                }
            }
            // Slot locals are filled before anything for the call is pushed. Their setup uses the
            // stack freely, and the loop below loads them in place of their phrases.
            EmitArgumentArray(gen, argSlots, ns);

            // メソッド情報の取得
            MethodInfo methodInfo = null;
            if (info is 外部手順定義)
            {
                外部手順定義 外部メソッド = info as 外部手順定義;
                methodInfo = 外部メソッド.MethodInfo;
                // For external instance methods, the current instance (argument 0) comes first
                // when there is no receiver and the declaring type fits. A global class uses its
                // global object, and an explicit receiver is pushed as a plugin receiver.
                // Otherwise an error is recorded.
                if (!methodInfo.IsStatic)
                {
                    if ((receiver == null) && 外部メソッド.DeclaringType.IsAssignable(ns.DeclaringType))
                    {
                        // カレント名前空間にメソッドがあれば現在のオブジェクトインスタンスをプッシュ
                        gen.Emit(OpCodes.Ldarg_0);
                    }
                    else if (外部メソッド.DeclaringType.IsGlobalClass)
                    {
                        PushGlobalObject(gen, 外部メソッド.DeclaringType);
                    }
                    else if (receiver != null)
                    {
                        EmitPluginReceiver(gen, receiver, 外部メソッド.DeclaringType as PTypePlugin, ns);
                    }
                    else
                    {
                        AddError("レシーバが特定できませんでした。構文や手順名が正しいか確認して下さい。", ns, func.Range);
                    }
                }
            }
            else if (info is Procedure)
            {
                Procedure procedure = info as Procedure;
                methodInfo = GetMethodInfo(procedure);
                // For script procedures an explicit receiver wins first, converted to the
                // declaring type. Then comes argument 0 when the current type is assignable, then
                // the global object.
                if (!methodInfo.IsStatic)
                {
                    if (receiver != null)
                    {
                        EmitPhraseOfType(gen, receiver, procedure.DeclaringType, ns);
                    }
                    else if (procedure.DeclaringType.IsAssignable(ns.DeclaringType))
                    {
                        gen.Emit(OpCodes.Ldarg_0);
                    }
                    else if (procedure.DeclaringType.IsGlobalClass)
                    {
                        PushGlobalObject(gen, procedure.DeclaringType);
                    }
                    else
                    {
                        AddError("レシーバが特定できませんでした。構文や手順名が正しいか確認して下さい。", ns, func.Range);
                    }
                }
            }

            // 補語のプッシュ
            for (int i = 0; i < complements.Length; i++)
            {
                IComplement complement = complements[i];

                // Scope and host parameters take no phrase. They receive the current scope or the
                // static binder, so they must appear in complements at their parameter's position.
                if (complement is PScopeParameter)
                {
                    this.EmitScopeParameter(gen, ns);
                }
                else if (complement is IreHostParameter)
                {
                    gen.Emit(OpCodes.Ldsfld, binderField);
                }
                else
                {
                    if (complement is ISelfComplement)
                    {
                        IPhrase selfPhrase;
                        if (((IComplementOwner)expression).TryGetPhrase(((実補語定義型)complement).Particle, out selfPhrase))
                        {
                            // An ordinal self complement passes the ordinal's index as the
                            // argument. Its receiver was already pushed as the call's receiver.
                            if (complement is SelfOrdinalComplement && selfPhrase is 主序数詞句)
                            {
                                SelfOrdinalComplement ordinalComplement = complement as SelfOrdinalComplement;
                                主序数詞句 ordinalPhrase = selfPhrase as 主序数詞句;
                                EmitPhraseAsType(gen, ordinalPhrase.Index, ordinalComplement.ManagedValueType, ns);
                                continue;
                            }
                            // An attributive self complement likewise passes the accessed member
                            // phrase, converted to the complement's value type.
                            if (complement is SelfAttributiveIndicatorComplement && selfPhrase is ObjectAccessPhrase)
                            {
                                SelfAttributiveIndicatorComplement attributeComplement = complement as SelfAttributiveIndicatorComplement;
                                ObjectAccessPhrase accessPhrase = selfPhrase as ObjectAccessPhrase;
                                EmitPhraseAsType(gen, accessPhrase.MemberPhrase, attributeComplement.ManagedValueType, ns);
                                continue;
                            }
                        }
                    }
                    if (complement is 実補語定義 && !(complement is ISelfComplement))
                    {
                        実補語定義 complementInfo = complement as 実補語定義;

                        IPhrase phrase3;
                        // A complement falls back to a default when its particle is absent, or
                        // when it is optional and bound to null. Value types use GetDefaultValue
                        // if that gives a value, else a numeric zero of the type, else Ldc_I4_0.
                        // Reference types get a typed null.
                        if (!((IComplementOwner)expression).TryGetPhrase(complementInfo.Particle, out phrase3) || (!complementInfo.IsEssential && phrase3 == null))
                        {
                            // 既定値
                            Type clType = complementInfo.ManagedValueType;
                            // 値型かどうか?
                            if ((clType != null) && clType.IsValueType)
                            {
                                object defaultValue = complementInfo.GetDefaultValue();
                                if (defaultValue != null)
                                {
                                    EmitConstant(gen, defaultValue);
                                }
                                else if (!TryEmitNumericConstant(gen, clType, 0d))
                                {
                                    gen.Emit(OpCodes.Ldc_I4_0);
                                }
                            }
                            else
                            {
                                gen.Emit(OpCodes.Ldnull);
                                gen.Emit(OpCodes.Castclass, clType);
                            }
                        }
                        else if (argSlots[i] != null)
                        {
                            if (complementInfo.IsByRef)
                            {
                                gen.Emit(OpCodes.Ldloca, argSlots[i].Local);
                            }
                            else
                            {
                                gen.Emit(OpCodes.Ldloc, argSlots[i].Local);
                            }
                        }
                        else if (complementInfo is 外部実補語定義)
                        {
                            EmitPhraseAsType(gen, phrase3, complementInfo.ManagedValueType, ns);
                        }
                        else
                        {
                            EmitPhraseAsType(gen, phrase3, toType(complementInfo.ParamType), ns);
                        }
                    }
                }
            }

            // Event procedures take two trailing arguments after all complements, and both are
            // passed as null here.
            if ((info is Procedure) && ((info as Procedure).Kind == Procedure.ProcedureKinds.EventKind))
            {
                gen.Emit(OpCodes.Ldnull);
                gen.Emit(OpCodes.Ldnull);
            }

            // CALL
            EmitMethodCall(gen, methodInfo);

            // 戻り値
            if (info.HasReturnValue)
            {
                // Converts only when the target CLR type differs from the method's declared return
                // type.
                if (type != methodInfo.ReturnType)
                {
                    EmitConvertToType(gen, type);
                }

                // A negated verb form inverts a boolean result by comparing with 0: a return of 1
                // gives 0, and 0 gives 1.
                if ((type == WKTypes.Boolean) &&
                    (((IProcedurePrototype)func.Expression).動詞字句 is 動詞否定形字句))
                {
                    gen.Emit(OpCodes.Ldc_I4_0);
                    gen.Emit(OpCodes.Ceq);
                }

                // The result waits in a new local so write-back runs on an empty stack. It is then
                // reloaded as the expression's value.
                LocalBuilder lastVariable = gen.DeclareLocal(type);
                gen.Emit(OpCodes.Stloc, lastVariable);
                this.EmitWriteBack(gen, ns, argSlots);

                gen.Emit(OpCodes.Ldloc, lastVariable);
            }
            else
            {
                EmitWriteBack(gen, ns, argSlots);
            }

            return info.HasReturnValue;
        }

        /// <summary>
        /// Closures take the scope from argument 1. Contexts without a context field use the static
        /// binder, and all others load their context field.
        /// </summary>
        private void EmitScopeParameter(ILGenerator gen, ScopeContext ns)
        {
            if (ns is ClosureEmitter)
            {
                gen.Emit(OpCodes.Ldarg_1);
            }
            else if (ns.ContextField == null)
            {
                gen.Emit(OpCodes.Ldsfld, binderField);
            }
            else
            {
                this.EmitLoadContextField(gen, ns);
            }
        }

        /// <summary>
        /// Emits a boxed default as a typed constant: bool becomes 0 or 1, and enums load their
        /// underlying value. A 64-bit underlying type uses Ldc_I8, and anything narrower is
        /// truncated to int; a uint enum value of 4294967295 loads as -1 with the same bits.
        /// Unknown types emit 0.
        /// </summary>
        private void EmitConstant(ILGenerator gen, object obj)
        {
            if (obj is int)
            {
                EmitLoadInt(gen, (int)obj);
            }
            else if (obj is long)
            {
                gen.Emit(OpCodes.Ldc_I8, (long)obj);
            }
            else if (obj is float)
            {
                gen.Emit(OpCodes.Ldc_R4, (float)obj);
            }
            else if (obj is double)
            {
                gen.Emit(OpCodes.Ldc_R8, (double)obj);
            }
            else if (obj is string)
            {
                gen.Emit(OpCodes.Ldstr, (string)obj);
            }
            else if (obj is bool)
            {
                EmitLoadInt(gen, (bool)obj ? 1 : 0);
            }
            else if (obj is Enum)
            {
                Type underlying = Enum.GetUnderlyingType(obj.GetType());
                if (underlying == typeof(long) || underlying == typeof(ulong))
                {
                    gen.Emit(OpCodes.Ldc_I8, Convert.ToInt64(obj));
                }
                else
                {
                    EmitLoadInt(gen, unchecked((int)Convert.ToInt64(obj)));
                }
            }
            else
            {
                gen.Emit(OpCodes.Ldc_I4_0);
            }
        }

        /// <summary>
        /// Fills each slot's local according to its kind. Null entries match no branch and are
        /// skipped.
        /// </summary>
        private void EmitArgumentArray(ILGenerator gen, global::ArgumentSlot[] slots, CompileContext ns)
        {
            foreach (global::ArgumentSlot slot in slots)
            {
                if (slot is ArrayElementSlot)
                {
                    EmitArgumentValue(gen, slot as ArrayElementSlot, ns);
                }
                else if (slot is ArrayLiteralBuilder)
                {
                    ArrayLiteralBuilder builder = slot as ArrayLiteralBuilder;
                    // Each element first gets its own variable object in its own local. A
                    // variableType array is then filled from those locals and stored in the
                    // builder's local.
                    foreach (ArrayElementSlot element in builder.Elements)
                    {
                        EmitArgumentValue(gen, element, ns);
                    }
                    EmitLoadInt(gen, builder.Elements.Count);
                    gen.Emit(OpCodes.Newarr, variableType);
                    for (int i = 0; i < builder.Elements.Count; i++)
                    {
                        ArrayElementSlot element = builder.Elements[i];
                        gen.Emit(OpCodes.Dup);
                        EmitLoadInt(gen, i);
                        gen.Emit(OpCodes.Ldloc, element.Local);
                        gen.Emit(OpCodes.Stelem_Ref);
                    }
                    gen.Emit(OpCodes.Stloc, builder.Local);
                }
                else if (slot is PhraseLocalSlot)
                {
                    IPhrase phrase = (slot as PhraseLocalSlot).SourcePhrase;
                    // A literal slot holds a PLiteral built from the source text, or from the
                    // empty string when there is no phrase.
                    if (phrase == null)
                    {
                        gen.Emit(OpCodes.Ldstr, "");
                    }
                    else
                    {
                        gen.Emit(OpCodes.Ldstr, phrase.ActualText);
                    }
                    gen.Emit(OpCodes.Newobj, typeof(PLiteral).GetConstructor(new Type[] { WKTypes.String }));
                    gen.Emit(OpCodes.Stloc, slot.Local);
                }
                else if (slot is TypedLocalSlot)
                {
                    TypedLocalSlot typedSlot = slot as TypedLocalSlot;
                    EmitPhraseAsType(gen, typedSlot.SourcePhrase, typedSlot.TargetType, ns);
                    gen.Emit(OpCodes.Stloc, typedSlot.Local);
                }
            }
        }

        /// <summary>
        /// Builds a variable object from the scope, a name and a value. Variables, member accesses
        /// and indexers carry their source text and current value. Constants carry an empty name
        /// and their value. Anything else, null included, carries its text, or an empty string for
        /// null, with a null value.
        /// </summary>
        private void EmitArgumentValue(ILGenerator gen, ArrayElementSlot slot, CompileContext ns)
        {
            IPhrase phrase = slot.SourcePhrase;
            UnwrapPhrase(ref phrase);
            EmitLoadContextField(gen, ns);
            if (phrase is IVariableToken || phrase is ObjectAccessPhrase || phrase is IndexerAccessPhrase)
            {
                gen.Emit(OpCodes.Ldstr, phrase.ActualText);
                EmitPhraseValue(gen, phrase, ns);
            }
            else if (phrase is IConstantPhrase)
            {
                gen.Emit(OpCodes.Ldstr, "");
                EmitPhraseValue(gen, phrase, ns);
            }
            else
            {
                if (phrase == null)
                {
                    gen.Emit(OpCodes.Ldstr, "");
                }
                else
                {
                    gen.Emit(OpCodes.Ldstr, phrase.ActualText);
                }
                gen.Emit(OpCodes.Ldnull);
            }
            gen.Emit(OpCodes.Newobj, variableType.GetConstructor(new Type[] { scopeType, WKTypes.String, WKTypes.Object }));
            gen.Emit(OpCodes.Stloc, slot.Local);
        }

        /// <summary>
        /// Removes quoting first, then resolves an unknown token. A quoted unknown token is
        /// therefore unwrapped twice, and a wrapper whose inner phrase is null is left as is.
        /// </summary>
        private void UnwrapPhrase(ref IPhrase phrase)
        {
            if (phrase is DoubleQuotedPhrase)
            {
                DoubleQuotedPhrase quoted = phrase as DoubleQuotedPhrase;
                if (quoted.ActualPhrase != null)
                {
                    phrase = quoted.ActualPhrase;
                }
            }
            if (phrase is IUnknownToken)
            {
                IUnknownToken unknown = phrase as IUnknownToken;
                if (unknown.ActualPhrase != null)
                {
                    phrase = unknown.ActualPhrase;
                }
            }
        }

        private bool EmitDynamicCall(ILGenerator gen, IPhrase phrase, CompileContext ns)
        {
            DynamicCallExpression func = phrase as DynamicCallExpression;
            // Dynamic calls always dispatch by verb name at run time, passing false for the last
            // argument.
            return EmitVerbInvocation(gen, ns, func.Expression, false);
        }

        /// <summary>
        /// Decides whether an argument needs a temporary local. A null valueType, or a plain
        /// by-value argument, gets none and is pushed directly at call time. Variable-name
        /// parameters, and by-ref arguments of dynamic calls, get a variable object. Variable-name
        /// arrays get an array literal builder. Dynamic enum arguments written as non-variable
        /// literals get a PLiteral. Other by-ref arguments get a local of their value type, written
        /// back after the call.
        /// </summary>
        private global::ArgumentSlot PrepareArgument(ILGenerator gen, IPhrase phrase, Type valueType, bool isByRef, bool forDynamicCall)
        {
            if (valueType == null)
            {
                return null;
            }
            if (typeof(PVariableName).IsAssignableFrom(valueType) || (forDynamicCall && isByRef))
            {
                return new ArrayElementSlot(gen.DeclareLocal(variableType), phrase);
            }
            if (typeof(PVariableName[]).IsAssignableFrom(valueType))
            {
                return ArrayLiteralBuilder.CreateForArray(gen, phrase);
            }
            // Dynamic enum arguments that are not literals fall through to null here; by-ref
            // dynamic ones were already handled above.
            if (forDynamicCall && valueType.IsEnum)
            {
                if (!(phrase is IVariableToken) && phrase is ILiteralPhrase)
                {
                    return new PhraseLocalSlot(gen.DeclareLocal(typeof(PLiteral)), phrase);
                }
            }
            else if (isByRef)
            {
                return new TypedLocalSlot(gen.DeclareLocal(valueType), phrase, valueType);
            }
            return null;
        }

        /// <summary>
        /// Pushes, in order, the context, the receiver or null, the verb's short name, the
        /// arguments local, the signature field and the complements local (each or null), and the
        /// option flag. The six-argument invoker is called on the context; with scope, a 1 and the
        /// scope value are added and the eight-argument invoker is used.
        /// </summary>
        private void EmitVerbInvocation(ILGenerator gen, IPhrase receiver, CallArgumentLocals locals, 動詞字句 verb, CompileContext ns, bool withScope, bool option)
        {
            LocalBuilder argumentsLocal = locals.ArgumentsLocal;
            FieldBuilder signatureField = locals.SignatureField;
            LocalBuilder complementsLocal = locals.ComplementsLocal;
            MethodInfo invoker;
            if (withScope)
            {
                invoker = GetInvokeEightArgMethod();
            }
            else
            {
                invoker = GetInvokeSixArgMethod();
            }
            EmitLoadContextField(gen, ns);
            if (receiver != null)
            {
                EmitPhraseValue(gen, receiver, ns);
            }
            else
            {
                gen.Emit(OpCodes.Ldnull);
            }
            gen.Emit(OpCodes.Ldstr, verb.Verb.ShortName);
            if (argumentsLocal != null)
            {
                gen.Emit(OpCodes.Ldloc, argumentsLocal);
            }
            else
            {
                gen.Emit(OpCodes.Ldnull);
            }
            if (signatureField != null)
            {
                gen.Emit(OpCodes.Ldsfld, signatureField);
            }
            else
            {
                gen.Emit(OpCodes.Ldnull);
            }
            if (complementsLocal != null)
            {
                gen.Emit(OpCodes.Ldloc, complementsLocal);
            }
            else
            {
                gen.Emit(OpCodes.Ldnull);
            }
            if (option)
            {
                gen.Emit(OpCodes.Ldc_I4_1);
            }
            else
            {
                gen.Emit(OpCodes.Ldc_I4_0);
            }
            if (withScope)
            {
                gen.Emit(OpCodes.Ldc_I4_1);
                // The scope value comes from the callback stored by compound-phrase emission, or
                // is null when none is set.
                if (ns.Scope != null)
                {
                    ns.Scope.Invoke(gen, ns);
                }
                else
                {
                    gen.Emit(OpCodes.Ldnull);
                }
            }
            gen.Emit(OpCodes.Callvirt, invoker);
        }

        /// <summary>
        /// Copies values back after the call. Variable objects, including each element of an array
        /// literal, go through the element overload, and typed locals are stored into their source
        /// phrase. Literal slots write nothing.
        /// </summary>
        private void EmitWriteBack(ILGenerator gen, CompileContext ns, global::ArgumentSlot[] slots)
        {
            foreach (global::ArgumentSlot slot in slots)
            {
                if (slot is ArrayElementSlot)
                {
                    EmitWriteBack(gen, ns, slot as ArrayElementSlot);
                }
                else if (slot is ArrayLiteralBuilder)
                {
                    foreach (ArrayElementSlot element in (slot as ArrayLiteralBuilder).Elements)
                    {
                        EmitWriteBack(gen, ns, element);
                    }
                }
                else if (slot is TypedLocalSlot)
                {
                    EmitPhraseStoreToLocal(gen, (slot as TypedLocalSlot).SourcePhrase, slot.Local, ns);
                }
            }
        }

        /// <summary>
        /// Resolves the slot's source phrase and stores the variable object's value back. A
        /// variable token takes it as a variable assignment, an object access as a property set,
        /// and a function-style phrase as an array-element assignment. Other phrases, such as
        /// constants, get no write-back.
        /// </summary>
        private void EmitWriteBack(ILGenerator gen, CompileContext ns, ArrayElementSlot slot)
        {
            CallEmitContext context = new CallEmitContext();
            context.compiler = this;
            context.il = gen;
            context.info = slot;
            IPhrase phrase = context.info.SourcePhrase;
            UnwrapPhrase(ref phrase);
            if (phrase is IVariableToken)
            {
                VariableWriter writer = new VariableWriter();
                writer.context = context;
                writer.variable = (phrase as IVariableToken).Variable;
                EmitVariableStore(writer.context.il, writer.variable, new Action<PType>(writer.EmitValueForVariable), ns);
                return;
            }
            if (phrase is ObjectAccessPhrase)
            {
                EmitPropertyAccess(context.il, phrase, new Action<Type>(context.EmitValueForProperty), ns);
                return;
            }
            if (phrase is MathFunctionStylePhrase)
            {
                MathFunctionStylePhrase func = phrase as MathFunctionStylePhrase;
                EmitArrayElementAssignment(context.il, func.FunctionName, func.ParameterPhrase, new Action<string>(context.EmitValueForElement), ns);
            }
        }

        #endregion
    }
}
