/*
 * Emits IL for a script procedure call, and for the array, increment and arithmetic forms that
 * reuse its argument handling. EmitProcedureCall works in a fixed order: it sets up a former
 * sentence, finds the receiver phrase, and may rebind a generic plug-in method. It then fills
 * locals for handle-type arguments, pushes the receiver and each argument in complement order, and
 * emits the call. Last it negates or converts the result and emits EmitArguments over the handle
 * locals. The array, increment and operator emitters each give a closure object to 句へ代入する so the
 * computed value is stored back into the target phrase. The emitted code relies on the shared
 * fields hostField, runtimeType, cellType and constructScopeType.
 */
namespace Landero.Compiler;
using System;
using System.Reflection;
using System.Reflection.Emit;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using CodeGen;
using CodeGen.Scopes;
using App.Text;
using OpCodes = System.Reflection.Emit.OpCodes;

public sealed partial class ScriptFullCompiler
{
    /// <summary>
    /// Returns methodInfo.HasReturnValue, which tells the caller whether a value is left on the
    /// evaluation stack. When ptype is null, the caller's expected type comes from the expression
    /// itself, and returnType is the managed form of that type used for the final conversion.
    /// </summary>
    bool EmitProcedureCall(ILGenerator ig, ProcedureCallExpression pce, PType ptype, ScopeContext c)
    {
        var proto = pce.Expression;
        if (ptype == null) ptype = pce.GetPType();
        var returnType = GetManagedType(ptype);
        var sentence = proto.BaseSentence;
        // A former sentence changes two later fallbacks: a receiver that cannot be found is loaded
        // from EmptyPhrase.Instance, and so is a required argument that is absent.
        var isFormerUsed = sentence != null && sentence.Former != null;

        if (isFormerUsed)
        {
            // Emitted before any receiver or argument, so its IL comes ahead of all the call's
            // operands.
            EmitCompoundSetup(ig, sentence.Former, c);
        }

        // Store(ig, c, pce, false): written nowhere, and what it does is not shown (030's twin of
        // this method has no such step); kept out.

        var methodInfo = pce.MethodInfo;

        // Set only when there is no receiver phrase, the method has a receiver complement whose
        // particle is absent, and a former sentence exists.
        var useEmptyReceiver = false;
        IPhrase phrase;
        // A receiver written before ： (IReceiverExpression.Receiver) takes precedence; otherwise
        // the receiver is looked up under the particle of the method's receiver complement.
        if (proto is IReceiverExpression)
        {
            phrase = (proto as IReceiverExpression).Receiver;
        }
        else
        {
            phrase = null;
        }

        if (phrase == null)
        {
            var selfComplement = methodInfo.レシーバ補語;
            if (selfComplement != null)
            {
                if (proto.TryGetPhrase(((実補語定義型)selfComplement).Particle, out phrase))
                {
                    // An ordinal or object-access phrase holds the receiver together with an index
                    // or member; only its ReceiverPhrase is the object, and the rest is pushed
                    // later in the argument loop.
                    if (selfComplement is SelfOrdinalComplement && phrase is 主序数詞句)
                    {
                        phrase = (phrase as 主序数詞句).ReceiverPhrase;
                    }
                    else if (selfComplement is SelfAttributiveIndicatorComplement && phrase is ObjectAccessPhrase)
                    {
                        phrase = (phrase as ObjectAccessPhrase).ReceiverPhrase;
                    }
                }
                else if (isFormerUsed)
                {
                    useEmptyReceiver = true;
                }
            }
        }

        #region 手順の変換処理
        // A plug-in method declared on one closed generic type is swapped for the method at the
        // same position in the Landero type of the receiver's closed type. This relies on both
        // method lists having the same order. For example, with a declaring type G<A> and a
        // receiver of type G<B>, the definitions match but G<A> is not assignable from G<B>, so
        // the method is swapped.
        if (methodInfo is 外部手順定義 && phrase != null) //拡張手順になるように変える
        {
            var pfix = methodInfo as 外部手順定義;

            var targetType = GetManagedType(phrase.GetPType());
            var tt = pfix.MethodInfo.DeclaringType;
            if ((tt.IsGenericType && targetType.IsGenericType && !tt.IsAssignableFrom(targetType)) && tt.GetGenericTypeDefinition() == targetType.GetGenericTypeDefinition())
            {
                var ss = PluginManager.GetLanderoType(targetType);
                var methods = ((手順定義)pfix).DeclaringType.Methods;
                for (int i = 0; i < methods.Count; i++)
                {
                    if ((外部手順定義)methods[i] == pfix)
                    {
                        methodInfo = ss.Methods[i];
                        break;
                    }
                }
            }
        }
        #endregion

        // The same complements array drives the pre-read loop and the argument loop, so the index
        // i in both refers to the same complement and retvals[i] lines up with it.
        var complements = methodInfo.Complements;

        LocalPhraseBase[] retvals = null;

        #region ハンドル型引数の先読み

        // Receiver complements and absent phrases are skipped. A non-null result from
        // EmitPhraseArgument means the argument needs a local. The array is allocated only when
        // the first such local appears, so retvals stays null when no argument needs one, and
        // later steps test for that.
        for (int i = 0; i < complements.Length; i++)
        {
            var c1 = complements[i];
            if (c1 is ISelfComplement) continue;
            if (c1 is not 実補語定義 m) continue;
            if (!proto.TryGetPhrase(m.Particle, out var argPhrase)) continue;
            var ret = EmitPhraseArgument(ig, argPhrase, m.ManagedValueType, m.IsByRef, false, c);
            if (ret != null)
            {
                retvals ??= new LocalPhraseBase[complements.Length];
                retvals[i] = ret;
            }
        }
        if (retvals != null)
        {
            // The locals are filled before the receiver is pushed, so at the call the stack holds
            // only the receiver and the arguments.
            EmitArgumentBindings(ig, retvals, c);
        }

        #endregion

        var declaringType = methodInfo.DeclaringType;
        MethodInfo methodInfo2 = null;

        #region メソッドを使う上での準備

        // Receiver preparation differs by procedure kind: a plug-in (外部手順定義), a script Procedure,
        // or a managed method. A static target pushes no receiver in any of them.
        if (methodInfo is 外部手順定義 spd)
        {
            //メソッド本体の準備
            methodInfo2 = spd.MethodInfo;
            // A member the script may use only as the developer allows it ([要求動作]: 再起動 …) is demanded of the
            // program's host first, as the interpreter demands it (PMethodInfoPlugin.Call).
            var required = PTypePlugin.GetCustomAttribute<要求動作Attribute>(methodInfo2);
            // The host and the action code are pushed and Demand is called before the receiver or
            // any argument is evaluated.
            if (required != null && required.Action != RequireActions.None)
            {
                ig.Emit(OpCodes.Ldsfld, hostField);
                ILUtils.EmitFastInt(ig, (int)required.Action);
                ig.Emit(OpCodes.Callvirt, runtimeType.GetMethod("Demand", new Type[] { typeof(RequireActions) }));
            }

            if (!methodInfo2.IsStatic)
            {
                // For a plug-in instance method the order is: the implicit this, when there is no
                // phrase and the current type model is assignable; then a global class's target;
                // then the explicit phrase; then the empty receiver. If none applies, a compile
                // break is raised.
                if (phrase == null && declaringType.IsAssignable(c.GetTypeModel())) ig.Emit(OpCodes.Ldarg_0);
                else if (declaringType.IsGlobalClass) EmitLoadTarget(ig, declaringType);
                else if (phrase != null)
                {
                    if (declaringType is PTypePlugin) EmitMemberReceiver(ig, phrase, declaringType as PTypePlugin, methodInfo2.DeclaringType, c);
                    else EmitValueLoad(ig, phrase, declaringType, c);
                    // An object holding nothing (係 taken from a missing 辞書 key) is error 310, as the interpreter reports it (was a NullReferenceException).
                    if (!methodInfo2.DeclaringType.IsValueType)
                    {
                        // Dup keeps the receiver for the call. The copy goes to CallReceiver with
                        // the particle text, the name and the verbs, and its result is popped, so
                        // the receiver remains on top.
                        ig.Emit(OpCodes.Dup);
                        ig.Emit(OpCodes.Ldstr, (spd.レシーバ補語 as 実補語定義型)?.Particle?.Text ?? "");
                        ig.Emit(OpCodes.Ldstr, spd.Name);
                        // The verbs' text is passed only when the procedure has more than one
                        // verb; with a single verb an empty string is passed.
                        ig.Emit(OpCodes.Ldstr, spd.Verbs.Length > 1 ? spd.Verbs.ToString() : "");
                        ig.Emit(OpCodes.Call, runtimeType.GetMethod("CallReceiver"));
                        ig.Emit(OpCodes.Pop);
                    }
                }
                else if (useEmptyReceiver)
                    EmitValueLoad(ig, EmptyPhrase.Instance, declaringType, c);
                else
                    RaiseCompileBreak(StringTable.CachedString198(), StringTable.CachedString199(), (EmitContext)c, pce.Range);
            }
        }
        else if (methodInfo is Procedure mi)
        {
            // A script procedure is called through the method being built for it, which
            // GetProcedureBuilder returns.
            methodInfo2 = GetProcedureBuilder(mi);

            if (!methodInfo2.IsStatic)
            {
                // Unlike external procedures, an explicit receiver phrase is tried before the
                // implicit this; a global procedure's (「箱：7を倍にしたもの」) is not its object.
                if (phrase != null && !declaringType.IsGlobalClass) EmitValueLoad(ig, phrase, declaringType, c);
                else if (declaringType.IsAssignable(c.GetTypeModel())) ig.Emit(OpCodes.Ldarg_0);
                else if (declaringType.IsGlobalClass) EmitLoadTarget(ig, declaringType);
                else if (useEmptyReceiver) EmitValueLoad(ig, EmptyPhrase.Instance, declaringType, c);
                else RaiseCompileBreak(StringTable.CachedString200(), StringTable.CachedString199(), (EmitContext)c, pce.Range);
            }
        }
        else if (methodInfo is PMethodInfoManaged ddd)
        {
            methodInfo2 = ddd.MethodInfo;

            if (!methodInfo2.IsStatic)
            {
                if (phrase != null) EmitValueLoad(ig, phrase, declaringType, c);
                else if (declaringType.IsAssignable(c.GetTypeModel())) ig.Emit(OpCodes.Ldarg_0);
                else if (useEmptyReceiver) EmitValueLoad(ig, EmptyPhrase.Instance, declaringType, c);
            }
        }
        #endregion
        #region 手順引数のコンパイル

        // Arguments are pushed in complement order, which must match the parameter order of
        // methodInfo2. Complements of kinds the runtime supplies (scope, host, revision) push
        // their value without a phrase.
        IPhrase simplePhrase = null;
        for (int i = 0; i < complements.Length; i++)
        {
            var c1 = complements[i];
            if (c1 is PScopeParameter)
            {
                EmitScopeLoad(ig, (DelegatingContext)c);
            }
            else if (c1 is IreHostParameter)
            {
                ig.Emit(OpCodes.Ldsfld, hostField);
            }
            else if (c1 is RevisionParameter)
            {
                ILUtils.EmitFastInt(ig, c.SourceFile().IreRevision);
            }
            else if (c1 is ISimpleComplement)
            {
                var others = c1 as ISimpleComplement;

                // With ParameterPType set, the phrase is loaded as that script type; otherwise it
                // is converted to the managed ParameterType.
                proto.TryGetPhrase(others, out simplePhrase);

                if (others.ParameterPType != null)
                {
                    EmitValueLoad(ig, simplePhrase, others.ParameterPType, c);
                }
                else
                {
                    EmitConvertedPhrase(ig, simplePhrase, others.ParameterType, c);
                }
            }
            else if (c1 is ISelfComplement)
            {

                // The receiver was already pushed in the receiver step; here only its extra part
                // is passed: an ordinal's index, an accessed member, or the position's default.
                var sc = c1 as ISelfComplement;
                if (proto.TryGetPhrase(((実補語定義型)sc).Particle, out var p2))
                {
                    if (c1 is SelfOrdinalComplement && p2 is 序数詞句)
                    {
                        var sco = c1 as SelfOrdinalComplement;
                        var soh = p2 as 序数詞句;
                        // For an ordinal, the receiver was pushed earlier (also before ：, 「歌：3文字から」),
                        // and only the index is passed as the argument.
                        EmitConvertedPhrase(ig, soh.Index, sco.ManagedValueType, c);
                        continue;
                    }
                    if (c1 is SelfAttributiveIndicatorComplement && p2 is ObjectAccessPhrase)
                    {
                        var sco = c1 as SelfAttributiveIndicatorComplement;
                        var oa = p2 as ObjectAccessPhrase;
                        EmitConvertedPhrase(ig, oa.MemberPhrase, sco.ManagedValueType, c);
                        continue;
                    }
                    if (c1 is SelfAttributiveIndicatorComplement && proto is IReceiverExpression && (proto as IReceiverExpression).Receiver != null)
                    {
                        // After ： the phrase is the member alone (「表：「名」へ…を一覧で設定する」).
                        EmitConvertedPhrase(ig, p2, (c1 as SelfAttributiveIndicatorComplement).ManagedValueType, c);
                        continue;
                    }
                    if (c1 is SelfOrdinalComplement && !(p2 is 序数詞句))
                    {
                        // A receiver written without its position (「文から」) passes the position's default.
                        EmitConstant(ig, ((実補語定義)c1).GetDefaultValue());
                        continue;
                    }
                }
                // So does the receiver before ： (「文：「いぬ」を後ろから探す」).
                else if (c1 is SelfOrdinalComplement && !((実補語定義)c1).IsEssential) EmitConstant(ig, ((実補語定義)c1).GetDefaultValue());
            }
            else if (c1 is 実補語定義 c2 && !(c1 is ISelfComplement))
            {
                // The argument is missing, or it is optional and its phrase is null, so a default
                // is pushed. A required argument can only get here when it is missing; with a
                // former sentence the empty phrase stands in for it, else it is the interpreter's
                // error (GetComplement, number 0) and the default after the throw is never reached.
                if (!proto.TryGetPhrase(c2.Particle, out var p) || (!c2.IsEssential && p == null))
                {
                    // A required argument that is absent and has no former sentence becomes a
                    // throw of the exception ArgumentMissing builds from the verb's text and the
                    // particle.
                    if (!isFormerUsed && c2.IsEssential)
                    {
                        ig.Emit(OpCodes.Ldstr, proto.動詞字句.ActualText);
                        ig.Emit(OpCodes.Ldstr, c2.Particle?.ToString() ?? "");
                        ig.Emit(OpCodes.Call, runtimeType.GetMethod("ArgumentMissing"));
                        ig.Emit(OpCodes.Throw);
                    }

                    // The default chosen here: a required argument after a former sentence gets
                    // the empty phrase converted; a value type gets GetDefaultValue, else a typed
                    // zero, else int 0 for a primitive or enum, else a zeroed structure; a
                    // reference type gets null.
                    var type = c2.ManagedValueType;

                    if (isFormerUsed && c2.IsEssential) EmitConvertedPhrase(ig, EmptyPhrase.Instance, c2.ManagedValueType, c);
                    else if (type != null && type.IsValueType)
                    {
                        // For example, an optional int parameter whose default is 5 pushes 5
                        // through EmitConstant and EmitFastInt; a default of null falls through to
                        // the zero paths.
                        var qtt = c2.GetDefaultValue();
                        if (qtt != null)
                        {
                            EmitConstant(ig, qtt);
                        }
                        else
                        {
                            // Falls back to int 0 when no typed zero can be emitted for this value
                            // type; a structure (an omitted Color) is its empty value.
                            if (!EmitNumberConstant(ig, type, 0d))
                            {
                                if (type.IsPrimitive || type.IsEnum)
                                {
                                    ig.Emit(OpCodes.Ldc_I4_0);
                                }
                                else
                                {
                                    // A fresh local is declared, zeroed in place by Initobj, and
                                    // loaded by value, so an omitted structure argument is its
                                    // default(T).
                                    var empty = ig.DeclareLocal(type);
                                    ig.Emit(OpCodes.Ldloca, empty);
                                    ig.Emit(OpCodes.Initobj, type);
                                    ig.Emit(OpCodes.Ldloc, empty);
                                }
                            }
                        }
                    }
                    else
                    {
                        ig.Emit(OpCodes.Ldnull);
                        ig.Emit(OpCodes.Castclass, type);
                    }
                    continue;
                }

                // A handle argument read ahead is passed from its local, by address when the
                // parameter is by-ref, instead of being evaluated again.
                if (retvals?[i] != null)
                {
                    if (c2.IsByRef) ig.Emit(OpCodes.Ldloca, retvals[i].Builder);
                    else ig.Emit(OpCodes.Ldloc, retvals[i].Builder);
                    continue;
                }

                // A fraction for a plug-in's whole-number parameter (「7.9を整数として書き込む」) is rounded to the nearest,
                // halves to even, as the interpreter's Convert.ChangeType gives it (8), not cut (7); a 固定小数 from its decimal
                // (18446744073709551615 as 符号なし長整数 went through a double that rounds to 2^64: an OverflowException on x86-64).
                var fraction = GetEmitteringPType(p, c);
                var whole = c2.ManagedValueType;
                // The Convert method's name is built from the CLR name of the whole type. For a
                // double phrase and an int parameter, the phrase is converted to double and
                // Convert.ToInt32(double) is called; a decimal phrase with a long parameter calls
                // Convert.ToInt64(decimal).
                if (c2 is 外部実補語定義 && (fraction == WKTypes.Double || fraction == WKTypes.Float || fraction == WKTypes.Decimal)
                    && whole != null && whole.IsPrimitive && whole != WKTypes.Double && whole != WKTypes.Float && whole != WKTypes.Boolean && whole != typeof(char))
                {
                    // A decimal source is kept as decimal so its digits do not pass through a
                    // double; float and double sources go through double.
                    var through = fraction == WKTypes.Decimal ? WKTypes.Decimal : WKTypes.Double;
                    EmitConvertedPhrase(ig, p, through, c);
                    ig.Emit(OpCodes.Call, typeof(Convert).GetMethod("To" + whole.Name, new Type[] { through }));
                }
                else if (c2 is 外部実補語定義)
                {
                    EmitConvertedPhrase(ig, p, c2.ManagedValueType, c);
                    // A number or text held in a variable or a 辞書's element (「売上(「東」)」) goes to an object parameter as its .NET value,
                    // as the interpreter's ConvertTo gives it (整える's format applies to the number, not to its script object).
                    if (c2.ManagedValueType == WKTypes.Object && (typeof(数値).IsAssignableFrom(fraction) || fraction == typeof(文字列) || fraction == WKTypes.ILanderoValue))
                        ig.Emit(OpCodes.Call, GetGenericConverter("ConvertTo").MakeGenericMethod(WKTypes.Object));
                }
                else
                {
                    // A script procedure's parameter takes the managed form of its script type
                    // (ParamType).
                    EmitConvertedPhrase(ig, p, GetManagedType(c2.ParamType), c); // スクリプトから呼ぶ場合
                }
            }
        }

        #endregion
        #region 特殊手順の呼び出し法
        //名詞化メソッドは少し特殊な引数を付加する
        if (methodInfo is Procedure && (((Procedure)methodInfo).Kind == Procedure.ProcedureKinds.Nominal || ((Procedure)methodInfo).Kind == Procedure.ProcedureKinds.EventHandle))
        {
            // Nominal and event procedures take two extra trailing arguments, and null is passed
            // for both (030's call passes them for an event procedure).
            ig.Emit(OpCodes.Ldnull);
            ig.Emit(OpCodes.Ldnull);
        }

        #endregion

        #region 呼び出しコードの生成
        // With a receiver phrase, Call is given the receiver's managed type along with the method;
        // with no receiver phrase, ILUtils.EmitCall decides how the method is called.
        if (phrase is not null)
        {
            var pt = GetManagedType(phrase.GetPType());
            // 「継承元：…」 runs the inherited procedure itself, not the one this 種類 overrides it with.
            if (phrase.PhraseType == PhraseTypes.継承元代名詞字句) ig.Emit(OpCodes.Call, methodInfo2);
            else Call(ig, pt, methodInfo2);
        }
        else
        {
            ILUtils.EmitCall(ig, methodInfo2);
        }

        #endregion

        #region スタック戻し

        // When a value is returned, the steps run in this order: a plug-in's object result becomes
        // a script value, a negative verb is applied, the result is converted to returnType, and
        // then it is parked while EmitArguments runs.
        if (methodInfo.HasReturnValue)
        {
            // A number or truth a plug-in gives as an object (「書から真偽値として読み取ったもの」) is a script value, as in the interpreter.
            if (methodInfo is 外部手順定義 && methodInfo2.ReturnType == WKTypes.Object)
                ig.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreatePrimitiveValue"));
            // For a negative verb (「数字でない」, 「検査しない」) the result is negated before it is brought
            // to the type the script expects, as the engine does (Construct, PTypePlugin.CallProcedure):
            // a boolean by comparing it with 0, any other value by PConverter.Negate.
            if (((IVerbTokenOwner)proto).動詞字句.IsNegative)
            {
                if (methodInfo2.ReturnType == WKTypes.Boolean)
                {
                    ig.Emit(OpCodes.Ldc_I4_0);
                    // Ceq with 0 flips the truth value: a true result (1) compares unequal to 0
                    // and gives 0, and a false result (0) gives 1.
                    ig.Emit(OpCodes.Ceq);
                }
                else
                {
                    // EmitConversion takes the target type first and the source second. The value
                    // is brought to ILanderoValue for Negate and then back to the method's return
                    // type, so the conversion after it still starts from methodInfo2.ReturnType.
                    EmitConversion(ig, WKTypes.ILanderoValue, methodInfo2.ReturnType);
                    ig.Emit(OpCodes.Call, typeof(PConverter).GetMethod("Negate"));
                    EmitConversion(ig, methodInfo2.ReturnType, WKTypes.ILanderoValue);
                }
            }
            // Converts from the method's return type to the type the caller asked for, only when
            // they differ.
            if (returnType != methodInfo2.ReturnType)
            {
                EmitConversion(ig, returnType, methodInfo2.ReturnType);
            }
            if (retvals != null) //ロカール変数の退避
            {
                // The result is parked in a local so the stack is free of it while EmitArguments
                // emits code for the locals read ahead. It is then reloaded as the value left for
                // the caller.
                var ty0 = ig.DeclareLocal(returnType);
                ig.Emit(OpCodes.Stloc, ty0);

                EmitArguments(ig, c, retvals);

                ig.Emit(OpCodes.Ldloc, ty0);
            }
            return methodInfo.HasReturnValue;
        }

        // A procedure that returns no value still has a method returning object (GetReturnType): no value is left for
        // the caller, but what it gives (its それ at its end) becomes それ, as in the interpreter's statement loop; 無 leaves それ.
        if (methodInfo is Procedure && methodInfo2.ReturnType == WKTypes.Object)
        {
            EmitValueOrIt(ig, c);
            var state = new BlockState { Local = c.DeclareTemp(ig, WKTypes.Object) };
            ig.Emit(OpCodes.Stloc, state.Local);
            c.SetScope(new TypeEmitter(state.EmitLoadTemp));
        }
        else if (methodInfo2.ReturnType != WKTypes.Void)
        {
            // A non-void result that the script does not use is popped to keep the stack balanced.
            ig.Emit(OpCodes.Pop);
        }

        if (retvals != null) //ロカール変数の退避
        {
            EmitArguments(ig, c, retvals);
        }


        // HasReturnValue is false on this path, so the caller finds no value left on the stack.
        return methodInfo.HasReturnValue;
        #endregion
    }

