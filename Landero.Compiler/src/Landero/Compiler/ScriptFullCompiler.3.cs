using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.SymbolStore;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Threading;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.RuntimeModel;
using Landero.TypeModel;
using App.Text;
using CodeGen;
using CodeGen.Scopes;

namespace Landero.Compiler
{
	public sealed partial class ScriptFullCompiler
	{
		public bool Compile(List<LanderoFile> rdrList, string outputPath)
		{
			CompileKind @selected = Options.Kind;
			string fileName =
				Path.GetFileName(outputPath);
			string assemblyName =
				Path.GetFileNameWithoutExtension(outputPath);
			string dir = Path.GetDirectoryName(outputPath);

			breakCount = 0;
			warningCount = 0;
			var appDomain = Thread.GetDomain();
			ClearCompilationState();
			// The output path is written before anything is built, so an unwritable path fails
			// with an IO exception up front.
			File.WriteAllText(outputPath, StringTable.CachedString20());
			AssemblyName an = new AssemblyName();
			an.Name = assemblyName;
			an.CodeBase = dir;
			// KeyContainer takes precedence over KeyFile. With neither set, the assembly is not
			// strong-named.
			if (!string.IsNullOrEmpty(Options.KeyContainer))
			{
				an.KeyPair = new StrongNameKeyPair(Options.KeyContainer);
			}
			else if (!string.IsNullOrEmpty(Options.KeyFile))
			{
				byte[] keyfile = File.ReadAllBytes(Options.KeyFile);
				an.KeyPair = new StrongNameKeyPair(keyfile);
			}
			AssemblyBuilder assemBuilder = appDomain.DefineDynamicAssembly(
				an, AssemblyBuilderAccess.RunAndSave, dir);
			this.moduleBuilder = assemBuilder.DefineDynamicModule(
				assemblyName, fileName, true);

			RdrResourceBuilder rdr = new RdrResourceBuilder(moduleBuilder, outputPath, Options);
			rdr.BuildExecutable();
			// rdrList must not be empty, since its first file is the root.
			rootFile = rdrList[0];
			Dictionary<string, FileInfo> resourceFiles = rdr.CollectResourceFiles(rdrList);
			try
			{
				rdr.WriteResourceFiles(resourceFiles);
			}
			catch (Exception resourceError)
			{
				RaiseCompileBreak(StringTable.CachedString208(), resourceError.Message, null, CodeRange.Empty);
			}
			rdr.LoadPlugins(rdrList);
			// Both names must be set before ResolveMessageNotifierType. DefineInitMethod also
			// reads AppEnvironmentName. A Console build with window controls gets
			// AppEnvironmentName but keeps its notifier name.
			if (@selected == CompileKind.Windows || rdr.ContainsWinControl())
			{
				if (@selected != CompileKind.Console)
				{
					if (Options.Wpf)
					{
						Options.MessageNotifierName = StringTable.CachedString209();
					}
					else
					{
						Options.MessageNotifierName = StringTable.CachedString10();
					}
				}
				if (Options.Wpf)
				{
					Options.AppEnvironmentName = StringTable.CachedString210();
				}
				else
				{
					Options.AppEnvironmentName = StringTable.CachedString11();
				}
			}
			// The notifier's assembly goes with the program: WinControl's for windows, ConsoleDebugging's for the console.
			rdr.AddAssembly(Options.ResolveMessageNotifierType().Assembly);
			IResourceWriter resources = rdr.CreateAppResources();
			string iconFile = Options.IconFile;
			if (!string.IsNullOrEmpty(iconFile) && File.Exists(iconFile))
			{
				resources.AddResource(StringTable.CachedString9(), File.ReadAllBytes(iconFile));
			}
			PluginPackaging packaging = Options.Packaging;
			// These two modes embed plugin resources. CopyFileRequiredOnly instead copies plugins
			// next to the output, and only after a save.
			if (packaging == PluginPackaging.All || packaging == PluginPackaging.IncludeRequiredOnly)
			{
				rdr.AttendResources(resources);
			}
			string typePrefix = assemblyName;
			TypeAttributes mainAttributes;
			if (@selected == CompileKind.Library)
			{
				mainAttributes = TypeAttributes.Public;
			}
			else
			{
				mainAttributes = TypeAttributes.NotPublic;
			}
			mainTypeBuilder = moduleBuilder.DefineType(typePrefix + StringTable.CachedString211(), mainAttributes);
			globalTypeBuilder = moduleBuilder.DefineType(typePrefix + StringTable.CachedString212(), TypeAttributes.Public);
			globalTypeBuilder.AddInterfaceImplementation(typeof(ILanderoGlobalClass));
			rdr.MakeMainClassFields(mainTypeBuilder);
			rdr.MakeResolveMethod(mainTypeBuilder);
			rdr.MakeHandleExceptionMethod(mainTypeBuilder);
			// hostField must exist before DefineInitMethod, which loads it in its null check.
			hostField = globalTypeBuilder.DefineField(StringTable.CachedString213(), runtimeType,
				FieldAttributes.Assembly | FieldAttributes.Static);
			FieldBuilder globalInstanceField = globalTypeBuilder.DefineField(StringTable.CachedString214(), globalTypeBuilder,
				FieldAttributes.Assembly | FieldAttributes.Static);
			staticFieldsByType.Add(rootFile.Global, globalInstanceField);
			DefineInitMethod(mainTypeBuilder, rdr, rootFile.IreRevision);
			EmitAssemblyLoader(mainTypeBuilder, rdr);
			ConstructorBuilder globalConstructor = DefineConstructors(rdr);
			ModuleContext moduleContext = new ModuleContext(rootFile);
			moduleContext.Options = Options;
			TypeContext rootContext = new TypeContext(rootFile.Global, moduleContext, globalTypeBuilder);
			ProcedureContext entryContext = new ProcedureContext(rootFile.Global,
				(Procedure)rootFile.Global.EntryCode, rootContext);
			// Registering the root context here makes the per-file loop reuse it instead of
			// creating a second one.
			constructBuilders.Add(rootFile.Global, rootContext);
			FieldBuilder scopeField = globalTypeBuilder.DefineField(StringTable.CachedString126(), globalScopeType,
				FieldAttributes.Private);
			moduleContext.SetThisField(scopeField);

			Dictionary<string, bool> knownFiles = new Dictionary<string, bool>();
			foreach (LanderoFile file in rdrList)
			{
				if (!knownFiles.ContainsKey(file.FullPath))
				{
					knownFiles.Add(file.FullPath, false);
				}
			}
			// The loop runs by index because rdrList grows while it runs. Files appended here are
			// scanned in turn, so references of references are pulled in too. knownFiles, keyed by
			// FullPath, keeps each file from being added twice. The caller's list is changed in
			// place.
			for (int i = 0; i < rdrList.Count; i++)
			{
				foreach (IPNamespace reference in rdrList[i].References)
				{
					if (reference is LanderoFile)
					{
						LanderoFile referencedFile = reference as LanderoFile;
						if (!knownFiles.ContainsKey(referencedFile.FullPath))
						{
							rdrList.Add(referencedFile);
							knownFiles.Add(referencedFile.FullPath, false);
						}
					}
				}
			}

			foreach (LanderoFile file in rdrList)
			{
				WidenFractionTargets(file);
			}
			ISymbolWriter symbolWriter = null;
			foreach (LanderoFile file in rdrList)
			{
				TypeContext typeContext;
				if (!constructBuilders.TryGetValue(file.Global, out typeContext))
				{
					typeContext = new TypeContext(file.Global, moduleContext, globalTypeBuilder);
					constructBuilders[file.Global] = typeContext;
				}
				if (Options.OutputPdb)
				{
					if (symbolWriter == null)
					{
						symbolWriter = moduleBuilder.GetSymWriter();
					}
					ISymbolDocumentWriter document = symbolWriter.DefineDocument(file.FullPath,
						Guid.Empty, Guid.Empty, Guid.Empty);
					moduleContext.SetDocumentWriter(file, document);
				}
				CompileConstructs(file, moduleContext, typeContext, typePrefix);
				Procedure[] procedures = file.Global.GetProcedures();
				if (procedures.Length != 0)
				{
					DefineProcedures(procedures, typeContext);
				}
			}
			// Static fields are defined only after every file's constructs and procedures are
			// compiled.
			foreach (LanderoFile file in rdrList)
			{
				DefineStaticFields(file, moduleContext);
			}
			bool allDeclared = true;
			foreach (LanderoFile file in rdrList)
			{
				Construct[] constructs = file.GetConstructs();
				if (constructs.Length != 0)
				{
					foreach (Construct construct in constructs)
					{
						if (!DeclareConstructType(construct))
						{
							allDeclared = false;
						}
					}
				}
			}
			if (!allDeclared)
			{
				// Nothing more is emitted and nothing is saved. The result then depends only on
				// whether any break was raised.
				rdr.Close();
				resources.Close();
				return (this.breakCount == 0);
			}
			// A non-root file gets its own entry method only when it has top-level statements (a file of procedures alone
			// has no main code). Each is defined before any is emitted, so 「…を使う」 reaches a file listed after the one
			// using it (a → b → c: b's 「「c.rdr」を使う」 ran nothing). The root file's entry method is defined below.
			foreach (LanderoFile file in rdrList)
			{
				if (file != rootFile && constructBuilders.ContainsKey(file.Global) && file.Global.EntryCode != null && ((Procedure)file.Global.EntryCode).Statements.Count > 0)
				{
					moduleContext.methodBuilders.Add(file, DefineEntryMethod(StringTable.CachedString215()
						+ NormalizeName(Path.GetFileNameWithoutExtension(file.Name)), null, null, rdr));
				}
			}
			foreach (LanderoFile file in rdrList)
			{
				TypeContext typeContext;
				if (constructBuilders.TryGetValue(file.Global, out typeContext))
				{
					CreateTypes(file);
					EmitMethodBodies(typeContext);
					MethodBuilder fileEntry;
					if (file != rootFile && moduleContext.methodBuilders.TryGetValue(file, out fileEntry))
					{
						ProcedureContext fileContext = new ProcedureContext(file.Global,
							(Procedure)file.Global.EntryCode, typeContext);
						EmitEntryMethod(fileEntry, file, fileContext, true);
					}
				}
			}
			MethodBuilder entryMethod;
			try
			{
				entryMethod = DefineEntryMethod(StringTable.CachedString216(), rootFile, entryContext, rdr);
			}
			catch (Exception)
			{
				rdr.Close();
				throw;
			}
			if (@selected != CompileKind.Library)
			{
				MethodBuilder runMethod = mainTypeBuilder.DefineMethod(StringTable.CachedString217(),
					MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.HideBySig,
					WKTypes.Void, null);
				runMethod.InitLocals = true;
				ILGenerator runIl = runMethod.GetILGenerator();
				// Only non-WPF Windows builds get this call before the global object is created.
				if (@selected == CompileKind.Windows && !Options.Wpf)
				{
					EmitHelpers.EmitEntryCall(runIl);
				}
				EmitHelpers.EmitBoolHelperCall(runIl, Options.MonoMode);
				LocalBuilder globalLocal = runIl.DeclareLocal(globalTypeBuilder);
				// run creates the global object, runs the entry code on it, then calls the finish
				// method on the host.
				runIl.Emit(OpCodes.Newobj, globalConstructor);
				runIl.Emit(OpCodes.Stloc, globalLocal);
				runIl.Emit(OpCodes.Ldloc, globalLocal);
				runIl.Emit(OpCodes.Call, entryMethod);
				// The program then runs while its windows are shown, as the Launcher and script.exe
				// do (基本.待機, as the compiled programs 001 and 002 end their main code; it
				// returns at once when no window is shown).
				runIl.Emit(OpCodes.Ldsfld, hostField);
				runIl.Emit(OpCodes.Callvirt, getGenericInstance.MakeGenericMethod(typeof(CoreLibrary.基本)));
				runIl.Emit(OpCodes.Callvirt, typeof(CoreLibrary.基本).GetMethod("待機"));
				MethodInfo finishMethod = runtimeType.GetMethod(StringTable.CachedString218(),
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, Type.EmptyTypes, null);
				runIl.Emit(OpCodes.Ldsfld, hostField);
				runIl.Emit(OpCodes.Call, finishMethod);
				runIl.Emit(OpCodes.Ret);

				MethodBuilder mainMethod = mainTypeBuilder.DefineMethod(StringTable.CachedString219(),
					MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.HideBySig,
					WKTypes.Void, null);
				mainMethod.InitLocals = true;
				ConstructorInfo staThread = typeof(STAThreadAttribute).GetConstructor(
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, Type.EmptyTypes, null);
				mainMethod.SetCustomAttribute(new CustomAttributeBuilder(staThread, new object[0]));
				ILGenerator mainIl = mainMethod.GetILGenerator();
				mainIl.Emit(OpCodes.Call, runMethod);
				if (Options.Kind == CompileKind.Console && Options.HasRemoteDebugger)
				{
					mainIl.Emit(OpCodes.Ldstr, StringTable.CachedString220());
					mainIl.Emit(OpCodes.Call, typeof(Console).GetMethod(StringTable.CachedString221(),
						new Type[] { typeof(string) }));
					mainIl.Emit(OpCodes.Call, typeof(Console).GetMethod(StringTable.CachedString222(),
						Type.EmptyTypes));
					// The value left by the parameterless Console call is discarded to keep the
					// stack balanced.
					mainIl.Emit(OpCodes.Pop);
				}
				mainIl.Emit(OpCodes.Ret);
				// A Library build sets no entry point.
				if (@selected == CompileKind.Windows)
				{
					assemBuilder.SetEntryPoint(mainMethod, PEFileKinds.WindowApplication);
				}
				else if (@selected == CompileKind.Console)
				{
					assemBuilder.SetEntryPoint(mainMethod, PEFileKinds.ConsoleApplication);
				}
			}
			if (@selected == CompileKind.Library)
			{
				RdrResourceBuilder.ApplyAssemblyAttributes(assemBuilder, Options);
			}
			if (!string.IsNullOrEmpty(Options.DreamerPhrase))
			{
				EmitHelpers.AddAssemblyDescription(assemBuilder, Options.DreamerPhrase);
			}
			EmitHelpers.AddCompilationRelaxations(assemBuilder);
			EmitHelpers.AddRuntimeCompatibility(assemBuilder);
			EmitHelpers.AddTargetFramework(assemBuilder);
			EmitModuleInitializer(moduleContext);
			// Both types are created before FinishStringTable. String array fields can still be
			// requested while method bodies are emitted, so the static constructor that fills them
			// can only be built once every body exists.
			globalTypeBuilder.CreateType();
			mainTypeBuilder.CreateType();
			FinishStringTable();
			string saveName = Path.GetFileName(outputPath);
			try
			{
				if (@selected == CompileKind.Windows || @selected == CompileKind.Console)
				{
					if (Options.X86ModeOnly)
					{
						assemBuilder.Save(saveName, PortableExecutableKinds.Required32Bit, ImageFileMachine.I386);
					}
					else
					{
						assemBuilder.Save(saveName);
					}
				}
				else if (@selected == CompileKind.Library)
				{
					// Library builds are always saved as IL-only with the I386 machine.
					// Executables are marked 32-bit only when X86ModeOnly is set.
					assemBuilder.Save(saveName, PortableExecutableKinds.ILOnly, ImageFileMachine.I386);
				}
			}
			catch (IOException saveError)
			{
				// Only IOException is wrapped. Other exceptions from Save pass through unchanged.
				throw new Exception(StringTable.CachedString223(), saveError);
			}
			finally
			{
				rdr.Close();
				resources.Close();
				// The module was defined with symbol info on, so when no PDB is requested, any
				// file at pdbPath is deleted after saving.
				if (!Options.OutputPdb)
				{
					string pdbPath = Path.ChangeExtension(outputPath, StringTable.CachedString224());
					if (File.Exists(pdbPath))
					{
						File.Delete(pdbPath);
					}
				}
			}
			if (packaging == PluginPackaging.CopyFileRequiredOnly)
			{
				rdr.CopyPlugins();
			}
			return (this.breakCount == 0);
		}

