/*
 * Turns a parsed Landero script into .NET types through Reflection.Emit. The constructor fills two
 * dispatch tables, one for expressions and one for statements, that map each phrase kind to its
 * Emit method, plus a table mapping Japanese particles to attribute types. DefineConstructType is
 * the second stage. For each construct it creates a TypeBuilder, then its events with thread-safe
 * add/remove accessors, then its constructors, defining base constructs and interfaces first.
 * BuildTypeMembers is the third stage; it adds fields, sets the base type and defines procedures
 * and properties. It reads the shared dictionaries filled by DefineConstructType, so the second
 * stage must run first for every construct involved.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Landero.Model;
using OpCode = System.Reflection.Emit.OpCodes;
using Landero.TypeModel;

namespace Landero.Compiler
{
    /// <summary>
    /// Landeroスクリプト(LanderoFile)をコンパイルするためのコンパイラ
    /// </summary>
    public sealed partial class ScriptFullCompiler
    {
        //ハンドラ呼び出し用リスト
        private DelegateList<StatementHandler> statementHandlers;
        //式評価ハンドラ呼び出し用リスト
        private DelegateList<EvalPhraseHandler> evalPhraseHandlers = new DelegateList<EvalPhraseHandler>();

        private ModuleBuilder moduleBuilder;
        private TypeBuilder mainTypeBuilder;
        private TypeBuilder globalTypeBuilder;
        private ILGenerator globalCtorGenerator;
        private FieldBuilder binderField;
        private MethodBuilder makeBinderMethod;
        private TypeBuilder particleFieldsBuilder;
        private LanderoFile rootFile;
        private int errorCount;
        private int blockCounter;
        private static MethodInfo invokeSixArgMethod;
        private static MethodInfo invokeEightArgMethod;

        //オプションパラメータ
        public CompileOptions Parameter = new CompileOptions();

        //コンパイル中に作成したもののインスタンスを保存しておくフィールドたち
        private readonly PType arrayType = PluginManager.ConvertType(WKTypes.配列);

        /// <summary>
        /// Lookup tables filled while types are being defined and read by later stages, so every
        /// member is created once and later referenced through the same builder object.
        /// </summary>
        private Dictionary<Procedure, MethodBuilder> methodBuilders = new Dictionary<Procedure, MethodBuilder>();
        /// <summary>
        /// One TypeEmitter per construct, added by DefineConstructType; it both caches repeat
        /// requests and lets BuildTypeMembers find the builder of a construct and of its base.
        /// </summary>
        private Dictionary<Construct, TypeEmitter> constructContexts = new Dictionary<Construct, TypeEmitter>();
        /// <summary>
        /// Every constructor procedure mapped to its ConstructorBuilder, whatever its parameter
        /// list.
        /// </summary>
        private Dictionary<FixedProcedure, ConstructorBuilder> fixedProcedureCtors = new Dictionary<FixedProcedure, ConstructorBuilder>();
        /// <summary>
        /// Only a construct's parameterless constructor, which is either declared or added as the
        /// default one.
        /// </summary>
        private Dictionary<Construct, ConstructorBuilder> constructCtors = new Dictionary<Construct, ConstructorBuilder>();
        private Dictionary<PType, FieldBuilder> typeFieldBuilders = new Dictionary<PType, FieldBuilder>();
        /// <summary>
        /// Every TypeEmitter in the order DefineConstructType created it, so base constructs and
        /// implemented interfaces come before the constructs that use them.
        /// </summary>
        private List<TypeEmitter> scopeList = new List<TypeEmitter>();

        /// <summary>
        /// Maps a particle word to the attribute type that marks the matching parameter role.
        /// </summary>
        private Dictionary<string, Type> attributeTypes = new Dictionary<string, Type>();
        private Dictionary<string, FieldBuilder> StringArrayFields = new Dictionary<string, FieldBuilder>();
        private Dictionary<FieldBuilder, string[]> stringTableFields = new Dictionary<FieldBuilder, string[]>();
        /// <summary>
        /// Backing delegate field of each construct event, set when the event is defined.
        /// </summary>
        private Dictionary<ConstructEvent, FieldBuilder> constructEventFields = new Dictionary<ConstructEvent, FieldBuilder>();

        /// <summary>
        /// コンパイルエラーが発生したときのハンドラ
        /// </summary>
        public event CompileErrorHandler CompileError;

        /// <summary>
        /// Both handler tables are built before the particle map; every key added here is distinct,
        /// so the Dictionary.Add calls cannot throw on a duplicate.
        /// </summary>
        public ScriptFullCompiler()
        {
            RegisterStatementHandlers();
            RegisterPhraseHandlers();

            attributeTypes.Add("を", typeof(をAttribute));

            attributeTypes.Add("へ", typeof(へAttribute));
            // "に" and "へ" share one attribute type, so both particles mark the same parameter
            // role.
            attributeTypes.Add("に", typeof(へAttribute));
            attributeTypes.Add("という", typeof(というAttribute));
            attributeTypes.Add("として", typeof(としてAttribute));
            attributeTypes.Add("から", typeof(からAttribute));
            attributeTypes.Add("まで", typeof(までAttribute));
            attributeTypes.Add("だけ", typeof(だけAttribute));
            attributeTypes.Add("で", typeof(でAttribute));
            attributeTypes.Add("が", typeof(がAttribute));
            attributeTypes.Add("と", typeof(とAttribute));
            attributeTypes.Add("文字", typeof(文字Attribute));
        }

        private void RegisterPhraseHandlers()
        {
            // Replaces the list created by the field initializer, so only the entries added below
            // are in the table.
            evalPhraseHandlers = new DelegateList<EvalPhraseHandler>();
            // Several phrase kinds share one handler, which then has to tell them apart itself,
            // e.g. Enclosed and EnclosedList, Equal and NotEqual, Increment and Decrement, and the
            // four string kinds.
            evalPhraseHandlers.Add(PhraseTypes.Enclosed, new EvalPhraseHandler(this.EmitEnclosedPhrase));
            evalPhraseHandlers.Add(PhraseTypes.EnclosedList, new EvalPhraseHandler(this.EmitEnclosedPhrase));
            evalPhraseHandlers.Add(PhraseTypes.Literal, new EvalPhraseHandler(this.EmitLiteral));
            evalPhraseHandlers.Add(PhraseTypes.LiteralList, new EvalPhraseHandler(this.EmitLiteral));
            evalPhraseHandlers.Add(PhraseTypes.Addition, new EvalPhraseHandler(this.EmitAddition));
            evalPhraseHandlers.Add(PhraseTypes.Subtraction, new EvalPhraseHandler(this.EmitSubtraction));
            evalPhraseHandlers.Add(PhraseTypes.Multiplication, new EvalPhraseHandler(this.EmitMultiplication));
            evalPhraseHandlers.Add(PhraseTypes.Division, new EvalPhraseHandler(this.EmitDivision));
            evalPhraseHandlers.Add(PhraseTypes.Remainder, new EvalPhraseHandler(this.EmitRemainder));
            evalPhraseHandlers.Add(PhraseTypes.Negation, new EvalPhraseHandler(this.EmitNegation));
            evalPhraseHandlers.Add(PhraseTypes.ValuePhrase, new EvalPhraseHandler(this.EmitPhraseAsValue));
            evalPhraseHandlers.Add(PhraseTypes.AnonymousBlock, new EvalPhraseHandler(this.EmitAnonymousBlock));
            evalPhraseHandlers.Add(PhraseTypes.StringConcat, new EvalPhraseHandler(this.EmitStringConcat));
            evalPhraseHandlers.Add(PhraseTypes.Comparison, new EvalPhraseHandler(this.EmitComparison));
            evalPhraseHandlers.Add(PhraseTypes.Power, new EvalPhraseHandler(this.EmitPower));
            evalPhraseHandlers.Add(PhraseTypes.LogicalOperation, new EvalPhraseHandler(this.EmitLogicalOperation));
            evalPhraseHandlers.Add(PhraseTypes.Equal, new EvalPhraseHandler(this.EmitEquality));
            evalPhraseHandlers.Add(PhraseTypes.NotEqual, new EvalPhraseHandler(this.EmitEquality));
            evalPhraseHandlers.Add(PhraseTypes.Not, new EvalPhraseHandler(this.EmitNot));
            evalPhraseHandlers.Add(PhraseTypes.TypeCheck, new EvalPhraseHandler(this.EmitTypeCheck));
            evalPhraseHandlers.Add(PhraseTypes.Number, new EvalPhraseHandler(this.EmitNumber));
            evalPhraseHandlers.Add(PhraseTypes.RawString, new EvalPhraseHandler(this.EmitString));
            evalPhraseHandlers.Add(PhraseTypes.MultilineString, new EvalPhraseHandler(this.EmitString));
            evalPhraseHandlers.Add(PhraseTypes.StringTemplate, new EvalPhraseHandler(this.EmitString));
            evalPhraseHandlers.Add(PhraseTypes.String, new EvalPhraseHandler(this.EmitString));
            evalPhraseHandlers.Add(PhraseTypes.Variable, new EvalPhraseHandler(this.EmitVariable));
            evalPhraseHandlers.Add(PhraseTypes.VariableReference, new EvalPhraseHandler(this.EmitVariable));
            evalPhraseHandlers.Add(PhraseTypes.Field, new EvalPhraseHandler(this.EmitField));
            evalPhraseHandlers.Add(PhraseTypes.This, new EvalPhraseHandler(this.EmitThis));
            evalPhraseHandlers.Add(PhraseTypes.Null, new EvalPhraseHandler(this.EmitNull));
            evalPhraseHandlers.Add(PhraseTypes.Empty, new EvalPhraseHandler(this.EmitNull));
            evalPhraseHandlers.Add(PhraseTypes.Boolean, new EvalPhraseHandler(this.EmitBoolean));
            evalPhraseHandlers.Add(PhraseTypes.Date, new EvalPhraseHandler(this.EmitDate));
            evalPhraseHandlers.Add(PhraseTypes.ArrayLiteral, new EvalPhraseHandler(this.EmitArrayLiteral));
            evalPhraseHandlers.Add(PhraseTypes.ProcedureReference, new EvalPhraseHandler(this.EmitProcedureReference));
            evalPhraseHandlers.Add(PhraseTypes.Parameter, new EvalPhraseHandler(this.EmitParameter));
            evalPhraseHandlers.Add(PhraseTypes.GlobalVariable, new EvalPhraseHandler(this.EmitGlobalVariable));
            evalPhraseHandlers.Add(PhraseTypes.Property, new EvalPhraseHandler(this.EmitProperty));
            evalPhraseHandlers.Add(PhraseTypes.Lambda, new EvalPhraseHandler(this.EmitLambda));
            evalPhraseHandlers.Add(PhraseTypes.Cast, new EvalPhraseHandler(this.EmitCast));
            evalPhraseHandlers.Add(PhraseTypes.TypeReference, new EvalPhraseHandler(this.EmitTypeReference));
            evalPhraseHandlers.Add(PhraseTypes.TypeName, new EvalPhraseHandler(this.EmitTypeName));
            evalPhraseHandlers.Add(PhraseTypes.Element, new EvalPhraseHandler(this.EmitElement));
            evalPhraseHandlers.Add(PhraseTypes.Range, new EvalPhraseHandler(this.EmitRange));
            evalPhraseHandlers.Add(PhraseTypes.LocalVariable, new EvalPhraseHandler(this.EmitLocalVariable));
            evalPhraseHandlers.Add(PhraseTypes.Counter, new EvalPhraseHandler(this.EmitCounter));
            evalPhraseHandlers.Add(PhraseTypes.EventArgument, new EvalPhraseHandler(this.EmitEventArgument));
            evalPhraseHandlers.Add(PhraseTypes.Increment, new EvalPhraseHandler(this.EmitIncrement));
            evalPhraseHandlers.Add(PhraseTypes.Decrement, new EvalPhraseHandler(this.EmitIncrement));
            evalPhraseHandlers.Add(PhraseTypes.Percent, new EvalPhraseHandler(this.EmitPercent));
            evalPhraseHandlers.Add(PhraseTypes.Await, new EvalPhraseHandler(this.EmitAwait));
            evalPhraseHandlers.Add(PhraseTypes.Dictionary, new EvalPhraseHandler(this.EmitDictionary));
            evalPhraseHandlers.Add(PhraseTypes.List, new EvalPhraseHandler(this.EmitList));
            evalPhraseHandlers.Add(PhraseTypes.NewObject, new EvalPhraseHandler(this.EmitNewObject));
            evalPhraseHandlers.Add(PhraseTypes.Color, new EvalPhraseHandler(this.EmitColor));
            evalPhraseHandlers.Add(PhraseTypes.Unit, new EvalPhraseHandler(this.EmitUnit));
            evalPhraseHandlers.Add(PhraseTypes.Condition, new EvalPhraseHandler(this.EmitCondition));
            evalPhraseHandlers.Add(PhraseTypes.ObjectAccess, new EvalPhraseHandler(this.EmitObjectAccess));
            evalPhraseHandlers.Add(PhraseTypes.DynamicNoun, new EvalPhraseHandler(this.EmitDynamicNounAccess));
            evalPhraseHandlers.Add(PhraseTypes.PropertyAccess, new EvalPhraseHandler(this.EmitPropertyAccess));
            evalPhraseHandlers.Add(PhraseTypes.Indexer, new EvalPhraseHandler(this.EmitIndexerAccess));
            evalPhraseHandlers.Add(PhraseTypes.OrdinalAccess, new EvalPhraseHandler(this.EmitOrdinalAccess));
            evalPhraseHandlers.Add(PhraseTypes.OrdinalVerb, new EvalPhraseHandler(this.EmitOrdinalVerb));
            evalPhraseHandlers.Add(PhraseTypes.OrdinalIndex, new EvalPhraseHandler(this.EmitOrdinalIndex));
            evalPhraseHandlers.Add(PhraseTypes.AttributeNoun, new EvalPhraseHandler(this.EmitAttributeNoun));
            evalPhraseHandlers.Add(PhraseTypes.StaticCall, new EvalPhraseHandler(this.EmitStaticCall));
            evalPhraseHandlers.Add(PhraseTypes.DynamicCall, new EvalPhraseHandler(this.EmitDynamicCall));
            evalPhraseHandlers.Add(PhraseTypes.DynamicCall2, new EvalPhraseHandler(this.EmitDynamicCall2));
            // Pattern, Wildcard, Reserved, Sequence, Query and Yield all go to
            // EmitUnsupportedExpression, while UnsupportedPhrase has its own handler.
            evalPhraseHandlers.Add(PhraseTypes.Pattern, new EvalPhraseHandler(this.EmitUnsupportedExpression));
            evalPhraseHandlers.Add(PhraseTypes.Wildcard, new EvalPhraseHandler(this.EmitUnsupportedExpression));
            evalPhraseHandlers.Add(PhraseTypes.Reserved, new EvalPhraseHandler(this.EmitUnsupportedExpression));
            evalPhraseHandlers.Add(PhraseTypes.Sequence, new EvalPhraseHandler(this.EmitUnsupportedExpression));
            evalPhraseHandlers.Add(PhraseTypes.UnsupportedPhrase, new EvalPhraseHandler(this.EmitUnsupportedPhrase));
            evalPhraseHandlers.Add(PhraseTypes.Query, new EvalPhraseHandler(this.EmitUnsupportedExpression));
            evalPhraseHandlers.Add(PhraseTypes.Yield, new EvalPhraseHandler(this.EmitUnsupportedExpression));
            evalPhraseHandlers.Add(PhraseTypes.CompoundPhrase, new EvalPhraseHandler(this.EmitCompoundPhrase));
        }

        private void RegisterStatementHandlers()
        {
            // Only statement kinds go in this table; expressions are dispatched through
            // evalPhraseHandlers.
            statementHandlers = new DelegateList<StatementHandler>();
            statementHandlers.Add(PhraseTypes.LoopStatement, new StatementHandler(this.EmitForLoop));
            statementHandlers.Add(PhraseTypes.IfStatement, new StatementHandler(this.EmitIfStatement));
            statementHandlers.Add(PhraseTypes.SwitchStatement, new StatementHandler(this.EmitSwitchStatement));
            statementHandlers.Add(PhraseTypes.AssignStatement, new StatementHandler(this.EmitAssignStatement));
            statementHandlers.Add(PhraseTypes.AssignVerbStatement, new StatementHandler(this.EmitAssignVerbStatement));
            statementHandlers.Add(PhraseTypes.ProcessAndAssignStatement, new StatementHandler(this.EmitProcessAndAssign));
            statementHandlers.Add(PhraseTypes.TryStatement, new StatementHandler(this.EmitTryCatch));
            statementHandlers.Add(PhraseTypes.AssignEventStatement, new StatementHandler(this.EmitAssignEvent));
            statementHandlers.Add(PhraseTypes.TargetLimitedStatement, new StatementHandler(this.EmitTargetLimitedStatement));
            statementHandlers.Add(PhraseTypes.ReturnStatement, new StatementHandler(this.EmitReturnStatement));
            // Break and continue compile to jumps to a loop's end and continue labels.
            statementHandlers.Add(PhraseTypes.BreakStatement, new StatementHandler(this.EmitJumpToEndLabel));
            statementHandlers.Add(PhraseTypes.ContinueStatement, new StatementHandler(this.EmitJumpToContinueLabel));
            statementHandlers.Add(PhraseTypes.SetPropertyStatement, new StatementHandler(this.EmitSetPropertyStatement));
            statementHandlers.Add(PhraseTypes.RaiseEventStatement, new StatementHandler(this.EmitRaiseEventStatement));
            statementHandlers.Add(PhraseTypes.ReferStatement, new StatementHandler(this.EmitReferStatement));
            // Comment statements reuse the empty-statement handler, so they generate nothing of
            // their own.
            statementHandlers.Add(PhraseTypes.EmptyStatement, new StatementHandler(this.EmitEmptyStatement));
            statementHandlers.Add(PhraseTypes.CommentStatement, new StatementHandler(this.EmitEmptyStatement));
            statementHandlers.Add(PhraseTypes.UnsupportedStatement, new StatementHandler(this.EmitUnsupportedStatement));
        }

        //コードジェネレイタを取得する。(2段目のみ)
        internal TypeEmitter DefineConstructType(Construct construct, ModuleBuilder module, EmitterBase defaultParent, string namespaceName)
        {
            TypeEmitter emitter;
            // A construct already defined, for example as someone's base or interface, returns its
            // existing emitter, so each construct gets exactly one TypeBuilder.
            if (constructContexts.TryGetValue(construct, out emitter))
            {
                return emitter;
            }

            EmitterBase parent;
            PType inheritType = construct.InheritType;

            // A base that is itself a construct is defined first, recursively, so its emitter
            // becomes this type's parent emitter; plugin or absent bases use defaultParent.
            if (inheritType is Construct)
            {
                TypeEmitter inheritEmitter;
                if (constructContexts.TryGetValue(inheritType as Construct, out inheritEmitter))
                {
                    parent = inheritEmitter;
                }
                else
                {
                    parent = DefineConstructType(inheritType as Construct, module, defaultParent, namespaceName);
                }
            }
            else
            {
                parent = defaultParent;
            }

            TypeAttributes attributes;
            // The Public and Default modifiers both give a public type; every other modifier gives
            // a non-public one.
            if (construct.Modifier == AccessModifiers.Public || construct.Modifier == AccessModifiers.Default)
            {
                attributes = TypeAttributes.Public;
            }
            else
            {
                attributes = TypeAttributes.NotPublic;
            }

            // An interface construct is marked both Interface and Abstract; an abstract class gets
            // Abstract alone.
            if (construct.IsInterface)
            {
                attributes |= TypeAttributes.Interface | TypeAttributes.Abstract;
            }
            else if (construct.IsAbstract)
            {
                attributes |= TypeAttributes.Abstract;
            }

            bool hasConstructor;
            // The CLR type name is namespaceName plus a dot plus the construct name, so a
            // construct "車" in namespace "App" becomes "App.車".
            TypeBuilder typeBuilder = module.DefineType(
                namespaceName + "." + construct.Name,
                attributes
            );
            emitter = new TypeEmitter(construct, parent, typeBuilder);
            // The emitter is cached before interfaces are processed, so a recursive request for
            // this same construct returns it instead of defining the type twice.
            constructContexts.Add(construct, emitter);
            scopeList.Add(emitter);

            if (construct.Implements != null)
            {
                foreach (PType implementType in construct.Implements)
                {
                    // Each implemented interface is defined through the same cache before its
                    // TypeBuilder is attached to this type.
                    TypeEmitter implementEmitter = DefineConstructType(implementType as Construct, module, defaultParent, namespaceName);
                    typeBuilder.AddInterfaceImplementation(implementEmitter.typeBuilder);
                }
            }

            // Interfaces stop here and get no event fields and no constructors.
            if (construct.IsInterface)
            {
                return emitter;
            }

            if (construct.Events != null)
            {
                foreach (ConstructEvent constructEvent in construct.Events)
                {
                    Type handlerType = typeof(LanderoEventHandler);
                    // Each construct event uses LanderoEventHandler as its delegate type and
                    // stores handlers in a private field of the same name.
                    EventBuilder eventBuilder = typeBuilder.DefineEvent(constructEvent.Name, EventAttributes.None, handlerType);
                    FieldBuilder eventField = typeBuilder.DefineField(constructEvent.Name, handlerType, FieldAttributes.Private);
                    MethodBuilder adder = DefineEventAdder(typeBuilder, constructEvent, eventField, handlerType);
                    eventBuilder.SetAddOnMethod(adder);
                    MethodBuilder remover = DefineEventRemover(typeBuilder, constructEvent, eventField, handlerType);
                    eventBuilder.SetRemoveOnMethod(remover);
                    // The backing field is remembered per event so that later emitted code can
                    // reach the stored delegate.
                    constructEventFields.Add(constructEvent, eventField);
                }
            }

            hasConstructor = false;
            // Only FixedProcedure elements of kind Constructor become CLR constructors; other code
            // elements are left to later stages.
            foreach (ICodeElement element in construct.CodeList)
            {
                if (element is FixedProcedure)
                {
                    FixedProcedure procedure = element as FixedProcedure;
                    if (procedure.Kind == Procedure.ProcedureKinds.Constructor)
                    {
                        MethodAttributes methodAttributes = MethodAttributes.Public;
                        // Constructors are public unless declared Protected, which gives Family
                        // access.
                        if (procedure.Modifier == AccessModifiers.Protected)
                        {
                            methodAttributes = MethodAttributes.Family;
                        }

                        List<Type> parameterTypes = new List<Type>();
                        foreach (IUserParameter parameter in procedure.Parameters)
                        {
                            // Only UserSingleParameter entries add a CLR parameter type; other
                            // IUserParameter kinds are skipped, so a constructor with only such
                            // parameters ends up with zero parameter types.
                            if (parameter is UserSingleParameter)
                            {
                                UserSingleParameter singleParameter = parameter as UserSingleParameter;
                                parameterTypes.Add(GetManagedType(singleParameter.Variable.ValueType));
                            }
                        }

                        ConstructorBuilder ctorBuilder = typeBuilder.DefineConstructor(
                            methodAttributes,
                            CallingConventions.Standard,
                            parameterTypes.ToArray()
                        );
                        // InitLocals makes the runtime zero-initialize the constructor's locals
                        // before its body runs.
                        ctorBuilder.InitLocals = true;
                        fixedProcedureCtors.Add(procedure, ctorBuilder);

                        // A constructor with no parameter types is also recorded as the
                        // construct's parameterless constructor; because Dictionary.Add rejects
                        // duplicate keys, a second such constructor in one construct would throw
                        // here.
                        if (parameterTypes.Count == 0)
                        {
                            constructCtors.Add(construct, ctorBuilder);
                        }

                        hasConstructor = true;
                    }
                }
            }

            // When no constructor was declared, a public parameterless one is added and recorded,
            // so every non-interface construct has an entry in constructCtors.
            if (!hasConstructor)
            {
                ConstructorBuilder defaultCtor = typeBuilder.DefineConstructor(
                    MethodAttributes.Public,
                    CallingConventions.Standard,
                    Type.EmptyTypes
                );
                defaultCtor.InitLocals = true;
                constructCtors.Add(construct, defaultCtor);
            }
            return emitter;
        }

        /// <summary>
        /// Emits an add accessor that swaps in Delegate.Combine(old, handler) with
        /// Interlocked.CompareExchange and retries until no other thread changed the field in
        /// between.
        /// </summary>
        private MethodBuilder DefineEventAdder(TypeBuilder typeBuilder, ConstructEvent constructEvent, FieldBuilder eventField, Type handlerType)
        {
            // FamANDAssem ORed with Family gives the bit pattern of MethodAttributes.Public, so
            // the accessor is public; SpecialName marks it as an event accessor.
            MethodBuilder method = typeBuilder.DefineMethod("add_" + constructEvent.Name, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName);
            method.SetParameters(new Type[]{ handlerType });
            ILGenerator generator = method.GetILGenerator();
            // Locals 0 to 3 are current, previous, combined and retry, in declaration order.
            LocalBuilder current = generator.DeclareLocal(handlerType);
            LocalBuilder previous = generator.DeclareLocal(handlerType);
            LocalBuilder combined = generator.DeclareLocal(handlerType);
            LocalBuilder retry = generator.DeclareLocal(WKTypes.Boolean);

            // The field is read once before the loop; after that, each pass takes its starting
            // value from CompareExchange's return.
            generator.Emit(OpCode.Ldarg_0);
            generator.Emit(OpCode.Ldfld, eventField);
            generator.Emit(OpCode.Stloc, current);

            Label retryLabel = generator.DefineLabel();

            // Loop start: previous snapshots the value the new delegate will be built from.
            generator.MarkLabel(retryLabel);
            generator.Emit(OpCode.Ldloc, current);
            generator.Emit(OpCode.Stloc, previous);

            generator.Emit(OpCode.Ldloc, previous);
            generator.Emit(OpCode.Ldarg_1);
            // Combine with a null previous returns the added handler itself, so the first
            // subscription stores just that handler.
            generator.Emit(OpCode.Call, typeof(Delegate).GetMethod
            (
                "Combine"
                , new Type[] { typeof(System.Delegate), typeof(System.Delegate) }
            ));
            // Combine returns System.Delegate, so the result is cast back to the handler type
            // before it is stored in a typed local and field.
            generator.Emit(OpCode.Castclass, handlerType);
            generator.Emit(OpCode.Stloc, combined);

            // The field is passed by address (ldflda) so CompareExchange can write it in place.
            generator.Emit(OpCode.Ldarg_0);
            generator.Emit(OpCode.Ldflda, eventField);
            generator.Emit(OpCode.Ldloc, combined);
            generator.Emit(OpCode.Ldloc, previous);

            // This lookup asks for a non-generic overload for the handler type; the loop below
            // replaces it with the first generic CompareExchange found, closed over the handler
            // type.
            MethodInfo compareExchange = typeof(System.Threading.Interlocked).GetMethod
            (
                 "CompareExchange"
                , new Type[] { handlerType.MakeByRefType(), handlerType, handlerType }
            );

            foreach (MethodInfo candidate in typeof(System.Threading.Interlocked).GetMethods())
            {
                if (candidate.Name == "CompareExchange")
                {
                    if (candidate.IsGenericMethod)
                    {
                        compareExchange = candidate.MakeGenericMethod(new Type[] { handlerType });
                        break;
                    }
                }
            }

            generator.Emit(OpCode.Call, compareExchange);

            // CompareExchange writes combined only if the field still equals previous, and always
            // returns the value it found. Comparing that value with previous and then with 0 gives
            // retry = (current != previous).
            generator.Emit(OpCode.Stloc, current);
            generator.Emit(OpCode.Ldloc, current);
            generator.Emit(OpCode.Ldloc, previous);
            generator.Emit(OpCode.Ceq);
            generator.Emit(OpCode.Ldc_I4_0);
            generator.Emit(OpCode.Ceq);

            generator.Emit(OpCode.Stloc, retry);
            generator.Emit(OpCode.Ldloc, retry);
            // Example: the field holds A and B is added, so combined is A+B. If the field still
            // holds A, A is returned and matches previous, so the method returns. If another
            // thread set it to C, C is returned, retry is true, and the loop rebuilds from C.
            generator.Emit(OpCode.Brtrue_S, retryLabel);
            generator.Emit(OpCode.Ret);
            return method;
        }

        /// <summary>
        /// Emits the remove accessor with the same compare-and-swap loop as the adder, using
        /// Delegate.Remove to build the new value.
        /// </summary>
        private MethodBuilder DefineEventRemover(TypeBuilder typeBuilder, ConstructEvent constructEvent, FieldBuilder eventField, Type handlerType)
        {
            MethodBuilder method = typeBuilder.DefineMethod(
                "remove_" + constructEvent.Name,
                MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName
            );
            method.SetParameters(new Type[] { handlerType });
            ILGenerator generator = method.GetILGenerator();
            LocalBuilder current = generator.DeclareLocal(handlerType);
            LocalBuilder previous = generator.DeclareLocal(handlerType);
            LocalBuilder removed = generator.DeclareLocal(handlerType);
            LocalBuilder retry = generator.DeclareLocal(typeof(bool));

            generator.Emit(OpCode.Ldarg_0);
            generator.Emit(OpCode.Ldfld, eventField);
            generator.Emit(OpCode.Stloc, current);

            Label retryLabel = generator.DefineLabel();

            generator.MarkLabel(retryLabel);
            generator.Emit(OpCode.Ldloc, current);
            generator.Emit(OpCode.Stloc, previous);

            generator.Emit(OpCode.Ldloc, previous);
            generator.Emit(OpCode.Ldarg_1);
            // Delegate.Remove returns null once the last handler is removed, and castclass lets
            // null through, so the field can go back to empty.
            generator.Emit(OpCode.Call, typeof(Delegate).GetMethod
            (
                "Remove"
                , new Type[] { typeof(System.Delegate), typeof(System.Delegate) }
            ));
            generator.Emit(OpCode.Castclass, handlerType);

            // Local 2 holds the candidate value that CompareExchange tries to publish.
            generator.Emit(OpCode.Stloc, removed);

            generator.Emit(OpCode.Ldarg_0);
            generator.Emit(OpCode.Ldflda, eventField);
            generator.Emit(OpCode.Ldloc, removed);
            generator.Emit(OpCode.Ldloc, previous);

            MethodInfo compareExchange = typeof(System.Threading.Interlocked).GetMethod
            (
                "CompareExchange"
                , new Type[] { handlerType.MakeByRefType(), handlerType, handlerType }
            );

            foreach (MethodInfo candidate in typeof(System.Threading.Interlocked).GetMethods())
            {
                if (candidate.Name == "CompareExchange")
                {
                    if (candidate.IsGenericMethod)
                    {
                        compareExchange = candidate.MakeGenericMethod(new Type[] { handlerType });
                        break;
                    }
                }
            }

            generator.Emit(OpCode.Call, compareExchange);

            generator.Emit(OpCode.Stloc, current);
            generator.Emit(OpCode.Ldloc, current);
            // Ldloc_1 loads local 1, which is previous, so retry again means the field changed
            // while the new value was being built.
            generator.Emit(OpCode.Ldloc_1);
            generator.Emit(OpCode.Ceq);
            generator.Emit(OpCode.Ldc_I4_0);
            generator.Emit(OpCode.Ceq);

            generator.Emit(OpCode.Stloc, retry);
            generator.Emit(OpCode.Ldloc, retry);
            generator.Emit(OpCode.Brtrue_S, retryLabel);
            generator.Emit(OpCode.Ret);
            return method;
        }

        // 型コードジェネレイタの作成(3段目)
        internal bool BuildTypeMembers(Construct construct)
        {
            bool succeeded = true;
            // The indexer throws if DefineConstructType never ran for this construct, so this
            // stage depends on the second stage having covered it.
            TypeEmitter emitter = constructContexts[construct];
            TypeBuilder typeBuilder = emitter.typeBuilder;

            // Interfaces get no fields; they only go on to the base-type and member steps below.
            if (!construct.IsInterface)
            {
                // Each class gets a private _scope field of scopeType, which is registered as the
                // emitter's container field.
                FieldBuilder scopeField = typeBuilder.DefineField(
                                        "_scope"
                                       , scopeType
                                       , FieldAttributes.Private);
                emitter.SetContainerField(scopeField);

                foreach (IPField implementsField in construct.Fields)
                {
                    // Every entry in Fields is cast to フィールド変数定義, so any other IPField
                    // implementation would throw InvalidCastException here.
                    フィールド変数定義 fieldDefinition = (フィールド変数定義)implementsField;
                    // Public is the starting value, so the Public and Default modifiers, which the
                    // switch does not list, both give public fields.
                    FieldAttributes fieldAttributes = FieldAttributes.Public;
                    switch (fieldDefinition.Modifier)
                    {
                        case AccessModifiers.Private: fieldAttributes = FieldAttributes.Private; break;
                        case AccessModifiers.Internal: fieldAttributes = FieldAttributes.Assembly; break;
                        case AccessModifiers.Protected: fieldAttributes = FieldAttributes.Family; break;
                    }

                    FieldBuilder fieldBuilder = typeBuilder.DefineField(
                        fieldDefinition.Name,
                        GetManagedType(fieldDefinition.ValueType),
                        fieldAttributes
                    );
                    emitter.fieldBuilders.Add(fieldDefinition, fieldBuilder);
                }

                // Static variables use the same modifier mapping plus Static, and go into
                // extraFieldBuilders instead of fieldBuilders.
                foreach (フィールド変数定義 staticVariable in construct.StaticVariables)
                {
                    FieldAttributes staticAttributes = FieldAttributes.Public;
                    switch (staticVariable.Modifier)
                    {
                        case AccessModifiers.Private: staticAttributes = FieldAttributes.Private; break;
                        case AccessModifiers.Internal: staticAttributes = FieldAttributes.Assembly; break;
                        case AccessModifiers.Protected: staticAttributes = FieldAttributes.Family; break;
                    }

                    staticAttributes |= FieldAttributes.Static;
                    FieldBuilder staticField = typeBuilder.DefineField(
                                            staticVariable.Name
                                           , GetManagedType(staticVariable.ValueType)
                                           , staticAttributes);
                    emitter.extraFieldBuilders.Add(staticVariable, staticField);
                }
            }

            PType inheritType = construct.InheritType;

            // The parent is set here, not in DefineConstructType. A base construct's TypeBuilder
            // is already in constructContexts because DefineConstructType defines bases first.
            if (inheritType is Construct)
            {
                TypeEmitter inheritEmitter = constructContexts[inheritType as Construct];
                typeBuilder.SetParent(inheritEmitter.typeBuilder);
            }
            else if (inheritType is PTypePlugin)
            {
                // A plugin base makes the emitted type derive from the plugin's existing managed
                // type.
                typeBuilder.SetParent((inheritType as PTypePlugin).ManagedType);
            }
            else
            {
                // Only a construct with neither a base construct nor a plugin base implements
                // ILanderoClass directly. A construct derived from another construct gets it
                // through that base.
                typeBuilder.AddInterfaceImplementation(WKTypes.ILanderoClass);
            }

            // Procedures are defined only when there are some. A false result from
            // DefineProcedures marks the whole stage as failed, but the remaining steps still run.
            Procedure[] procedures = construct.GetProcedures();
            if (procedures.Length != 0 && !DefineProcedures(procedures, emitter))
            {
                succeeded = false;
            }

            List<PropertyProcedure> propertyProcedures = construct.PropertyProcedures;
            if (propertyProcedures.Count != 0)
            {
                // DefineProperties returns no status here, so property definition never changes
                // the returned success flag.
                DefineProperties(propertyProcedures, emitter);
            }

            return succeeded;
        }
    }
}
