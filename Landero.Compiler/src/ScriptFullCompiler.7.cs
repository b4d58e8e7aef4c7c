/*
 * Emits the IL that finishes each compiled script type and hands it to the runtime.
 * CreateConstructType first calls ResolveChildOf on the base construct and on each implemented
 * construct. It then writes constructor IL (base constructor call, field initialization, entry
 * statements), then every procedure body, and only then creates the type. Pending statement blocks
 * queued while statements are emitted are appended after a method's final ret and are reached only
 * through their labels. Reflection handles for runtime helpers are looked up once, when the class
 * is first initialized, and reused by every emit step; PluginFile pairs an assembly's location
 * with a key.
 */
using Landero.CoreLibrary;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.RuntimeModel;
using Landero.TypeModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

namespace Landero.Compiler
{
    public sealed partial class ScriptFullCompiler
    {

        /// <summary>
        /// Signature of the error callback that RaiseCompileError invokes with the message and a
        /// BreakRange built from the emitter's scope name and the source range; RaiseCompileError
        /// ignores the returned bool.
        /// </summary>
        public delegate bool CompileErrorHandler(string message, BreakRange range);
        internal delegate bool EvalPhraseHandler(ILGenerator il, IPhrase phrase, ProcedureContextBase scope);
        private delegate void StatementHandler(ILGenerator il, IStatement statement, ProcedureContextBase scope);

        /// <summary>
        /// Shared parameter-type arrays for signature lookups, used for example by the attribute
        /// constructor lookups below, where only the procedure-name attribute takes a string array.
        /// </summary>
        static readonly System.Type[] StringParamTypes = new Type[] { typeof(string) };
        static readonly System.Type[] StringArrayParamTypes = new Type[] { typeof(string[]) };
        static readonly System.Type[] TwoStringParamTypes = new Type[] { typeof(string), typeof(string) };
        static readonly System.Type[] ThreeStringParamTypes = new Type[] { typeof(string), typeof(string), typeof(string) };
        private static readonly System.Type[] TwoObjectParamTypes = new Type[] { typeof(object), typeof(object) };
        private static readonly System.Type assemblyListType = typeof(Dictionary<string, Assembly>);
        private static readonly System.Type eventHelperType = typeof(RdrCallSite);
        private static readonly System.Type scopeType = typeof(ConstructScopeIL);
        private static readonly System.Type globalObjectType = typeof(GlobalScopeIL);
        private static readonly System.Type RuntimeHelperType = typeof(RuntimeHelper);
        private static readonly System.Type enumConverterType = typeof(PConverter);
        private static readonly Type variableType = typeof(PVariableNameBox);
        private static readonly Type PVariableNameBoxArrayType = typeof(PVariableNameBox[]);

        /// <summary>
        /// The exact (object, string, object) signature, with public and non-public instance flags,
        /// picks this one SetValue overload from RdrCallSite.
        /// </summary>
        static readonly MethodInfo setValueMethod = eventHelperType.GetMethod("SetValue", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { WKTypes.Object, WKTypes.String, WKTypes.Object }, null);
        static readonly MethodInfo objectMemberGetter = eventHelperType.GetMethod("GetValue", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { WKTypes.Object, WKTypes.String }, null);
        /// <summary>
        /// A lookup by name alone needs the named method to have a single overload, or reflection
        /// throws when this class is first initialized.
        /// </summary>
        static readonly MethodInfo functionInvoker = eventHelperType.GetMethod("GetIndexerValue");
        static readonly MethodInfo getTypeFromHandleMethod = WKTypes.Type.GetMethod("GetTypeFromHandle");

        /// <summary>
        /// These handles come from PConverter; Compare is fixed to two ILanderoValue arguments plus
        /// a CompareTypes, and Negative to one object argument.
        /// </summary>
        static readonly MethodInfo popValueMethod = enumConverterType.GetMethod("CreateValue");
        static readonly MethodInfo getValueMethod = enumConverterType.GetMethod("ConvertFrom");
        static readonly MethodInfo CompareValuesMethod = enumConverterType.GetMethod("Compare",
            new Type[] { WKTypes.ILanderoValue, WKTypes.ILanderoValue, typeof(CompareTypes) });
        static readonly MethodInfo NegativeValueMethod = enumConverterType.GetMethod("Negative", new Type[] { WKTypes.Object });

