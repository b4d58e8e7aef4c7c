/*
 * Generates MSIL for the assignment side of scripts: storing into array elements, indexers,
 * properties, fields, locals, arguments and closure fields, and it also emits return and jump
 * statements, file references, event raising, anonymous blocks and phrase dispatch. The store
 * routines take a callback that pushes the value being stored; each routine first pushes the
 * receiver and any indices, then calls the callback, then emits the store or setter call, so the
 * callback always lands between target and store. Small state objects (PropertyAssignState,
 * VariableStoreState, LocalStoreState, PhraseEmitState) carry the IL generator, value and scope,
 * and their EmitAction-style methods are what get passed as the callback. Anonymous blocks are
 * compiled to nested types whose Invoke body is emitted under a ClosureEmitter scope, so variable
 * stores inside them go through closure fields.
 */
using Landero.Compiler.Properties;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.Model.Bridge;
using Landero.CoreLibrary;
using Landero.Model.Procedure;
using Landero.Model.TypeModel;
using Landero.TypeModel;
using Utopia.Host;
using System.Collections.Generic;
using System.IO;
using System.Reflection.Emit;
using System.Reflection;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Landero.Compiler {
    /// <summary>
    /// Landeroスクリプトを.NETの中間コードに変換するコンパイラです。
    /// </summary>
    public sealed partial class ScriptFullCompiler {

        #region メソッド

        // 数値配列型となる変数に、1つの式の計算結果か
        // もしくはカンマ区切りの単数もしくは複数の数式の計算結果を代入するコードを生成し、MSILに出力する
        private void EmitArrayElementAssignment(ILGenerator il, IPhrase variablePhrase,
                                                        IPhrase valuePhrase, Action<string> evaluateAssigningCallback, CompileContext scope) {

            // The variable's script type decides the strategy: real arrays use their own indexers,
            // and anything else goes through the generic indexer paths further down.
            PType variableType = variablePhrase.GetPType();

            if (variableType != null && variableType.IsArray) {
                var arrayType = variableType as PTypeArray;
                var baseType = arrayType != null ? arrayType.ElementType : null;
                // Fixed arrays are nested one dimension per level, so a multi-index access walks
                // inward with getters and only the innermost level is set.
                if (arrayType != null && arrayType.IsFixedArray) {
                    this.EmitOperand(il, variablePhrase, WKTypes.配列ベース, scope);

                    Type parameterType;

                    if (valuePhrase is カンマ列挙句) {
                        IPhrase[] valuePhrases = (valuePhrase as カンマ列挙句).GetElements();

                        // Every index except the last selects a sub-array: for a[1,2,3] this emits
                        // two getter calls (for 1 and 2) and casts each result to 配列, then index 3
                        // is pushed and used with the setter below.
                        for (var i = 0; i < valuePhrases.Length - 1; i++) {
                            this.EmitPhraseAsType(il, valuePhrases[i], WKTypes.Int, scope);
                            il.Emit(OpCodes.Callvirt, this.FindItemIndexer(variableType, new Type[] { WKTypes.Int }).GetGetMethod());
                            this.EmitCastValue(il, WKTypes.配列, true);
                        }
                        this.EmitPhraseAsType(il, valuePhrases[valuePhrases.Length - 1], WKTypes.Int, scope);
                    } else {
                        this.EmitPhraseAsType(il, valuePhrase, WKTypes.Int, scope);
                    }

                    // The callback pushes the assigned value after the final index, giving the
                    // stack order receiver, index, value that the int indexer setter expects.
                    evaluateAssigningCallback(null); // 代入するのはint型の値

                    // The pushed value is converted to the element's real type before the setter
                    // call, because the fixed array's setter is typed by its element type.
                    parameterType = this.GetRealType(baseType);
                    this.EmitStaticConvertPType(il, parameterType, true);
                    il.Emit(OpCodes.Callvirt, this.FindItemIndexer(variableType, new Type[] { WKTypes.Int }).GetSetMethod());
                } else { //可変配列と動的配列

                    // Variable and dynamic arrays take all indices at once as an int[]; for a[1,2]
                    // this builds new int[2] and stores 1 at slot 0 and 2 at slot 1.
                    if (valuePhrase is カンマ列挙句) {
                        this.EmitOperand(il, variablePhrase, WKTypes.配列, scope);
                        IPhrase[] valuePhrases = (valuePhrase as カンマ列挙句).GetElements();
                        this.WriteOptimizedLdcI4(il, valuePhrases.Length); // カンマの数分だけ配列の次元数を確保する処理を生成
                        il.Emit(OpCodes.Newarr, WKTypes.Int);
                        for (var i = 0; i < valuePhrases.Length; i++) {
                            var currentPhrase = valuePhrases[i];
                            // Dup keeps the int[] reference on the stack, because Stelem_I4
                            // consumes one copy for each element stored.
                            il.Emit(OpCodes.Dup);
                            this.WriteOptimizedLdcI4(il, i);
                            this.EmitPhraseAsType(il, valuePhrases[i], WKTypes.Int, scope);
                            il.Emit(OpCodes.Stelem_I4);
                        }
                        evaluateAssigningCallback(null); // 代入するのはint型の値
                        // The int[] overload of the indexer is chosen here, matching the index
                        // array built above.
                        il.Emit(OpCodes.Callvirt, this.FindItemIndexer(variableType, new Type[] { typeof(int[]) }).GetSetMethod());
                    } else {// a[2]=n のような場合
                        this.EmitOperand(il, variablePhrase, WKTypes.配列, scope);
                        this.EmitPhraseAsType(il, valuePhrase, WKTypes.Int, scope); // カンマがない場合は、1次元配列とみなす
                        evaluateAssigningCallback(null);
                        il.Emit(OpCodes.Callvirt, this.FindItemIndexer(variableType, new Type[] { WKTypes.Int }).GetSetMethod());
                    }
                }
            } else { // 変数に指標(配列ではない)を代入する場合
                // A non-array target with comma-separated indices still packs them into an int[]
                // and uses the int[] indexer, looked up without a variable type.
                if (valuePhrase is カンマ列挙句) {

                    var valuePhrases = (valuePhrase as カンマ列挙句).GetElements();

                    this.EmitOperand(il, variablePhrase, WKTypes.配列ベース, scope);
                    this.WriteOptimizedLdcI4(il, valuePhrases.Length); // カンマの数分だけ配列の次元数を確保する処理を生成
                    il.Emit(OpCodes.Newarr, WKTypes.Int);
                    for (var i = 0; i < valuePhrases.Length; i++) {
                        var currentPhrase = valuePhrases[i];
                        il.Emit(OpCodes.Dup);
                        this.WriteOptimizedLdcI4(il, i);
                        this.EmitPhraseAsType(il, valuePhrases[i], WKTypes.Int, scope);
                        il.Emit(OpCodes.Stelem_I4);
                    }
                    evaluateAssigningCallback(null); // 代入するのはint型の値
                    il.Emit(OpCodes.Callvirt, this.FindItemIndexer(null, new Type[] { typeof(int[]) }).GetSetMethod());
                } else { // a=n や a<=nのような場合

                    // Three values are pushed in order, the target, the index value and then the
                    // assigned value via the callback, and the static SetIndexerValue helper
                    // performs the store.
                    this.EmitPhrase(il, variablePhrase, scope);
                    this.EmitPhraseValue(il, valuePhrase, scope);
                    evaluateAssigningCallback(null);
                    il.EmitCall(OpCodes.Call, eventHelperType.GetMethod("SetIndexerValue"), null);
                }
            }
        }

        /// <summary>
        /// Used by IsDynamicProperty to decide whether a variant-typed receiver forces late-bound
        /// property access.
        /// </summary>
        private bool IsConstantOrExpressionPhrase(IPhrase phrase) {
            if (phrase is IConstantPhrase) return true;
            if (phrase is IExpressionPhrase) return true;
            return false;
        }

        // 変数に1つの式の計算結果か。もしくはカンマ区切りの単数もしくは式の計算結果を代入するコードを生成し、MSILに出力する
        private void EmitAssignmentByPhrase(ILGenerator il, IPhrase variablePhrase,
                                                      IPhrase valuePhrase, CompileContext scope) {
            // The value phrase and scope are packed into a PropertyAssignState so that
            // EmitPropertyAccess can choose when the value gets pushed, after any receiver it
            // needs.
            PropertyAssignState helper = new PropertyAssignState();
            helper.self = this;
            helper.il = il;
            helper.value = valuePhrase;
            helper.scope = scope;
            EmitPropertyAccess(helper.il, variablePhrase, helper.EmitAction, helper.scope);
        }

        // 変数に1つの式の計算結果か。もしくはカンマ区切りの単数もしくは式の計算結果を代入するコードを生成し、MSILに出力する
        private void EmitPropertyAccess(ILGenerator il, IPhrase variableToken, Action<Type> emitAssigningAction,
                CompileContext scope) {

            // Property targets come either as an access phrase with an explicit receiver or as a
            // bare name, where the receiver is the current instance (argument 0).
            if ((variableToken is 設定項目アクセス句) || (variableToken is 設定項目名字句)) {
                IPhrase targetPhrase = null;
                IPPropertyInfo propertyInfo;

                if (variableToken is 設定項目アクセス句) {
                    var property = variableToken as 設定項目アクセス句;
                    propertyInfo = property.PropertyInfo;
                    targetPhrase = property.ReceiverPhrase;
                } else {
                    var property = variableToken as 設定項目名字句;
                    propertyInfo = property.PropertyInfo;
                    targetPhrase = null;
                }

                // Late-bound path: the stack is built as binder, receiver, property name, value,
                // and setValueMethod performs the assignment by name at run time.
                if (this.IsDynamicProperty(targetPhrase, propertyInfo)) {

                    il.Emit(OpCodes.Ldsfld, this.binderField);

                    if (targetPhrase == null) {
                        il.Emit(OpCodes.Ldarg_0);
                    } else {
                        this.EmitPhrase(il, targetPhrase, scope);
                    }

                    il.Emit(OpCodes.Ldstr, propertyInfo.Name);

                    // Null is passed because the late-bound setter takes the value without a
                    // specific managed type.
                    emitAssigningAction(null);

                    this.EmitMethodCall(il, setValueMethod);
                    return;
                }

                // The setter is resolved per property kind: plugin and managed properties use
                // their reflected set accessor, while procedure-backed properties compile their
                // setter procedure to a method.
                MethodInfo methodInfo = null;
                if (propertyInfo is PPropertyInfoPlugin) {
                    methodInfo = (propertyInfo as PPropertyInfoPlugin).PropertyInfo.GetSetMethod();
                } else if (propertyInfo is PPropertyInfoProcedure) {

                    PPropertyInfoProcedure procedureProperty = propertyInfo as PPropertyInfoProcedure;
                    methodInfo = this.Compile_IL_内部手順(procedureProperty.SetterProcedure);
                } else if (propertyInfo is PPropertyInfoManaged) {
                    methodInfo = (propertyInfo as PPropertyInfoManaged).PropertyInfo.GetSetMethod();
                } else {
                    // Any other property kind returns here without emitting a receiver, a value or
                    // a call.
                    return;// 写せない
                }

                // Only instance setters need a receiver below the value; for a static setter the
                // value is the only argument.
                if (methodInfo.IsStatic == false) {
                    if (targetPhrase == null) {
                        il.Emit(OpCodes.Ldarg_0);
                    } else {
                        // The receiver is converted to the property's declaring type so the setter
                        // call receives an instance of that type.
                        this.ConvertPTypeAndEmitIL(il, targetPhrase, propertyInfo.DeclaringType, scope);
                    }
                }

                // Unlike the late-bound path, the callback is given the property's ManagedType,
                // since a compiled setter expects that parameter type.
                emitAssigningAction(propertyInfo.ManagedType);
                this.EmitMethodCall(il, methodInfo);


                return;
            }

            // Field targets: fields of Construct types are stored directly through their
            // FieldBuilder, and other fields fall back to the late-bound binder.
            if ((variableToken is フィールドアクセス句) || (variableToken is フィールド名字句)) {
                フィールド変数定義 fieldVariable;
                if ((variableToken is フィールドアクセス句)) {
                    var property = variableToken as フィールドアクセス句;
                    fieldVariable = property.FieldVariable;
                } else {
                    var property = variableToken as フィールド名字句;
                    fieldVariable = property.FieldInfo as フィールド変数定義;
                }
                PType parentType = fieldVariable.DeclaringType;
                if (parentType is Construct) {
                    FieldBuilder fieldBuilder = this.constructContexts[parentType as Construct].FindFieldBuilder(fieldVariable);

                    // A static field is stored with Stsfld and needs no receiver, so the value is
                    // pushed straight away.
                    if (fieldBuilder.IsStatic) {
                        emitAssigningAction(this.GetRealType(fieldVariable.ValueType));

                        il.Emit(OpCodes.Stsfld, fieldBuilder);
                    } else {

                        // An instance field needs the receiver first: the explicit receiver
                        // converted to the declaring type, or argument 0 for a bare field name.
                        if (variableToken is フィールドアクセス句) {
                            this.ConvertPTypeAndEmitIL(il, (variableToken as フィールドアクセス句).ReceiverPhrase, fieldVariable.DeclaringType, scope);
                        } else {
                            il.Emit(OpCodes.Ldarg_0);
                        }
                        emitAssigningAction(this.GetRealType(fieldVariable.ValueType));

                        il.Emit(OpCodes.Stfld, fieldBuilder);
                    }
                } else {
                    // Fields of non-Construct types are set by name through the binder, with
                    // ActualPhrases[0] as the target object and the text of ActualPhrases[2] as
                    // the member name.
                    var variableAccessPhrase = variableToken as ObjectAccessPhrase;

                    il.Emit(OpCodes.Ldsfld, this.binderField);
                    this.EmitPhrase(il, variableAccessPhrase.ActualPhrases[0], scope); // Tokenのうち、対象物に取得できるTokenは1つだけの前提だが、とりあえず例外はなしで対処
                    il.Emit(OpCodes.Ldstr, variableAccessPhrase.ActualPhrases[2].ActualText);
                    emitAssigningAction(null);
                    this.EmitMethodCall(il, setValueMethod);
                }
                return;
            }

            #region 変数アクセス句の場合

            // Any other object access is set late-bound by name in the same way; token kinds not
            // matched anywhere in this method produce no IL at all.
            if (variableToken is ObjectAccessPhrase) {
                var variableAccessPhrase = variableToken as ObjectAccessPhrase;

                il.Emit(OpCodes.Ldsfld, this.binderField);
                this.EmitPhrase(il, variableAccessPhrase.ActualPhrases[0], scope); // Tokenのうち、対象物に取得できるTokenは1つだけの前提だが、とりあえず例外はなしで対処
                il.Emit(OpCodes.Ldstr, variableAccessPhrase.ActualPhrases[2].ActualText);
                emitAssigningAction(null);
                this.EmitMethodCall(il, setValueMethod);
                return;
            }

            #endregion

        }

        /// <summary>
        /// Stores into a bare property name using a local as the receiver in place of argument 0;
        /// any phrase other than 設定項目名字句 produces no IL.
        /// </summary>
        private void EmitPropertyStoreFromLocal(ILGenerator il, LocalBuilder arg, IPhrase variablePhrase, IPhrase valuePhrase, CompileContext scope) {
            if (variablePhrase is 設定項目名字句) {
                IPPropertyInfo propertyInfo = (variablePhrase as 設定項目名字句).PropertyInfo;

                // The receiver is null here, so only the property's own IsDynamic flag can select
                // the late-bound path.
                if (this.IsDynamicProperty(null, propertyInfo)) {
                    il.Emit(OpCodes.Ldsfld, binderField);
                    il.Emit(OpCodes.Ldloc, arg);
                    il.Emit(OpCodes.Ldstr, propertyInfo.Name);
                    this.EmitPhraseValue(il, valuePhrase, scope);
                    this.EmitMethodCall(il, setValueMethod);
                    return;
                }
                // For compiled setters the local is pushed as the instance, then the value
                // converted to the property's ManagedType; plugin and procedure setters are called
                // with a plain Call, managed ones through EmitMethodCall.
                il.Emit(OpCodes.Ldloc, arg);
                this.EmitPhraseAsType(il, valuePhrase, propertyInfo.ManagedType, scope);
                if (propertyInfo is PPropertyInfoPlugin) {
                    PPropertyInfoPlugin pluginProperty = propertyInfo as PPropertyInfoPlugin;
                    il.EmitCall(OpCodes.Call, pluginProperty.PropertyInfo.GetSetMethod(), null);
                } else if (propertyInfo is PPropertyInfoProcedure) {
                    PPropertyInfoProcedure procedureProperty = propertyInfo as PPropertyInfoProcedure;
                    il.EmitCall(OpCodes.Call, this.Compile_IL_内部手順(procedureProperty.SetterProcedure), null);
                } else if (propertyInfo is PPropertyInfoManaged) {
                    this.EmitMethodCall(il, (propertyInfo as PPropertyInfoManaged).PropertyInfo.GetSetMethod());
                }
            }
        }

        /// <summary>
        /// A property is treated as dynamic if it is flagged dynamic, or if it has a receiver whose
        /// type is variant and that receiver is a constant or expression phrase; a null receiver
        /// leaves only the flag.
        /// </summary>
        private bool IsDynamicProperty(IPhrase targetPhrase, IPPropertyInfo propertyInfo) {
            bool isDynamic = propertyInfo.IsDynamic;

            if (isDynamic == false) {
                if (targetPhrase != null && PType.IsVariant(targetPhrase.GetPType())) {
                    isDynamic = this.IsConstantOrExpressionPhrase(targetPhrase);
                } else {
                    isDynamic = false;
                }
            }
            return isDynamic;
        }

        /// <summary>
        /// The target variable and value phrase are packed into a VariableStoreState whose
        /// EmitAction becomes the value callback for EmitVariableStore.
        /// </summary>
        void EmitVariableStoreFromPhrase(ILGenerator il, PVariable variable, IPhrase value, CompileContext scope) {
            VariableStoreState helper = new VariableStoreState();
            helper.self = this;
            helper.il = il;
            helper.value = value;
            helper.variable = variable;
            helper.scope = scope;

            EmitVariableStore(helper.il, helper.variable, helper.EmitAction, helper.scope);
        }

        void EmitVariableStore(ILGenerator il, PVariable variable, Action<PType> emitAssigningAction, CompileContext scope) {

            // Inside an anonymous block a ClosureEmitter scope exists; outside one RequiredScope
            // gives null, which is why it is checked.
            ClosureEmitter classScope = scope.RequiredScope<ClosureEmitter>();
            if (classScope != null) {
                // Captured variables are checked before the variable kind, so a captured local or
                // argument is written to the closure field and not to its own slot.
                if (classScope.IsCaptured(variable)) {
                    this.EmitClosureFieldStore(il, variable, emitAssigningAction, classScope);
                    return;
                }
            }



            // ローカル変数の場合
            if ((variable is PLocalVariable)) {
                // The value is pushed first, and a local is declared on its first store using its
                // real type, so later stores reuse the same LocalBuilder.
                PLocalVariable localVariable = variable as PLocalVariable;

                emitAssigningAction(null);
                LocalBuilder local;
                if (!scope.TryGetLocal(localVariable, out local)) {
                    local = scope.DeclareLocal(il, this.GetRealType(localVariable.ValueType), localVariable);
                }
                il.Emit(OpCodes.Stloc, local);
                return;
            }

            // 手順の引数だった場合
            if (variable is PArgVariable) {
                // By-reference arguments hold an address: it is loaded before the value so the
                // indirect store emitted by WriteOptimizedLdind (with true) has address then
                // value; plain arguments use Starg.
                PArgVariable argVariable = variable as PArgVariable;
                short varIndex = scope.GetArgument(variable as PArgVariable);

                if (argVariable.IsByRef) {
                    WriteOptimizedLdarg(il, varIndex);
                    emitAssigningAction(null);
                    this.WriteOptimizedLdind(il, this.GetRealType(argVariable.ValueType), true);
                } else {
                    emitAssigningAction(null);
                    il.Emit(OpCodes.Starg, varIndex);
                }
                return;
            }

            // フィールド変数
            if (variable is フィールド変数定義) {
                // Field variables use the FieldBuilder found through the scope; static ones need
                // no receiver.
                FieldBuilder fieldBuilder = scope.FindFieldBuilder(variable as フィールド変数定義);

                if (fieldBuilder.IsStatic) {
                    emitAssigningAction(null);
                    il.Emit(OpCodes.Stsfld, fieldBuilder);
                } else {
                    // Inside a block, argument 0 is the block object, so the owning instance is
                    // loaded from the block's closure field (myObject) and the variable is
                    // recorded as captured.
                    if (classScope != null) {
                        il.Emit(OpCodes.Ldarg_0);
                        il.Emit(OpCodes.Ldfld, classScope.closureField);
                        emitAssigningAction(null);
                        il.Emit(OpCodes.Stfld, fieldBuilder);
                        classScope.AddCapturedVariable(variable);
                    } else {
                        // Outside a block, argument 0 is the owning instance and serves as the
                        // receiver; variable kinds not handled above emit nothing.
                        il.Emit(OpCodes.Ldarg_0);
                        emitAssigningAction(null);
                        il.Emit(OpCodes.Stfld, fieldBuilder);
                    }
                }
            }
        }

        void EmitClosureFieldStore(ILGenerator il, PVariable variable, Action<PType> emitAssigningAction, ClosureEmitter scope) {

            // The closure field for the variable is fetched or defined on the block's class with
            // the variable's real type; argument 0 is the block object whose Invoke is being
            // emitted.
            FieldBuilder fieldBuilder = scope.GetOrDefineField(variable, this.GetRealType(variable.ValueType));

            il.Emit(OpCodes.Ldarg_0);
            emitAssigningAction(null);
            il.Emit(OpCodes.Stfld, fieldBuilder);


        }




        /// <summary>
        /// Writes the value of an existing local into a script variable, packing the local into a
        /// LocalStoreState whose EmitAction becomes the callback.
        /// </summary>
        void EmitLocalVariableStore(ILGenerator il, PVariable variable, LocalBuilder localBuilder, CompileContext scope) {
            LocalStoreState helper = new LocalStoreState();
            helper.il = il;
            helper.localBuilder = localBuilder;
            helper.self = this;
            helper.variable = variable;

            EmitVariableStore(helper.il, helper.variable, helper.EmitAction, scope);
        }

        /// <summary>
        /// Stores a local's value into whatever the phrase names: a variable, an object access, or
        /// a function-style phrase treated as array element assignment; other phrases emit nothing.
        /// </summary>
        void EmitPhraseStoreToLocal(ILGenerator il, IPhrase phrase, LocalBuilder localBuilder, CompileContext scope) {
            PhraseEmitState helper = new PhraseEmitState();
            helper.il = il;
            helper.localBuilder = localBuilder;


            // The phrase is passed by ref, so the type tests below see the phrase UnwrapPhrase
            // leaves behind.
            this.UnwrapPhrase(ref phrase);
            //変数ノード
            if (phrase is IVariableToken) {
                PVariable variable = (phrase as IVariableToken).Variable;
                EmitLocalVariableStore(helper.il, variable, helper.localBuilder, scope);
            } else if (phrase is ObjectAccessPhrase) {
                EmitPropertyAccess(helper.il, phrase, helper.EmitActionEX, scope);
            } else if (phrase is MathFunctionStylePhrase) {
                MathFunctionStylePhrase function = phrase as MathFunctionStylePhrase;
                EmitArrayElementAssignment(helper.il, function.FunctionName, function.ParameterPhrase, helper.EvaluateAssigningValue, scope);
            }
        }


        /// <summary>
        /// Only casts the statement and emits no IL; the cast throws InvalidCastException for any
        /// other statement type.
        /// </summary>
        private void EmitTargetLimitedStatement(ILGenerator il, IStatement statement, CompileContext scope) {

            var whenStatement = (対象限定文)statement;
        }
        private void EmitReturnStatement(ILGenerator il, IStatement statement, CompileContext scope) {

            返す文 syntax = statement as 返す文;

            // With a value outside a block, the value is converted to the procedure's real return
            // type, and a return type of Object gets the value boxed using the phrase's own real
            // type.
            if (syntax.ReturnPhrase != null) {
                ClosureEmitter classScope = scope.RequiredScope<ClosureEmitter>();
                PType returnType = ((手順定義)scope.Procedure).ReturnValueType;
                Type returnTypeName = GetRealType(returnType);

                if (classScope == null) {
                    this.EmitPhraseAsType(il, syntax.ReturnPhrase, returnTypeName, scope);
                    if (returnTypeName == WKTypes.Object) {
                        il.Emit(OpCodes.Box, GetRealType(syntax.ReturnPhrase.GetPType()));
                    }
                } else {
                    // Inside a block the value is returned from Invoke<T>, so it is pushed as
                    // object and turned into T with Unbox_Any when the procedure's return type is
                    // a value type, otherwise with Castclass.
                    this.EmitPhraseAsType(il, syntax.ReturnPhrase, WKTypes.Object, scope);
                    if (returnTypeName.IsValueType) {
                        il.Emit(OpCodes.Unbox_Any, classScope.GenericParameter);
                    } else {
                        il.Emit(OpCodes.Castclass, classScope.GenericParameter);
                    }
                }
            } else {
                // A bare return from a function or from a procedure that has a return value still
                // needs something on the stack for Ret, so null is pushed.
                if ((scope.Procedure.Kind == ProcedureKinds.関数) || (((手順定義)scope.Procedure).HasReturnValue)) {
                    il.Emit(OpCodes.Ldnull);
                }
            }
            il.Emit(OpCodes.Ret);
            // The flag records that this path leaves the code, and it is set by the jump
            // statements below as well.
            scope.HasReturnStatement = true;
        }

        /// <summary>
        /// Jumps to the scope's end label; HasReturnStatement is set here too because control
        /// leaves the current statement list.
        /// </summary>
        private void EmitJumpToEndLabel(ILGenerator il, IStatement statement, CompileContext scope) {
            il.Emit(OpCodes.Br, scope.EndLabel);
            scope.HasReturnStatement = true;

        }

        /// <summary>
        /// Jumps to the scope's continue label and likewise sets HasReturnStatement.
        /// </summary>
        private void EmitJumpToContinueLabel(ILGenerator il, IStatement statement, CompileContext scope) {
            il.Emit(OpCodes.Br, scope.ContinueLabel);
            scope.HasReturnStatement = true;

        }

        private void EmitReferStatement(ILGenerator il, IStatement statement, CompileContext scope) {
            var fileStatement = (ReferStatement)statement;
            GlobalClassEmitter fileCompileHelper = scope.RequiredScope<GlobalClassEmitter>();
            // The referenced file name is resolved relative to the directory of the source file
            // being compiled.
            string file = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(fileCompileHelper.SourceFile.FullPath), fileStatement.FileName));
            //import plugin file
            if ((!string.IsNullOrEmpty(PluginManager.PluginsPath))) {
                if (!File.Exists(file)) {
                    string pluginFile = Path.GetFullPath(Path.Combine(PluginManager.PluginsPath, fileStatement.FileName));
                    if (File.Exists(pluginFile)) {
                        file = pluginFile;
                    }
                }
            }

            // Loaded files are matched by index name, compared case-insensitively with the current
            // culture, against every LanderoFile among the source's referenced namespaces.
            string indexName = LanderoFile.GetIndexName(fileCompileHelper.SourceFile.GetAbstrutePath(file));

            LanderoFile importedFile = null;
            foreach (IPNamespace ns in fileCompileHelper.SourceFile.References.Namespaces.Values) {
                if (ns is LanderoFile && (ns as LanderoFile).IndexName.Equals(indexName, StringComparison.CurrentCultureIgnoreCase)) {
                    importedFile = ns as LanderoFile;
                    break;
                }
            }
            //コンパイル済のファイルがあった
            if (importedFile != null) {
                // A matched file is run by calling its method builder with argument 0 as the
                // single argument; the dictionary lookup throws if no builder was registered for
                // it.
                MethodBuilder builder = fileCompileHelper.methodBuilders[importedFile];

                il.Emit(OpCodes.Ldarg_0);

                il.EmitCall(OpCodes.Call, builder, null);

                return;
            }
            //ファイルが見つからない場合
            this.EmitPhrase(il, fileStatement.Sentence, scope);

        }

        private void EmitSetPropertyStatement(ILGenerator il, IStatement statement, CompileContext scope) {
            var setPropertyStatement = (statement as SetPropertyValueStatement);
            IPhrase variablePhrase;
            // The phrase marked with を is the target and the phrase marked with へ is the value
            // assigned to it.
            setPropertyStatement.Sentence.TryGetPhrase("を", out variablePhrase);
            IPhrase valuePhrase;
            setPropertyStatement.Sentence.TryGetPhrase("へ", out valuePhrase);

            this.EmitAssignmentByPhrase(il, variablePhrase, valuePhrase, scope);



        }

        /// <summary>
        /// Loads this object's delegate field for the event and invokes it with the current
        /// instance as sender and null as the second argument.
        /// </summary>
        private void EmitRaiseEventStatement(ILGenerator il, IStatement statement, CompileContext scope) {
            var eventStatement = statement as RaiseEventStatement;

            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, this.constructEventFields[eventStatement.ConstructEvent]);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldnull);
            il.Emit(OpCodes.Callvirt, typeof(LanderoEventHandler).GetMethod("Invoke"));

        }


        /// <summary>
        /// Emits nothing for empty statements.
        /// </summary>
        private void EmitEmptyStatement(ILGenerator il, IStatement statement, CompileContext scope) {

        }

        /// <summary>
        /// Reports the statement at its range as not supported for full compilation and pushes
        /// null.
        /// </summary>
        private void EmitUnsupportedStatement(ILGenerator il, IStatement statement, CompileContext scope) {
            this.SpacingErrorList("フルコンパイルに対応していない文です。", scope, statement.Range);
            il.Emit(OpCodes.Ldnull);
        }

        /// <summary>
        /// Returns true because null has been pushed; EmitPhrase pushes its own null only when a
        /// handler returns false.
        /// </summary>
        bool EmitUnsupportedExpression(ILGenerator il, IPhrase phrase, CompileContext scope) {
            this.SpacingErrorList("フルコンパイルに対応していない式です。", scope, phrase.Range);
            il.Emit(OpCodes.Ldnull);
            return true;
        }
        /// <summary>
        /// Same contract as EmitUnsupportedExpression: the error is recorded, null is pushed and
        /// true reports that a value is on the stack.
        /// </summary>
        bool EmitUnsupportedPhrase(ILGenerator il, IPhrase phrase, CompileContext scope) {
            this.SpacingErrorList("フルコンパイルに対応していない式です。", scope, phrase.Range);
            il.Emit(OpCodes.Ldnull);
            return true;
        }

        /// <summary>
        /// Compiles a block phrase into a nested class implementing ILanderoDelegate, then emits
        /// code that constructs it and wraps it in a 匿名手順 together with the current scope.
        /// </summary>
        private bool EmitAnonymousBlock(ILGenerator il, IPhrase phrase, CompileContext scope) {

            BlockState data = new BlockState();

            var block = (phrase as ブロック句);
            // The counter rises by one per block so nested type names stay unique: the first block
            // becomes Block_1, the next Block_2.
            this.blockCounter = this.blockCounter + 1;

            var classBuilder = scope.RequiredScope<TypeEmitter>().typeBuilder.DefineNestedType("Block_" + this.blockCounter);

            classBuilder.AddInterfaceImplementation(typeof(ILanderoDelegate));
            var selfType = this.GetRealType(scope.DeclaringType);
            // myObject holds the instance that created the block; code in the block reaches the
            // owner's fields through it.
            FieldBuilder myObjectField = classBuilder.DefineField("myObject", selfType, FieldAttributes.Private);
            // Invoke implements ILanderoDelegate: it is generic in T, takes (IScope, object[]
            // args) and returns T, and args is marked with ParamArrayAttribute.
            MethodBuilder methodBuilder = classBuilder.DefineMethod("Invoke", MethodAttributes.Public | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot);
            // InitLocals zeroes the locals, including the T local used for the default return
            // value.
            methodBuilder.InitLocals = true;
            var generics = methodBuilder.DefineGenericParameters("T");

            var blockIL = methodBuilder.GetILGenerator();
            methodBuilder.SetParameters(typeof(IScope), typeof(object[]));
            methodBuilder.SetReturnType(generics[0]);
            var paramBuilder = methodBuilder.DefineParameter(2, ParameterAttributes.None, "args");
            var cab = new CustomAttributeBuilder(typeof(ParamArrayAttribute).GetConstructor(Type.EmptyTypes), new Object[0]);
            paramBuilder.SetCustomAttribute(cab);
            LocalBuilder local = blockIL.DeclareLocal(generics[0]);

            // The ClosureEmitter carries the block's class and T, so return statements can cast to
            // T and captured variables become fields of this class.
            var blockClassScope = new ClosureEmitter(scope, classBuilder, generics[0]);
            blockClassScope.closureField = myObjectField;

            // Argument 2 is the args array (0 is the block object, 1 the IScope), and it is stored
            // into the local the closure scope prepares for it.
            data.lastVariable = blockClassScope.PutLoadedArrayToLocal(blockIL);
            blockIL.Emit(OpCodes.Ldarg_2);
            blockIL.Emit(OpCodes.Stloc, data.lastVariable);
            blockClassScope.SetScope(new CodeEmitAction(data.EmitScope));
            this.EmitStatements(blockIL, block.Statements, blockClassScope);
            // Labels left pending by the block's statements are marked here so that jumps to them
            // land before the default return.
            if (blockClassScope.PendingStatements != null) {
                this.MarkLabel(blockClassScope.PendingStatements, blockIL);
            }

            // Falling off the end returns default(T): Initobj on the local gives 0 for T = int and
            // null for a reference type.
            blockIL.Emit(OpCodes.Ldloca, local);

            blockIL.Emit(OpCodes.Initobj, generics[0]);

            blockIL.Emit(OpCodes.Ldloc, local);

            blockIL.Emit(OpCodes.Ret);

            // Constructor parameters are the owner's type first, then one per closure field in
            // FieldsByVariable order.
            var parameterTypes = new List<Type> { selfType };

            bool isUIThread = false;
            // The block is flagged for the main thread if any closure field's variable type has
            // AsUIThread set.
            if (blockClassScope.FieldsByVariable != null) foreach (var e in blockClassScope.FieldsByVariable) {
                    parameterTypes.Add(e.Value.FieldType);
                    if (e.Key.ValueType != null && e.Key.ValueType.AsUIThread) {
                        isUIThread = true;
                    }
                }
            // Only the first captured variable that has a ValueType is examined; the loop breaks
            // on it whether or not it is a UI-thread type.
            if (blockClassScope.CapturedVariables != null) foreach (var pvar in blockClassScope.CapturedVariables) {
                    if (pvar.ValueType != null) {
                        if (pvar.ValueType.AsUIThread == false) {
                            break;
                        }
                        isUIThread = true;
                        break;
                    }

                }
            if (isUIThread) {
                var cab2 = new CustomAttributeBuilder(typeof(メインスレッドAttribute).GetConstructor(Type.EmptyTypes), new Object[0]);
                classBuilder.SetCustomAttribute(cab2);
            }

            // Constructor arguments are stored in the order they were listed: argument 1 goes to
            // myObject, and each next argument goes to the next field.
            ConstructorBuilder constructor = classBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, parameterTypes.ToArray());
            constructor.InitLocals = true;
            ILGenerator constructorIL = constructor.GetILGenerator();
            short j = 0;
            constructorIL.Emit(OpCodes.Ldarg_0);
            this.WriteOptimizedLdarg(constructorIL, j += 1);
            constructorIL.Emit(OpCodes.Stfld, myObjectField);

            #region local variable

            // This loop walks FieldsByVariable in the same order as the parameter list above,
            // which keeps each argument paired with its own field.
            if (blockClassScope.FieldsByVariable != null) foreach (var e in blockClassScope.FieldsByVariable) {
                    constructorIL.Emit(OpCodes.Ldarg_0);
                    this.WriteOptimizedLdarg(constructorIL, j += 1);
                    constructorIL.Emit(OpCodes.Stfld, e.Value);
                }
            #endregion

            constructorIL.Emit(OpCodes.Ret);
            // The nested type is finalized here, after its Invoke and constructor bodies have been
            // emitted.
            classBuilder.CreateType();

            // The stack order must match the 匿名手順(IScope, ILanderoDelegate) constructor: the
            // scope first, then the constructed block object.
            this.EmitScopeParameter(il, scope);

            // Argument 0 of the enclosing method is the owner object passed first to the
            // constructor, followed by the current value of each captured variable in
            // FieldsByVariable order.
            il.Emit(OpCodes.Ldarg_0);
            if (blockClassScope.FieldsByVariable != null) foreach (var e in blockClassScope.FieldsByVariable) {
                    this.ViewVariable(il, e.Key, scope);
                }

            // The block object is created on top of the scope pushed above, and both are passed to
            // the 匿名手順(IScope, ILanderoDelegate) constructor.
            il.Emit(OpCodes.Newobj, constructor);
            var delegateConstructorInfo = typeof(CoreLibrary.匿名手順).GetConstructor(new Type[] { typeof(IScope), typeof(ILanderoDelegate) });
            il.Emit(OpCodes.Newobj, delegateConstructorInfo);

            return true;
        }

        private void EmitPhrase(ILGenerator il, IPhrase phrase, CompileContext scope) {
            EvalPhraseHandler handler;
            // Handlers are chosen by PhraseType; a handler returning false pushed no value, so
            // null is pushed so that every phrase leaves one value, and a phrase type with no
            // handler throws.
            if (this.evalPhraseHandlers.TryGetValue(phrase.PhraseType, out handler)) {
                if (handler(il, phrase, scope) == false) {
                    il.Emit(OpCodes.Ldnull);
                }
            } else {
                throw new InvalidOperationException("「" + phrase.Text + "」の中間コードを生成できません。");
            }
        }

        /// <summary>
        /// Dispatches on the phrase inside the enclosing 囲い句 and returns the handler's result
        /// without adding a null, leaving that to the caller.
        /// </summary>
        private bool EmitEnclosedPhrase(ILGenerator il, IPhrase phrase, CompileContext scope) {
            var enclosedPhrase = phrase as 囲い句;
            EvalPhraseHandler handler = this.FindPhraseHandler(enclosedPhrase.ActualPhrase);
            return handler != null && handler(il, enclosedPhrase.ActualPhrase, scope);
        }

        /// <summary>
        /// A null phrase is looked up as PhraseTypes.None; a phrase type with no registered handler
        /// throws.
        /// </summary>
        private EvalPhraseHandler FindPhraseHandler(IPhrase phrase) {
            PhraseTypes phraseType;
            if (phrase != null) {
                phraseType = phrase.PhraseType;
            } else {
                phraseType = PhraseTypes.None;
            }
            EvalPhraseHandler handler;
            if (this.evalPhraseHandlers.TryGetValue(phraseType, out handler)) {
                return handler;
            }
            throw new InvalidOperationException("「" + phrase.Text + "」の中間コードを生成できません。");
        }

        /// <summary>
        /// Uses the typed overload with a null type, so no target type is requested for the value.
        /// </summary>
        private bool EmitPhraseAsValue(ILGenerator il, IPhrase phrase, CompileContext scope) {
            return this.EmitPhraseAsValue(il, phrase, null, scope);
        }

        #endregion
    }
}