		string NormalizeName(string name)
		{
			// The replacements run in order, so each one sees the result of the previous one.
			name = name.Replace(StringTable.CachedString225(), StringTable.CachedString34());
			name = name.Replace(StringTable.CachedString226(), StringTable.CachedString227());
			name = name.Replace(StringTable.CachedString16(), StringTable.CachedString34());
			return name;
		}

		/// <summary>
		/// FamANDAssem | Family gives the same bits as FamORAssem, so the method is protected
		/// internal. The body runs only while hostField is null and otherwise returns at once.
		/// </summary>
		void DefineInitMethod(TypeBuilder typeBuilder, RdrResourceBuilder rdr, int revision)
		{
			this.initMethod = typeBuilder.DefineMethod(StringTable.CachedString228(),
				System.Reflection.MethodAttributes.FamANDAssem
				| System.Reflection.MethodAttributes.Family |
				System.Reflection.MethodAttributes.Static |
				System.Reflection.MethodAttributes.HideBySig,
				WKTypes.Void, null);
			this.initMethod.InitLocals = true;
			ILGenerator gen = this.initMethod.GetILGenerator();
			Label label = gen.DefineLabel();
			Label label2 = gen.DefineLabel();
			gen.Emit(OpCodes.Ldsfld, this.hostField);
			gen.Emit(OpCodes.Ldnull);
			gen.Emit(OpCodes.Ceq);
			gen.Emit(OpCodes.Brtrue, label2);
			gen.Emit(OpCodes.Br, label);
			gen.MarkLabel(label2);
			rdr.EmitPluginLoadingCode(gen);
			if (rdr.ContainsWinControl())
			{
				rdr.EmitStringArgument(gen, this.Options.AppEnvironmentName);
			}
			this.EmitRuntimeSetup(gen);
			// The revision is stored on the host only when it is positive.
			if (revision > 0)
			{
				FieldInfo FI = runtimeType.GetField(StringTable.CachedString229());
				gen.Emit(OpCodes.Ldsfld, this.hostField);
				ILUtils.EmitFastInt(gen, revision);
				gen.Emit(OpCodes.Stfld, FI);
			}
			gen.MarkLabel(label);
			gen.Emit(OpCodes.Ret);
		}