        static readonly MethodInfo RuntimeCompareMethod = RuntimeHelperType.GetMethod("Compare");

        static readonly MethodInfo dynamicMemberGetter = scopeType.GetMethod("GetDynamicObjectAccessValue");
        static readonly MethodInfo stringFactoryMethod = scopeType.GetMethod("CreatePTypeName", new Type[] { WKTypes.String });
        static readonly MethodInfo CreatePTypeNameWithArgsMethod = scopeType.GetMethod("CreatePTypeName", new Type[] { WKTypes.String, WKTypes.ArrayObject });
        static readonly MethodInfo CreatePTypeNameWithNamesAndArgsMethod = scopeType.GetMethod("CreatePTypeName", new Type[] { WKTypes.String, WKTypes.ArrayString, WKTypes.ArrayObject });

        static readonly MethodInfo InvokeSimpleObjectMethod = scopeType.GetMethod("InvokeSimple", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { WKTypes.Object, WKTypes.String, WKTypes.ArrayObject }, null);
        static readonly MethodInfo InvokeSimpleMethod = scopeType.GetMethod("InvokeSimple", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { WKTypes.String, WKTypes.ArrayObject }, null);

        private static readonly MethodInfo valuesEqualMethod = eventHelperType.GetMethod("Compare", new Type[] { WKTypes.Object, WKTypes.Object });
        /// <summary>
        /// GetStaticObject is a parameterless generic method definition; EmitStaticLoad closes it
        /// over each construct's managed type with MakeGenericMethod.
        /// </summary>
        private static readonly MethodInfo getObjectOfTypeMethod = eventHelperType.GetMethod("GetStaticObject", Type.EmptyTypes);

        static readonly MethodInfo stringEqualsMethod = WKTypes.String.GetMethod("Equals", new Type[] { WKTypes.String, WKTypes.String });
        private static readonly MethodInfo StringInequalityMethod = WKTypes.String.GetMethod("op_Inequality", new Type[] { WKTypes.String, WKTypes.String });

        static readonly MethodInfo ConvertChangeTypeMethod = typeof(Convert).GetMethod("ChangeType", new Type[] { WKTypes.Object, WKTypes.Type });
        static readonly MethodInfo genericConvertMethod = enumConverterType.GetMethod("CastTo", new Type[] { WKTypes.Object });

        static readonly ConstructorInfo SelfAttributeConstructor = typeof(自分Attribute).GetConstructor(StringParamTypes);
        static readonly ConstructorInfo VerbAttributeConstructor = typeof(動詞Attribute).GetConstructor(StringParamTypes);
        static readonly ConstructorInfo ParticleAttributeConstructor = typeof(助詞Attribute).GetConstructor(StringParamTypes);
        static readonly ConstructorInfo ProcedureNameAttributeConstructor = typeof(手順名Attribute).GetConstructor(StringArrayParamTypes);
        static readonly ConstructorInfo NounProcedureAttributeConstructor = typeof(名詞手順Attribute).GetConstructor(StringParamTypes);