    /// <summary>
    /// Builds an array target and stores each と phrase into its element, numbered from 0. The
    /// target is a CLR array, a Landero class read through its int indexer, or a new ArrayObject
    /// with object elements. Whichever it is, it is kept in retPLV for the element emitters.
    /// </summary>
    void EmitArrayArgument(ILGenerator ig, ProcedureCallExpression pce, ScopeContext c)
    {
        Type elementType;
        MethodInfo getmethod = null;
        var proto = pce.Expression;
        var sentence = proto.BaseSentence;
        Type st;
        if (sentence != null && sentence.Former != null)
        {
            // After a former sentence the source value is the empty phrase and its type comes from
            // the scope's storage type; otherwise both come from the を phrase.
            EmitCompoundSetup(ig, sentence.Former, c);
            EmitPhrase(ig, EmptyPhrase.Instance, c);

            st = c.GetStorageType();
        }
        else
        {
            proto.TryGetPhrase(PParticle.を, out var phrase);
            EmitPhrase(ig, phrase, c);

            st = GetEmitteringPType(phrase, c);
        }


        //配列型か、配列クラスかを決める
        LocalBuilder retPLV; //戻り値用
        if (st.IsArray)
        {
            retPLV = ig.DeclareLocal(st);
            elementType = st.GetElementType();
        }
        else if (WKTypes.ILanderoClass.IsAssignableFrom(st))
        {
            // 配列形 is treated as 配列, so both the local and the indexer lookup use 配列.
            if (st == WKTypes.配列形) st = WKTypes.配列;
            retPLV = ig.DeclareLocal(st);
            getmethod = FindTypeIndexer(st, [WKTypes.Int]).GetGetMethod();
            elementType = getmethod.ReturnType;
        }
        else
        {
            st = WKTypes.ArrayObject;
            elementType = WKTypes.Object;
            retPLV = ig.DeclareLocal(st);
            ConstructorEmit(ig, st);
        }
        // Whatever value is on top of the stack at this point is stored as the target.
        ig.Emit(OpCodes.Stloc, retPLV);

        //格助詞「と」句を取り出す

        proto.TryGetPhrase(PParticle.と, out var andPhrases);
        IPhrase[] tp;
        // Only an array phrase or a multiplex dummy supplies elements; any other と phrase, or
        // none, ends the method once the target has been stored.
        if (andPhrases is 配列句)
        {
            tp = (andPhrases as 配列句).ActualPhrases;
        }
        else if (andPhrases is MultiplexParticleDummyPhrase)
        {
            tp = ((PhraseContainer)(andPhrases as MultiplexParticleDummyPhrase)).Phrases;
        }
        else
        {
            return;
        }

        //変数句の時は変数そのものを入れるコードを入居
        int idx = 0;
        foreach (var item2 in tp)
        {
            var item = item2;
            // The element idx goes to this target (the closure class of this loop, in .5).
            var element = new ArrayElementEmitter();
            element.Il = ig;
            element.Array = retPLV;
            element.Index = idx;
            element.Compiler = this;
            element.ElementType = elementType;
            element.GetItemMethod = getmethod;
            UnwrapPhrase(ref item);
            // A variable item is assigned through 代入する句を出力する. A CLR array uses EmitArrayElement;
            // an indexed class uses EmitArrayIndexedCall, with the element type reset to the
            // getter's return type.
            if (item is IVariableToken)
            {
                if (st.IsArray)
                {
                    代入する句を出力する(ig, (item as IVariableToken).Variable, element.EmitArrayElement, c);
                }
                else if (getmethod != null)
                {
                    element.ElementType = getmethod.ReturnType;
                    代入する句を出力する(ig, (item as IVariableToken).Variable, element.EmitArrayIndexedCall, c);
                }
            }
            else
            {
                // Any other phrase is stored through 句へ代入する, with EmitArrayElement for a CLR array
                // and EmitArrayCallAt otherwise.
                句へ代入する(ig, item, st.IsArray ? element.EmitArrayElement : new Action<Type>(element.EmitArrayCallAt), c); // リテラルの場合はそれ用の処理をする((強制型変換する))
            }
            // idx grows for every item, so element positions follow the order of the phrases,
            // starting at 0.
            idx++;
        }
    }