		/// <summary>
		/// A whole-number variable whose kind the parser only guessed, handed by name to a procedure with a fraction
		/// (「Nは、12」「Nを0.25だけ増やす」), takes the fraction, as the interpreter's variable does once the fraction is
		/// written (PhraseModel.SetValue): its kind widens before the program's slots are made for it; a whole result still
		/// keeps the kind of the value it holds.
		/// </summary>
		void WidenFractionTargets(LanderoFile file)
		{
			var constructs = new List<Construct>(file.GetConstructs());
			constructs.Add(file.Global);
			foreach (Construct construct in constructs)
			{
				widenedConstruct = construct == file.Global ? null : construct;
				foreach (Procedure procedure in construct.GetProcedures())
				{
					WidenFractionTargets(procedure.Statements);
				}
			}
			widenedConstruct = null;
			if (file.Global.EntryCode != null)
			{
				WidenFractionTargets(((Procedure)file.Global.EntryCode).Statements);
			}
		}

		/// <summary>The 種類 whose procedures WidenFractionTargets walks (null for a file's own procedures and main code).</summary>
		Construct widenedConstruct;

		void WidenFractionTargets(StatementCollection statements)
		{
			foreach (IStatement element in statements)
			{
				IStatement statement = element is GenerateIncompleteStatement ? ((GenerateIncompleteStatement)element).Statement : element;
				if (statement is もし文)
				{
					foreach (CaseIf caseIf in ((もし文)statement).CaseList)
					{
						WidenFractionTargets(caseIf.Statements);
					}
					if (((もし文)statement).ElseCase != null)
					{
						WidenFractionTargets(((もし文)statement).ElseCase.Statements);
					}
				}
				else if (statement is 繰り返し文)
				{
					// A counter whose whole kind the parser guessed from a text bound (「iへ0から「2.5」まで」) or a start or step typed only
					// when run (a procedure's 【S】) takes the fraction it holds, as the interpreter's counter widens when it counts in fractions;
					// an end typed only when run (「表のRowCount」, a .NET int) leaves it whole, as the interpreter counts to such an end.
					var loop = (繰り返し文)statement;
					PVariable counter = (PPhrase.GetActual(loop.CountVariable) as IVariableToken)?.Variable;
					if (counter != null && counter.IsTypeInferred() && counter.ValueType != null && (counter.ValueType.PrimitiveType == PPrimitiveType.整数 || counter.ValueType.PrimitiveType == PPrimitiveType.長整数 || counter.ValueType.PrimitiveType == PPrimitiveType.短整数)
						&& Array.Exists(new[] { loop.InitValue, loop.Steps, loop.EndValue }, bound => bound != null && ((PPhrase.GetActual(bound).GetPType() == null && bound != loop.EndValue) || PType.IsTypeOf(PPhrase.GetActual(bound).GetPType(), PPrimitiveType.文字列))))
					{
						counter.SetValueType(PType.MergeType(Landero.CoreLibrary.倍浮動小数.DeclaredType, counter.ValueType));
					}
					WidenFractionTargets(loop.Statements);
				}
				else if (statement is 分岐文)
				{
					foreach (IStatement switchCase in ((分岐文)statement).Statements)
					{
						if (switchCase is SwitchCaseBase)
						{
							WidenFractionTargets(((SwitchCaseBase)switchCase).Statements);
						}
					}
				}
				// A word no variable names, set by 変える in a 種類's procedure (「題名を「窓題」に変える」 in a window's 初期化する), is a field
				// the interpreter makes of it on the object (ConstructScope.DeclareVariable) and its other procedures read.
				else if (statement is 変える文 && ((変える文)statement).対象 is 未知語字句 && widenedConstruct != null && !widenedConstruct.TryGetVariable(((変える文)statement).対象.Text, out PVariable known)
					&& !rootFile.Global.TryGetVariable(((変える文)statement).対象.Text, out known))
				{
					widenedConstruct.変数を加える(((変える文)statement).対象.Text);
				}
				else if (statement is TryCatchStatement)
				{
					WidenFractionTargets(((TryCatchStatement)statement).TryStatements);
					if (((TryCatchStatement)statement).CatchStatements != null)
					{
						WidenFractionTargets(((TryCatchStatement)statement).CatchStatements);
					}
				}
				// A variable a plug-in gives a .NET array or list (「D=Aの偏差値」, 「一覧は、キャンバス1の図形一覧」) holds the script array
				// the interpreter makes of it: read whole, counted and read and set by its elements as that array.
				else if (statement is 代入文 && ((代入文)statement).Left is IVariableToken && HoldsNetArray(((IVariableToken)((代入文)statement).Left).Variable, PPhrase.GetActual(((代入文)statement).Right)))
				{
					this.netArrayVariables.Add(((IVariableToken)((代入文)statement).Left).Variable);
					((IVariableToken)((代入文)statement).Left).Variable.SetValueType(PTypeArray.GetInstance(null, PTypeArray.ArrayKind.Flex));
				}
				else if (statement is ProcedureCallExpression && ((ProcedureCallExpression)statement).MethodInfo != null || statement is Sentence && ((Sentence)statement).PVerb != null)
				{
					var call = statement as ProcedureCallExpression;
					IPrototypeExpression expression = call != null ? call.Expression : (Sentence)statement;
					// A call left to run time (「合計を在庫(「栗」)だけ増やす」) is taken with its verb's procedure counting a variable by its name, which the binder picks for a number when run.
					手順定義 method = call != null ? call.MethodInfo : ((Sentence)statement).PVerb.Overloads.Find(overload => overload is 外部手順定義 && Array.Exists(overload.Complements, c => c is 実補語定義 && typeof(PVariableName).IsAssignableFrom(((実補語定義)c).ManagedValueType)));
					var named = new List<PVariable>();
					PType fraction = null;
					foreach (IComplement complement in method?.Complements ?? new IComplement[0])
					{
						IPhrase phrase;
						if (!(complement is 実補語定義) || !expression.TryGetPhrase(((実補語定義)complement).Particle, out phrase))
						{
							continue;
						}
						phrase = PPhrase.GetActual(phrase);
						if (typeof(PVariableName).IsAssignableFrom(((実補語定義)complement).ManagedValueType))
						{
							if (phrase is IVariableToken)
							{
								named.Add(((IVariableToken)phrase).Variable);
							}
						}
						else if (phrase != null && phrase.GetPType() is PType type && (type.PrimitiveType == PPrimitiveType.浮動小数 || type.PrimitiveType == PPrimitiveType.倍浮動小数 || type.PrimitiveType == PPrimitiveType.固定小数))
						{
							fraction = phrase.GetPType();
						}
						// A text or a value typed only when run, given for a fraction (「合計を項目だけ増やす」), may hold one.
						else if (phrase != null && ((実補語定義)complement).ManagedValueType == typeof(double) && !(phrase.GetPType() is PType whole && (whole.PrimitiveType == PPrimitiveType.整数 || whole.PrimitiveType == PPrimitiveType.長整数 || whole.PrimitiveType == PPrimitiveType.短整数)))
						{
							fraction = Landero.CoreLibrary.倍浮動小数.DeclaredType;
						}
					}
					foreach (PVariable variable in named)
					{
						if (fraction != null && variable.IsTypeInferred() && variable.ValueType != null && (variable.ValueType.PrimitiveType == PPrimitiveType.整数 || variable.ValueType.PrimitiveType == PPrimitiveType.長整数 || variable.ValueType.PrimitiveType == PPrimitiveType.短整数))
						{
							variable.SetValueType(PType.MergeType(fraction, variable.ValueType));
						}
					}
				}
			}
		}