        /// <summary>
        /// Builds the constructor IL for one construct, then its procedure bodies, then creates the
        /// type; explicit Constructor-kind procedures each get a full constructor, otherwise a
        /// single default constructor is built from EntryCode.
        /// </summary>
        private void CreateConstructType(TypeEmitter info)
        {
            TypeBuilder type = info.typeBuilder;

            // An already created type is left alone, so a second call for the same TypeBuilder
            // emits nothing twice.
            if (type.IsCreated())
                return;

            Construct construct = info.construct;
            // Interfaces get no constructor and no bodies, so they are created at once.
            if (construct.IsInterface)
            {
                type.CreateType();
                return;
            }

            // Base and implemented constructs are handled before this type's own IL is written.
            if (construct.InheritType is Construct)
                ResolveChildOf(construct.InheritType as Construct);

            if (construct.Implements != null)
            {
                foreach (PType pt in construct.Implements)
                {
                    if (pt is Construct)
                        ResolveChildOf(pt as Construct);
                }
            }

            // Becomes true once any Constructor-kind procedure has been emitted; if none exists,
            // the fallback block below builds the constructor.
            bool completed = false;

            foreach (ICodeElement ice in construct.CodeList)
            {
                if (ice is FixedProcedure)
                {
                    FixedProcedure fix = (ice as FixedProcedure);
                    if (fix.Kind == Procedure.ProcedureKinds.Constructor)
                    {
                        // Each Constructor-kind procedure has its own ConstructorBuilder, and
                        // every one repeats the base call and field initialization.
                        ILGenerator ilg = fixedProcedureCtors[fix].GetILGenerator();

                        // Pushes this and calls the base parameterless constructor; without an
                        // InheritType, System.Object's constructor is the base.
                        ilg.Emit(OpCodes.Ldarg_0);
                        if (construct.InheritType == null)
                            ilg.Emit(OpCodes.Call, WKTypes.Object.GetConstructor(Type.EmptyTypes));
                        else
                            ilg.Emit(OpCodes.Call, GetConstructor(construct.InheritType, Type.EmptyTypes));

                        ProcedureEmitter gen = new ProcedureEmitter(fix, info);

                        // エントリーコードの引数を回収してマッピング
                        IUserParameter[] param = fix.Parameters;
                        // Starts at 0 and is pre-incremented because argument 0 is this; only
                        // single parameters take an index, so for (single a, other, single b) a
                        // maps to 1 and b to 2.
                        short cnt = 0;
                        for (int i = 0; i < param.Length; i++)
                        {
                            if (param[i] is UserSingleParameter)
                            {
                                UserSingleParameter sp = (param[i] as UserSingleParameter);
                                gen.argIndices.Add(sp.Variable, ++cnt);
                            }
                        }

                        // Initialization is emitted after the base call and before the body, so
                        // field values are in place when the constructor's statements run.
                        this.EmitInitialization(info, ilg, gen);

                        this.EmitStatements(ilg, fix.Statements, gen);
                        // The ret comes before the pending blocks, so those blocks sit after the
                        // method's normal exit and run only when branched to.
                        ilg.Emit(OpCodes.Ret);

                        if (gen.PendingStatements != null)
                        {
                            this.EmitPendingBranches(gen.PendingStatements, ilg);
                        }

                        completed = true;
                    }
                }
            }

            if (completed == false)
            {
                // Without an explicit constructor, the EntryCode's constructor is used if there is
                // entry code, otherwise the construct's own default constructor.
                FixedProcedure fix = construct.EntryCode;
                ConstructorBuilder cb;
                if (fix == null)
                    cb = constructCtors[construct];
                else
                    cb = fixedProcedureCtors[fix];

                ILGenerator ilg = cb.GetILGenerator();

                ProcedureEmitter gen = new ProcedureEmitter(construct, fix, info);

                ilg.Emit(OpCodes.Ldarg_0);
                // With no base type, System.Object's constructor is called; a 名のみ base only
                // records a compile error and emits no base call.
                if (construct.InheritType == null)
                {
                    ConstructorInfo ci = WKTypes.Object.GetConstructor(Type.EmptyTypes);
                    ilg.Emit(OpCodes.Call, ci);
                }
                else if (construct.ImplementType == Construct.ImplementTypes.名のみ)
                    RaiseCompileError("実装なし種類を継承しようとしました。実装する文を使用して下さい。", info, construct.Range);
                else
                {
                    ConstructorInfo ctor = GetConstructor(construct.InheritType, Type.EmptyTypes);
                    // Falls back to System.Object's constructor when the base type has no
                    // parameterless constructor.
                    if (ctor == null)
                        ctor = WKTypes.Object.GetConstructor(Type.EmptyTypes);

                    ilg.Emit(OpCodes.Call, ctor);
                }

                this.EmitInitialization(info, ilg, gen);

                if (fix != null)
                {
                    this.EmitStatements(ilg, fix.Statements, gen);

                }

                ilg.Emit(OpCodes.Ret);
            }

            // Procedure bodies must be emitted before CreateType, because a TypeBuilder's methods
            // need their IL before the type is created.
            this.EmitProcedureBodies(info);

            // Finished
            type.CreateType();
        }