    /// <summary>
    /// 数値の形に合わせた演算を行います
    /// </summary>
    bool EmitNumberOperand(ILGenerator ig, ProcedureCallExpression pce, ScopeContext c, bool isIncrement)
    {
        // Returns false, leaving the caller to handle the call another way, when there is no を
        // phrase, when the target is a primitive script type, or when the two types are not
        // number-assignable.
        var proto = pce.Expression;
        if (!proto.TryGetPhrase(PParticle.を, out var sentenceObject)) return false;
        var hasdake = proto.TryGetPhrase(PParticle.だけ, out var dakeObject);
        var sentence = proto.BaseSentence;
        // When a だけ phrase gives the amount, the former sentence is not used, even if one exists.
        var isFormerUsed = !hasdake && sentence != null && sentence.Former != null;
        var type1 = sentenceObject.GetPType();
        if (type1 != null && type1.PrimitiveType == PPrimitiveType.Primitive) return false;
        // Without だけ the amount's type is taken to be the target's own type, so only the primitive
        // check and IsNumberAssignable(type1, type1) decide.
        var type2 = hasdake ? dakeObject.GetPType() : type1;
        if (type1 != null && type2 != null && PType.IsNumberAssignable(type1, type2))
        {
            // The new value (IncrementEmitter, the closure class of this step) is stored back.
            var increment = new IncrementEmitter();
            increment.Compiler = this;
            increment.Il = ig;
            increment.Phrase = sentenceObject;
            increment.Scope = c;
            increment.HasAlternate = hasdake;
            increment.AlternatePhrase = dakeObject;
            increment.HasFormer = isFormerUsed;
            increment.Sentence = sentence;
            increment.IsIncrement = isIncrement;
            句へ代入する(ig, sentenceObject, increment.EmitIncrement, c);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 演算子演算を行います。
    /// </summary>
    bool EmitOperatorCall(ILGenerator ig, OperatorTypes oper, StaticCallExpression sce, ScopeContext c)
    {
        // Each operator reads its target and operand under its own particles: へ and を for Plus and
        // Multiply, から and を for Minus, を and で for Divide. Any other operator returns false.
        var pce = sce as ProcedureCallExpression;
        var proto = pce.Expression;
        実補語定義 ss;
        IPhrase sentenceObject;
        IPhrase dakeObject;
        switch (oper)
        {
            case OperatorTypes.Plus:
            case OperatorTypes.Multiply:
                proto.TryGetPhrase((IPParticle)PParticle.へ, out sentenceObject);
                proto.TryGetPhrase(PParticle.を, out dakeObject);
                ss = pce.MethodInfo.FindComplement(PParticle.を) as 実補語定義;
                break;
            case OperatorTypes.Minus:
                proto.TryGetPhrase(PParticle.から, out sentenceObject);
                proto.TryGetPhrase(PParticle.を, out dakeObject);
                ss = pce.MethodInfo.FindComplement(PParticle.を) as 実補語定義;
                break;
            case OperatorTypes.Divide:
                proto.TryGetPhrase(PParticle.を, out sentenceObject);
                proto.TryGetPhrase(PParticle.で, out dakeObject);
                ss = pce.MethodInfo.FindComplement(PParticle.で) as 実補語定義;
                break;
            default:
                return false;
        }
        // A required operand that is absent is taken from the sentence's Former, or from the empty
        // phrase when there is no former or the expression is not a Sentence.
        if (ss != null && ss.IsEssential && dakeObject == null)
        {
            if (proto is Sentence)
            {
                dakeObject = (proto as Sentence).Former ?? (IPhrase)EmptyPhrase.Instance;
            }
            else dakeObject = EmptyPhrase.Instance;
        }
        var type1 = sentenceObject.GetPType();
        if (type1 != null && type1.PrimitiveType == PPrimitiveType.Primitive) return false;
        var type2 = dakeObject.GetPType();
        // Both sides must be number types and number-assignable; otherwise the method returns
        // false and emits nothing more.
        if (type1 != null && type1.IsNumberType && type2 != null && type2.IsNumberType && PType.IsNumberAssignable(type1, type2))
        {
            // The result (OperatorCallState, the closure class of this step) is stored back.
            var operation = new OperatorCallState();
            operation.Compiler = this;
            operation.Il = ig;
            operation.Scope = c;
            operation.LeftPhrase = sentenceObject;
            operation.RightPhrase = dakeObject;
            operation.Operator = oper;
            句へ代入する(ig, sentenceObject, operation.EmitOperatorOperands, c);
            return true;
        }
        return false;
    }


    /// <summary>
    /// The scope object comes from argument 1 in a generic scope context, from Load when the
    /// context has a this field, and from the host field otherwise.
    /// </summary>
    void EmitScopeLoad(ILGenerator ig, DelegatingContext context)
    {
        if (context is GenericScopeContext)
        {
            ig.Emit(OpCodes.Ldarg_1);
        }
        else if (context.FindThisField() != null)
        {
            Load(ig, context);
        }
        else
        {
            ig.Emit(OpCodes.Ldsfld, hostField);
        }
    }

    /// <summary>
    /// Maps five numeric types to a parameterless method whose name comes from the string table;
    /// any other type gives null. GetMethod also gives null when the type has no such method.
    /// </summary>
    static MethodInfo FindValueAccessor(Type type, Type valueType)
    {
        if (valueType == WKTypes.Int)
        {
            return type.GetMethod(StringTable.CachedString201(), Type.EmptyTypes);
        }
        if (valueType == WKTypes.Long)
        {
            return type.GetMethod(StringTable.CachedString202(), Type.EmptyTypes);
        }
        if (valueType == WKTypes.Float)
        {
            return type.GetMethod(StringTable.CachedString203(), Type.EmptyTypes);
        }
        if (valueType == WKTypes.Double)
        {
            return type.GetMethod(StringTable.CachedString204(), Type.EmptyTypes);
        }
        if (valueType == WKTypes.Decimal)
        {
            return type.GetMethod(StringTable.CachedString205(), Type.EmptyTypes);
        }
        return null;
    }

    /// <summary>
    /// 強制型変換を含む引数のロードコードを生成します。
    /// </summary>
    void EmitPhraseValue(ILGenerator ig, IPhrase phrase, Type paramNeedType, ScopeContext c)
    {
        Type t1;
        if (phrase is 文字列定数句)
        {
            var stpe = phrase as 文字列定数句;
            t1 = typeof(文字列);
            ig.Emit(OpCodes.Ldstr, stpe.Text);
            ig.Emit(OpCodes.Newobj, t1.GetConstructor(new Type[] { WKTypes.String }));
        }
        else if (phrase is 真値字句)
        {
            t1 = typeof(真偽値);
            ig.Emit(OpCodes.Ldc_I4_1);
            ig.Emit(OpCodes.Newobj, t1.GetConstructor(new Type[] { WKTypes.Boolean }));
        }
        else if (phrase is 偽値字句)
        {
            t1 = typeof(真偽値);
            ig.Emit(OpCodes.Ldc_I4_0);
            ig.Emit(OpCodes.Newobj, t1.GetConstructor(new Type[] { WKTypes.Boolean }));
        }
        else if (phrase is 数値字句<int>)
        {
            var int_ = phrase as 数値字句<int>;
            t1 = typeof(整数);

            ILUtils.EmitFastInt(ig, int_.NumberValue);
            ig.Emit(OpCodes.Newobj, t1.GetConstructor(new Type[] { WKTypes.Int }));
        }
        else if (phrase is 数値字句<long>)
        {
            var long_ = phrase as 数値字句<long>;
            t1 = typeof(長整数);
            ig.Emit(OpCodes.Ldc_I8, long_.NumberValue);
            ig.Emit(OpCodes.Newobj, t1.GetConstructor(new Type[] { WKTypes.Long }));

        }
        else if (phrase is 数値字句<float>)
        {
            var flt_ = phrase as 数値字句<float>;
            t1 = typeof(浮動小数);
            ig.Emit(OpCodes.Ldc_R4, flt_.NumberValue);
            ig.Emit(OpCodes.Newobj, t1.GetConstructor(new Type[] { WKTypes.Float }));
        }
        else if (phrase is 数値字句<double>)
        {
            var dbl_ = phrase as 数値字句<double>;
            t1 = typeof(浮動小数);
            ig.Emit(OpCodes.Ldc_R8, dbl_.NumberValue);
            ig.Emit(OpCodes.Newobj, t1.GetConstructor(new Type[] { WKTypes.Double }));
        }
        else if (phrase is 数値字句<decimal>)
        {
            var dcl = phrase as 数値字句<decimal>;
            t1 = typeof(固定小数);
            EmitConstant(ig, dcl.NumberValue);
            ig.Emit(OpCodes.Newobj, t1.GetConstructor(new Type[] { WKTypes.Decimal }));
        }
        else if (phrase is 無字句)
        {
            t1 = WKTypes.Object;
            EmitPhrase(ig, phrase, c);
        }
        else
        {
            // A value-typed phrase is emitted with EmitPhrase and any other phrase with
            // TryEmitExpression.
            t1 = GetEmitteringPType(phrase, c);
            if (t1.IsValueType) EmitPhrase(ig, phrase, c);
            else TryEmitExpression(ig, phrase, c);
            // A value whose static type is object is converted straight to the parameter type,
            // skipping the numeric and ILanderoValue steps below.
            if (t1 == WKTypes.Object)
            {
                EmitConversion(ig, paramNeedType, t1);
                return;
            }
            else if (WKTypes.数値.IsAssignableFrom(paramNeedType))
            {
                組み込み値オブジェクトから取得する(ig, t1, !paramNeedType.IsValueType);
                return;
            }

            //まだ変換できていない、つまり、PObjectやPNumberの時は変換する
            if (!適切な型か確認する(t1))
            {
                EmitConversion(ig, paramNeedType, t1);
                if (paramNeedType == WKTypes.ILanderoValue) return;
                t1 = WKTypes.ILanderoValue;
            }
        }
        EmitConversion(ig, paramNeedType, t1);
    }

    /// <summary>
    /// Each supported constant is pushed with its matching load opcode; a bool is pushed as 1 or 0.
    /// Any other type, null included, pushes int 0.
    /// </summary>
    static void EmitConstant(ILGenerator ig, object v)
    {
        if (v is int)
        {
            ILUtils.EmitFastInt(ig, (int)v);
        }
        else if (v is long)
        {
            ig.Emit(OpCodes.Ldc_I8, (long)v);
        }
        else if (v is float)
        {
            ig.Emit(OpCodes.Ldc_R4, (float)v);
        }
        else if (v is double)
        {
            ig.Emit(OpCodes.Ldc_R8, (double)v);

        }
        else if (v is string)
        {
            ig.Emit(OpCodes.Ldstr, (string)v);
        }
        else if (v is bool)
        {
            ILUtils.EmitFastInt(ig, (bool)v ? 1 : 0);
        }
        else
        {
            ig.Emit(OpCodes.Ldc_I4_0);
        }
    }

    /// <summary>
    /// Fills the locals for handle arguments that EmitProcedureCall read ahead. Slots of retvals
    /// that need no local are null, match no case and are skipped.
    /// </summary>
    void EmitArgumentBindings(ILGenerator ig, LocalPhraseBase[] locals, ScopeContext c)
    {
        foreach (var local in locals)
        {
            if (local is TypedPhraseEntry)
            {
                EmitObjectArgument(ig, local as TypedPhraseEntry, c);
            }
            else if (local is ListPhraseEntry)
            {
                var list = local as ListPhraseEntry;
                foreach (var entry in list.Entries)
                {
                    EmitObjectArgument(ig, entry, c);
                }
                // The array length is the entry count, and each entry's local is stored at its own
                // position; for 3 entries, newarr 3 is filled at 0, 1 and 2.
                ILUtils.EmitFastInt(ig, list.Entries.Count);
                ig.Emit(OpCodes.Newarr, cellType);
                for (int i = 0; i < list.Entries.Count; i++)
                {
                    var entry = list.Entries[i];
                    ig.Emit(OpCodes.Dup);
                    ILUtils.EmitFastInt(ig, i);
                    ig.Emit(OpCodes.Ldloc, entry.Builder);
                    ig.Emit(OpCodes.Stelem_Ref);
                }
                ig.Emit(OpCodes.Stloc, list.Builder);
            }
            else if (local is ManagedLocalPhrase)
            {
                var valuePhrase = (local as ManagedLocalPhrase).ValuePhrase;
                if (valuePhrase == null)
                {
                    // A managed local with no value phrase gets the string-table text instead of
                    // the phrase's own text.
                    ig.Emit(OpCodes.Ldstr, StringTable.CachedString20());
                }
                else
                {
                    ig.Emit(OpCodes.Ldstr, valuePhrase.ActualText);
                }
                ig.Emit(OpCodes.Newobj, typeof(PLiteral).GetConstructor(new Type[] { WKTypes.String }));
                ig.Emit(OpCodes.Stloc, local.Builder);
            }
            else if (local is TypedLocalPhrase)
            {
                var typed = local as TypedLocalPhrase;
                EmitConvertedPhrase(ig, typed.SourcePhrase, typed.TargetType, c);
                ig.Emit(OpCodes.Stloc, typed.Builder);
            }
        }
    }

    /// <summary>
    /// Pushes the scope, a name string and a value, then constructs ResultType from those three and
    /// stores it in the entry's local. Variable-like phrases pass their text and value, constants
    /// pass the string-table text and their value, and anything else passes its text (or the
    /// string-table text) with null.
    /// </summary>
    void EmitObjectArgument(ILGenerator ig, TypedPhraseEntry entry, ScopeContext c)
    {
        var phrase = entry.Phrase;
        UnwrapPhrase(ref phrase);
        Load(ig, (DelegatingContext)c);
        if (phrase is IVariableToken || phrase is ObjectAccessPhrase || phrase is MathFunctionStylePhrase || phrase is 主序数詞句)
        {
            ig.Emit(OpCodes.Ldstr, phrase.ActualText);
            EmitConvertedPhrase(ig, phrase, entry.SourceType, c);
        }
        else if (phrase is IConstantPhrase)
        {
            ig.Emit(OpCodes.Ldstr, StringTable.CachedString20());
            EmitConvertedPhrase(ig, phrase, entry.SourceType, c);
        }
        else
        {
            ig.Emit(OpCodes.Ldstr, phrase == null ? StringTable.CachedString20() : phrase.ActualText);
            ig.Emit(OpCodes.Ldnull);
        }
        ConstructorInfo constructor;
        // A generic type closed over a TypeBuilder cannot be searched by signature, so the
        // definition's first constructor is mapped onto the closed type with
        // TypeBuilder.GetConstructor.
        if (entry.SourceType is TypeBuilder)
        {
            var constructors = entry.ResultType.GetGenericTypeDefinition().GetConstructors();
            constructor = TypeBuilder.GetConstructor(entry.ResultType, constructors[0]);
        }
        else
        {
            constructor = entry.ResultType.GetConstructor(new Type[] { constructScopeType, WKTypes.String, entry.SourceType });
        }
        ig.Emit(OpCodes.Newobj, constructor);
        ig.Emit(OpCodes.Stloc, entry.Builder);
    }

    /// <summary>
    /// Strips at most one double-quoted wrapper and then one unknown-token wrapper, each only when
    /// its inner phrase is non-null. A quoted phrase around an unknown token is therefore unwrapped
    /// twice.
    /// </summary>
    void UnwrapPhrase(ref IPhrase phrase)
    {
        if (phrase is DoubleQuotedPhrase)
        {
            var quoted = phrase as DoubleQuotedPhrase;
            if (((囲い句)quoted).ActualPhrase != null)
            {
                phrase = ((囲い句)quoted).ActualPhrase;
            }
        }
        if (phrase is IUnknownToken)
        {
            var unknown = phrase as IUnknownToken;
            if (unknown.ActualPhrase != null)
            {
                phrase = unknown.ActualPhrase;
            }
        }
    }
}