		/// <summary>An untyped variable given a .NET array by a plug-in procedure, or one the parser typed as a plug-in's .NET array or list.</summary>
		static bool HoldsNetArray(PVariable variable, IPhrase value)
		{
			if (variable.ValueType == null)
				return GivesNetArray(value);
			return variable.IsTypeInferred() && !(variable.ValueType is PTypeArray) && variable.ValueType.ManagedType != null
				&& (variable.ValueType.ManagedType.IsArray || IsList(variable.ValueType.ManagedType));
		}

		/// <summary>
		/// A plug-in procedure that gives a .NET array (「…を「,」で区切ったもの」, 「Aの偏差値」): the value is a script array, as the interpreter makes it.
		/// </summary>
		static bool GivesNetArray(IPhrase phrase)
		{
			if (phrase is ProcedureCallExpression)
				return ((ProcedureCallExpression)phrase).MethodInfo is 外部手順定義 && ((外部手順定義)((ProcedureCallExpression)phrase).MethodInfo).MethodInfo.ReturnType.IsArray;
			var access = phrase as ObjectAccessPhrase;
			if (access == null || !(access.MemberPhrase is 名詞手順名字句) || access.ReceiverPhrase.GetPType() == null || access.ReceiverPhrase.GetPType().TryGetAttributeMember(access.MemberPhrase.ActualText, out _))
				return false;
			foreach (手順定義 procedure in ((名詞手順名字句)access.MemberPhrase).Verb.Overloads)
				if (!(procedure is 外部手順定義) || !((外部手順定義)procedure).MethodInfo.ReturnType.IsArray) return false;
			return true;
		}

