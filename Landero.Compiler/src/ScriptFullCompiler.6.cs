/*
 * Compiles a list of Landero source files into a saved dynamic assembly with Reflection.Emit, and
 * holds the IL helpers that this compilation uses. Compile drives the whole run. It resets caches,
 * defines the assembly and its Win32 and item resources, and defines the main, global and
 * particle-field types. It then emits MakeBinder, the main type's static constructor and the
 * opening of the global constructor, registers builders for every file, emits each file's body and
 * Main, closes the global constructor, creates the types and saves the result. The steps share
 * state through fields such as moduleBuilder, globalTypeBuilder, binderField, makeBinderMethod and
 * globalCtorGenerator, so the order matters. MakeBinder must exist before the global constructor
 * calls it, and the global constructor is closed only after all type fields and string tables have
 * been gathered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Compiler
{
	public sealed partial class ScriptFullCompiler
	{
		/// <summary>
		/// ドリーム言語式の実行に必要な式を作る
		/// </summary>
		/// <param name="g"></param>
		/// <param name="state"></param>
		/// <param name="namesList"></param>
		/// <param name="flagsList"></param>
		/// <param name="dreamer"></param>
		/// <param name="w"></param>
		/// <returns></returns>
		private CallArgumentLocals EmitCallArguments(ILGenerator g, ProcedureContextBase state, List<string> namesList, List<string> flagsList, List<IPhrase> dreamer, ArgumentSlot[] w)
		{
			// Each of the three arrays is either built in IL and stored in a new local, or left
			// null in the result. A caller can then load a null for any part that is absent.
			var ret = new CallArgumentLocals();

			// 名前式の計算
			if (flagsList != null && flagsList.Count > 0)
			{
				// flagsList is emitted as a string array into the local recorded as namesArray. A
				// null or empty flagsList leaves that field null.
				EmitArray(g, WKTypes.String, flagsList.ToArray());
				ret.namesArray = g.DeclareLocal(WKTypes.ArrayString);
				g.Emit(OpCodes.Stloc, ret.namesArray);
			}
			else
			{
				ret.namesArray = null;
			}

			// フラグ式の計算
			if (namesList.Count > 0)
			{
				// Only Count is checked here, so namesList must be non-null, unlike flagsList.
				ret.flags = EmitStringArrayLocal(g, namesList.ToArray());
			}
			else
			{
				ret.flags = null;
			}

			// 引数式の計算
			if (dreamer.Count > 0)
			{
				// EmitArgumentArray runs before the object array is created, so any IL it emits
				// comes ahead of the newarr and of the loads of w[i].作り出す below.
				if (w != null)
				{
					EmitArgumentArray(g, w, state);
				}

				// 配列を作ってキャッシュするところ
				EmitInt32(g, dreamer.Count);
				// Stack trace per slot: the array reference is duplicated, then index and value
				// are pushed, and stelem.ref consumes all three. The original array reference
				// stays on the stack. With two phrases this builds new object[2] and fills slots 0
				// and 1.
				g.Emit(OpCodes.Newarr, WKTypes.Object);
				for (int i = 0; i < dreamer.Count; i++)
				{
					var phrase = dreamer[i];

					g.Emit(OpCodes.Dup);
					EmitInt32(g, i);

					// A slot's source is chosen in order: a precomputed w[i] local, then a 主序数詞句
					// wrapped in PTargetRuntime, then the phrase's own value, else null. When w is
					// non-null it must have at least dreamer.Count entries.
					if (w != null && w[i] != null)
					{
						g.Emit(OpCodes.Ldloc, w[i].作り出す);
					}
					else if (phrase is 主序数詞句)
					{
						var index = phrase as Landero.Model.Phrase.主序数詞句;
						EmitPhraseValue(g, index.ReceiverPhrase, state);
						EmitPhraseValue(g, ((序数詞句)index).Index, state);
						// The receiver is pushed before the index, which matches the (object,
						// object) constructor's parameter order.
						g.Emit(OpCodes.Newobj, typeof(PTargetRuntime).GetConstructor(new Type[] { WKTypes.Object, WKTypes.Object }));
					}
					else if (phrase != null)
					{
						EmitPhraseValue(g, phrase, state);
					}
					else
					{
						g.Emit(OpCodes.Ldnull);
					}

					g.Emit(OpCodes.Stelem_Ref);
				}
				// The local is declared only after the loop, and stloc pops the filled array that
				// the dup sequence left on the stack.
				ret.dreamer = g.DeclareLocal(WKTypes.ArrayObject);
				g.Emit(OpCodes.Stloc, ret.dreamer);
			}
			else
			{
				ret.dreamer = null;
			}

			return ret;
		}
		#region Builder系ユーティリティ

		/// <summary>
		/// Resolves the six-parameter Invoke overload on scopeType once and caches it in a static
		/// field. If no overload matches, GetMethod returns null, so the lookup is simply repeated
		/// on the next call.
		/// </summary>
		private static MethodInfo GetInvokeSixArgMethod(){
			if (invokeSixArgMethod == null)
			{
				invokeSixArgMethod = scopeType.GetMethod(
					"Invoke",
					BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
					null,
					new Type[] { WKTypes.Object, WKTypes.String, WKTypes.ArrayString, WKTypes.ArrayString, WKTypes.ArrayObject, WKTypes.Boolean },
					null);
			}
			return invokeSixArgMethod;
		}
		/// <summary>
		/// Same lazy lookup as the six-parameter case, for the overload that takes two more
		/// parameters: a Boolean and an Object.
		/// </summary>
		private static MethodInfo GetInvokeEightArgMethod(){
			if (invokeEightArgMethod == null)
			{
				invokeEightArgMethod = scopeType.GetMethod(
					"Invoke",
					BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
					null,
					new Type[] { WKTypes.Object, WKTypes.String, WKTypes.ArrayString, WKTypes.ArrayString, WKTypes.ArrayObject, WKTypes.Boolean, WKTypes.Boolean, WKTypes.Object },
					null);
			}
			return invokeEightArgMethod;
		}

		/// <summary>
		/// 変性動的呼出を作る
		/// </summary>
		/// <param name="g"></param>
		/// <param name="zxcv"></param>
		/// <param name="state"></param>
		/// <returns></returns>
		private bool EmitDynamicCall2(ILGenerator g, IPhrase zxcv, ProcedureContextBase state)
		{
			// zxcv must be a DynamicCallExpression, because the as-cast otherwise yields null and
			// reading Expression throws.
			var exp = zxcv as DynamicCallExpression;
			return EmitCallExpression(g, state, exp.Expression, true);
		}
		/// <summary>
		/// コードのコンパイル
		/// </summary>
		/// <param name="rdrList">ユーザーが編集していたファイル群。最初のファイルがメインファイル</param>
		/// <param name="asmFullPath">コンパイルパス</param>
		/// <returns>コンパイル成功したらtrue失敗したらfalse</returns>
		public bool Compile(List<LanderoFile> rdrList, string asmFullPath)
		{
			var kind = Parameter.Kind;
			var asmName = Path.GetFileName(asmFullPath);
			var scopeName = Path.GetFileNameWithoutExtension(asmFullPath);
			var dirName = Path.GetDirectoryName(asmFullPath);

			// These counters belong to one compilation. The final result of Compile is errorCount
			// == 0.
			errorCount = 0;
			blockCounter = 0;

			var domain = Thread.GetDomain();
			// Per-compilation dictionaries are emptied before any builder is registered in them
			// below.
			ClearCaches();

			// The output file is created or truncated to empty before anything is built. If the
			// file cannot be written, an exception is thrown here.
			File.WriteAllText(asmFullPath, "");

			var an = new AssemblyName();
			an.Name = scopeName;
			an.CodeBase = dirName;
			// KeyContainer takes precedence over KeyFile. With neither set, no KeyPair is
			// assigned.
			if (Parameter.KeyContainer != null)
			{
				an.KeyPair = new StrongNameKeyPair(Parameter.KeyContainer);
			}
			else if (Parameter.KeyFile != null)
			{
				an.KeyPair = new StrongNameKeyPair(File.ReadAllBytes(Parameter.KeyFile));
			}
			// The assembly is defined with RunAndSave and dirName as its save directory, so Save
			// later receives only the file name.
			var objApp = domain.DefineDynamicAssembly(an, AssemblyBuilderAccess.RunAndSave, dirName);

			// The true argument requests symbol information. The resulting pdb file is deleted in
			// the finally block after saving.
			moduleBuilder = objApp.DefineDynamicModule(scopeName, asmName, true);
			var asmBuilder = new RdrResourceBuilder(moduleBuilder, asmFullPath);

			var iconFile = Parameter.IconFile;
			var icon = new IconFile();

			// An existing IconFile wins. Otherwise a built-in icon is chosen by kind, with Console
			// getting its own.
			if (File.Exists(iconFile))
			{
				icon.Load(iconFile);
			}
			else if (kind == CompileKind.Console)
			{
				icon.Load(Properties.Resources.cpappli);
			}
			else
			{
				icon.Load(Properties.Resources.pappli);
			}

			var verInfo = new Win32VersionResource();

			verInfo.Version = Parameter.VersionString();

			// バージョン情報の設定
			foreach (KeyValuePair<string, string> kvp in Parameter.VersionInfo)
			{
				// Entries with null values are skipped, so they never set a version field.
				if (kvp.Value != null)
				{
					verInfo[kvp.Key] = kvp.Value;
				}
			}

			asmBuilder.MakeWin32Resource(icon, verInfo, Parameter.RunAsAdmin);
			// rdrList must be non-empty. Its first element becomes the root file whose entry code
			// is the main method.
			rootFile = rdrList[0];

			try
			{
				// A failure to build item resources is reported as a compile error with an empty
				// range, and compilation goes on.
				asmBuilder.MakeItemResource(rdrList);
			}
			catch (Exception e)
			{
				ReportError(e.Message, null, Landero.Model.CodeRange.Empty);
			}

			var pkg = Parameter.Packaging;
			asmBuilder.EnumPlugins(rdrList, pkg);

			// This name must be set before DefineBinderMethod runs, because EmitBinderSetup emits
			// it as a string literal into MakeBinder.
			if (kind != CompileKind.Console)
			{
				Parameter.MessageNotifierName = "Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11";
			}

			if (kind == CompileKind.LanderoDesigner)
			{
				asmBuilder.AddAssembly(Parameter.ResolveMessageNotifierType().Assembly);
			}

			if (pkg == PluginPackaging.All || pkg == PluginPackaging.IncludeRequiredOnly)
			{
				//	アセンブリ読み込みイベントを設定する
				asmBuilder.AttendResources();
			}

			var branchName = scopeName;

			// Library output makes the main and global types public. Every other kind keeps them
			// non-public.
			var mainKind = kind == CompileKind.Library ? TypeAttributes.Public : TypeAttributes.NotPublic;
			particleFieldsBuilder = moduleBuilder.DefineType("Landero.ParticleFields");
			var mainTypeBuilder = moduleBuilder.DefineType(branchName + ".メイン種類", mainKind);
			globalTypeBuilder = moduleBuilder.DefineType(branchName + ".広域種類", mainKind);
			globalTypeBuilder.AddInterfaceImplementation(typeof(ILanderoGlobalClass));
			//	フィールドを作る
			asmBuilder.MakeMainClassFields(mainTypeBuilder);
			//	DLL解決メソッドを作る
			asmBuilder.MakeResolveMethod(mainTypeBuilder);
			//	例外ハンドリングイベントハンドラメソッドを作る
			asmBuilder.MakeHandleExceptionMethod(mainTypeBuilder);
			// binderField is a static slot on the main type. MakeBinder fills it with an
			// eventHelperType instance, and the global constructor reads it.
			binderField = mainTypeBuilder.DefineField("binder", eventHelperType, FieldAttributes.Private | FieldAttributes.FamANDAssem | FieldAttributes.Static);

			// noMain is true for every kind except LanderoDesigner.
			var noMain = kind != CompileKind.LanderoDesigner;
			this.DefineBinderMethod(
				mainTypeBuilder,
				asmBuilder,
				noMain);
			this.DefineStaticInitializer(mainTypeBuilder,
				asmBuilder);

			// This must follow DefineBinderMethod, since the constructor's IL calls
			// makeBinderMethod. The constructor is left open in globalCtorGenerator for
			// EmitGlobalRegistration.
			var globalCtor = this.DefineGlobalConstructor(mainTypeBuilder, asmBuilder);
			var compiler = new GlobalClassEmitter(rootFile);

			var dic = new TypeEmitter(rootFile.Global, compiler, globalTypeBuilder);
			var procDic = new ProcedureEmitter(rootFile.Global, ((Construct)rootFile.Global).EntryCode, dic);

			// The root file's TypeEmitter is registered first, so the per-file loop below finds
			// and reuses it instead of creating a second one.
			constructContexts.Add(rootFile.Global, dic);
			var field = globalTypeBuilder.DefineField("_scope", scopeType, FieldAttributes.Private);
			compiler.SetGlobalField(field);

			//	参照しているプロデルファイルを一覧に加える
			Dictionary<string, bool> aniAdapter = new Dictionary<string, bool>();
			// aniAdapter works as a set of full paths. Duplicate entries already in rdrList are
			// not removed.
			foreach (LanderoFile rdr in rdrList)
			{
				if (!aniAdapter.ContainsKey(rdr.FullPath))
				{
					aniAdapter.Add(rdr.FullPath, false);
				}
			}

			// Count is re-read on every pass, so files appended here are scanned in turn and
			// transitive references are pulled in, each path once. Example: A references B and B
			// references C, giving [A], then [A,B], then [A,B,C]. The caller's list is modified.
			for (int i = 0; i < rdrList.Count; i++)
			{
				foreach (IPNamespace ipa in rdrList[i].References)
				{
					if (ipa is LanderoFile)
					{
						LanderoFile tmpSF = ipa as LanderoFile;
						if (!aniAdapter.ContainsKey(tmpSF.FullPath))
						{
							rdrList.Add(tmpSF);
							aniAdapter.Add(tmpSF.FullPath, false);
						}
					}
				}
			}

			// まず、名前空間（プロデルファイル）内の広域手続きのビルダを登録する
			foreach (LanderoFile rdr in rdrList)
			{
				// Constructs and procedures for all files are registered before any static field,
				// kind builder or method body is produced in the later loops.
				if (!constructContexts.TryGetValue(rdr.Global, out dic))
				{
					dic = new TypeEmitter(rdr.Global, compiler, globalTypeBuilder);
					constructContexts.Add(rdr.Global, dic);
				}

				this.DefineConstructs(rdr, compiler, dic, scopeName);
				var procs = ((Construct)rdr.Global).GetProcedures();
				if (procs.Length > 0)
				{
					AddProceduresToBuilder(procs, dic);
				}
			}

			//	次に、名前空間（プロデルファイル）内の広域手続きのフィールドを作る
			foreach (LanderoFile rdr in rdrList)
			{
				this.DefineStaticVariables(rdr, compiler);
			}

			// また、種類オブジェクトのビルダを作る
			bool flg = true;
			// A failing AddKindBuilder clears flg, but the loop continues, so every construct is
			// tried.
			foreach (LanderoFile rdr in rdrList)
			{
				Construct[] types = rdr.GetConstructs();
				if (types.Length > 0)
				{
					foreach (Construct t in types)
					{
						if (!AddKindBuilder(t))
						{
							flg = false;
						}
					}
				}
			}

			// The method returns without saving, and the result still depends only on errorCount.
			if (!flg)
			{
				//	コンパイルエラー
				return errorCount == 0;
			}

			//	コードを書く
			foreach (LanderoFile rdr in rdrList)
			{
				if (constructContexts.TryGetValue(rdr.Global, out dic))
				{
					this.ResolveFunctions(rdr);
					this.BuildTypeMembers(dic);

					// Each non-root file gets its own method, named MainCode plus its sanitized
					// file name, recorded in compiler.methodBuilders. For example, "my file.rdr"
					// gives MainCodemy_file. The root's MainCode is defined after this loop.
					if (rdr != rootFile)
					{
						var fileProc = new ProcedureEmitter(rdr.Global, ((Construct)rdr.Global).EntryCode, dic);
						var bldr = this.DefineMainCodeMethod(
							"MainCode" + this.SanitizeTypeName(Path.GetFileNameWithoutExtension(rdr.Name)),
							rdr,
							fileProc,
							asmBuilder);
						compiler.methodBuilders[rdr] = bldr;
					}
				}
			}

			MethodBuilder mainCodeMethod;
			// If emitting the root body throws, the resource builder is closed before the
			// exception is rethrown.
			try
			{
				//	EntryCodeを書く
				mainCodeMethod = this.DefineMainCodeMethod(
					"MainCode", rootFile, procDic, asmBuilder);
			}
			catch (Exception)
			{
				asmBuilder.Close();
				throw;
			}

			//	mainを作る
			if (kind != CompileKind.Library)
			{
				// Main is a static void method marked with STAThread. Only the LanderoDesigner
				// kind adds the WinForms setup before the common application initialization.
				var mainBldr = mainTypeBuilder.DefineMethod(
					"Main",
					MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.HideBySig,
					typeof(void),
					Type.EmptyTypes);
				mainBldr.InitLocals = true;
				var atrCtor2 = typeof(STAThreadAttribute).GetConstructor(
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);

				var atr2 = new CustomAttributeBuilder(
					atrCtor2,
					Type.EmptyTypes);

				mainBldr.SetCustomAttribute(atr2);
				var g = mainBldr.GetILGenerator();

				if (kind == CompileKind.LanderoDesigner)
				{
					ExecutableCompiler.EmitWinFormsSetup(g);
				}

				ExecutableCompiler.EmitAppInit(g);

				// IL trace: newobj runs the global constructor, which calls MakeBinder and does
				// the global registration. The instance is stored, then loaded as the receiver of
				// the instance method MainCode, and Main returns.
				var lb = g.DeclareLocal(globalTypeBuilder);
				g.Emit(OpCodes.Newobj, globalCtor);
				g.Emit(OpCodes.Stloc, lb);
				g.Emit(OpCodes.Ldloc, lb);
				g.Emit(OpCodes.Call, mainCodeMethod);
				g.Emit(OpCodes.Ret);

				// Only these two kinds set an entry point. Any other non-Library kind gets a Main
				// without one.
				if (kind == CompileKind.LanderoDesigner)
				{
					objApp.SetEntryPoint(mainBldr, PEFileKinds.WindowApplication);
				}
				else if (kind == CompileKind.Console)
				{
					objApp.SetEntryPoint(mainBldr, PEFileKinds.ConsoleApplication);
				}
			}

			//	アセンブリ属性リソースをセットする
			if (kind == CompileKind.Library)
			{
				RdrResourceBuilder.SetAssemblyAttribute(objApp, Parameter);
			}

			if (!string.IsNullOrEmpty(Parameter.DreamerPhrase))
			{
				ExcutableRuntimeMaker.AddDeveloperPhraseAttribute(objApp, Parameter.DreamerPhrase);
			}

			//	CompilationRelaxations属性を付ける
			ExcutableRuntimeMaker.AddCompilationRelaxationsAttribute(objApp);

			//	RuntimeCompatibility属性を付ける
			ExcutableRuntimeMaker.AddRuntimeCompatibilityAttribute(objApp);

			//	TargetFramework属性を付ける
			ExcutableRuntimeMaker.AddTargetFrameworkAttribute(objApp);

			// This appends the last IL and Ret to the global constructor. It must come after all
			// type fields are registered and before the global type is created.
			this.EmitGlobalRegistration(compiler);

			globalTypeBuilder.CreateType();
			mainTypeBuilder.CreateType();
			// Runs after all bodies are emitted, since it reads stringTableFields, which is filled
			// during emission. It also creates the particle-field type.
			this.InitializeStringTables();

			var filePath = Path.GetFileName(asmFullPath);
			try
			{
				// Executable kinds are saved as plain or forced 32-bit images. Library output uses
				// the NotAPortableExecutableImage flag with I386.
				if (kind == CompileKind.LanderoDesigner
					|| kind == CompileKind.Console)
				{
					if (Parameter.X86ModeOnly)
					{
						objApp.Save(filePath, PortableExecutableKinds.Required32Bit, ImageFileMachine.I386);
					}
					else
					{
						objApp.Save(filePath);
					}
				}
				else if (kind == CompileKind.Library)
				{
					objApp.Save(filePath, PortableExecutableKinds.NotAPortableExecutableImage, ImageFileMachine.I386);
				}
			}
			catch (IOException e)
			{
				throw new Exception("実行可能ファイルが作成できません。\n実行可能ファイルの場合は、対象のプログラムを終了するか、プラグインの場合はプロデルデザイナを再起動して下さい。", e);
			}
			finally
			{
				// Runs whether or not Save succeeded. It closes the resource builder and removes
				// any pdb file next to the output.
				asmBuilder.Close();

				var pdbPath = Path.ChangeExtension(asmFullPath, "pdb");
				if (File.Exists(pdbPath))
				{
					File.Delete(pdbPath);
				}
			}

			// Plugins are copied only when saving did not throw.
			if (pkg == PluginPackaging.CopyFileRequiredOnly)
			{
				asmBuilder.CopyPlugins();
			}

			return errorCount == 0;
		}

		/// <summary>
		/// Replaces ASCII spaces, full-width spaces (with a full-width low line) and dots. For
		/// example, "a b.c" becomes "a_b_c".
		/// </summary>
		private string SanitizeTypeName(string v){
			v = v.Replace(" ", "_");
			v = v.Replace("　", "＿");
			v = v.Replace(".", "_");
			return v;
		}

		/// <summary>
		/// [internal] メインクラスを作る
		/// </summary>
		/// <param name="mainTypeBuilder"></param>
		/// <param name="asmBuilder"></param>
		/// <param name="noMain"></param>
		private void DefineBinderMethod(TypeBuilder mainTypeBuilder, RdrResourceBuilder asmBuilder, bool noMain)
		{
			// MakeBinder is idempotent: the setup runs only while binderField is null, and later
			// calls go straight to Ret.
			this.makeBinderMethod = mainTypeBuilder.DefineMethod(
				"MakeBinder",
				MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.HideBySig,
				typeof(void),
				null);

			this.makeBinderMethod.InitLocals = true;

			var g = this.makeBinderMethod.GetILGenerator();

			var label2 = g.DefineLabel();
			var label3 = g.DefineLabel();

			// ldsfld, ldnull and ceq push 1 when the field is null. brtrue then jumps to the
			// initialization at label3, otherwise execution branches to label2 and returns.
			g.Emit(OpCodes.Ldsfld, binderField);
			g.Emit(OpCodes.Ldnull);
			g.Emit(OpCodes.Ceq);
			g.Emit(OpCodes.Brtrue, label3);
			g.Emit(OpCodes.Br, label2);

			g.MarkLabel(label3);

			//	Builder: Binderオブジェクト
			asmBuilder.WriteBinderInitialization(g, this.Parameter.Packaging);

			//	コードを書く
			this.EmitBinderSetup(g, noMain);

			g.MarkLabel(label2);

			g.Emit(OpCodes.Ret);
		}

		/// <summary>
		/// Builder: ランタイムデータをクリアします
		/// </summary>
		private void ClearCaches()
		{
			this.typeFieldBuilders.Clear();
			this.methodBuilders.Clear();
			this.constructContexts.Clear();
			this.fixedProcedureCtors.Clear();
			this.constructCtors.Clear();
			this.constructEventFields.Clear();
		}

		/// <summary>
		/// Builder: 静的コンストラクタを作る
		/// </summary>
		private void InitializeStringTables()
		{
			// Defines the particle-field type's static constructor, which assigns every recorded
			// string-table field its array. CreateType is called afterwards, so no fields can be
			// added to this type after this method.
			var cb = this.particleFieldsBuilder.DefineConstructor(
				MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.HideBySig,
				CallingConventions.Standard,
				Type.EmptyTypes);

			cb.InitLocals = true;
			var g = cb.GetILGenerator();

			//	素材データの配列

			foreach (var kvp in this.stringTableFields)
			{
				EmitArray(g, WKTypes.String, kvp.Value);
				g.Emit(OpCodes.Stsfld, kvp.Key);
			}

			g.Emit(OpCodes.Ret);

			this.particleFieldsBuilder.CreateType();
		}

		/// <summary>
		/// Builder: MakeObjects実装
		/// </summary>
		/// <param name="compiler"></param>
		private void EmitGlobalRegistration(GlobalClassEmitter compiler)
		{
			// Emitted IL, in order: binder.AddGlobalObject(this), then this._scope is set to a new
			// globalObjectType(name, binder, this), then each type field receives
			// binder.GetObjectOfType<T>(). Finally Ret closes the constructor.
			var mi2 = eventHelperType.GetMethod(
				"AddGlobalObject",
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null,
				new Type[] { WKTypes.ILanderoClass },
				null);
			this.globalCtorGenerator.Emit(OpCodes.Ldsfld, binderField);
			this.globalCtorGenerator.Emit(OpCodes.Ldarg_0);
			this.globalCtorGenerator.Emit(OpCodes.Callvirt, mi2);

			this.globalCtorGenerator.Emit(OpCodes.Ldarg_0);
			this.globalCtorGenerator.Emit(OpCodes.Ldstr, Path.GetFileNameWithoutExtension(compiler.SourceFile.Name));
			this.globalCtorGenerator.Emit(OpCodes.Ldsfld, binderField);
			this.globalCtorGenerator.Emit(OpCodes.Ldarg_0);
			this.globalCtorGenerator.Emit(OpCodes.Newobj, globalObjectType.GetConstructor(new Type[] { WKTypes.String, eventHelperType, WKTypes.ILanderoClass }));
			this.globalCtorGenerator.Emit(OpCodes.Stfld, compiler.GlobalField);

			foreach (var v in this.typeFieldBuilders)
			{
				var vb = v.Value;
				var t = vb.FieldType;
				// The field typed as the global type itself is skipped, because that instance is
				// the one under construction.
				if (t == globalTypeBuilder)
				{
					continue;
				}
				this.globalCtorGenerator.Emit(OpCodes.Ldsfld, binderField);
				this.globalCtorGenerator.Emit(OpCodes.Callvirt, getObjectOfTypeMethod.MakeGenericMethod(new Type[] { t }));
				this.globalCtorGenerator.Emit(OpCodes.Stsfld, vb);
			}

			this.globalCtorGenerator.Emit(OpCodes.Ret);
		}

		/// <summary>
		/// コード生成: 広域手続きのためのフィールド宣言
		/// </summary>
		/// <param name="rdrFile"></param>
		/// <param name="compiler"></param>
		private void DefineStaticVariables(LanderoFile rdrFile, GlobalClassEmitter compiler)
		{
			foreach (var bv in rdrFile.Global.StaticVariables)
			{
				// Every file's static variables become static fields on the one shared global
				// type. Each field is keyed by its variable in compiler.fieldBuilders, where Add
				// throws on a repeated key.
				var variableBuilder = this.globalTypeBuilder.DefineField(
					bv.Name,
					GetClrType(bv.ValueType),
					FieldAttributes.Private | FieldAttributes.FamANDAssem | FieldAttributes.Static);

				compiler.fieldBuilders.Add(bv, variableBuilder);
			}
		}

		/// <summary>
		///		Builder: 種類オブジェクトと広域オブジェクトのビルダを作る
		/// </summary>
		/// <param name="rdrFile"></param>
		/// <param name="compiler"></param>
		/// <param name="parent"></param>
		/// <param name="scopeName"></param>
		private void DefineConstructs(LanderoFile rdrFile, GlobalClassEmitter compiler, TypeEmitter parent, string scopeName)
		{
			// Defines a builder for each construct in the file within the shared module. An empty
			// array defines nothing.
			var construcList = rdrFile.GetConstructs();

			if (construcList.Length > 0)
			{
				for (var i = 0; i < construcList.Length; i++)
				{
					this.DefineConstructBuilder(
						construcList[i],
						this.moduleBuilder,
						compiler,
						scopeName);
				}
			}
		}

		/// <summary>
		/// コード生成: MakeResolveMethod 成果物の指定する常駐アセンブリを参照する静的コンストラクタを作る
		/// </summary>
		/// <param name="type"></param>
		/// <param name="res"></param>
		internal void DefineStaticInitializer(TypeBuilder type, RdrResourceBuilder res)
		{
			// The main type's static constructor always creates the assembly list first. In the
			// All and IncludeRequiredOnly packaging modes it also builds a ResourceManager, loads
			// the first two plugins directly, hooks AssemblyResolve and then loads the rest. Those
			// modes require at least two entries in PluginFiles.
			var bldr = type.DefineConstructor(
				MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.HideBySig,
				CallingConventions.Standard,
				Type.EmptyTypes);

			bldr.InitLocals = true;
			var g = bldr.GetILGenerator();
			var constructCtor = assemblyListType.GetConstructor(Type.EmptyTypes);

			g.Emit(OpCodes.Newobj, constructCtor);
			g.Emit(OpCodes.Stsfld, res.AssemblyListField);

			var pkg = Parameter.Packaging;
			if (pkg == PluginPackaging.All
				|| pkg == PluginPackaging.IncludeRequiredOnly)
			{
				var asm = typeof(Assembly);
				var plugins = res.PluginFiles;

				//	アセンブリ読み込みイベント登録コード
				g.DeclareLocal(typeof(AppDomain));
				g.DeclareLocal(asm);

				// The resource base name is the module's scope name plus ".PApplication", looked
				// up in the assembly of the main type.
				g.Emit(OpCodes.Ldstr, moduleBuilder.ScopeName + ".PApplication");
				EmitTypeOf(g, type);
				ILEmitHelper.EmitGetter(g, WKTypes.Type, "Assembly");
				g.Emit(OpCodes.Newobj, typeof(ResourceManager).GetConstructor(
					new Type[] { WKTypes.String, typeof(Assembly) }));
				g.Emit(OpCodes.Stsfld, res.ResourceManagerField);

				//  最初の２つのアセンブリの読み込みコードを書く
				var appDomainProperty = typeof(AppDomain).GetProperty("CurrentDomain");
				var getter = appDomainProperty.GetGetMethod();

				for (int i = 0; i < 2; i++)
				{
					res.WriteAssemblyLoad(g, plugins[i].Key, asm, assemblyListType);
				}

				//	イベントを登録し、残りのアセンブリを読み込む
				g.Emit(OpCodes.Call, getter);
				g.Emit(OpCodes.Ldnull);
				g.Emit(OpCodes.Ldftn, res.MyResolverMethod);
				g.Emit(OpCodes.Newobj,
					typeof(ResolveEventHandler).GetConstructor(new Type[] { WKTypes.Object, typeof(IntPtr) }));

				var adEve = typeof(AppDomain).GetEvent("AssemblyResolve");

				g.Emit(OpCodes.Callvirt, adEve.GetAddMethod());

				// Plugins from index 2 on are loaded only after the resolver is registered.
				for (int i = 2; i < plugins.Count; i++)
				{
					res.WriteAssemblyLoad(g, plugins[i].Key, asm, assemblyListType);
				}
			}

			g.Emit(OpCodes.Ret);
		}
		/// <summary>
		/// Pushes the Type for a builder type, the IL form of typeof, using ldtoken followed by
		/// getTypeFromHandleMethod.
		/// </summary>
		private static void EmitTypeOf(ILGenerator g, Type type)
		{
			g.Emit(OpCodes.Ldtoken, type);
			g.Emit(OpCodes.Call, getTypeFromHandleMethod);
		}
		/// <summary>
		/// Builder: PApplicationコンストラクタを定義する。
		/// </summary>
		/// <param name="applicationTypeBuilder"></param>
		/// <param name="res"></param>
		private ConstructorBuilder DefineGlobalConstructor(
			TypeBuilder applicationTypeBuilder,
			RdrResourceBuilder res)
		{
			// The constructor is public and parameterless. It calls object's constructor and then
			// MakeBinder, but gets no Ret here, because EmitGlobalRegistration finishes it later
			// through globalCtorGenerator.
			var constructorBuilder = this.globalTypeBuilder.DefineConstructor(
				MethodAttributes.Public | MethodAttributes.HideBySig,
				CallingConventions.Standard,
				Type.EmptyTypes);

			constructorBuilder.InitLocals = true;
			this.globalCtorGenerator = constructorBuilder.GetILGenerator();
			this.globalCtorGenerator.Emit(OpCodes.Ldarg_0);
			this.globalCtorGenerator.Emit(OpCodes.Call, WKTypes.Object.GetConstructor(Type.EmptyTypes));
			this.globalCtorGenerator.Emit(OpCodes.Call, this.makeBinderMethod);

			return constructorBuilder;
		}

		/// <summary>
		/// Builder: ProcedureBuilderを作る
		/// </summary>
		/// <param name="methodName"></param>
		/// <param name="rdrFile"></param>
		/// <param name="currentProc"></param>
		/// <param name="asm"></param>
		/// <returns></returns>
		private MethodBuilder DefineMainCodeMethod(
			string methodName,
			LanderoFile rdrFile,
			ProcedureEmitter currentProc,
			RdrResourceBuilder asm)
		{
			//	メソッドの宣言

			var objMethodBuilder = this.globalTypeBuilder.DefineMethod(
				methodName,
				MethodAttributes.Public | MethodAttributes.HideBySig,
				typeof(void),
				Type.EmptyTypes);

			objMethodBuilder.InitLocals = true;

			var g = objMethodBuilder.GetILGenerator();

			// Collection-typed static variables are initialized at the top of the method, before
			// any statement runs. Variables with a null ValueType are skipped.
			foreach (var bv in rdrFile.Global.StaticVariables)
			{
				var type = bv.ValueType;
				if (type != null)
				if (this.IsCollectionType(type))
				{
					this.InitializeCollectionVariable(g, bv, type, currentProc);
				}
			}

			//	本体
			this.EmitStatements(g, ((Construct)rdrFile.Global).EntryCode.Statements, currentProc);
			// Pending statements are emitted after this Ret, so the body's normal fall-through
			// ends before them.
			g.Emit(OpCodes.Ret);

			this.EmitPendingStatements(
				currentProc.PendingStatements,
				g);

			return objMethodBuilder;
		}

		/// <summary>
		/// コード生成: まだ見ぬ手続きのビルダを登録する
		/// </summary>
		/// <param name="rdrFile"></param>
		private void ResolveFunctions(LanderoFile rdrFile)
		{
			// Resolves every entry of scopeList in list order. The same full list is processed on
			// each call.
			if (this.scopeList.Count > 0)
			{
				for (int i = 0; i < this.scopeList.Count; i++)
				{
					this.ResolveScope(this.scopeList[i]);
				}
			}
		}

		/// <summary>
		/// コード生成:メイン種類オブジェクトのMakeBindersを生成する
		/// </summary>
		/// <param name="g"></param>
		/// <param name="noMain"></param>
		private void EmitBinderSetup(ILGenerator g, bool noMain)
		{
			// Emitted IL, in order: a new eventHelperType is stored in binderField, then
			// ImportSelf, SetMessageNotifierName with the compile-time notifier name, and
			// SetUnhandledException are each called on it.
			ConstructorInfo ctor0 = eventHelperType.GetConstructor(
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null,
				new Type[] { },
				null);

			g.Emit(OpCodes.Newobj, ctor0);
			g.Emit(OpCodes.Stsfld, binderField);
			{
				MethodInfo mi = eventHelperType.GetMethod(
					"ImportSelf",
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
					null,
					new Type[] { },
					null);

				g.Emit(OpCodes.Ldsfld, binderField);
				g.Emit(OpCodes.Callvirt, mi);

				g.Emit(OpCodes.Ldsfld, binderField);
				g.Emit(OpCodes.Ldstr, Parameter.MessageNotifierName);
				g.Emit(OpCodes.Callvirt, eventHelperType.GetMethod("SetMessageNotifierName"));

				MethodInfo miE = eventHelperType.GetMethod(
					"SetUnhandledException",
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
					null,
					new Type[] { },
					null);
				g.Emit(OpCodes.Ldsfld, binderField);
				g.Emit(OpCodes.Callvirt, miE);
			}
		}

		/// <summary>
		/// カレントファイルの内容を再帰的にビルドする
		/// </summary>
		/// <param name="mine"></param>
		private void ResolveChildOf(Construct mine)
		{
			// Only the first scope whose construct matches is resolved. If none matches, nothing
			// happens.
			foreach (var dic in this.scopeList)
			{
				if (dic.construct == mine)
				{
					this.ResolveScope(dic);
					return;
				}
			}
		}
		#endregion
	}
}
