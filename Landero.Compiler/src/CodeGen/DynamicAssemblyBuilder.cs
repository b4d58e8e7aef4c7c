/*
 * Builds a saveable dynamic assembly that carries Landero script files as encrypted manifest
 * resources, and emits the startup code that loads them into a ScriptEngine when the assembly
 * runs. The constructor defines the assembly and its module. CollectFiles encrypts each source to
 * a temp file, embeds it, and returns the main file name and index names that DefineRunMethod
 * later writes into IL. BuildExecutable defines the main type, and DefineInitializer emits that
 * type's static setup. DefineEntryPoints needs the initializer and the run method, and it finishes
 * the type with CreateType. SaveAssembly writes the image for the chosen kind, and Close releases
 * the resource streams kept open for embedding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using App.Text;
using Landero;
using Landero.Compiler;
using Landero.Debugger;
using Landero.Parser;
using brirevo;
using ConsoleDebugging;

namespace CodeGen
{
	internal class DynamicAssemblyBuilder : Landero.Compiler.RdrResourceBuilder
	{
		internal DynamicAssemblyBuilder(string fileName, Landero.Compiler.CompileOptions compileOptions) : base(fileName, compileOptions)
		{
			// The assembly is defined in the current domain with RunAndSave, so it can be both
			// executed in-process and written to asmDir later by SaveAssembly.
			AppDomain currentDomain = Thread.GetDomain();
			AssemblyName assemblyName = new AssemblyName();
			assemblyName.Name = asmLabel;
			// Signing must be applied to the name before DefineDynamicAssembly, because the key
			// pair and version are read from it at definition time.
			this.ApplyStrongName(assemblyName);
			this.assemblyBuilder = currentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.RunAndSave, asmDir);
			// The third argument asks the module to emit symbol information, which the symbol
			// document writers kept by ModuleContext rely on.
			this.moduleBuilder = this.assemblyBuilder.DefineDynamicModule(asmLabel, asmFileName, true);
			createdFiles.Add(Path.ChangeExtension(fileName, StringTable.CachedString224()));
		}

		internal ConstructorBuilder DefineInitializer(TypeBuilder mainType, bool emitReturn)
		{
			// Public and Static on a constructor make this the type initializer, so the emitted
			// setup runs once before the main type is first used.
			ConstructorBuilder constructorBuilder = mainType.DefineConstructor(MethodAttributes.Public | MethodAttributes.Static, CallingConventions.Standard, Type.EmptyTypes);
			constructorBuilder.InitLocals = true;
			ILGenerator ilgenerator = constructorBuilder.GetILGenerator();
			// Local 0 is an AppDomain and local 1 an Assembly; EmitAssemblyRegistration hard-codes
			// Stloc_1 and Ldloc_1, so this declaration order must not change.
			ilgenerator.DeclareLocal(typeof(AppDomain));
			ilgenerator.DeclareLocal(AssemblyType);
			ilgenerator.Emit(OpCodes.Newobj, AssemblyDictionaryType.GetConstructor(Type.EmptyTypes));
			ilgenerator.Emit(OpCodes.Stsfld, this.asmlistField);
			// The ResourceManager base name is the module scope name plus a fixed suffix;
			// DefineRunMethod passes the same string to the engine, so the two must stay in step.
			ilgenerator.Emit(OpCodes.Ldstr, this.moduleBuilder.ScopeName + StringTable.CachedString231());
			// The main type's token is turned into a Type and then into its Assembly, which the
			// ResourceManager constructor needs as its second argument.
			ilgenerator.Emit(OpCodes.Ldtoken, mainType);
			ilgenerator.Emit(OpCodes.Call, Landero.WKTypes.Type.GetMethod(StringTable.CachedString249()));
			ilgenerator.Emit(OpCodes.Callvirt, Landero.WKTypes.Type.GetProperty(StringTable.CachedString232()).GetGetMethod());
			ilgenerator.Emit(OpCodes.Newobj, typeof(ResourceManager).GetConstructor(new Type[]
			{
				Landero.WKTypes.String,
				AssemblyType
			}));
			ilgenerator.Emit(OpCodes.Stsfld, this.resourceManagerField);
			// The exception handler is attached only when a handler method was set; when it is
			// null, no handler IL is emitted at all.
			if (this.handleExceptionMethod != null)
			{
				ilgenerator.Emit(OpCodes.Call, typeof(AppDomain).GetProperty(StringTable.CachedString91()).GetGetMethod());
				// A static method is wrapped, so the delegate target pushed before Ldftn is null.
				ilgenerator.Emit(OpCodes.Ldnull);
				ilgenerator.Emit(OpCodes.Ldftn, this.handleExceptionMethod);
				ilgenerator.Emit(OpCodes.Newobj, typeof(UnhandledExceptionEventHandler).GetConstructor(new Type[]
				{
					Landero.WKTypes.Object,
					typeof(IntPtr)
				}));
				ilgenerator.Emit(OpCodes.Callvirt, typeof(AppDomain).GetEvent(StringTable.CachedString288()).GetAddMethod());
			}
			global::Landero.Compiler.PluginPackaging packaging = this.options.Packaging;
			// Plugin assemblies are embedded and registered only for these two packaging modes; in
			// any other mode the dictionary stays empty.
			if (packaging == Landero.Compiler.PluginPackaging.All || packaging == Landero.Compiler.PluginPackaging.IncludeRequiredOnly)
			{
				foreach (PluginFile pluginFile in this.pluginFiles)
				{
					this.EmitAssemblyRegistration(ilgenerator, AssemblyType, AssemblyDictionaryType, pluginFile.Key);
				}
			}
			// The resolve handler is attached after every plugin is registered, so the dictionary
			// is already filled when the handler is first able to run.
			ilgenerator.Emit(OpCodes.Call, typeof(AppDomain).GetProperty(StringTable.CachedString91()).GetGetMethod());
			ilgenerator.Emit(OpCodes.Ldnull);
			ilgenerator.Emit(OpCodes.Ldftn, this.resolveMethod);
			ilgenerator.Emit(OpCodes.Newobj, typeof(ResolveEventHandler).GetConstructor(new Type[]
			{
				Landero.WKTypes.Object,
				typeof(IntPtr)
			}));
			ilgenerator.Emit(OpCodes.Callvirt, typeof(AppDomain).GetEvent(StringTable.CachedString92()).GetAddMethod());
			// Pass false to append more IL after this method returns; the caller must then emit
			// its own Ret.
			if (emitReturn)
			{
				ilgenerator.Emit(OpCodes.Ret);
			}
			return constructorBuilder;
		}

		/// <summary>
		/// Emits IL that reads one embedded resource as bytes, loads it as an assembly and stores
		/// it in the dictionary field, keyed by a property of the loaded assembly.
		/// </summary>
		private void EmitAssemblyRegistration(ILGenerator il, Type assemblyType, Type dictionaryType, string resourceKey)
		{
			il.Emit(OpCodes.Ldsfld, this.resourceManagerField);
			il.Emit(OpCodes.Ldstr, resourceKey);
			il.Emit(OpCodes.Callvirt, typeof(ResourceManager).GetMethod(StringTable.CachedString101(), new Type[]
			{
				Landero.WKTypes.String
			}));
			// The ResourceManager call returns object, so the cast to byte[] is needed before the
			// static Assembly method that takes byte[] can be called.
			il.Emit(OpCodes.Castclass, typeof(byte[]));
			il.Emit(OpCodes.Call, assemblyType.GetMethod(StringTable.CachedString15(), new Type[]
			{
				typeof(byte[])
			}));
			il.Emit(OpCodes.Stloc_1);
			// Stack order is dictionary, key, value: the assembly is loaded twice from local 1,
			// once to read the key property and once as the value for the dictionary setter.
			il.Emit(OpCodes.Ldsfld, this.asmlistField);
			il.Emit(OpCodes.Ldloc_1);
			il.Emit(OpCodes.Callvirt, assemblyType.GetProperty(StringTable.CachedString102()).GetGetMethod());
			il.Emit(OpCodes.Ldloc_1);
			il.Emit(OpCodes.Callvirt, dictionaryType.GetProperty(StringTable.CachedString94()).GetSetMethod());
		}

		internal MethodBuilder DefineRunMethod(TypeBuilder mainType, string mainFileName, string[] indexNames, bool prepareEngine)
		{
			MethodBuilder methodBuilder = mainType.DefineMethod(StringTable.CachedString289(), MethodAttributes.Assembly | MethodAttributes.HideBySig, Landero.WKTypes.Void, new Type[]
			{
				Landero.WKTypes.ArrayString
			});
			methodBuilder.InitLocals = true;
			ILGenerator ilgenerator = methodBuilder.GetILGenerator();
			// The base plugin-loading code returns a local that is passed later as the
			// PluginManager argument of the run call.
			global::System.Reflection.Emit.LocalBuilder name = base.EmitPluginLoadingCode(ilgenerator);
			global::System.Reflection.Emit.LocalBuilder localBuilder = ilgenerator.DeclareLocal(AssemblyType);
			ilgenerator.Emit(OpCodes.Call, AssemblyType.GetMethod(StringTable.CachedString290()));
			ilgenerator.Emit(OpCodes.Stloc, localBuilder);
			this.EmitPluginLoadingCode(ilgenerator);
			Type type = ScriptEngineType;
			global::System.Reflection.Emit.LocalBuilder localBuilder2 = ilgenerator.DeclareLocal(type);
			ilgenerator.Emit(OpCodes.Newobj, type.GetConstructor(Type.EmptyTypes));
			ilgenerator.Emit(OpCodes.Stloc, localBuilder2);
			MethodInfo setMethod = type.GetProperty(StringTable.CachedString291()).GetSetMethod();
			ilgenerator.Emit(OpCodes.Ldloc, localBuilder2);
			// Argument 0 is the main-type instance, so Ldarg_1 is the string[] parameter handed to
			// the engine property.
			ilgenerator.Emit(OpCodes.Ldarg_1);
			ilgenerator.Emit(OpCodes.Callvirt, setMethod);
			if (prepareEngine)
			{
				ilgenerator.Emit(OpCodes.Ldloc, localBuilder2);
				ilgenerator.Emit(OpCodes.Callvirt, type.GetMethod(StringTable.CachedString292(), Type.EmptyTypes));
			}
			// Only console builds attach a ConsoleDebugger to the engine; other kinds run without
			// a debugger.
			if (this.options.Kind == Landero.Compiler.CompileKind.Console)
			{
				ilgenerator.Emit(OpCodes.Ldloc, localBuilder2);
				ilgenerator.Emit(OpCodes.Newobj, typeof(ConsoleDebugger).GetConstructor(Type.EmptyTypes));
				ilgenerator.Emit(OpCodes.Callvirt, type.GetMethod(StringTable.CachedString293(), new Type[]
				{
					typeof(ILanderoDebugger)
				}));
			}
			ilgenerator.Emit(OpCodes.Ldloc, localBuilder2);
			ilgenerator.Emit(OpCodes.Ldstr, this.moduleBuilder.ScopeName + StringTable.CachedString231());
			ilgenerator.Emit(OpCodes.Callvirt, type.GetMethod(StringTable.CachedString236()));
			// The label is marked in both branches but only the single-file branch jumps to it, to
			// skip the run call.
			Label label = ilgenerator.DefineLabel();
			// indexNames is non-null only when CollectFiles saw more than one file, so multiple
			// files go through SourceUnit and a single file through LanderoFile.
			if (indexNames != null)
			{
				global::System.Reflection.Emit.LocalBuilder localBuilder3 = ilgenerator.DeclareLocal(typeof(SourceUnit));
				ilgenerator.Emit(OpCodes.Ldloc, localBuilder);
				ilgenerator.Emit(OpCodes.Ldstr, this.moduleBuilder.ScopeName);
				DynamicAssemblyBuilder.EmitIntConstant(ilgenerator, indexNames.Length);
				ilgenerator.Emit(OpCodes.Newarr, Landero.WKTypes.String);
				// Builds the string array inline: Dup keeps the array on the stack for each
				// Stelem_Ref. For two names this emits Dup, Ldc_I4_0, Ldstr, Stelem_Ref, then Dup,
				// Ldc_I4_1, Ldstr, Stelem_Ref.
				for (int i = 0; i < indexNames.Length; i++)
				{
					ilgenerator.Emit(OpCodes.Dup);
					DynamicAssemblyBuilder.EmitIntConstant(ilgenerator, i);
					ilgenerator.Emit(OpCodes.Ldstr, indexNames[i]);
					ilgenerator.Emit(OpCodes.Stelem_Ref);
				}
				ilgenerator.Emit(OpCodes.Call, typeof(SourceUnit).GetMethod(StringTable.CachedString15(), new Type[]
				{
					AssemblyType,
					Landero.WKTypes.String,
					Landero.WKTypes.ArrayString
				}));
				ilgenerator.Emit(OpCodes.Stloc, localBuilder3);
				ilgenerator.Emit(OpCodes.Ldloc, localBuilder2);
				ilgenerator.Emit(OpCodes.Ldloc, localBuilder3);
				ilgenerator.Emit(OpCodes.Ldloc, name);
				ilgenerator.Emit(OpCodes.Call, type.GetMethod(StringTable.CachedString294(), new Type[]
				{
					typeof(SourceUnit),
					typeof(Landero.TypeModel.PluginManager)
				}));
			}
			else
			{
				global::System.Reflection.Emit.LocalBuilder localBuilder4 = ilgenerator.DeclareLocal(typeof(LanderoFile));
				ilgenerator.Emit(OpCodes.Ldloc, localBuilder);
				ilgenerator.Emit(OpCodes.Ldstr, this.moduleBuilder.ScopeName);
				ilgenerator.Emit(OpCodes.Ldstr, mainFileName);
				ilgenerator.Emit(OpCodes.Call, typeof(LanderoFile).GetMethod(StringTable.CachedString15(), new Type[]
				{
					AssemblyType,
					Landero.WKTypes.String,
					Landero.WKTypes.String
				}));
				ilgenerator.Emit(OpCodes.Stloc, localBuilder4);
				ilgenerator.Emit(OpCodes.Ldloc, localBuilder4);
				ilgenerator.Emit(OpCodes.Ldnull);
				// (file == null) == 0 gives 1 when the file was found; Brfalse_S therefore skips
				// the run call when the lookup returned null.
				ilgenerator.Emit(OpCodes.Ceq);
				ilgenerator.Emit(OpCodes.Ldc_I4_0);
				ilgenerator.Emit(OpCodes.Ceq);
				ilgenerator.Emit(OpCodes.Brfalse_S, label);
				ilgenerator.Emit(OpCodes.Ldloc, localBuilder2);
				ilgenerator.Emit(OpCodes.Ldloc, localBuilder4);
				ilgenerator.Emit(OpCodes.Ldloc, name);
				ilgenerator.Emit(OpCodes.Call, type.GetMethod(StringTable.CachedString294(), new Type[]
				{
					typeof(LanderoFile),
					typeof(Landero.TypeModel.PluginManager)
				}));
			}
			ilgenerator.MarkLabel(label);
			ilgenerator.Emit(OpCodes.Ret);
			return methodBuilder;
		}

		/// <summary>
		/// This method hides the base method of the same name. Both are emitted in DefineRunMethod,
		/// the base one first through base and this one afterwards.
		/// </summary>
		internal new void EmitPluginLoadingCode(ILGenerator il)
		{
			il.Emit(OpCodes.Ldstr, this.options.MessageNotifierName);
			il.Emit(OpCodes.Call, ScriptEngineType.GetMethod(StringTable.CachedString235()));
			// The environment call is emitted only when a name is configured; the notifier call
			// above is always emitted.
			if (this.options.AppEnvironmentName != null)
			{
				il.Emit(OpCodes.Ldstr, this.options.AppEnvironmentName);
				il.Emit(OpCodes.Call, typeof(ScriptEngine).GetMethod(StringTable.CachedString108(), new Type[]
				{
					Landero.WKTypes.String
				}));
			}
		}

		internal new TypeBuilder BuildExecutable()
		{
			// The type is returned unfinished; DefineEntryPoints calls CreateType on it once every
			// member has been defined.
			TypeBuilder typeBuilder = this.moduleBuilder.DefineType(StringTable.CachedString295());
			this.MakeMainClassFields(typeBuilder);
			return typeBuilder;
		}

		internal Stream AddResourceFile2(string path)
		{
			Stream stream = File.OpenRead(path);
			// The stream is returned still open. CollectFiles keeps it in resourceStreams, and
			// Close disposes it.
			this.moduleBuilder.DefineManifestResource(this.moduleBuilder.ScopeName + StringTable.CachedString16() + FileUtils.OnlyFileName(path), stream, ResourceAttributes.Private);
			return stream;
		}

		internal void DefineEntryPoints(global::Landero.Compiler.CompileKind kind, TypeBuilder mainType, ConstructorBuilder initializer, MethodBuilder runMethod)
		{
			MethodBuilder methodBuilder = mainType.DefineMethod(StringTable.CachedString217(), MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.HideBySig, Landero.WKTypes.Void, new Type[]
			{
				Landero.WKTypes.ArrayString
			});
			methodBuilder.InitLocals = true;
			ILGenerator ilgenerator = methodBuilder.GetILGenerator();
			// The extra entry call is emitted only for window builds that are not WPF.
			if (kind == Landero.Compiler.CompileKind.Window && !this.options.Wpf)
			{
				EmitHelpers.EmitEntryCall(ilgenerator);
			}
			EmitHelpers.EmitBoolHelperCall(ilgenerator, this.options.MonoMode);
			global::System.Reflection.Emit.LocalBuilder localBuilder = ilgenerator.DeclareLocal(mainType);
			ilgenerator.Emit(OpCodes.Newobj, initializer);
			ilgenerator.Emit(OpCodes.Stloc, localBuilder);
			ilgenerator.Emit(OpCodes.Ldloc, localBuilder);
			ilgenerator.Emit(OpCodes.Ldarg_0);
			ilgenerator.Emit(OpCodes.Call, runMethod);
			ilgenerator.Emit(OpCodes.Ret);
			// The outer method carries STAThread and only forwards the arguments; it is the one
			// registered as the entry point below.
			MethodBuilder methodBuilder2 = mainType.DefineMethod(StringTable.CachedString219(), MethodAttributes.Public | MethodAttributes.Static, Landero.WKTypes.Void, new Type[]
			{
				Landero.WKTypes.ArrayString
			});
			methodBuilder2.InitLocals = true;
			ConstructorInfo constructor = typeof(STAThreadAttribute).GetConstructor(Type.EmptyTypes);
			methodBuilder2.SetCustomAttribute(new global::System.Reflection.Emit.CustomAttributeBuilder(constructor, Type.EmptyTypes));
			ILGenerator ilgenerator2 = methodBuilder2.GetILGenerator();
			ilgenerator2.DeclareLocal(mainType);
			ilgenerator2.Emit(OpCodes.Ldarg_0);
			ilgenerator2.Emit(OpCodes.Call, methodBuilder);
			ilgenerator2.Emit(OpCodes.Ret);
			// CreateType seals the main type, so every field and method must be defined before
			// this point.
			mainType.CreateType();
			// A library build gets no entry point, since neither branch matches.
			if (kind == Landero.Compiler.CompileKind.Window)
			{
				this.assemblyBuilder.SetEntryPoint(methodBuilder2, PEFileKinds.WindowApplication);
				return;
			}
			if (kind == Landero.Compiler.CompileKind.Console)
			{
				this.assemblyBuilder.SetEntryPoint(methodBuilder2, PEFileKinds.ConsoleApplication);
			}
		}

		internal void SaveAssembly()
		{
			Landero.Compiler.CompileKind kind = this.options.Kind;
			try
			{
				if (kind == Landero.Compiler.CompileKind.Window)
				{
					// Window and console builds are saved as 32-bit x86 images only when
					// X86ModeOnly is set; otherwise the default kinds are used.
					if (this.options.X86ModeOnly)
					{
						this.assemblyBuilder.Save(asmFileName, PortableExecutableKinds.Required32Bit, ImageFileMachine.I386);
						return;
					}
					this.assemblyBuilder.Save(asmFileName);
				}
				else if (kind == Landero.Compiler.CompileKind.Console)
				{
					if (this.options.X86ModeOnly)
					{
						this.assemblyBuilder.Save(asmFileName, PortableExecutableKinds.Required32Bit, ImageFileMachine.I386);
						return;
					}
					this.assemblyBuilder.Save(asmFileName);
				}
				else if (kind == Landero.Compiler.CompileKind.Library)
				{
					// A library is always saved as IL-only with the I386 machine. Any kind not
					// handled here writes nothing.
					this.assemblyBuilder.Save(asmFileName, PortableExecutableKinds.ILOnly, ImageFileMachine.I386);
				}
			}
			catch (IOException ex)
			{
				// IO failures during save are rethrown as a general Exception with a fixed
				// message, keeping the IOException as the inner exception.
				throw new Exception(StringTable.CachedString223(), ex);
			}
		}

		public override void Close()
		{
			foreach (Stream stream in this.resourceStreams)
			{
				stream.Close();
			}
			// Clearing the list means a second Close does not close the same streams again.
			this.resourceStreams.Clear();
			base.Close();
		}

		/// <summary>
		/// Picks the shortest Ldc form: -1 to 8 use one-byte opcodes, -128 to 127 use Ldc_I4_S, and
		/// anything else uses Ldc_I4. For example, 100 gives Ldc_I4_S, 128 gives Ldc_I4, and -128
		/// passes the value &gt; -129 test and gives Ldc_I4_S.
		/// </summary>
		internal static void EmitIntConstant(ILGenerator il, int value)
		{
			switch (value)
			{
			case -1:
				il.Emit(OpCodes.Ldc_I4_M1);
				return;
			case 0:
				il.Emit(OpCodes.Ldc_I4_0);
				return;
			case 1:
				il.Emit(OpCodes.Ldc_I4_1);
				return;
			case 2:
				il.Emit(OpCodes.Ldc_I4_2);
				return;
			case 3:
				il.Emit(OpCodes.Ldc_I4_3);
				return;
			case 4:
				il.Emit(OpCodes.Ldc_I4_4);
				return;
			case 5:
				il.Emit(OpCodes.Ldc_I4_5);
				return;
			case 6:
				il.Emit(OpCodes.Ldc_I4_6);
				return;
			case 7:
				il.Emit(OpCodes.Ldc_I4_7);
				return;
			case 8:
				il.Emit(OpCodes.Ldc_I4_8);
				return;
			default:
				if (value > -129 && value < 128)
				{
					il.Emit(OpCodes.Ldc_I4_S, (sbyte)value);
					return;
				}
				il.Emit(OpCodes.Ldc_I4, value);
				return;
			}
		}

		/// <summary>
		/// With an empty list both outputs stay null. With one file only mainFileName is set, and
		/// with two or more files indexNames holds every temp file name in list order.
		/// </summary>
		internal void CollectFiles(List<LanderoFile> files, out string mainFileName, out string[] indexNames)
		{
			mainFileName = null;
			List<string> list = new List<string>();
			List<string> list2 = new List<string>();
			indexNames = null;
			for (int i = 0; i < files.Count; i++)
			{
				LanderoFile landeroFile = files[i];
				string text = this.EncryptToTempFile(landeroFile.FullPath, landeroFile.IndexName);
				string text2 = FileUtils.OnlyFileName(text);
				if (i == 0)
				{
					// The first file in the list becomes the main file used by the single-file run
					// path.
					mainFileName = text2;
				}
				list2.Add(text2);
				list.Add(text);
			}
			if (list2.Count > 1)
			{
				indexNames = list2.ToArray();
			}
			foreach (string text3 in list)
			{
				// Temp files are recorded in createdFiles alongside the output, and their streams
				// stay open in resourceStreams until Close.
				createdFiles.Add(text3);
				this.resourceStreams.Add(this.AddResourceFile2(text3));
			}
		}

		private string EncryptToTempFile(string path, string indexName)
		{
			FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
			byte[] array = new byte[fileStream.Length];
			fileStream.Read(array, 0, array.Length);
			fileStream.Close();
			// The key material comes from ScriptParser.PID as UTF-8 text, and both the DES key and
			// the IV are fitted from those same bytes.
			string text = ScriptParser.PID.ToString();
			DESCryptoServiceProvider descryptoServiceProvider = new DESCryptoServiceProvider();
			byte[] @bytes = Encoding.UTF8.GetBytes(text);
			descryptoServiceProvider.Key = this.FitKeyLength(@bytes, descryptoServiceProvider.Key.Length);
			descryptoServiceProvider.IV = this.FitKeyLength(@bytes, descryptoServiceProvider.IV.Length);
			// Without an index name, the source file's own name becomes the temp file name, so two
			// sources with the same name and no index name overwrite one temp file.
			if (indexName == null)
			{
				indexName = Path.GetFileName(path);
			}
			string text2 = FileUtils.YenSuffix(Path.GetTempPath()) + Path.GetFileName(indexName) + StringTable.CachedString296();
			FileStream fileStream2 = new FileStream(text2, FileMode.Create, FileAccess.Write);
			ICryptoTransform cryptoTransform = descryptoServiceProvider.CreateEncryptor();
			CryptoStream cryptoStream = new CryptoStream(fileStream2, cryptoTransform, CryptoStreamMode.Write);
			cryptoStream.Write(array, 0, array.Length);
			cryptoStream.Close();
			fileStream2.Close();
			return text2;
		}

		/// <summary>
		/// 鍵長Lengthにそろえたバイト配列をつくる。
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		private byte[] FitKeyLength(byte[] bytes, int length)
		{
			// Shorter input is copied and the rest stays zero. Longer input is XOR-folded
			// cyclically. For example, with length 8 and 10 bytes, bytes 8 and 9 are XORed into
			// positions 0 and 1. Input of exactly length bytes is copied unchanged.
			byte[] array = new byte[length];
			if (bytes.Length <= length)
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					array[i] = bytes[i];
				}
			}
			else
			{
				int num = 0;
				for (int j = 0; j < bytes.Length; j++)
				{
					byte[] array2 = array;
					int num2 = num;
					num = num2 + 1;
					array2[num2] ^= bytes[j];
					if (num >= array.Length)
					{
						num = 0;
					}
				}
			}
			return array;
		}

		private void ApplyStrongName(AssemblyName assemblyName)
		{
			// A key container takes precedence over a key file; when both are empty the assembly
			// stays unsigned.
			if (!string.IsNullOrEmpty(this.options.KeyContainer))
			{
				assemblyName.KeyPair = new StrongNameKeyPair(this.options.KeyContainer);
			}
			else if (!string.IsNullOrEmpty(this.options.KeyFile))
			{
				assemblyName.KeyPair = new StrongNameKeyPair(File.ReadAllBytes(this.options.KeyFile));
			}
			if (assemblyName.KeyPair != null)
			{
				// The hash algorithm, public-key flag and version from FormatProjectVersion are
				// set only for a signed assembly.
				assemblyName.HashAlgorithm = global::System.Configuration.Assemblies.AssemblyHashAlgorithm.SHA256;
				assemblyName.Flags = AssemblyNameFlags.PublicKey;
				assemblyName.Version = new global::System.Version(this.options.FormatProjectVersion());
			}
		}

		internal AssemblyBuilder GetAssemblyBuilder()
		{
			return this.assemblyBuilder;
		}

		private readonly AssemblyBuilder assemblyBuilder;

		/// <summary>
		/// Holds the open resource streams passed to DefineManifestResource; Close disposes them
		/// and then empties the list.
		/// </summary>
		private List<Stream> resourceStreams = new List<Stream>();

		private static readonly Type AssemblyType = typeof(Assembly);

		private static readonly Type ScriptEngineType = typeof(ScriptEngine);

		private static readonly Type AssemblyDictionaryType = typeof(Dictionary<string, Assembly>);
	}
}