		void ClearCompilationState()
		{
			this.staticFieldsByType.Clear();
			this.procedureBuilders.Clear();
			this.constructBuilders.Clear();
			this.fixedProcedureConstructors.Clear();
			this.constructConstructors.Clear();
			this.eventFields.Clear();
			this.netArrayVariables.Clear();
			this.loopElementTypes.Clear();
		}

		void FinishStringTable()
		{
			// No string array field was requested, so no static constructor is needed.
			if (this.stringArrayTypeBuilder == null)
			{
				return;
			}
			ConstructorBuilder cons = this.stringArrayTypeBuilder.DefineConstructor(
				System.Reflection.MethodAttributes.Private
				| System.Reflection.MethodAttributes.Static |
				System.Reflection.MethodAttributes.HideBySig,
				CallingConventions.Standard, Type.EmptyTypes);
			cons.InitLocals = true;
			ILGenerator gen = cons.GetILGenerator();
			foreach (KeyValuePair<FieldBuilder, string[]> keyValuePair in this.stringArrayFields)
			{
				this.EmitObjectArray(gen, WKTypes.String, keyValuePair.Value);
				gen.Emit(OpCodes.Stsfld, keyValuePair.Key);
			}
			gen.Emit(OpCodes.Ret);
			this.stringArrayTypeBuilder.CreateType();
		}