        /// <summary>
        /// Emits field setup for a constructor: class-level assignments and valued field
        /// declarations in source order, then the binder and per-instance scope, then new
        /// collection instances for collection-typed fields still unassigned.
        /// </summary>
        private void EmitInitialization(TypeEmitter info, ILGenerator ilg, ProcedureEmitter gen)
        {
            Construct construct = info.construct;
            // Records every variable already given a value here, so the default collection
            // instantiation below skips it.
            Dictionary<PVariable, bool> completetDic = new Dictionary<PVariable, bool>();

            // インスタンスフィールドの初期化
            foreach (ICodeElement ice in construct.CodeList)
            {
                if (ice is 代入文)
                {
                    代入文 assignStmt = (ice as 代入文);
                    this.EmitAssign(ilg, assignStmt.Left, assignStmt.Right, gen);

                    // Only assignments whose left side is a plain variable phrase are recorded;
                    // other targets never block default instantiation.
                    if (assignStmt.Left is 変数字句)
                        completetDic[(assignStmt.Left as 変数字句).Variable] = true;
                }
                else if (ice is DeclareFieldStatement)
                {
                    DeclareFieldStatement df = (ice as DeclareFieldStatement);
                    if (df.ValuePhrase != null)
                    {
                        EmitVariableStoreFromPhrase(ilg, df.Variable, df.ValuePhrase, gen);
                        completetDic[df.Variable] = true;
                    }
                }
            }


            // makeBinderMethod is called before binderField is read on the lines below.
            ilg.Emit(OpCodes.Call, this.makeBinderMethod);

            // インスタンス用キャッシュ
            ilg.Emit(OpCodes.Ldarg_0);
            ilg.Emit(OpCodes.Ldstr, Path.GetFileNameWithoutExtension(info.construct.LanderoFile.Name));
            ilg.Emit(OpCodes.Ldsfld, this.binderField);
            ilg.Emit(OpCodes.Ldarg_0);
            ilg.Emit(OpCodes.Newobj, scopeType.GetConstructor(new Type[] { WKTypes.String, eventHelperType, WKTypes.ILanderoClass }));
            ilg.Emit(OpCodes.Stfld, info.ContainerField);

            foreach (IPField field in construct.Fields)
            {
                // The cast requires every field in Fields to be a フィールド変数定義.
                フィールド変数定義 varDef = (フィールド変数定義)field;
                PType pt = varDef.ValueType;

                // 実体化
                if (pt != null && !completetDic.ContainsKey(varDef))
                {
                    if (this.IsCollectionType(pt))
                    {
                        this.EmitDefaultLocal(ilg, varDef, pt, gen);
                    }
                }
            }

            // Static variables get the same default collection treatment, emitted inside this
            // constructor, so it runs on every instance construction.
            foreach (フィールド変数定義 varDef in construct.StaticVariables)
            {
                PType pt = varDef.ValueType;

                // 実体化
                if (pt != null && !completetDic.ContainsKey(varDef))
                {
                    if (this.IsCollectionType(pt))
                    {
                        this.EmitDefaultLocal(ilg, varDef, pt, gen);
                    }
                }
            }
        }

        /// <summary>
        /// Declares a fresh local of the type's managed type, fills it with a new instance through
        /// the parameterless constructor (or null when there is none), then stores it into the
        /// variable via EmitLocalVariableStore.
        /// </summary>
        private void EmitDefaultLocal(ILGenerator ilg, PVariable variable, PType type, ProcedureContextBase scope)
        {
            LocalBuilder lb = ilg.DeclareLocal(type.ManagedType);
            ConstructorInfo ctor = type.ManagedType.GetConstructor(Type.EmptyTypes);
            if (ctor == null)
            {
                ilg.Emit(OpCodes.Ldnull);
                ilg.Emit(OpCodes.Stloc, lb);
            }
            else
            {
                ilg.Emit(OpCodes.Newobj, ctor);
                ilg.Emit(OpCodes.Stloc, lb);
            }
            EmitLocalVariableStore(ilg, variable, lb, scope);
        }

