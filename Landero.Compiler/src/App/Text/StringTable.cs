namespace App.Text
{
	/// <summary>
	/// The compiler's string table. Its encoded data is not in this project: an entry whose
	/// statement stands in 030's copy of the same class and method with a plain literal takes that
	/// literal, and an entry that the compiled programs (001, 003) visibly carry at the place where it
	/// is emitted takes that name (the source is named beside each); every other entry is lost and
	/// yields its marker.
	/// </summary>
	internal static class StringTable
	{
		/// <summary>
		/// Assemblies are built unsigned, so full names carry this token instead of the product's key.
		/// </summary>
		internal const string PublicKeyToken = "PublicKeyToken=null";

		/// <summary>
		/// The one place where the marker of a lost entry is made: its number between
		/// tortoise-shell brackets.
		/// </summary>
		static string Lost(int index)
		{
			return "\u3014" + index + "\u3015";
		}
		internal static string CachedString0() { return typeof(System.Windows.Forms.Application).AssemblyQualifiedName; } // 001 アナログ時計.cs:113 / 003 MainEntryClass.cs:92 (Application.EnableVisualStyles, EmitHelpers.cs EmitEntryCall)
		internal static string CachedString1() { return "EnableVisualStyles"; } // 030 ExecutableCompiler.EmitWinFormsSetup
		internal static string CachedString2() { return "SetCompatibleTextRenderingDefault"; } // 030 ExecutableCompiler.EmitWinFormsSetup
		internal static string CachedString3() { return Lost(3); }
		internal static string CachedString4() { return "InitApp"; } // 001 アナログ時計.cs:115 / 003 MainEntryClass.cs:94 (RuntimeHelper.InitApp; EmitBoolHelperCall with MonoMode false)
		internal static string CachedString5() { return "Developer phrase:"; } // 030 ExcutableRuntimeMaker.AddDeveloperPhraseAttribute
		internal static string CachedString6() { return " Check https://developer-phrase.example/enduser.html"; } // 030 ExcutableRuntimeMaker.AddDeveloperPhraseAttribute
		internal static string CachedString7() { return "WrapNonExceptionThrows"; } // 030 ExcutableRuntimeMaker.AddRuntimeCompatibilityAttribute
		internal static string CachedString8() { return "FrameworkDisplayName"; } // 030 ExcutableRuntimeMaker.AddTargetFrameworkAttribute
		internal static string CachedString9() { return Lost(9); }
		internal static string CachedString10() { return "Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, " + PublicKeyToken; } // 030 ExcutableRuntimeMaker.Build
		internal static string CachedString11() { return "Landero.WinFormAppEnvironment, Landero.WinControl, Version=1.0.0.0, Culture=neutral, " + PublicKeyToken; } // 001 アナログ時計.cs:56 / 003 MainEntryClass.cs:31 (AppEnvironmentName)
		internal static string CachedString12() { return "helper"; } // 030 LibraryRuntimeMaker.MakeApplicationObjectCtor
		internal static string CachedString13() { return "Start"; } // 030 LibraryRuntimeMaker.MakeAppStartup
		internal static string CachedString14() { return "GetExecutingAssembly"; } // 030 LibraryRuntimeMaker.MakeApplicationObjectCtor
		internal static string CachedString15() { return "Load"; } // 030 ExecutableCompiler.DefineRunMethod
		internal static string CachedString16() { return "."; } // 030 ExecutableCompiler.AddManifestResource
		internal static string CachedString17() { return "get_"; } // 030 LibraryRuntimeMaker.MakePropertyProcedure
		internal static string CachedString18() { return "set_"; } // 030 LibraryRuntimeMaker.MakePropertyProcedure
		internal static string CachedString19() { return "設定値"; } // 030 LibraryRuntimeMaker.MakePropertyProcedure
		internal static string CachedString20() { return ""; } // 030 ExcutableRuntimeMaker.Build
		internal static string CachedString21() { return "GetValue"; } // 030 LibraryRuntimeMaker.MakeAccessMethod
		internal static string CachedString22() { return "SetValue"; } // 030 LibraryRuntimeMaker.MakeAccessMethod
		internal static string CachedString23() { return "GetField"; } // 030 LibraryRuntimeMaker.MakeAccessMethod2
		internal static string CachedString24() { return "SetField"; } // 030 LibraryRuntimeMaker.MakeAccessMethod2
		internal static string CachedString25() { return "Invoke"; } // 030 LibraryRuntimeMaker.MakeApplicationProcedure
		internal static string CachedString26() { return "obj"; } // 030 LibraryRuntimeMaker.MakeConstructorPart
		internal static string CachedString27() { return "CreateInstance"; } // 030 LibraryRuntimeMaker.MakeConstructorPart
		internal static string CachedString34() { return "_"; } // 030 ScriptFullCompiler.SanitizeTypeName
		internal static string CachedString49() { return "requestedPrivileges"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString70() { return "dependentAssembly"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString71() { return "type"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString72() { return "win32"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString73() { return "Microsoft.Windows.Common-Controls"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString74() { return "6.0.0.0"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString75() { return "processorArchitecture"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString76() { return "*"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString77() { return "publicKeyToken"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString78() { return "6595b64144ccf1df"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString79() { return "language"; } // 030 RdrResourceBuilder.MakeManifest
		internal static string CachedString80() { return "Items"; } // 030 RdrResourceBuilder.MakeItemResource
		internal static string CachedString82() { return "plugins\\*.dll"; } // 030 RdrResourceBuilder.EnumPlugins
		internal static string CachedString91() { return "CurrentDomain"; } // 030 ExecutableCompiler.DefineStaticInitializer
		internal static string CachedString92() { return "AssemblyResolve"; } // 030 ExecutableCompiler.DefineStaticInitializer
		internal static string CachedString94() { return "Item"; } // 030 ExecutableCompiler.loadAssemblyFromResourceByResourceKey
		internal static string CachedString101() { return "GetObject"; } // 030 ExecutableCompiler.loadAssemblyFromResourceByResourceKey
		internal static string CachedString102() { return "FullName"; } // 030 ExecutableCompiler.loadAssemblyFromResourceByResourceKey
		internal static string CachedString108() { return "SetEngineEnvironmentName"; } // 001 アナログ時計.cs:56 / 003 MainEntryClass.cs:31 (DynamicAssemblyBuilder.EmitPluginLoadingCode)
		internal static string CachedString118() { return Lost(118); }
		internal static string CachedString126() { return "_scope"; } // 030 ScriptFullCompiler.Compile
		internal static string CachedString128() { return Lost(128); }
		internal static string CachedString140() { return Lost(140); }
		internal static string CachedString151() { return Lost(151); }
		internal static string CachedString152() { return Lost(152); }
		internal static string CachedString153() { return Lost(153); }
		internal static string CachedString154() { return Lost(154); }
		internal static string CachedString155() { return Lost(155); }
		internal static string CachedString156() { return Lost(156); }
		internal static string CachedString157() { return Lost(157); }
		internal static string CachedString159() { return Lost(159); }
		internal static string CachedString192() { return Lost(192); }
		internal static string CachedString193() { return Lost(193); }
		internal static string CachedString194() { return Lost(194); }
		internal static string CachedString198() { return Lost(198); }
		internal static string CachedString199() { return Lost(199); }
		internal static string CachedString200() { return Lost(200); }
		internal static string CachedString201() { return Lost(201); }
		internal static string CachedString202() { return Lost(202); }
		internal static string CachedString203() { return Lost(203); }
		internal static string CachedString204() { return Lost(204); }
		internal static string CachedString205() { return Lost(205); }
		internal static string CachedString206() { return Lost(206); }
		internal static string CachedString208() { return Lost(208); }
		internal static string CachedString209() { return Lost(209); }
		internal static string CachedString210() { return Lost(210); }
		internal static string CachedString211() { return ".メイン種類"; } // 030 ScriptFullCompiler.Compile
		internal static string CachedString212() { return ".広域種類"; } // 030 ScriptFullCompiler.Compile
		internal static string CachedString213() { return "binder"; } // 030 ScriptFullCompiler.Compile
		internal static string CachedString214() { return "Instance"; } // 001 アナログ時計.cs:126 (globalInstanceField of 広域種類, ScriptFullCompiler.3.cs:128)
		internal static string CachedString215() { return "MainCode"; } // 030 ScriptFullCompiler.Compile
		internal static string CachedString216() { return "MainCode"; } // 030 ScriptFullCompiler.Compile
		internal static string CachedString217() { return "起動"; } // 001 アナログ時計.cs:112 / 003 MainEntryClass.cs:89 (run method of メイン種類)
		internal static string CachedString218() { return "DisposeObjects"; } // 001 アナログ時計.cs:118 (binder call ending 起動, ScriptFullCompiler.3.cs:275)
		internal static string CachedString219() { return "Main"; } // 030 ExecutableCompiler.DefineEntryPoint
		internal static string CachedString220() { return Lost(220); }
		internal static string CachedString221() { return Lost(221); }
		internal static string CachedString222() { return Lost(222); }
		internal static string CachedString223() { return "実行可能ファイルが作成できません。\n実行可能ファイルの場合は、対象のプログラムを終了するか、プラグインの場合はプロデルデザイナを再起動して下さい。"; } // 030 ExecutableCompiler.SaveAssembly
		internal static string CachedString224() { return "pdb"; } // 030 ExecutableCompiler constructor
		internal static string CachedString225() { return " "; } // 030 ScriptFullCompiler.SanitizeTypeName
		internal static string CachedString226() { return "　"; } // 030 ScriptFullCompiler.SanitizeTypeName
		internal static string CachedString227() { return "＿"; } // 030 ScriptFullCompiler.SanitizeTypeName
		internal static string CachedString228() { return "MakeBinder"; } // 030 ScriptFullCompiler.DefineBinderMethod
		internal static string CachedString229() { return "IreRevision"; } // 001 アナログ時計.cs:64 (binder field set in MakeBinder, ScriptFullCompiler.3.cs:420)
		internal static string CachedString230() { return "AddGlobalObject"; } // 001 アナログ時計.cs:134 (binder call in the 広域種類 constructor, ScriptFullCompiler.4.cs:32)
		internal static string CachedString231() { return ".PApplication"; } // 030 ExecutableCompiler.DefineStaticInitializer
		internal static string CachedString232() { return "Assembly"; } // 030 ExecutableCompiler.DefineStaticInitializer
		internal static string CachedString233() { return "ImportSelf"; } // 001 アナログ時計.cs:59 (first binder call after new RdrCallSite, ScriptFullCompiler.4.cs:229)
		internal static string CachedString234() { return "SetRemoteDebugger"; } // 001 アナログ時計.cs:60 (ScriptFullCompiler.4.cs:241)
		internal static string CachedString235() { return "SetMessageNotifierName"; } // 030 ExecutableCompiler.DefineRunMethod
		internal static string CachedString236() { return "LoadAppResource"; } // 001 アナログ時計.cs:62 / 003 MainEntryClass.cs:37 (call with "<scope>.PApplication")
		internal static string CachedString237() { return "SetUnhandledException"; } // 001 アナログ時計.cs:63 (last binder call in MakeBinder, ScriptFullCompiler.4.cs:255)
		internal static string CachedString238() { return Lost(238); }
		internal static string CachedString239() { return Lost(239); }
		internal static string CachedString240() { return Lost(240); }
		internal static string CachedString241() { return Lost(241); }
		internal static string CachedString242() { return Lost(242); }
		internal static string CachedString243() { return Lost(243); }
		internal static string CachedString244() { return Lost(244); }
		internal static string CachedString245() { return Lost(245); }
		internal static string CachedString246() { return Lost(246); }
		internal static string CachedString247() { return Lost(247); }
		internal static string CachedString248() { return Lost(248); }
		internal static string CachedString249() { return "GetTypeFromHandle"; } // 030 ExecutableCompiler.DefineStaticInitializer
		internal static string CachedString250() { return Lost(250); }
		internal static string CachedString251() { return Lost(251); }
		internal static string CachedString252() { return Lost(252); }
		internal static string CachedString253() { return "Compare"; } // 030 ScriptFullCompiler.7 static fields: CompareValuesMethod (PConverter, ILanderoValue x2 + operator), valuesEqualMethod (RdrCallSite, object x2), RuntimeCompareMethod (RuntimeHelper, name only) — the same statements as .5.cs's converterOperatorValueMethod, rdrBinaryMethod, runtimeHelperMethod
		internal static string CachedString254() { return Lost(254); }
		internal static string CachedString255() { return Lost(255); }
		internal static string CachedString256() { return "CreatePTypeName"; } // 030 ScriptFullCompiler.7 CreatePTypeNameWithArgsMethod / CreatePTypeNameWithNamesAndArgsMethod (ConstructScopeIL; (string, object[]) and (string, string[], object[])) = .5.cs constructScopeStringArrayMethod / constructScopeNamedArrayMethod
		internal static string CachedString257() { return "InvokeSimple"; } // 030 ScriptFullCompiler.7 InvokeSimpleObjectMethod / InvokeSimpleMethod (ConstructScopeIL, same flags, (object, string, object[]) and (string, object[])) = .5.cs constructScopeInvokeWithTargetMethod / constructScopeInvokeMethod
		internal static string CachedString258() { return Lost(258); }
		internal static string CachedString259() { return "GetStaticObject"; } // 001 アナログ時計.cs:142 (binder.GetStaticObject<T>() in the 広域種類 static constructor, ScriptFullCompiler.4.cs:60)
		internal static string CachedString260() { return Lost(260); }
		internal static string CachedString261() { return "Equals"; } // 030 ScriptFullCompiler.7 stringEqualsMethod (String.GetMethod(name, string, string)) = .5.cs stringEqualityMethod
		internal static string CachedString262() { return Lost(262); }
		internal static string CachedString263() { return Lost(263); }
		internal static string CachedString264() { return Lost(264); }
		internal static string CachedString265() { return Lost(265); }
		internal static string CachedString266() { return Lost(266); }
		internal static string CachedString288() { return "UnhandledException"; } // 030 ExecutableCompiler.DefineStaticInitializer
		internal static string CachedString289() { return "RunCode"; } // 030 ExecutableCompiler.DefineRunMethod
		internal static string CachedString290() { return "GetEntryAssembly"; } // 030 ExecutableCompiler.DefineRunMethod
		internal static string CachedString291() { return "ApplicationArguments"; } // 030 ExecutableCompiler.DefineRunMethod
		internal static string CachedString292() { return "SetDreamer"; } // 030 ExecutableCompiler.DefineRunMethod
		internal static string CachedString293() { return "SetDebugHost"; } // 030 ExecutableCompiler.DefineRunMethod
		internal static string CachedString294() { return "Run"; } // 030 ExecutableCompiler.DefineRunMethod
		internal static string CachedString295() { return "MainClass"; } // 030 ExecutableCompiler.DefineMainClass
		internal static string CachedString296() { return "x"; } // 030 ExecutableCompiler.MakeTinyCopyOfWhole
		internal static string CachedString297() { return Lost(297); }
	}
}