		bool EmitNoArgsCall(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			動詞字句 verb = phrase as 動詞字句;
			NoArgsPrototypePhrase prototype = new NoArgsPrototypePhrase(verb, scope.GetTypeModel());
			return this.EmitPrototypeCall(il, verb, prototype, scope);
		}

		bool EmitProcedureCall(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			DynamicCallExpression call = phrase as DynamicCallExpression;
			// A resolved MethodInfo is called directly. Otherwise the call falls back to the
			// prototype path.
			if (call.MethodInfo != null)
			{
				return this.EmitProcedureCall(il, call, null, scope);
			}
			return this.EmitPrototypeCall(il, call, call.Expression, scope);
		}

		LocalPhraseBase EmitPhraseArgument(ILGenerator il, IPhrase phrase, Type parameterType,
			bool needsLocal, bool isDynamic, ScopeContext scope)
		{
			if (parameterType == null)
			{
				return null;
			}
			if (phrase is 反復後置句)
			{
				return null;
			}
			// The order of these checks matters. Variable-name parameters, and dynamic calls that
			// need a local, take a cell slot before the array and enum rules are tried.
			if (typeof(PVariableName).IsAssignableFrom(parameterType) || (isDynamic && needsLocal))
			{
				return this.EmitValueSlot(il, phrase, scope);
			}
			if (typeof(PVariableName[]).IsAssignableFrom(parameterType))
			{
				return this.EmitArraySlot(il, phrase, scope);
			}
			if (isDynamic && parameterType.IsEnum)
			{
				if (!(phrase is IVariableToken) && phrase is ILiteralPhrase)
				{
					return new ManagedLocalPhrase(phrase, il.DeclareLocal(typeof(PLiteral)));
				}
			}
			else if (needsLocal)
			{
				// A by-ref parameter (数学関数.増やす's ref 数値) takes its value from a local of the type it refers to.
				if (parameterType.IsByRef)
				{
					parameterType = parameterType.GetElementType();
				}
				return new TypedLocalPhrase(phrase, il.DeclareLocal(parameterType), parameterType);
			}
			return null;
		}

		TypedPhraseEntry EmitValueSlot(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			// The local is declared as cellType, while the entry records the generic cell closed
			// over the phrase's own type.
			LocalBuilder local = il.DeclareLocal(cellType);
			Type valueType = this.GetEmitteringPType(phrase, scope);
			Type resultType = genericCellType.MakeGenericType(new Type[] { valueType });
			return new TypedPhraseEntry(phrase, local, valueType, resultType);
		}

		LocalPhraseBase EmitArraySlot(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			LocalBuilder local = il.DeclareLocal(typeof(PVariableNameIL).MakeArrayType());
			ListPhraseEntry entry = new ListPhraseEntry(phrase, local);
			entry.Builder = il.DeclareLocal(typeof(PVariableNameIL[]));
			// A phrase that is not an array phrase yields an entry with no elements.
			if (phrase is 配列句)
			{
				foreach (IPhrase item in (phrase as 配列句).ActualPhrases)
				{
					entry.Entries.Add(this.EmitValueSlot(il, item, scope));
				}
			}
			return entry;
		}

		void EmitVerbCall(ILGenerator il, IPhrase target, LocalSlots slots, 動詞字句 verb,
			ScopeContext scope, bool withResult, bool useValue)
		{
			LocalBuilder names = slots.SecondLocal;
			FieldBuilder nameField = slots.TargetField;
			LocalBuilder values = slots.FirstLocal;
			MethodInfo mi;
			if (withResult)
			{
				mi = GetCallWithResultMethodInfo();
			}
			else
			{
				mi = GetCallMethodInfo();
			}
			this.Load(il, (DelegatingContext)scope);
			if (target != null)
			{
				// As an object: a number written before ： (「3：倍にしたもの」) was left unboxed, and the program was invalid IL.
				this.EmitConvertedPhrase(il, target, WKTypes.Object, scope);
			}
			else
			{
				il.Emit(OpCodes.Ldnull);
			}
			// The pushes must follow the parameter order looked up in GetCallMethodInfo: target,
			// verb name, the local names array, the field names array, the values array, and the
			// flag telling whether the call's value is used. The local names come before the field names. The verb goes by its full name,
			// the key the binder's verbs are found by (鳴く, whose short name 鳴 is no key).
			// A 種類's procedure the parser joined to the verb by another form (計算機's 割る to 割った) is found by its own name when
			// the object is of that 種類 (「M：6を2で割ったもの」, M given a 計算機), as the interpreter takes it, also when an array's element wraps it.
			Label named = il.DefineLabel();
			foreach (Procedure own in target == null ? new Procedure[0] : verb.Verb.Overloads.OfType<Procedure>().Where(p => p.Verbs[0] != verb.Verb.FullName))
			{
				Label other = il.DefineLabel();
				il.Emit(OpCodes.Dup);
				il.Emit(OpCodes.Call, GetGenericConverter("ConvertTo").MakeGenericMethod(WKTypes.Object));
				il.Emit(OpCodes.Isinst, GetProcedureBuilder(own).DeclaringType);
				il.Emit(OpCodes.Brfalse, other);
				il.Emit(OpCodes.Ldstr, own.Verbs[0]);
				il.Emit(OpCodes.Br, named);
				il.MarkLabel(other);
			}
			// A negative word the parser joined several verbs to (存在しない: 配列形's 存在, 辞書's 存在するか) goes by that word, which the
			// binder finds them all by (RdrCallSite.Invoke), as the interpreter takes them.
			il.Emit(OpCodes.Ldstr, verb.IsNegative && verb.Verb.Overloads.Any(p => p.Verbs[0] != verb.Verb.FullName) ? verb.Text : verb.Verb.FullName);
			il.MarkLabel(named);
			if (names != null)
			{
				il.Emit(OpCodes.Ldloc, names);
			}
			else
			{
				il.Emit(OpCodes.Ldnull);
			}
			if (nameField != null)
			{
				il.Emit(OpCodes.Ldsfld, nameField);
			}
			else
			{
				il.Emit(OpCodes.Ldnull);
			}
			if (values != null)
			{
				il.Emit(OpCodes.Ldloc, values);
			}
			else
			{
				il.Emit(OpCodes.Ldnull);
			}
			if (useValue)
			{
				il.Emit(OpCodes.Ldc_I4_1);
			}
			else
			{
				il.Emit(OpCodes.Ldc_I4_0);
			}
			// Only the result overload takes the extra true and the scope object, which is null
			// when there is no scope.
			if (withResult)
			{
				il.Emit(OpCodes.Ldc_I4_1);
				if (scope.GetScope() != null)
				{
					scope.GetScope().Invoke(il, null, scope);
				}
				else
				{
					il.Emit(OpCodes.Ldnull);
				}
			}
			il.Emit(OpCodes.Callvirt, mi);
		}