        /// <summary>
        /// Emits IL for every procedure of the type: declares locals, emits the statements, appends
        /// a default return where the emitter is left with IsActive false, then appends that
        /// procedure's pending blocks.
        /// </summary>
        private void EmitProcedureBodies(TypeEmitter info)
        {
            foreach (ProcedureEmitter env in info.MethodContexts)
            {       // 各手順IL生成
                Procedure proc = env.Procedure;

                ILGenerator ilg = methodBuilders[proc].GetILGenerator();

                // Only PLocalVariable entries get a LocalBuilder; the map lets statement emission
                // find the slot for each local.
                foreach (PVariable v in proc.LocalVariables)
                {
                    if (v is PLocalVariable)
                    {
                        PLocalVariable lc = (v as PLocalVariable);
                        LocalBuilder lb = ilg.DeclareLocal(GetManagedType(lc.ValueType));
                        env.localBuilders.Add(lc, lb);
                    }
                }

                EmitStatements(ilg, proc.Statements, env);
                if (env.IsActive == false)
                {
                    // Generators and procedures with a return value push a default: null when no
                    // return type is set, zero for primitive CLR types, null otherwise.
                    if (proc.Kind == Procedure.ProcedureKinds.Generator || (proc as Landero.TypeModel.手順定義).HasReturnValue)
                    {
                        if ((proc as Landero.TypeModel.手順定義).ReturnValueType == null)
                            ilg.Emit(OpCodes.Ldnull);
                        else
                        {
                            Type ct = GetManagedType((proc as Landero.TypeModel.手順定義).ReturnValueType);


                            if (ct.IsPrimitive)
                            {
                                // Tries a typed zero constant first and falls back to an int 0
                                // when TryEmitNumericConstant returns false.
                                if (TryEmitNumericConstant(ilg, ct, 0.0) == false)
                                    EmitLoadInt(ilg, (int)0);
                            }
                            else
                                ilg.Emit(OpCodes.Ldnull);   // nullのロード
                        }

                    }
                    ilg.Emit(OpCodes.Ret);
                    env.IsActive = false;
                }


                if (env.PendingStatements != null)
                {
                    // 処理を組み込む
                    EmitPendingBranches(env.PendingStatements, ilg);
                }
            }
        }

        /// <summary>
        /// Drains the queue first in, first out; each block is emitted at its start label with its
        /// own emitter and, when that emitter ends with IsActive false, jumps back to its end
        /// label. A null queue does nothing.
        /// </summary>
        private void EmitPendingBranches(Queue<PendingStatement> pendPatchs, ILGenerator ilg)
        {
            if (pendPatchs == null)
                return;

            while (pendPatchs.Count > 0)
            {
                PendingStatement info = pendPatchs.Dequeue();

                ScopedEmitter env = info.emitter;
                ilg.MarkLabel(info.startLabel);
                EmitStatements(ilg, info.statements, env); // 未処理ステートメントを処理
                if (env.IsActive == false)
                    ilg.Emit(OpCodes.Br, info.endLabel); // 戻る　ラベルに
                env.IsActive = false;
            }
        }

        /// <summary>
        /// Pushes the static instance for a type: a construct is fetched from the binder through
        /// GetStaticObject of its managed type; other static types read a public static field on
        /// the global type, named after the type, defined on first use and cached in
        /// typeFieldBuilders. Other types emit nothing, and the result is always true.
        /// </summary>
        private bool EmitStaticLoad(ILGenerator ilg, PType pt)
        {
            if (pt is Construct)
            {
                Type t = GetManagedType(pt);
                ilg.Emit(OpCodes.Ldsfld, this.binderField);
                ilg.Emit(OpCodes.Callvirt, getObjectOfTypeMethod.MakeGenericMethod(new Type[] { t }));
            }
            else if (pt.IsStatic)
            {
                FieldBuilder fb;
                if (!typeFieldBuilders.TryGetValue(pt, out fb))
                {
                    Type t = GetManagedType(pt);

                    fb = globalTypeBuilder.DefineField(pt.Name, t, FieldAttributes.Public | FieldAttributes.Static);
                    typeFieldBuilders.Add(pt, fb);
                }
                ilg.Emit(OpCodes.Ldsfld, fb);
            }
            return true;
        }

