/*
 * Turns compiled Landero script files into a standalone executable assembly by emitting IL with
 * Reflection.Emit. The constructor creates a savable dynamic assembly and module. PrepareFiles
 * then encrypts each script into a temp copy and embeds it as a manifest resource.
 * DefineMainClass, DefineStaticInitializer, DefineRunMethod and DefineEntryPoint build a MainClass
 * whose emitted code loads those resources back and hands them to a ScriptEngine at run time.
 * SaveAssembly writes the file, and Close releases the resource streams kept open until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Landero.Debugger;
using System.Threading;
using System.Reflection;
using System.Reflection.Emit;
using System.Configuration.Assemblies;
using System.Security.Cryptography;
using System.Text;
using System.Resources;
using Landero.TypeModel;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using brirevo;
using Landero.Compiler.Properties;
using Landero.Parser;
using System.Security.Policy;

namespace Landero.Compiler
{
    class ExecutableCompiler : RdrResourceBuilder
    {
        /// <summary>
        /// Reflected types cached once and used for method lookups and local declarations in the
        /// emitted IL.
        /// </summary>
        private static readonly Type assemblyType = typeof(Assembly);
        private static readonly Type engineType = typeof(ScriptEngine);
        static readonly Type AssemblyDictionaryType = typeof(Dictionary<string, Assembly>);

        AssemblyBuilder assemblyBuilder;
        private FieldBuilder seField;

        /// <summary>
        /// Holds the open streams passed to DefineManifestResource; Close closes them after the
        /// assembly has been saved.
        /// </summary>
        List<Stream> filesToDelete = new List<Stream>();

        /// <summary>
        /// RunAndSave lets the dynamic assembly run in this domain and also be written to asmDir.
        /// The module is created with symbol emission on, so the matching .pdb path is recorded in
        /// createdFiles next to the output file.
        /// </summary>
        internal ExecutableCompiler(string fileName, CompileOptions options)
            :
            base(fileName)
        {
            // アセンブリ作る
            AppDomain myDomain = Thread.GetDomain();
            AssemblyName myAssmName = new AssemblyName();
            myAssmName.Name = asmLabel;
            // Strong-name key and version have to be on the AssemblyName before
            // DefineDynamicAssembly, because they cannot be added afterwards.
            SetupVersionAndKey(myAssmName, options);
            assemblyBuilder = myDomain.DefineDynamicAssembly(myAssmName, AssemblyBuilderAccess.RunAndSave, asmDir);
            moduleBuilder = assemblyBuilder.DefineDynamicModule(asmLabel, asmFileName, true);
            createdFiles.Add(Path.ChangeExtension(fileName, "pdb"));
        }

        /// <summary>
        /// The Static attribute makes this constructor the type's static initializer. When IsReturn
        /// is false no Ret is emitted, so the caller must append its own IL and finish with Ret.
        /// </summary>
        internal ConstructorBuilder DefineStaticInitializer(TypeBuilder type, bool IsReturn, PluginPackaging packaging)
        {
            ConstructorBuilder retval = type.DefineConstructor(
                MethodAttributes.FamANDAssem
                | MethodAttributes.Family
                | MethodAttributes.Static,
                CallingConventions.Standard,
                Type.EmptyTypes
            );
            retval.InitLocals = true;
            ILGenerator il = retval.GetILGenerator();

            // Local 0 (AppDomain) and local 1 (Assembly) are declared in this order on purpose:
            // loadAssemblyFromResourceByResourceKey stores into slot 1 with Stloc_1 and relies on
            // it having the Assembly type.
            il.DeclareLocal(typeof(AppDomain));
            il.DeclareLocal(assemblyType);

            // assembly向け
            il.Emit(OpCodes.Newobj, AssemblyDictionaryType.GetConstructor(Type.EmptyTypes));
            // The assembly dictionary and the resource manager are both set before the plugin
            // preload below, because each preload reads resourceManagerField and writes into
            // asmlistField.
            il.Emit(OpCodes.Stsfld, asmlistField);

            // リソースマネジャ初期化
            il.Emit(OpCodes.Ldstr, moduleBuilder.ScopeName + ".PApplication");
            // Ldtoken with GetTypeFromHandle and get_Assembly gives the generated assembly at run
            // time. The manager therefore looks up resources named ScopeName + ".PApplication" in
            // the program itself.
            il.Emit(OpCodes.Ldtoken, type);
            il.Emit(OpCodes.Call, WKTypes.Type.GetMethod("GetTypeFromHandle"));
            il.Emit(OpCodes.Callvirt, WKTypes.Type.GetProperty("Assembly").GetGetMethod());
            il.Emit(OpCodes.Newobj, typeof(ResourceManager).GetConstructor(new Type[] { WKTypes.String, assemblyType }));
            il.Emit(OpCodes.Stsfld, resourceManagerField);

            // UnhandledExceptionをハンドール
            if (handleExceptionMethod != null)
            {
                il.Emit(OpCodes.Call, typeof(AppDomain).GetProperty("CurrentDomain").GetGetMethod());
                il.Emit(OpCodes.Ldnull);
                // Ldnull followed by Ldftn builds the delegate over a static method with no target
                // object, the pattern the (object, IntPtr) delegate constructor expects.
                il.Emit(OpCodes.Ldftn, handleExceptionMethod);
                il.Emit(OpCodes.Newobj, typeof(UnhandledExceptionEventHandler).GetConstructor(new Type[] { WKTypes.Object, typeof(IntPtr) }));
                il.Emit(OpCodes.Callvirt, typeof(AppDomain).GetEvent("UnhandledException").GetAddMethod());
            }

            // Resolveをハンドールする前にアセンブリをロードする(大抵の場合はこれはいらない)
            if (packaging == PluginPackaging.All || packaging == PluginPackaging.IncludeRequiredOnly)
            {
                // Each plugin resource is loaded eagerly only for the All and IncludeRequiredOnly
                // packaging modes. For any other mode, loading is left to the AssemblyResolve
                // handler registered next.
                foreach (var pluginFile in pluginFiles)
                    loadAssemblyFromResourceByResourceKey(il, assemblyType, AssemblyDictionaryType, pluginFile.Key);
            }

            // Resolveをハンドールする
            il.Emit(OpCodes.Call, typeof(AppDomain).GetProperty("CurrentDomain").GetGetMethod());
            il.Emit(OpCodes.Ldnull);
            il.Emit(OpCodes.Ldftn, resolveMethod);
            il.Emit(OpCodes.Newobj, typeof(ResolveEventHandler).GetConstructor(new Type[] {
				WKTypes.Object,
				typeof(IntPtr)
			}));
            il.Emit(OpCodes.Callvirt, typeof(AppDomain).GetEvent("AssemblyResolve").GetAddMethod());

            if (IsReturn)
            {
                il.Emit(OpCodes.Ret);
            }
            return retval;
        }

        /// <summary>
        /// Emits IL that reads the resource named key as a byte array, loads it as an assembly and
        /// stores it in the dictionary under its FullName. Storing goes through the indexer setter,
        /// so a duplicate FullName overwrites the earlier entry instead of throwing. Parameter type
        /// must be the Assembly type and atype the dictionary type.
        /// </summary>
        void loadAssemblyFromResourceByResourceKey(ILGenerator gen, Type type, Type atype, string key)
        {
            gen.Emit(OpCodes.Ldsfld, resourceManagerField);
            gen.Emit(OpCodes.Ldstr, key);
            gen.Emit(OpCodes.Callvirt, typeof(ResourceManager).GetMethod("GetObject", new Type[] { WKTypes.String }));
            gen.Emit(OpCodes.Castclass, typeof(byte[]));
            gen.Emit(OpCodes.Call, type.GetMethod("Load", new Type[] { typeof(byte[]) }));
            // Stack order for the setter is dictionary, key, value. The loaded assembly is parked
            // in local 1 so it can be pushed twice: once for FullName and once as the value.
            gen.Emit(OpCodes.Stloc_1);
            gen.Emit(OpCodes.Ldsfld, asmlistField);
            gen.Emit(OpCodes.Ldloc_1);
            gen.Emit(OpCodes.Callvirt, type.GetProperty("FullName").GetGetMethod());
            gen.Emit(OpCodes.Ldloc_1);
            gen.Emit(OpCodes.Callvirt, atype.GetProperty("Item").GetSetMethod());
        }

        /// <summary>
        /// Defines an instance method RunCode(string[]), so inside it Ldarg_1 is the argument array
        /// and Ldarg_0 is the instance. The engine field written here comes from DefineMainClass,
        /// which must therefore have run first.
        /// </summary>
        internal MethodBuilder DefineRunMethod(TypeBuilder type, string runPath, string[] pluginList, bool isDreamer, CompileOptions options)
        {
            MethodBuilder retval = type.DefineMethod(
                "RunCode",
                (MethodAttributes.Private | MethodAttributes.Assembly) | MethodAttributes.HideBySig,
                WKTypes.Void,
                new Type[] { WKTypes.ArrayString }
            );
            retval.InitLocals = true;
            ILGenerator il = retval.GetILGenerator();

            LocalBuilder localPluginManager = setupPluginManager(il, options.Packaging);

            LocalBuilder myAssembly = il.DeclareLocal(assemblyType);
            // GetEntryAssembly is taken as the assembly holding the embedded script resources that
            // LanderoFile.Load or SourceUnit.Load read.
            il.Emit(OpCodes.Call, assemblyType.GetMethod("GetEntryAssembly"));
            il.Emit(OpCodes.Stloc, myAssembly);

            il.Emit(OpCodes.Ldstr, options.MessageNotifierName); // IDEがどのウインドウにイベントを投げるかを決める
            // The static notifier name is set before the engine is constructed so the new engine
            // already sees it.
            il.Emit(OpCodes.Call, typeof(ScriptEngine).GetMethod("SetMessageNotifierName"));
            il.Emit(OpCodes.Newobj, engineType.GetConstructor(Type.EmptyTypes));
            // The engine is kept both in the static field and in a local. Later calls use the
            // local, while the static field lets other generated code reach the same instance.
            il.Emit(OpCodes.Stsfld, seField);

            LocalBuilder seLocal = il.DeclareLocal(engineType);
            il.Emit(OpCodes.Ldsfld, seField);
            il.Emit(OpCodes.Stloc, seLocal);
            MethodInfo se_set_appargs = engineType.GetProperty("ApplicationArguments").GetSetMethod();
            il.Emit(OpCodes.Ldloc, seLocal);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Callvirt, se_set_appargs);

            if (isDreamer)
            {
                il.Emit(OpCodes.Ldloc, seLocal);
                il.Emit(OpCodes.Callvirt, engineType.GetMethod("SetDreamer", Type.EmptyTypes));
            }

            // Console builds attach a ConsoleDebugger as debug host. Every other kind, Window
            // included, calls SetInvokeControl instead.
            if (options.Kind == CompileKind.Console)
            {
                il.Emit(OpCodes.Ldloc, seLocal);
                il.Emit(OpCodes.Newobj, typeof(ConsoleDebugger).GetConstructor(Type.EmptyTypes));
                il.Emit(OpCodes.Callvirt, engineType.GetMethod("SetDebugHost", new Type[] { typeof(ILanderoDebugger) }));
            }
            else
            {
                il.Emit(OpCodes.Ldloc, seLocal);
                il.Emit(OpCodes.Callvirt, engineType.GetMethod("SetInvokeControl", Type.EmptyTypes));
            }

            System.Reflection.Emit.Label endLabel = il.DefineLabel();
            // A plugin list means several script files are loaded through SourceUnit. Otherwise a
            // single LanderoFile is loaded from runPath.
            if (pluginList != null)
            {
                // SourceUnitを使うやり方 Dynamic内容を都度評価する
                LocalBuilder sourceUnitLocal = il.DeclareLocal(typeof(SourceUnit));
                il.Emit(OpCodes.Ldloc, myAssembly);
                il.Emit(OpCodes.Ldstr, moduleBuilder.ScopeName);
                // Builds the string[] of resource names inline: Newarr with the count, then for
                // each element Dup the array, push the index and string, and Stelem_Ref. For two
                // plugins this emits Ldc_I4_2 and Newarr, then stores at indices 0 and 1.
                EmitIntConstant(il, pluginList.Length);
                il.Emit(OpCodes.Newarr, WKTypes.String);
                for (int i = 0; i < pluginList.Length; i++)
                {
                    il.Emit(OpCodes.Dup);
                    EmitIntConstant(il, i);
                    il.Emit(OpCodes.Ldstr, pluginList[i]);
                    il.Emit(OpCodes.Stelem_Ref);
                }
                il.Emit(OpCodes.Call, typeof(SourceUnit).GetMethod("Load", new Type[] { assemblyType, WKTypes.String, WKTypes.ArrayString }));
                il.Emit(OpCodes.Stloc, sourceUnitLocal);
                il.Emit(OpCodes.Ldloc, seLocal);
                il.Emit(OpCodes.Ldloc, sourceUnitLocal);
                il.Emit(OpCodes.Ldloc, localPluginManager);
                il.Emit(OpCodes.Call, engineType.GetMethod("Run", new Type[] { typeof(SourceUnit), typeof(PluginManager) }));
            }
            else
            {
                // LanderoFileを使うやり方 内容は静的に閉じ込められる
                LocalBuilder file = il.DeclareLocal(typeof(LanderoFile));
                il.Emit(OpCodes.Ldloc, myAssembly);
                il.Emit(OpCodes.Ldstr, moduleBuilder.ScopeName);
                il.Emit(OpCodes.Ldstr, runPath);
                il.Emit(OpCodes.Call, typeof(LanderoFile).GetMethod("Load", new Type[] { assemblyType, WKTypes.String, WKTypes.String }));
                il.Emit(OpCodes.Stloc, file);
                il.Emit(OpCodes.Ldloc, file);
                il.Emit(OpCodes.Ldnull);
                // Null test without a branch on the reference itself: file == null gives 1, and
                // comparing that with 0 gives 0. Brfalse_S then jumps to endLabel, so Run is
                // skipped when Load returned null and runs otherwise.
                il.Emit(OpCodes.Ceq);
                il.Emit(OpCodes.Ldc_I4_0);
                il.Emit(OpCodes.Ceq);
                il.Emit(OpCodes.Brfalse_S, endLabel);
                il.Emit(OpCodes.Ldloc, seLocal);
                il.Emit(OpCodes.Ldloc, file);
                il.Emit(OpCodes.Ldloc, localPluginManager);
                il.Emit(OpCodes.Call, engineType.GetMethod("Run", new Type[] { typeof(LanderoFile), typeof(PluginManager) }));
            }

            il.MarkLabel(endLabel);
            il.Emit(OpCodes.Ret);

            return retval;
        }

        /// <summary>
        /// seField is assigned only here, so this must run before DefineRunMethod or the emitted
        /// Stsfld and Ldsfld would reference no field.
        /// </summary>
        internal TypeBuilder DefineMainClass()
        {
            TypeBuilder retval = moduleBuilder.DefineType("MainClass");
            seField = retval.DefineField("se", typeof(ScriptEngine), FieldAttributes.Private | FieldAttributes.Static);
            MakeMainClassFields(retval);
            return retval;
        }


        /// <summary>
        /// The stream is returned still open, because the module reads resource data when the
        /// assembly is saved. The resource name is the module scope name plus the bare file name.
        /// </summary>
        internal Stream AddManifestResource(string fileName)
        {
            Stream fs = File.OpenRead(fileName);
            string resName = moduleBuilder.ScopeName + "." + FileUtils.OnlyFileName(fileName);
            moduleBuilder.DefineManifestResource(resName, fs, ResourceAttributes.Private);
            return fs;
        }


        /// <summary>
        /// Main is static, carries STAThread, and calls mainMethod on a new object created through
        /// ctrBuilder, passing Main's own string[] argument. CreateType seals mainClass, so every
        /// member on it must already be defined before this call.
        /// </summary>
        internal void DefineEntryPoint(CompileKind kind, TypeBuilder mainClass, ConstructorBuilder ctrBuilder, MethodBuilder mainMethod)
        {
            MethodBuilder mb = mainClass.DefineMethod(
                "Main",
                 MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static,
                 WKTypes.Void,
                 new Type[] { WKTypes.ArrayString }
                );
            mb.InitLocals = true;

            ConstructorInfo cnst = typeof(STAThreadAttribute).GetConstructor(Type.EmptyTypes);
            mb.SetCustomAttribute(new CustomAttributeBuilder(cnst, new object[] { }));


            ILGenerator ilg = mb.GetILGenerator();
            LocalBuilder myObject = ilg.DeclareLocal(mainClass);

            if (kind == CompileKind.Window)
            {
                // WinForms setup is emitted first, because SetCompatibleTextRenderingDefault must
                // run before any window is created.
                EmitWinFormsSetup(ilg);
            }

            EmitAppInit(ilg);

            ilg.Emit(OpCodes.Newobj, ctrBuilder);
            ilg.Emit(OpCodes.Stloc, myObject);
            ilg.Emit(OpCodes.Ldloc, myObject);
            ilg.Emit(OpCodes.Ldarg_0);
            ilg.Emit(OpCodes.Call, mainMethod);
            ilg.Emit(OpCodes.Ret);

            mainClass.CreateType();

            // Only Window and Console kinds get an entry point; any other kind leaves the assembly
            // without one.
            if (kind == CompileKind.Window)
            {
                assemblyBuilder.SetEntryPoint(mb, PEFileKinds.WindowApplication);
            }
            else if (kind == CompileKind.Console)
            {
                assemblyBuilder.SetEntryPoint(mb, PEFileKinds.ConsoleApplication);
            }
        }

        internal static void EmitWinFormsSetup(ILGenerator ilg)
        {
            ilg.Emit(OpCodes.Call, typeof(Application).GetMethod("EnableVisualStyles"));
            // Ldc_I4_0 pushes false as the argument to SetCompatibleTextRenderingDefault.
            ilg.Emit(OpCodes.Ldc_I4_0);
            ilg.Emit(OpCodes.Call, typeof(Application).GetMethod("SetCompatibleTextRenderingDefault"));
        }

        internal static void EmitAppInit(ILGenerator ilg)
        {
            ilg.Emit(OpCodes.Call, typeof(RuntimeHelper).GetMethod("InitApp"));
        }

        internal void SaveAssembly(bool is32bit)
        {
            try
            {
                // A 32-bit save marks the image Required32Bit for I386; otherwise the default Save
                // settings are used.
                if (is32bit)
                {
                    assemblyBuilder.Save(asmFileName, PortableExecutableKinds.Required32Bit, ImageFileMachine.I386);
                }
                else
                {
                    assemblyBuilder.Save(asmFileName);
                }
            }
            catch (IOException ioe)
            {
                throw new Exception("実行可能ファイルが作成できません。\n実行可能ファイルの場合は、対象のプログラムを終了するか、プラグインの場合はプロデルデザイナを再起動して下さい。", ioe);
            }
        }

        public override void Close()
        {
            // The manifest streams are closed here, after saving, and the list is cleared so a
            // second Close does not close them again.
            foreach (Stream stream in filesToDelete)
            {
                stream.Close();
            }
            filesToDelete.Clear();

            base.Close();
        }


        /// <summary>
        /// Picks the shortest ldc.i4 form. -1 to 8 have dedicated opcodes, -128 to 127 fit the
        /// one-byte Ldc_I4_S, and anything else uses the four-byte Ldc_I4. For example, 5 emits
        /// Ldc_I4_5, 100 emits Ldc_I4_S 100, and 200 emits Ldc_I4 200.
        /// </summary>
        internal static void EmitIntConstant(ILGenerator il, int val)
        {
            switch (val)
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
                default:
                    if (val > -129 && val < 128)
                    {
                        il.Emit(OpCodes.Ldc_I4_S, (sbyte)val);
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldc_I4, val);
                    }
                    return;
            }
        }


        internal string BuildWin32Resource(CompileOptions pi)
        {
            bool RunAsAdmin = pi.RunAsAdmin;

            IconFile icon = new IconFile();

            // A missing or nonexistent icon path falls back to a built-in icon chosen by kind: one
            // for Console and another for all other kinds.
            if (File.Exists(pi.IconFile))
            {
                icon.Load(pi.IconFile);
            }
            else if (pi.Kind == CompileKind.Console)
            {
                icon.Load(Resources.cpappli);
            }
            else
            {
                icon.Load(Resources.pappli);
            }

            Win32VersionResource version = new Win32VersionResource();
            version.Version = pi.VersionString();
            foreach (KeyValuePair<string, string> pair in pi.VersionInfo)
            {
                // Version entries with null values are skipped, so only supplied fields are
                // written into the version resource.
                if (pair.Value == null) continue;
                version[pair.Key] = pair.Value;
            }

            return MakeWin32Resource(icon, version, RunAsAdmin);
        }

        /// <summary>
        /// Each plugin becomes an encrypted temp copy that is embedded as a resource. The first
        /// plugin's file name becomes MainasmName. An empty list leaves MainasmName and pluginList
        /// null.
        /// </summary>
        internal void PrepareFiles(List<LanderoFile> plugins, out string MainasmName, out string[] pluginList)
        {
            MainasmName = null;

            List<string> dllList = new List<string>();
            List<string> fileNameList = new List<string>();

            pluginList = null;

            for (int i = 0; i < plugins.Count; i++)
            {
                LanderoFile landeroFile = plugins[i];
                string newPath = MakeTinyCopyOfWhole(landeroFile.FullPath, landeroFile.IndexName);

                string nameForKey = FileUtils.OnlyFileName(newPath);

                if (i == 0)
                {
                    MainasmName = nameForKey;
                }
                fileNameList.Add(nameForKey);
                dllList.Add(newPath);
            }

            // A plugin list is produced only when there is more than one file. With a single file
            // it stays null, and DefineRunMethod then takes the LanderoFile path and uses
            // runPath.
            if (fileNameList.Count > 1)
            {
                pluginList = fileNameList.ToArray();
            }

            // Each temp copy is recorded in createdFiles, and its still-open resource stream is
            // kept for Close.
            foreach (string path in dllList)
            {
                createdFiles.Add(path);
                filesToDelete.Add(AddManifestResource(path));
            }
        }

        /// <summary>
        /// Reads the whole file, DES-encrypts it into the temp folder as typeName + "x", and
        /// returns that path. When typeName is null, the source file name is used instead.
        /// </summary>
        string MakeTinyCopyOfWhole(string path, string typeName)
        {
            FileStream fs1 = new FileStream(path, FileMode.Open, FileAccess.Read);

            byte[] bytes = new byte[fs1.Length];
            // A single Read call into a buffer sized by fs1.Length loads the file contents in one
            // go.
            fs1.Read(bytes, 0, bytes.Length);

            fs1.Close();

            string key = global::Landero.Parser.ScriptParser.PID.ToString();

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            byte[] key_bytes = Encoding.UTF8.GetBytes(key);
            // The same UTF-8 bytes of the key string are sized to the DES key length and
            // separately to the IV length, so key and IV derive from one value.
            des.Key = MakeKeyOfProperSize(key_bytes, des.Key.Length);
            des.IV = MakeKeyOfProperSize(key_bytes, des.IV.Length);

            if (typeName == null)
            {
                typeName = Path.GetFileName(path);
            }

            String ntempPath = Path.GetTempPath();
            // A trailing backslash is added only when missing, so the concatenation below always
            // yields a path inside the temp folder.
            if (!ntempPath.EndsWith("\\"))
            {
                ntempPath = ntempPath + "\\";
            }

            string description = ntempPath + typeName + "x";
            FileStream fs_fileStream = new FileStream(description, FileMode.Create, FileAccess.Write);
            ICryptoTransform encryptor = des.CreateEncryptor();

            CryptoStream cryptoStream = new CryptoStream(fs_fileStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(bytes, 0, bytes.Length);

            // Closing the CryptoStream writes the final padded block; the file stream is closed
            // after it, since closing it first would lose that block.
            cryptoStream.Close();
            fs_fileStream.Close();


            return description;
        }

        /// <summary>
        /// Fits key material into exactly proper_size bytes. A shorter input is copied and the rest
        /// stays zero. A longer input is XOR-folded, wrapping back to index 0. For example, 10
        /// bytes into 8: bytes 0–7 fill ret[0..7], then bytes 8 and 9 are XORed into ret[0] and
        /// ret[1].
        /// </summary>
        private byte[] MakeKeyOfProperSize(byte[] key_bytes, int proper_size)
        {
            byte[] ret = new byte[proper_size];

            if (key_bytes.Length <= proper_size)
            {
                for (int i = 0; i < key_bytes.Length; i++)
                {
                    ret[i] = key_bytes[i];
                }
            }
            else
            {
                int count = 0;
                for (int i = 0; i < key_bytes.Length; i++)
                {
                    ret[count++] ^= key_bytes[i];
                    if (count >= ret.Length)
                    {
                        count = 0;
                    }
                }
            }

            return ret;
        }


        private void SetupVersionAndKey(AssemblyName AssmName, CompileOptions options)
        {
            // A key container takes precedence; a key file is read only when no container is
            // given.
            if (options.KeyContainer != null)
            {
                AssmName.KeyPair = new StrongNameKeyPair(options.KeyContainer);
            }
            else if (options.KeyFile != null)
            {
                byte[] bytes = File.ReadAllBytes(options.KeyFile);

                // ここで鍵付きのアセンブリを作る
                AssmName.KeyPair = new StrongNameKeyPair(bytes);
            }

            // SHA256 hashing, the PublicKey flag and the options version are applied only to
            // signed builds; unsigned builds leave the AssemblyName version unset here.
            if (options.KeyContainer != null || options.KeyFile != null)
            {
                AssmName.HashAlgorithm = AssemblyHashAlgorithm.SHA256;
                AssmName.Flags = AssemblyNameFlags.PublicKey;
                AssmName.Version = new Version(options.VersionString());
            }
        }

        /// <summary>
        /// Exposes the underlying builder so callers can add to the assembly beyond what this class
        /// emits.
        /// </summary>
        internal AssemblyBuilder DynamicAssembly
        {
            get
            {
                return assemblyBuilder;
            }
        }

        /// <summary>
        /// Returns null until DefineMainClass has created the field.
        /// </summary>
        internal FieldBuilder ScriptEngineField
        {
            get
            {
                return seField;
            }
        }
    }
}