		static void EmitContextPrototype(ILGenerator il, ScopeContext scope)
		{
			// Either branch pushes exactly one value, so callers see the same stack depth.
			if (scope.GetScope() != null)
			{
				scope.GetScope().Invoke(il, null, scope);
				return;
			}
			il.Emit(OpCodes.Ldnull);
		}

		void EmitArguments(ILGenerator il, ScopeContext scope, LocalPhraseBase[] arguments)
		{
			foreach (LocalPhraseBase argument in arguments)
			{
				if (argument is TypedPhraseEntry)
				{
					this.EmitValueArgument(il, scope, argument as TypedPhraseEntry);
				}
				else if (argument is ListPhraseEntry)
				{
					foreach (TypedPhraseEntry entry in (argument as ListPhraseEntry).Entries)
					{
						this.EmitValueArgument(il, scope, entry);
					}
				}
				else if (argument is TypedLocalPhrase)
				{
					this.句へ代入する(il, (argument as TypedLocalPhrase).SourcePhrase, argument.Builder, scope);
				}
			}
		}

		void EmitValueArgument(ILGenerator il, ScopeContext scope, TypedPhraseEntry entry)
		{
			ArgumentEmitState state = new ArgumentEmitState();
			state.Il = il;
			state.Entry = entry;
			IPhrase phrase = state.Entry.Phrase;
			// Only variables, object access and function-style phrases emit anything. Every other
			// phrase kind emits nothing.
			this.UnwrapPhrase(ref phrase);
			if (phrase is IVariableToken)
			{
				PVariable variable = (phrase as IVariableToken).Variable;
				this.代入する句を出力する(state.Il, variable, new Action<Type>(state.EmitVariableNameGet), scope);
				return;
			}
			// 「Aの1」, 「Aのi」: a number or a variable after の on an array is an element, set as 句へ代入する sets it (not a member named 1 or i).
			if (phrase is 零インデクサアクセス句 || phrase is ObjectAccessPhrase && ((phrase as ObjectAccessPhrase).MemberPhrase is 数値字句 || this.IsElementAfterNo((ObjectAccessPhrase)phrase)))
			{
				this.要素へ代入する(state.Il, (phrase as ObjectAccessPhrase).ReceiverPhrase, (phrase as ObjectAccessPhrase).MemberPhrase, phrase is 零インデクサアクセス句, new Action<Type>(state.EmitVariableNameLookup), scope);
				return;
			}
			if (phrase is ObjectAccessPhrase)
			{
				this.添字アクセスの代入を出力する(state.Il, null, phrase, new Action<Type>(state.EmitVariableNameLookup), scope);
				return;
			}
			// 「Lの2番目」 (「Lの2番目を3だけ減らす」): the element at the position, set as 句へ代入する sets it.
			if (phrase is 主序数詞句)
			{
				this.句へ代入する(state.Il, phrase, new Action<Type>(state.EmitVariableNameLookup), scope);
				return;
			}
			if (phrase is MathFunctionStylePhrase)
			{
				MathFunctionStylePhrase function = phrase as MathFunctionStylePhrase;
				this.要素へ代入する(state.Il, function.FunctionName, function.ParameterPhrase, false,
					new Action<Type>(state.EmitVariableNameFetch), scope);
			}
		}