        /// <summary>
        /// Returns one public static string array field per distinct joined key, so ["a", "b"]
        /// becomes field a_b; any array whose joined text matches reuses that field, and
        /// stringTableFields keeps the contents for each new field.
        /// </summary>
        private FieldBuilder DefineStringArrayField(ILGenerator ilg, string[] strs)
        {

            FieldBuilder fb;
            string key = string.Join("_", strs);
            if (StringArrayFields.TryGetValue(key, out fb) == false)
            {

                fb = particleFieldsBuilder.DefineField(key, WKTypes.ArrayString, FieldAttributes.Public | FieldAttributes.Static);
                StringArrayFields.Add(key, fb);
                stringTableFields.Add(fb, strs);
            }

            return fb;
        }

        /// <summary>
        /// Pushes a new array of the given element type and fills each slot with dup, index, value
        /// and a store; in an object array, int values are boxed, so (1, "x") stores a boxed 1 at 0
        /// and the string "x" at 1.
        /// </summary>
        private void EmitStringArray(ILGenerator ilg, Type type, params object[] values)
        {
            EmitLoadInt(ilg, values.Length);
            ilg.Emit(OpCodes.Newarr, type);


            bool isObject = type == WKTypes.Object;
            for (int i = 0; i < values.Length; i++)
            {
                ilg.Emit(OpCodes.Dup);
                EmitLoadInt(ilg, i);

                // An int-typed array stores raw values with Stelem_I4, while an object array
                // stores the boxed value as a reference.
                if (type == WKTypes.Int || (isObject && values[i] is int))    // intを格納して呼び出し
                {
                    EmitLoadInt(ilg, ((int)values[i]));
                    if (isObject)
                    {
                        ilg.Emit(OpCodes.Box, WKTypes.Int);
                        ilg.Emit(OpCodes.Stelem_Ref);
                    }
                    else
                        ilg.Emit(OpCodes.Stelem_I4);
                }
                else if (type == WKTypes.String || (isObject && values[i] is string))    // stringを格納して呼び出し
                {
                    ilg.Emit(OpCodes.Ldstr, ((string)values[i]));
                    ilg.Emit(OpCodes.Stelem_Ref);
                }
            }
        }

        /// <summary>
        /// Counts every error, even with no handler attached; the handler gets the emitter's scope
        /// name and the code range.
        /// </summary>
        private void RaiseCompileError(string message, EmitterBase info, CodeRange range)
        {
            errorCount++;
            if (CompileError != null)
                CompileError(message, new BreakRange(info.ScopeName, range));
        }

        private MethodBuilder GetProcedureMethod(Procedure proc)
        {
            return methodBuilders[proc];
        }

        /// <summary>
        /// Maps a script type to the CLR type used in IL: a construct maps to its TypeBuilder, an
        /// array is resolved by GetArrayManagedType, and a null type maps to object. Plugin types
        /// are checked one rule at a time; any other type, or a plugin type that matches no rule,
        /// returns its ManagedType.
        /// </summary>
        private Type GetManagedType(PType type)
        {
            if (type is Construct)
            {
                Construct construct = type as Construct;
                return constructContexts[construct].typeBuilder;
            }
            else if (type is PTypeArray)
            {
                PTypeArray pta = (type as PTypeArray);
                return GetArrayManagedType(pta);
            }
            else if (type is PTypePlugin)
            {
                PTypePlugin pi = (type as PTypePlugin);

                // The checks run in this order, so the 基本物 and ILanderoValue mappings win over
                // CorrespondType.
                if (type.ManagedType == typeof(基本物))
                    return WKTypes.ILanderoValue;

                if (pi.CorrespondType == WKTypes.ILanderoValue)
                    return WKTypes.Object;

                // Dictionary and array plugin types keep their own managed type, and 数値 is emitted
                // as double.
                if (pi.ManagedType == WKTypes.辞書 || pi.ManagedType == WKTypes.配列)
                    return pi.ManagedType;

                if (pi.ManagedType == WKTypes.数値)
                    return WKTypes.Double;

                if (pi.ManagedType == typeof(IPPrimitiveClass))
                    return WKTypes.Object;

                if (pi.CorrespondType != null)
                    return pi.CorrespondType;
            }
            else if (type == null || type.ManagedType == WKTypes.ILanderoValue || type.ManagedType == typeof(IPPrimitiveClass))
                return WKTypes.Object;


            return type.ManagedType;
        }

