/*
 * Builds an assembly from script files through an ExecutableCompiler. The assembly holds a main
 * class whose static initializer loads a LanderoFile from the running assembly and stores a
 * RuntimeHelper in a static "helper" field. Each Construct of the first file becomes a public type
 * whose constructor asks that helper for a script instance and keeps it in a private "obj" field.
 * The type's procedures, properties and public fields are stubs that pass the call to the helper
 * by name. The helper field therefore has to be defined before any construct type is emitted.
 * Build catches failures and reports them as false plus ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Landero.Model;
using Landero.Model.Phrase;
using Landero;
using Landero.TypeModel;

namespace Landero.Compiler
{
    public sealed partial class LibraryRuntimeMaker
    {
        private static readonly Type[] CTOR_TYPES = new Type[] { typeof(string) };
        private static readonly Type[] CTOR_ARR_TYPES = new Type[] { typeof(string[]) };
        /// <summary>
        /// Every emitted constructor, procedure stub and accessor calls a method looked up on this
        /// type by name and exact signature.
        /// </summary>
        private static Type HELPER_TYPE = typeof(RuntimeHelper);

        /// <summary>
        /// Holds the message of the exception caught in Build when it returns false. Build never
        /// clears it, so a later success keeps an earlier message.
        /// </summary>
        public string ErrorMessage;
        /// <summary>
        /// Created with defaults by the constructor. Change it before Build, which hands it to the
        /// worker and reads Packaging, DreamerPhrase and X86ModeOnly from it.
        /// </summary>
        public CompileOptions Parameter;
        public LibraryRuntimeMaker()
        {
            this.Parameter = new CompileOptions();
        }
        /// <summary>
        /// Taken from the worker in Build and used by MakeAppStartup to define one type per
        /// construct.
        /// </summary>
        private ModuleBuilder mb;
        private FieldBuilder appResourceManagerField;
        private FieldBuilder rdrPackageField;
        /// <summary>
        /// Set in MakeApplicationObjectCtor; every generated stub loads it with Ldsfld.
        /// </summary>
        private FieldBuilder helperField;
        private const string MODULE_NAME = "landeroapp";
        private const string CORE_ASSEMBLY_SIMPLE_NAME = "Landero_Core";
        private const string ASSEMBLY_SIMPLE_NAME = "brirevo_Host";
        /// <summary>
        /// Returns true once the assembly is saved. Steps before the try block can throw straight
        /// to the caller: creating the worker, the Win32 resource, PrepareFiles, and rdrList[0] on
        /// an empty list. Steps inside the block are caught.
        /// </summary>
        public bool Build(List<LanderoFile> rdrList, string fullPath)
        {
            var worker = new ExecutableCompiler(fullPath, this.Parameter);

            AssemblyBuilder ab = worker.DynamicAssembly;
            this.mb = worker.ModuleBuilder;
            worker.BuildWin32Resource(Parameter);
            string dreamerMessage;
            string[] resourceList;
            // dreamerMessage is later passed as the type-name argument of the LanderoFile.Load
            // call emitted in the static initializer.
            worker.PrepareFiles(rdrList, out dreamerMessage, out resourceList);
            // Only the first file's constructs are turned into types.
            LanderoFile node0 = rdrList[0];
            bool result;
            try
            {
                worker.MakeItemResource(rdrList);
                PluginPackaging pkg = this.Parameter.Packaging;
                worker.EnumPlugins(rdrList, pkg);
                // Resources are attached for All and IncludeRequiredOnly. CopyFileRequiredOnly
                // instead copies plugin files after the save.
                if (pkg == PluginPackaging.All || pkg == PluginPackaging.IncludeRequiredOnly)
                    worker.AttendResources();
                TypeBuilder appClassTBuilder = worker.DefineMainClass();
                rdrPackageField = worker.ScriptEngineField;
                appResourceManagerField = worker.ResourceManagerField;
                worker.MakeResolveMethod(appClassTBuilder);
                // 空のパブリックコンストラクタ作成
                ConstructorBuilder cbuilder0 = appClassTBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes);
                cbuilder0.InitLocals = true;
                var gen1 = cbuilder0.GetILGenerator();
                gen1.Emit(OpCodes.Ret);
                // The static initializer stays open until MakeApplicationObjectCtor has appended
                // its IL. The Ret is emitted only afterwards, so the helper setup runs before the
                // initializer returns.
                ConstructorBuilder cbuilder = worker.DefineStaticInitializer(appClassTBuilder, false, pkg);
                MakeApplicationObjectCtor(appClassTBuilder, cbuilder, dreamerMessage, MODULE_NAME);
                ILGenerator gen = cbuilder.GetILGenerator();
                gen.Emit(OpCodes.Ret);
                // Must come after MakeApplicationObjectCtor, because the construct types emit
                // loads of helperField, which is defined there.
                MakeAppStartup(node0, appClassTBuilder);
                appClassTBuilder.CreateType();

                // Assembly attributes are added only after the main type is created. The developer
                // phrase attribute is skipped for a null or empty phrase.
                RdrResourceBuilder.AttendAssemblyAttributes(ab, this.Parameter);
                if (!string.IsNullOrEmpty(this.Parameter.DreamerPhrase))
                    ExcutableRuntimeMaker.AddDeveloperPhraseAttribute(ab, this.Parameter.DreamerPhrase);
                ExcutableRuntimeMaker.AddCompilationRelaxationsAttribute(ab);
                ExcutableRuntimeMaker.AddRuntimeCompatibilityAttribute(ab);
                worker.SaveAssembly(this.Parameter.X86ModeOnly);
                // result is set before CopyPlugins, but an exception there still lands in the
                // catch and turns result to false.
                result = true;
                if (pkg == PluginPackaging.CopyFileRequiredOnly)
                    worker.CopyPlugins();
            }
            catch (Exception ex)
            {
                this.ErrorMessage = ex.Message;
                result = false;
            }
            // Reached on both the success path and the caught-failure path.
            worker.Close();
            return result;
        }
        /// <summary>
        /// Emits every construct of the main file as its own type, then defines a private
        /// Start(ScriptEngine) whose body is only a return.
        /// </summary>
        private MethodBuilder MakeAppStartup(LanderoFile mainNode, TypeBuilder appClassTBuilder)
        {
            Construct[] constructs = mainNode.GetConstructs();
            if (0 != constructs.Length)
            {
                for (int i = 0; i < constructs.Length; i++)
                    this.MakeConstruct(constructs[i], this.mb);
            }
            // メインメソッドの場所
            MethodBuilder mainMethodBuilder = appClassTBuilder.DefineMethod("Start", MethodAttributes.HideBySig | MethodAttributes.Private
                , typeof(void), new Type[] { typeof(ScriptEngine) });
            mainMethodBuilder.InitLocals = true;
            var gen = mainMethodBuilder.GetILGenerator();
            gen.Emit(OpCodes.Ret);
            return mainMethodBuilder;
        }
        /// <summary>
        /// 構築子の生成
        /// </summary>
        /// <param name="classTypeBuilder">クラス型ビルダ</param>
        /// <param name="constructor">構築子</param>
        /// <param name="TypeName">IL型名</param>
        /// <param name="scopeName">フレンドリ名</param>
        private void MakeApplicationObjectCtor(TypeBuilder classTypeBuilder, ConstructorBuilder constructor, string TypeName, string scopeName)
        {
            // The static field that all generated types read. It must exist before any construct
            // is emitted.
            helperField = classTypeBuilder.DefineField("helper", HELPER_TYPE,
                FieldAttributes.FamANDAssem | FieldAttributes.Private | FieldAttributes.Static);
            ILGenerator gen = constructor.GetILGenerator();

            // Stack: executing assembly, module scope name, TypeName. These feed the static
            // LanderoFile.Load(Assembly, string, string). Its result goes through local 0 into new
            // RuntimeHelper(LanderoFile), which is stored in helper.
            gen.Emit(OpCodes.Call, typeof(Assembly).GetMethod("GetExecutingAssembly"));
            gen.Emit(OpCodes.Ldstr, mb.ScopeName);
            gen.Emit(OpCodes.Ldstr, TypeName);
            gen.Emit(OpCodes.Call, typeof(LanderoFile).GetMethod("Load", new Type[]
                            { typeof(Assembly), typeof(string), typeof(string) }));
            gen.Emit(OpCodes.Stloc_0);  // LanderoFile
            gen.Emit(OpCodes.Ldloc_0);
            gen.Emit(OpCodes.Newobj, HELPER_TYPE.GetConstructor(new Type[] { typeof(LanderoFile) }));
            gen.Emit(OpCodes.Stsfld, this.helperField);
        }
        /// <summary>
        /// The constructor part runs first because it produces the obj field that the procedures,
        /// property accessors and field accessors all read. CreateType comes last, after every
        /// member is defined.
        /// </summary>
        private void MakeConstruct(Construct element, ModuleBuilder mb)
        {
            TypeBuilder classTypeBuilder = mb.DefineType(element.Name, TypeAttributes.Public);
            classTypeBuilder.AddInterfaceImplementation(typeof(ILanderoClass));

            // コンストラクタ部
            FieldBuilder objectFieldBuilder;

            this.MakeConstructorPart(element, classTypeBuilder, out objectFieldBuilder);
            this.AttendUserProcedure(element.GetProcedures(), classTypeBuilder, objectFieldBuilder, false);

            this.MakeAccessorProcedure(element, classTypeBuilder, objectFieldBuilder);

            this.MakeFieldProperties(element, classTypeBuilder, objectFieldBuilder);

            classTypeBuilder.CreateType();
        }
        /// <summary>
        /// 公開プロパティの生成
        /// </summary>
        /// <param name="element"></param>
        /// <param name="classTypeBuilder"></param>
        /// <param name="objectFieldBuilder"></param>
        private void MakeAccessorProcedure(Construct element, TypeBuilder classTypeBuilder, FieldBuilder objectFieldBuilder)
        {
            // Entries whose value is not a PPropertyInfoProcedure are skipped. A property can end
            // up with only a getter, only a setter, or both, depending on which procedures are
            // non-null.
            foreach (var prop in element.Properties)
            {
                PPropertyInfoProcedure item = prop.Value as PPropertyInfoProcedure;
                if (item == null)
                    continue;
                Type emmitType = typeof(object);
                var pBuilder = classTypeBuilder.DefineProperty(item.Name, PropertyAttributes.None, emmitType, Type.EmptyTypes);
                if (item.GetterProcedure != null)
                {
                    var getMethodBuilder = this.MakePropertyProcedure(classTypeBuilder, item.GetterProcedure, item);
                    MakeAccessMethod(item, getMethodBuilder, objectFieldBuilder, true);


                    pBuilder.SetGetMethod(getMethodBuilder);
                }
                if (item.SetterProcedure != null)
                {
                    MethodBuilder setMethodBuilder = this.MakePropertyProcedure(classTypeBuilder, item.SetterProcedure, item);
                    MakeAccessMethod(item, setMethodBuilder, objectFieldBuilder, false);
                    pBuilder.SetSetMethod(setMethodBuilder);
                }
            }
        }

        /// <summary>
        /// The name is prefix plus property name: a getter for "Count" becomes get_Count, returning
        /// the mapped value type. A setter becomes set_Count, with a void return and one object
        /// argument. Any other kind gets the bare name. The cast to 手順定義 throws if procModel is not
        /// one. Modifier values outside the four cases leave the method Public.
        /// </summary>
        private MethodBuilder MakePropertyProcedure(TypeBuilder tb, Procedure procModel, PPropertyInfoProcedure prop)
        {
            Type valType = GetCLRValueTypeByPType(prop.ValueType);

            MethodAttributes accessModifier = MethodAttributes.Public;
            switch (((手順定義)procModel).Modifier)
            {
                case AccessModifiers.None:
                    accessModifier = MethodAttributes.Public;
                    break;
                case AccessModifiers.PrivateAccess:
                    accessModifier = MethodAttributes.Private;
                    break;
                case AccessModifiers.FriendOfAssembly:
                    accessModifier = MethodAttributes.Assembly;
                    break;
                case AccessModifiers.FriendOfFamily:
                    accessModifier = MethodAttributes.Family;
                    break;
            }
            MethodAttributes attrCombined = accessModifier;
            string prefix;
            Type[] argTypes = Type.EmptyTypes;
            if (procModel.Kind == Procedure.ProcedureKinds.Getter)
            {
                prefix = "get_";
                attrCombined |= MethodAttributes.SpecialName;
            }
            else if (procModel.Kind == Procedure.ProcedureKinds.Setter)
            {
                prefix = "set_";
                attrCombined |= MethodAttributes.SpecialName;
                valType = typeof(void);
                argTypes = new Type[] { typeof(object) };

                // local variables には 設定値 がもうすでにある 
                procModel.LocalVariables.GetVariable("設定値");
            }
            else
            {
                prefix = "";
            }
            MethodBuilder methodBuilder = tb.DefineMethod(
                prefix + prop.Name, // 値の名前
                accessModifier | MethodAttributes.HideBySig,
                valType,
                argTypes);
            methodBuilder.InitLocals = true;


            return methodBuilder;
        }

        /// <summary>
        /// Works in two passes. The first defines every MethodBuilder, and the second emits the
        /// bodies. FixedProcedure entries are skipped in both passes, so every methods[nod3] lookup
        /// in the second pass finds a key added in the first.
        /// </summary>
        private void AttendUserProcedure(Landero.Model.Procedure[] userProcedures, TypeBuilder classTypeBuilder,
            FieldBuilder objectFieldBuilder, bool block)
        {
            var methods = new Dictionary<Procedure, MethodBuilder>();
            foreach (Procedure nod2 in userProcedures)
                if (!(nod2 is FixedProcedure))
                    this.MakeProcedure(classTypeBuilder, methods, nod2);
            foreach (Procedure nod3 in userProcedures)
                if (!(nod3 is FixedProcedure))
                    this.MakeApplicationProcedure(nod3, methods[nod3], objectFieldBuilder);
        }
        /// <summary>
        /// プロパティ用のアクセサを生成
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="method"></param>
        /// <param name="objectField"></param>
        /// <param name="getter"></param>
        private void MakeAccessMethod(PPropertyInfoProcedure prop, MethodBuilder method, FieldBuilder objectField,
            bool getter)
        {
            // Stack layout: helper, this.obj, property name and, for a setter, the incoming value.
            // This matches GetValue(IPObject, string) or SetValue(IPObject, string, object).
            ILGenerator gen = method.GetILGenerator();
            gen.Emit(OpCodes.Ldsfld, this.helperField);
            gen.Emit(OpCodes.Ldarg_0);   // thisコンテキスト
            gen.Emit(OpCodes.Ldfld, objectField);
            gen.Emit(OpCodes.Ldstr, prop.Name);

            // Argument 0 is this, so argument 1 is the setter's single object parameter.
            if (!getter)
                gen.Emit(OpCodes.Ldarg_1);     // この手順が処理を遂行する引数

            if (getter)
                gen.Emit(OpCodes.Call, HELPER_TYPE.GetMethod("GetValue", new Type[] { typeof(Landero.RuntimeModel.IPObject), typeof(string) }));
            else
                gen.Emit(OpCodes.Call, HELPER_TYPE.GetMethod("SetValue", new Type[] { typeof(Landero.RuntimeModel.IPObject), typeof(string), typeof(object) }));
            gen.Emit(OpCodes.Ret);

        }
        /// <summary>
        /// 変数にアクセスするためのプロパティの生成。
        /// </summary>
        /// <param name="element"></param>
        /// <param name="classTypeBuilder"></param>
        /// <param name="objectFieldBuilder"></param>
        private void MakeFieldProperties(Construct element, TypeBuilder classTypeBuilder, FieldBuilder objectFieldBuilder)
        {
            // Only fields whose Modifier is AccessModifiers.None are exposed, each with both a
            // getter and a setter. The cast throws if an entry is not a フィールド変数定義.
            foreach (var item in element.Fields)
            {
                フィールド変数定義 node = (フィールド変数定義)item;
                if (node.Modifier != AccessModifiers.None)
                    continue;
                Type emmitType = typeof(object);
                var pBuilder = classTypeBuilder.DefineProperty(node.Name, PropertyAttributes.None, emmitType, Type.EmptyTypes);
                var getMethodBuilder = this.MakeVariableProperty(node, classTypeBuilder, true);
                MakeAccessMethod2(node, getMethodBuilder, objectFieldBuilder, true);
                pBuilder.SetGetMethod(getMethodBuilder);

                var setMethodBuilder = this.MakeVariableProperty(node, classTypeBuilder, false);
                MakeAccessMethod2(node, setMethodBuilder, objectFieldBuilder, false);
                pBuilder.SetSetMethod(setMethodBuilder);
            }
        }

        /// <summary>
        /// フィールドアクセサ用メソッドの生成。
        /// </summary>
        /// <param name="definition">フィールド定義</param>
        /// <param name="classTypeBuilder">クラス型ビルダ</param>
        /// <param name="isGetter">true:取得用</param>
        /// <returns></returns>
        private MethodBuilder MakeVariableProperty(フィールド変数定義 definition, TypeBuilder classTypeBuilder, bool isGetter)
        {
            MethodAttributes accessModifier = MethodAttributes.Public;
            Type valType = GetCLRValueTypeByPType(definition.ValueType);

            MethodAttributes attr = accessModifier;
            string prefix;
            Type[] argTypes = Type.EmptyTypes;
            if (isGetter)
            {
                prefix = "get_";
                attr |= MethodAttributes.SpecialName;
            }
            else
            {
                prefix = "set_";
                attr |= MethodAttributes.SpecialName;
                valType = typeof(void);
                argTypes = new Type[] { typeof(object) };
            }
            MethodBuilder methodBuilder = classTypeBuilder.DefineMethod(
                prefix + definition.Name, // 値の名前
                accessModifier | MethodAttributes.HideBySig,
                valType,
                argTypes);
            methodBuilder.InitLocals = true;
            return methodBuilder;
        }

        /// <summary>
        /// フィールドアクセサ呼び出し部分のIL生成。
        /// </summary>
        /// <param name="definition"></param>
        /// <param name="method"></param>
        /// <param name="objectField"></param>
        /// <param name="getter"></param>
        private void MakeAccessMethod2(フィールド変数定義 definition, MethodBuilder method, FieldBuilder objectField, bool getter)
        {
            // Same stack layout as MakeAccessMethod, but it targets GetField and SetField, so it
            // reaches the script object's field by name rather than a property procedure.
            ILGenerator gen = method.GetILGenerator();
            gen.Emit(OpCodes.Ldsfld, this.helperField);
            gen.Emit(OpCodes.Ldarg_0);
            gen.Emit(OpCodes.Ldfld, objectField);
            gen.Emit(OpCodes.Ldstr, definition.Name);
            if (!getter)
                gen.Emit(OpCodes.Ldarg_1);

            if (getter)
                gen.Emit(OpCodes.Call, HELPER_TYPE.GetMethod("GetField", new Type[] { typeof(Landero.RuntimeModel.IPObject), typeof(string) }));
            else
                gen.Emit(OpCodes.Call, HELPER_TYPE.GetMethod("SetField", new Type[] { typeof(Landero.RuntimeModel.IPObject), typeof(string), typeof(object) }));
            gen.Emit(OpCodes.Ret);


        }

        /// <summary>
        /// A null type, an unknown type or one that maps to ILanderoValue becomes object. The
        /// script number type maps to double.
        /// </summary>
        private static Type GetCLRValueTypeByPType(PType valueType)
        {
            if (valueType == null)
                return WKTypes.Object;

            Type valType;
            // The script number type is recognised by its ManagedType, before the ICorrespondType
            // check.
            if (valueType.ManagedType == WKTypes.数値)
            {
                valType = WKTypes.Double;
            }
            else
            {
                var ict = valueType as ICorrespondType;
                if (ict != null)
                {
                    // For example, a PType implementing ICorrespondType with CorrespondType string
                    // maps to string. One with a null CorrespondType falls back to object on the
                    // next check.
                    valType = ict.CorrespondType;
                }
                else
                {
                    valType = WKTypes.Object;
                }
                if (valType == WKTypes.ILanderoValue || valType == null)
                    valType = WKTypes.Object;
            }
            return valType;
        }

        /// <summary>
        /// アプリケーション手順の呼び出し部分のIL生成。
        /// </summary>
        /// <param name="element"></param>
        /// <param name="method"></param>
        /// <param name="objectField"></param>
        private void MakeApplicationProcedure(Procedure element, MethodBuilder method, FieldBuilder objectField)
        {
            var ilgen = method.GetILGenerator();
            ilgen.Emit(OpCodes.Ldsfld, this.helperField);
            ilgen.Emit(OpCodes.Ldarg_0); // this
            ilgen.Emit(OpCodes.Ldfld, objectField);
            ilgen.Emit(OpCodes.Ldstr, ((手順定義)element).UniqueName);
            int cnt = element.Parameters.Length;
            // Pushes the parameter count for Newarr; a procedure with no parameters gets an empty
            // array.
            ExecutableCompiler.EmitIntConstant(ilgen, cnt);
            ilgen.Emit(OpCodes.Newarr, WKTypes.Object);
            int index1 = 0;
            // Method arguments start at 1 because argument 0 is this. With two parameters, slot 0
            // takes argument 1 and slot 1 takes argument 2.
            int index2 = 1;
            foreach (IUserParameter kv in element.Parameters)
            {
                // 配列の i要素に引数をそえつける
                ilgen.Emit(OpCodes.Dup);
                ExecutableCompiler.EmitIntConstant(ilgen, index1);
                Type type = GetCLRValueTypeByPType(((IPhrase)kv).GetPType());
                ilgen.Emit(OpCodes.Ldarg, index2++);
                if (type.IsValueType)
                {
                    ilgen.Emit(OpCodes.Box, type);
                    ScriptFullCompiler.LdNullOprIf(ilgen, type, true);
                }
                else
                {
                    // The Dup, index and argument pushed above are consumed here, leaving the
                    // array on the stack for the next parameter or the Invoke call.
                    ilgen.Emit(OpCodes.Stelem_Ref);
                }
                index1++;
            }
            // Callvirt because Invoke is an instance method on the helper object loaded first.
            ilgen.Emit(OpCodes.Callvirt, HELPER_TYPE.GetMethod("Invoke", 
                new Type[] { typeof(Landero.RuntimeModel.IPObject), WKTypes.String, WKTypes.ArrayObject }));
            ilgen.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// クラスの構築子の生成
        /// </summary>
        /// <param name="element">クラス定義</param>
        /// <param name="classTypeBuilder">クラス型ビルダ</param>
        /// <param name="objectField">実体を保持するフィールド</param>
        private void MakeConstructorPart(Construct element, TypeBuilder classTypeBuilder, out FieldBuilder objectField)
        {
            // Public parameterless constructor: it loads this, then the helper and the construct
            // name. It calls CreateInstance(string) and stores the result in the private obj field
            // returned through objectField.
            ConstructorBuilder constructor = classTypeBuilder.DefineConstructor(MethodAttributes.Public,
                CallingConventions.Standard, Type.EmptyTypes);
            constructor.InitLocals = true;
            objectField = classTypeBuilder.DefineField("obj", typeof(Landero.RuntimeModel.IPObject), FieldAttributes.Private);
            ILGenerator gen = constructor.GetILGenerator();
            gen.DeclareLocal(typeof(ScriptEngine));

            gen.Emit(OpCodes.Ldarg_0);
            gen.Emit(OpCodes.Ldsfld, this.helperField);
            gen.Emit(OpCodes.Ldstr, element.Name);
            gen.Emit(OpCodes.Callvirt, HELPER_TYPE.GetMethod("CreateInstance", new Type[] { typeof(string) }));
            gen.Emit(OpCodes.Stfld, objectField);
            gen.Emit(OpCodes.Ret);
        }
    }
}
