/*
 * Builds a library assembly. Each class (construct) of the first Landero file becomes a public CLR
 * type that forwards its work to a script object. Build sets up the generator and the owner type,
 * then MakeInitializer adds a static RuntimeHelper field and initializer code that loads the
 * Landero file from the running assembly. MakeClass then defines one type per construct. Each type
 * gets a constructor that asks the helper for a script instance, methods that pack their arguments
 * into an object array for Invoke, and properties whose accessors call GetValue, SetValue,
 * GetField or SetField by name. Every emitted body reads m_helperFieldBuilder, so MakeInitializer
 * must run before MakeClass.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using Landero.Compiler;
using Landero.CoreModel;
using Landero.Model;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.RuntimeMaker
{
    public sealed partial class LibraryRuntimeMaker
    {
        /// <summary>
        /// 初期化メソッドに渡す領域名
        /// </summary>
        private const string EntryConstructName = "landeroapp";

        private const string CoreAssemblyName = "Landero_Core";

        private const string HostAssemblyName = "brirevo_Host";

        /// <summary>
        /// Set only when a step inside the try fails, and never cleared by a later successful
        /// Build.
        /// </summary>
        public string ErrorMessage;

        public CompileOptions Parameter = new CompileOptions();

        /// <summary>
        /// Returns false with ErrorMessage set when a generation step throws; exceptions from the
        /// constructor or AnalyzeProject propagate to the caller.
        /// </summary>
        public bool Build(List<LanderoFile> rdrList, string fullPath)
        {
            // バイナリをメモリ生成
            var asmGenerator = new AssemblyFileGenerator(fullPath, Parameter);

            // アセンブリを生成
            var asmBuilder = asmGenerator.AssemblyBuilder;

            // モジュールを生成
            m_modBuilder = asmGenerator.ModuleBuilder;

            // The generator's assembly and module builders are read before ApplyOptions runs.
            asmGenerator.ApplyOptions(Parameter);
            // 主ロジック開始クラス名
            string className;

            // 追加参照
            string[] otherReferences;
            // プロジェクトファイル解析
            asmGenerator.AnalyzeProject(rdrList, out className, out otherReferences);

            // 審判に渡すRDR
            LanderoFile constructFile = rdrList[0];

            // 成功か
            bool success;
            try
            {
                asmGenerator.MakeItemResource(rdrList);
                // プラグインリストを審判に渡す
                PluginPackaging pluginPacking = Parameter.Packaging;
                asmGenerator.EnumPlugins(rdrList, pluginPacking);


                // プラグインのパッケージングの種類で場合分け
                if (pluginPacking == PluginPackaging.All || pluginPacking == PluginPackaging.IncludeRequiredOnly)
                {
                    // CopyFileRequiredOnly skips this step and copies the plugin files at the end
                    // instead.
                    asmGenerator.AttendResources();
                }
                // クラス生成
                TypeBuilder ownerTypeBuilder = asmGenerator.DefineOwnerType();
                // リソースクラスとフィールド名を取得
                m_ownerResClsFieldBuilder = asmGenerator.ResourceProviderField;
                // 主リソースファイルへのフィールドをメモリ保持
                m_resolverFieldBuilder = asmGenerator.ResourceManagerField;

                // DLL解決メソッド作成
                asmGenerator.MakeResolveMethod(ownerTypeBuilder);

                // コンストラクタ作成
                ConstructorBuilder ownerConstructorBuilder = ownerTypeBuilder.DefineConstructor(
                    MethodAttributes.Public,
                    CallingConventions.Standard, Type.EmptyTypes);
                // コンストラクタは何もしない
                ownerConstructorBuilder.InitLocals = true;
                ownerConstructorBuilder.GetILGenerator().Emit(OpCodes.Ret);

                // 開始メソッドbuilderを取得
                ConstructorBuilder builder = asmGenerator.MakeTypeInitializer(ownerTypeBuilder, false, pluginPacking);

                // ライブラリ固有の初期化メソッドを生成
                MakeInitializer(ownerTypeBuilder, builder, className, EntryConstructName);
                // 初期化メソッドを終了
                builder.GetILGenerator().Emit(OpCodes.Ret);

                // 主構成を走査
                //ここからは既存のGeneratorと同様のアプローチで良い
                MakeClass(constructFile, ownerTypeBuilder);
                // The owner type is completed only after MakeClass has added its Start method.
                ownerTypeBuilder.CreateType();
                // リソースファイル作成
                RdrResourceBuilder.WriteResources(asmBuilder, Parameter);
                asmGenerator.SetX86Mode(Parameter.X86ModeOnly);
                // success is set before CopyPlugins, so a copy failure still yields false through
                // the catch block.
                success = true;

                if(pluginPacking == PluginPackaging.CopyFileRequiredOnly)
                {
                    asmGenerator.CopyPlugins();
                }
            }
            catch (Exception exc)
            {
                ErrorMessage = exc.Message;
                success = false;
            }
            // バイナリ書き出し
            asmGenerator.Close();
            return success;
        }

        /// <summary>
        /// Each construct's type is defined and completed in turn. After that, an empty private
        /// Start(ScriptEngine) method is added to the owner type and returned.
        /// </summary>
        private MethodBuilder MakeClass(LanderoFile rdr, TypeBuilder owner)
        {
            var cons = rdr.GetConstructs();
            // With no constructs, the loop is skipped and only the Start method is added.
            if (cons.Length != 0)
            {
                for (var i = 0; i < cons.Length; i++)
                {
                    MakeConstruct(cons[i], m_modBuilder);
                }
            }
            var methodBuilder = owner.DefineMethod("Start",//startメソッドが入るところ
                MethodAttributes.Private | MethodAttributes.HideBySig,
                typeof(void),
                new[] { typeof(ScriptEngine) });
            methodBuilder.InitLocals = true;
            methodBuilder.GetILGenerator().Emit(OpCodes.Ret);
            
            // Rootクラスのスタートメソッドを保持
            return methodBuilder;
        }

        /// <summary>
        /// クラスの中身を作る
        /// </summary>
        /// <param name="classInfo">クラスの情報</param>
        private void MakeConstruct(Construct classInfo, ModuleBuilder moduleBuilder)
        {
            //クラスを作成
            var typeBuilder = moduleBuilder.DefineType(classInfo.Name, TypeAttributes.Public);
            // Every generated class implements ILanderoClass so callers can recognize it as a
            // script-backed class.
            typeBuilder.AddInterfaceImplementation(typeof(ILanderoClass));
            //実体オブジェクトを保持するフィールドを作成
            FieldBuilder objFieldBuilder;
            // Runs before the procedures and accessors are emitted, because they all load the obj
            // field it returns.
            DefineRealObjectField(classInfo, typeBuilder, out objFieldBuilder);

            //プロシージャを登録
            MakeProcedures(classInfo.GetProcedures(), typeBuilder, objFieldBuilder, false);
            //プロパティを登録
            MakeProperties(classInfo, typeBuilder, objFieldBuilder);

            //フィールド変数を登録
            MakeFields(classInfo, typeBuilder, objFieldBuilder);

            //クラスを確定
            typeBuilder.CreateType();
        }

        /// <summary>
        /// プロシージャを作る
        /// </summary>
        /// <param name="procedures"></param>
        /// <param name="classBuilder"></param>
        /// <param name="objFieldBuilder"></param>
        /// <param name="constructStatic"></param>
        private void MakeProcedures(Procedure[] procedures, TypeBuilder classBuilder, FieldBuilder objFieldBuilder, bool constructStatic)
        {
            // Two passes are used: all method builders are created first, then bodies are emitted,
            // and each body is looked up by Procedure. FixedProcedure entries are skipped in both
            // passes, so the lookup never misses.
            Dictionary<Procedure, MethodBuilder> mb_table = new Dictionary<Procedure, MethodBuilder>();
            foreach (var p in procedures)
            {
                if (p is FixedProcedure)
                    continue;
                CreateProcedureMethodBuilder(classBuilder, mb_table, p);
            }
            foreach (var p in procedures)
            {
                if (p is FixedProcedure)
                    continue;
                MakeProcedure(p, mb_table[p], objFieldBuilder);
            }
        }

        /// <summary>
        /// プロパティを作る
        /// </summary>
        /// <param name="classInfo"></param>
        /// <param name="classBuilder"></param>
        /// <param name="objFieldBuilder"></param>
        private void MakeProperties(Construct classInfo, TypeBuilder classBuilder, FieldBuilder objFieldBuilder)
        {
            // Every property is typed object at the CLR level, whatever its script type. A
            // Properties entry whose value is not a PPropertyInfoProcedure gives null for ti, and
            // the next line then throws.
            foreach (var p in classInfo.Properties)
            {
                var ti = p.Value as PPropertyInfoProcedure;
                var t = typeof(object);
                var pb = classBuilder.DefineProperty(ti.Name, PropertyAttributes.None, t, Type.EmptyTypes);
                //getter
                if (ti.GetterProcedure != null)
                {
                    // Each accessor is defined only if the script declares it, so a property can
                    // be read-only or write-only.
                    var mb = CreatePropertyMethodBuilder(classBuilder, ti.GetterProcedure, ti);
                    CreatePropertyGetter(ti, mb, objFieldBuilder);
                    pb.SetGetMethod(mb);
                }
                //setter
                if (ti.SetterProcedure != null)
                {
                    var mb2 = CreatePropertyMethodBuilder(classBuilder, ti.SetterProcedure, ti);
                    CreatePropertySetter(ti, mb2, objFieldBuilder);
                    pb.SetSetMethod(mb2);
                }
            }
        }

        /// <summary>
        /// プロパティのアクセサメソッドを作る
        /// </summary>
        /// <param name="classBuilder"></param>
        /// <param name="p"></param>
        /// <param name="info"></param>
        private MethodBuilder CreatePropertyMethodBuilder(TypeBuilder classBuilder, Procedure p, PPropertyInfoProcedure info)
        {
            // Any modifier not listed in the switch leaves the accessor public.
            var modifier = MethodAttributes.Public;
            switch (p.Modifier)
            {
                case AccessModifiers.Private:
                    modifier = MethodAttributes.Private;
                    break;
                case AccessModifiers.Family:
                    modifier = MethodAttributes.Assembly;
                    break;
                case AccessModifiers.Internal:
                    modifier = MethodAttributes.Family;
                    break;
            }
            var retType = PTypeToReturnValueType(info.ValueType);
            var programName = modifier;
            string prefix;
            Type[] types = Type.EmptyTypes;
            // Function procedures become parameterless get_ methods returning the mapped value
            // type. Sub procedures become set_ methods taking one object and returning void. Any
            // other kind keeps the bare property name.
            if (p.Kind == Procedure.ProcedureKinds.Function)
            {
                prefix = "get_";
                programName |= (MethodAttributes.SpecialName);
            }
            else if (p.Kind == Procedure.ProcedureKinds.Sub)
            {
                prefix = "set_";
                programName |= (MethodAttributes.SpecialName);
                retType = typeof(void);
                types = new Type[] { typeof(object) };
                var variable = p.LocalVariables.GetVariable("設定値");
            }
            else
            {
                prefix = "";
            }
            // Only the access modifier and HideBySig reach DefineMethod.
            var methodBuilder = classBuilder.DefineMethod(prefix + info.Name,
                modifier | MethodAttributes.HideBySig,
                retType,
                types);
            methodBuilder.InitLocals = true;
            return methodBuilder;
        }

        private void CreatePropertyGetter(PPropertyInfoProcedure info, MethodBuilder methodBuilder, FieldBuilder objFieldBuilder)
        {
            var ilGen = methodBuilder.GetILGenerator();
            
            // Emitted call: helper.GetValue(obj, name). The helper is pushed first and becomes the
            // receiver, followed by this.obj and the property name.
            ilGen.Emit(OpCodes.Ldsfld, m_helperFieldBuilder);
            ilGen.Emit(OpCodes.Ldarg_0);
            ilGen.Emit(OpCodes.Ldfld, objFieldBuilder);
            ilGen.Emit(OpCodes.Ldstr, info.Name);
            ilGen.Emit(OpCodes.Call, ih.GetMethod("GetValue", new Type[] { typeof(IPObject), typeof(string) }));
            // GetValue returns object, so a value-type return such as double (from 数値) is unboxed
            // to match the declared return type; reference types are returned as they are.
            if (methodBuilder.ReturnType.IsValueType)
            {
                ilGen.Emit(OpCodes.Unbox_Any, methodBuilder.ReturnType);
            }
            ilGen.Emit(OpCodes.Ret);
        }

        private void CreatePropertySetter(PPropertyInfoProcedure info, MethodBuilder methodBuilder, FieldBuilder objFieldBuilder)
        {
            var ilGen = methodBuilder.GetILGenerator();

            ilGen.Emit(OpCodes.Ldsfld, m_helperFieldBuilder);
            ilGen.Emit(OpCodes.Ldarg_0);
            ilGen.Emit(OpCodes.Ldfld, objFieldBuilder);
            ilGen.Emit(OpCodes.Ldstr, info.Name);
            // The incoming object argument is passed to SetValue without conversion.
            ilGen.Emit(OpCodes.Ldarg_1);
            ilGen.Emit(OpCodes.Call, ih.GetMethod("SetValue", new Type[] { typeof(IPObject), typeof(string), typeof(object) }));
            ilGen.Emit(OpCodes.Ret);
            
        }

        private void MakeFields(Construct classInfo, TypeBuilder classBuilder, FieldBuilder objFieldBuilder)
        {
            // Each entry is cast to フィールド変数定義, so an entry of any other IPField type throws
            // InvalidCastException.
            foreach (IPField field in classInfo.Fields)
            {
                フィールド変数定義 fieldInfo = (フィールド変数定義)field;

                // Only public script fields get a CLR property; others are skipped entirely.
                if (fieldInfo.Modifier != AccessModifiers.Public)
                continue;

                var t = typeof(object);
                var pb = classBuilder.DefineProperty(fieldInfo.Name, PropertyAttributes.None, t, Type.EmptyTypes);

                //getter
                var mb = CreateGetSetMethodBuilder(classBuilder, true, fieldInfo);
                CreateFieldGetter(fieldInfo, mb, objFieldBuilder);
                pb.SetGetMethod(mb);

                //setter
                var mb2 = CreateGetSetMethodBuilder(classBuilder, false, fieldInfo);
                CreateFieldSetter(fieldInfo, mb2, objFieldBuilder);
                pb.SetSetMethod(mb2);
            }

            
        }

        /// <summary>
        /// Accessors are always public. The getter returns the mapped field type with no
        /// parameters; the setter returns void and takes one object.
        /// </summary>
        private MethodBuilder CreateGetSetMethodBuilder(TypeBuilder classBuilder, bool isGetter, フィールド変数定義 info)
        {
            var modifier = MethodAttributes.Public;
            var retType = PTypeToReturnValueType(info.ValueType);
            var programName = modifier;
            string prefix;
            Type[] types = Type.EmptyTypes;
            if(isGetter)
            {
                prefix = "get_";
                programName |= (MethodAttributes.SpecialName);
            }
            else
            {
                prefix = "set_";
                programName |= (MethodAttributes.SpecialName);
                retType = typeof(void);
                types = new Type[] { typeof(object) };
            }
            var methodBuilder = classBuilder.DefineMethod(prefix + info.Name,
                modifier | MethodAttributes.HideBySig,
                retType,
                types);
            methodBuilder.InitLocals = true;
            return methodBuilder;
        }

        private void CreateFieldGetter(フィールド変数定義 info, MethodBuilder methodBuilder, FieldBuilder objFieldBuilder)
        {
            var ilGen = methodBuilder.GetILGenerator();

            // Emitted call: helper.GetField(obj, name). The result is returned without unboxing.
            ilGen.Emit(OpCodes.Ldsfld, m_helperFieldBuilder);
            ilGen.Emit(OpCodes.Ldarg_0);
            ilGen.Emit(OpCodes.Ldfld, objFieldBuilder);
            ilGen.Emit(OpCodes.Ldstr, info.Name);
            ilGen.Emit(OpCodes.Call, ih.GetMethod("GetField", new Type[] { typeof(IPObject), typeof(string) }));
            ilGen.Emit(OpCodes.Ret);
        }

        private void CreateFieldSetter(フィールド変数定義 info, MethodBuilder methodBuilder, FieldBuilder objFieldBuilder)
        {
            var ilGen = methodBuilder.GetILGenerator();

            // Emitted call: helper.SetField(obj, name, value). The value is the setter's object
            // argument.
            ilGen.Emit(OpCodes.Ldsfld, m_helperFieldBuilder);
            ilGen.Emit(OpCodes.Ldarg_0);
            ilGen.Emit(OpCodes.Ldfld, objFieldBuilder);
            ilGen.Emit(OpCodes.Ldstr, info.Name);
            ilGen.Emit(OpCodes.Ldarg_1);
            ilGen.Emit(OpCodes.Call, ih.GetMethod("SetField", new Type[] { typeof(IPObject), typeof(string), typeof(object) }));
            ilGen.Emit(OpCodes.Ret);

        }

        /// <summary>
        /// Maps a script type to a CLR type: null gives object, 数値 gives double, and a
        /// corresponding type gives its CLR type unless it is ILanderoValue or null; anything else
        /// gives object.
        /// </summary>
        private static Type PTypeToReturnValueType(PType pType)
        {
            if (pType == null)
            {
                //基本system.object
                return WKTypes.Object;
            }
            Type retType;
            if (pType.ManagedType == WKTypes.数値)
            {
                retType = WKTypes.Double;
            }
            else if (pType is ICorrespondType)
            {
                retType = ((ICorrespondType)pType).CorrespondType;
                if (retType == WKTypes.ILanderoValue || retType == null)
                {
                    retType = WKTypes.Object;
                }
            }
            else
            {
                retType = WKTypes.Object;
            }
            return retType;
        }

        /// <summary>
        /// 関数を作る
        /// </summary>
        /// <param name="p">関数情報</param>
        /// <param name="methodBuilder">登録されているメソッド情報</param>
        /// <param name="objFieldBuilder">登録されている情報オブジェクトのフィールド情報</param>
        private void MakeProcedure(Procedure p, MethodBuilder methodBuilder, FieldBuilder objFieldBuilder)
        {
            // The body builds object[] args and returns helper.Invoke(obj, UniqueName, args).
            var ilGen = methodBuilder.GetILGenerator();
            var tmpParamLocal = ilGen.DeclareLocal(WKTypes.ArrayObject);
            ilGen.Emit(OpCodes.Ldsfld, m_helperFieldBuilder);
            ilGen.Emit(OpCodes.Ldarg_0);
            ilGen.Emit(OpCodes.Ldfld, objFieldBuilder);
            ilGen.Emit(OpCodes.Ldstr,p.UniqueName);
            var cou = p.Parameters.Length;
            // The array length equals the parameter count; zero parameters give an empty array.
            AssemblyFileGenerator.MakeIntLoadCode(ilGen, cou);
            ilGen.Emit(OpCodes.Newarr, WKTypes.Object);
            ilGen.Emit(OpCodes.Stloc, tmpParamLocal);
            var j = 0;
            // Argument 0 is this, so script parameters start at argument 1. For two parameters,
            // args[0] receives argument 1 and args[1] receives argument 2.
            var i = 1;
            foreach (IUserParameter pInfo in p.Parameters)
            {
                ilGen.Emit(OpCodes.Ldloc, tmpParamLocal);
                AssemblyFileGenerator.MakeIntLoadCode(ilGen, j);
                var typ = PTypeToReturnValueType(pInfo.GetPType());
                ilGen.Emit(OpCodes.Ldarg,(short)i++);

                //プリミティブ型ならボックス化しないといけない
                if (typ.IsPrimitive)
                {
                    ilGen.Emit(OpCodes.Box, typ);
                }
                ilGen.Emit(OpCodes.Stelem_Ref);
                j++;
            }
            ilGen.Emit(OpCodes.Ldloc, tmpParamLocal);
            // Invoke is found by name and exact parameter types. If it is not found, GetMethod
            // returns null, Emit throws, and Build reports failure.
            ilGen.Emit(OpCodes.Callvirt, ih.GetMethod("Invoke",
                new[] { typeof(IPObject), WKTypes.String, WKTypes.ArrayObject }));
            ilGen.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// 初期化処理に使用したModuleBuilderを保持
        /// これがないとうまく初期化が行われず実行しても処理が行われない
        /// </summary>
        private ModuleBuilder m_modBuilder;

        /// <summary>
        /// ResourceProviderのFieldInfo
        /// </summary>
        FieldBuilder m_ownerResClsFieldBuilder;

        /// <summary>
        /// メインのRdrファイルのFieldInfo
        /// </summary>
        FieldBuilder m_resolverFieldBuilder;

        /// <summary>
        /// ヘルパークラスを保持する静的変数のFieldInfo
        /// </summary>
        FieldBuilder m_helperFieldBuilder;

        /// <summary>
        /// 初期化メソッドを作る
        /// </summary>
        /// <param name="mainClass"></param>
        /// <param name="ownerConstructorBuilder"></param>
        /// <param name="fileName">プロジェクトのファイル名</param>
        /// <param name="area"></param>
        private void MakeInitializer(TypeBuilder mainClass, ConstructorBuilder ownerConstructorBuilder,
            string fileName, string area)
        {
            // The helper is a static field on the owner type; all generated classes share it
            // through Ldsfld.
            m_helperFieldBuilder = mainClass.DefineField("helper", ih,
                FieldAttributes.FamANDAssem | FieldAttributes.Private | FieldAttributes.Static);

            
            var ilGen = ownerConstructorBuilder.GetILGenerator();
            // Emitted into the owner's initializer: LanderoFile.Load(executing assembly, module
            // scope name, fileName). A RuntimeHelper is then constructed from the result and
            // stored in the static helper field.
            ilGen.Emit(OpCodes.Call, typeof(Assembly).GetMethod("GetExecutingAssembly"));
            ilGen.Emit(OpCodes.Ldstr, m_modBuilder.ScopeName);
            // fileName is the start class name that AnalyzeProject produced.
            ilGen.Emit(OpCodes.Ldstr, fileName);
            ilGen.Emit(OpCodes.Call, typeof(LanderoFile).GetMethod("Load", new[] { typeof(Assembly), typeof(string), typeof(string) }));
            ilGen.Emit(OpCodes.Stloc_0);
            ilGen.Emit(OpCodes.Ldloc_0);
            ilGen.Emit(OpCodes.Newobj, ih.GetConstructor(new[] { typeof(LanderoFile) }));
            ilGen.Emit(OpCodes.Stsfld, m_helperFieldBuilder);
        }

        /// <summary>
        /// 実体オブジェクトを保持するフィールドと、それを生成するコンストラクタを作る
        /// </summary>
        /// <param name="classInfo">クラスの情報</param>
        /// <param name="typeBuilder">生成中のクラス</param>
        /// <param name="objFieldBuilder">実体オブジェクトのフィールド</param>
        private void DefineRealObjectField(Construct classInfo, TypeBuilder typeBuilder, out FieldBuilder objFieldBuilder)
        {
            // Each generated class has only this public parameterless constructor.
            var constructorBuilder = typeBuilder.DefineConstructor(
                MethodAttributes.Public,
                CallingConventions.Standard, Type.EmptyTypes);
            constructorBuilder.InitLocals = true;
            objFieldBuilder = typeBuilder.DefineField("obj", typeof(IPObject), FieldAttributes.Private);

            var ilGen = constructorBuilder.GetILGenerator();
            ilGen.DeclareLocal(typeof(ScriptEngine));
            // this.obj is set to helper.CreateInstance(classInfo.Name), so every CLR instance gets
            // its own script object.
            ilGen.Emit(OpCodes.Ldarg_0);
            ilGen.Emit(OpCodes.Ldsfld, m_helperFieldBuilder);
            ilGen.Emit(OpCodes.Ldstr, classInfo.Name);
            ilGen.Emit(OpCodes.Callvirt, ih.GetMethod("CreateInstance", new Type[] { typeof(string) }));
            ilGen.Emit(OpCodes.Stfld, objFieldBuilder);
            ilGen.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// 構成オブジェの実体化に使うヘルパークラスの変数型.
        /// </summary>
        private static Type ih = typeof(RuntimeHelper);


        readonly static Type[] monostate = new Type[] { typeof(string) };
        readonly static Type[] monostateArray = new Type[] { typeof(string[]) };
    }
}