        /// <summary>
        /// PTypeを.NET Corelibraryの型に変換します
        /// </summary>
        private Type GetArrayManagedType(PTypeArray arrayType)
        {
            // A fixed array becomes a CLR array of its element's managed type, so a fixed array of
            // 数値 becomes double[]; when the element maps to null, object[] is used. Other arrays
            // keep their ManagedType.
            if (arrayType.IsFixedArray)
            {
                Type t = GetManagedType(arrayType.ElementType);
                if (t != null)
                    return t.MakeArrayType();
                else
                    return WKTypes.ArrayObject;
            }
            else
            {
                return arrayType.ManagedType;
            }
        }

        private PType ResolveLanderoType(Type managedType)
        {
            // The root file's references are asked first, and PluginManager.ConvertType only when
            // they return null; null results from both give null.
            PType type = rootFile.References.GetLanderoType(managedType);
            if (type == null)
                type = Landero.TypeModel.PluginManager.ConvertType(managedType);
            return type;
        }

        /// <summary>
        /// 数値をロードします
        /// </summary>
        internal static void EmitLoadInt(ILGenerator ilg, int i)
        {
            // Picks the shortest load opcode: -1 to 8 use the dedicated forms, other sbyte values
            // use Ldc_I4_S, the rest use Ldc_I4.
            switch (i)
            {
                case -1:
                    ilg.Emit(OpCodes.Ldc_I4_M1);
                    break;
                case 0:
                    ilg.Emit(OpCodes.Ldc_I4_0);
                    break;
                case 1:
                    ilg.Emit(OpCodes.Ldc_I4_1);
                    break;
                case 2:
                    ilg.Emit(OpCodes.Ldc_I4_2);
                    break;
                case 3:
                    ilg.Emit(OpCodes.Ldc_I4_3);
                    break;
                case 4:
                    ilg.Emit(OpCodes.Ldc_I4_4);
                    break;
                case 5:
                    ilg.Emit(OpCodes.Ldc_I4_5);
                    break;
                case 6:
                    ilg.Emit(OpCodes.Ldc_I4_6);
                    break;
                case 7:
                    ilg.Emit(OpCodes.Ldc_I4_7);
                    break;
                case 8:
                    ilg.Emit(OpCodes.Ldc_I4_8);
                    break;
                default:
                    // This range is exactly the sbyte range, so 100 uses Ldc_I4_S while 200 or
                    // -129 uses Ldc_I4.
                    if (i > -129 && i < 128)
                        ilg.Emit(OpCodes.Ldc_I4_S, ((sbyte)i));
                    else
                        ilg.Emit(OpCodes.Ldc_I4, i);
                    break;
            }
        }
    }

    /// <summary>
    /// Holds a plugin assembly's location and key; the assembly constructor takes them from
    /// Location and FullName.
    /// </summary>
    public class PluginFile
    {
        public string Key;
        public string Location;
        /// <summary>
        /// The arguments come in the order location, key, the reverse of the field order.
        /// </summary>
        public PluginFile(string location, string key)
        {
            this.Location = location;
            this.Key = key;
        }

        public PluginFile(Assembly assembly)
        {
            this.Location = assembly.Location;
            this.Key = assembly.FullName;
        }
    }
}