		LocalSlots BuildCallArguments(ILGenerator il, ScopeContext scope,
			IPrototypeExpression prototype, List<string> fieldNames,
			List<string> localNames, List<IPhrase> phrases, LocalPhraseBase[] bindings)
		{
			LocalSlots slots = default(LocalSlots);
			if (localNames != null && localNames.Count > 0)
			{
				object[] array = localNames.ToArray();
				this.EmitObjectArray(il, WKTypes.String, array);
				slots.SecondLocal = il.DeclareLocal(WKTypes.ArrayString);
				il.Emit(OpCodes.Stloc, slots.SecondLocal);
			}
			else
			{
				slots.SecondLocal = null;
			}
			// fieldNames must not be null, while localNames may be.
			if (fieldNames.Count > 0)
			{
				slots.TargetField = this.GetOrDefineStringArrayField(il, fieldNames.ToArray());
			}
			else
			{
				slots.TargetField = null;
			}
			// Bindings are emitted before the array exists. A slot with a binding then loads its
			// local rather than emitting the phrase again.
			if (phrases.Count > 0)
			{
				if (bindings != null)
				{
					this.EmitArgumentBindings(il, bindings, scope);
				}
				ILUtils.EmitFastInt(il, phrases.Count);
				il.Emit(OpCodes.Newarr, WKTypes.Object);
				for (int i = 0; i < phrases.Count; i++)
				{
					IPhrase phrase = phrases[i];
					// Dup keeps the array on the stack for each Stelem_Ref. For two phrases this
					// builds a new object[2] and fills indexes 0 and 1, and the array is then
					// stored in FirstLocal.
					il.Emit(OpCodes.Dup);
					ILUtils.EmitFastInt(il, i);
					if (bindings != null && bindings[i] != null)
					{
						il.Emit(OpCodes.Ldloc, bindings[i].Builder);
					}
					else if (phrase is 主序数詞句)
					{
						主序数詞句 ordinal = phrase as 主序数詞句;
						// An ordinal verb gets the raw receiver and index objects. Any other
						// prototype gets both converted to ILanderoValue along with the measure
						// word.
						if (prototype is OrdinalVerbPhrase)
						{
							this.EmitPhrase(il, ordinal.ReceiverPhrase, scope);
							this.EmitPhrase(il, ordinal.Index, scope);
							il.Emit(OpCodes.Newobj, typeof(PTargetRuntime).GetConstructor(
								new Type[] { WKTypes.Object, WKTypes.Object }));
						}
						else
						{
							this.EmitConvertedPhrase(il, ordinal.ReceiverPhrase, WKTypes.ILanderoValue, scope);
							this.EmitConvertedPhrase(il, ordinal.Index, WKTypes.ILanderoValue, scope);
							il.Emit(OpCodes.Ldstr, ordinal.MeasureWord);
							il.Emit(OpCodes.Newobj, typeof(POrdinalReceiver).GetConstructor(
								new Type[] { WKTypes.ILanderoValue, WKTypes.ILanderoValue, WKTypes.String }));
						}
					}
					// A word that is also a verb (「ファイルへ終了という項目を追加する」) or a number's or truth's type (「帯から真偽値として
					// 読み取ったもの」, a 書き込み型) goes as its text, as an unknown word does.
					else if (phrase is 動詞字句 || phrase.PhraseType == PhraseTypes.PTypeToken && ((IPTypeToken)phrase).LanderoType.IsPrimitive)
					{
						il.Emit(OpCodes.Ldstr, phrase.ActualText);
					}
					else if (phrase != null)
					{
						// The array holds objects: a number is boxed.
						this.EmitConvertedPhrase(il, phrase, WKTypes.Object, scope);
					}
					else
					{
						il.Emit(OpCodes.Ldnull);
					}
					il.Emit(OpCodes.Stelem_Ref);
				}
				slots.FirstLocal = il.DeclareLocal(WKTypes.ArrayObject);
				il.Emit(OpCodes.Stloc, slots.FirstLocal);
			}
			else
			{
				slots.FirstLocal = null;
			}
			return slots;
		}

		/// <summary>
		/// The lookup is cached in a static field and shared by every compile.
		/// </summary>
		static MethodInfo GetCallMethodInfo()
		{
			if (callMethodInfo == null)
			{
				callMethodInfo = constructScopeType.GetMethod(
					StringTable.CachedString25(), System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.Public |
					System.Reflection.BindingFlags.NonPublic,
					null, new Type[]
					{
						WKTypes.Object,
						WKTypes.String,
						WKTypes.ArrayString,
						WKTypes.ArrayString,
						WKTypes.ArrayObject,
						WKTypes.Boolean
					}, null);
			}
			return callMethodInfo;
		}

		static MethodInfo GetCallWithResultMethodInfo()
		{
			if (callWithResultMethodInfo == null)
			{
				callWithResultMethodInfo = constructScopeType.GetMethod(
					StringTable.CachedString25(), System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.Public |
					System.Reflection.BindingFlags.NonPublic,
					null, new Type[]
					{
						WKTypes.Object,
						WKTypes.String,
						WKTypes.ArrayString,
						WKTypes.ArrayString,
						WKTypes.ArrayObject,
						WKTypes.Boolean,
						WKTypes.Boolean,
						WKTypes.Object
					}, null);
			}
			return callWithResultMethodInfo;
		}

		bool EmitDynamicCall(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			DynamicCallExpression call = phrase as DynamicCallExpression;
			return this.EmitPrototypeCall(il, call, call.Expression, scope);
		}

#if COMPARE_CALL_EXPRESSION
		// CompareCallExpression (a call whose verb is 等しい/以下/未満/小さい/大きい) is written
		// nowhere and nothing builds one, so this emitter stays out.
		bool EmitCompareCall(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			CompareCallExpression compareCallExpression = phrase as CompareCallExpression;
			// If either side is missing, the verb is emitted as an ordinary prototype call.
			if (compareCallExpression.LeftPhrase == null || compareCallExpression.RightPhrase == null)
			{
				return this.EmitPrototypeCall(il, compareCallExpression,
					compareCallExpression.Expression, scope);
			}
			OperatorTypes operatorType;
			switch (compareCallExpression.VerbType)
			{
			case ReservedVerbs.等しい:
				operatorType = OperatorTypes.Equal;
				break;
			case ReservedVerbs.以下:
				operatorType = OperatorTypes.SmallEqual;
				break;
			case ReservedVerbs.小さい:
			// Both verbs map to LessThan. Verbs without a mapping return false with nothing
			// emitted.
			case ReservedVerbs.未満:
				operatorType = OperatorTypes.SmallerThan;
				break;
			case ReservedVerbs.大きい:
				operatorType = OperatorTypes.LargerThan;
				break;
			default:
				return false;
			}
			this.EmitComparison(il, scope, compareCallExpression.LeftPhrase,
				compareCallExpression.RightPhrase, operatorType);
			if (compareCallExpression.動詞字句.IsNegative)
			{
				// Comparing with 0 flips the 0 or 1 result, which gives the negated form.
				il.Emit(OpCodes.Ldc_I4_0);
				il.Emit(OpCodes.Ceq);
			}
			return true;
		}
#endif
	}
}
