/*
 * Builds a runnable assembly from a list of Landero files in one pass over a
 * DynamicAssemblyBuilder. Source and resource files are collected and plugins are loaded. The app
 * type is then emitted with its run method, initializer and entry points, assembly attributes are
 * added, and the result is saved to fullPath. Build both reads and changes Parameter, and
 * ErrorMessage holds the exception text when Build returns false.
 */
using System;
using System.Collections.Generic;

using App.Text;
using CodeGen;
using Landero.Model;

namespace Landero.Compiler
{
	/// <summary>
	/// 実行可能Assemblyを作成するためのクラスです。
	/// </summary>
	public class ExcutableRuntimeMaker
	{
		/// <summary>
		/// エラーメッセージを取得します。
		/// </summary>
		public string ErrorMessage;

		/// <summary>
		/// 構築オプションを取得または設定します。
		/// </summary>
		public CompileOptions Parameter = new CompileOptions();

		/// <summary>
		/// 新しいインスタンスを生成します。
		/// </summary>
		public ExcutableRuntimeMaker()
		{
		}

		/// <summary>
		/// Assemblyを書き出します。
		/// </summary>
		public bool Build(List<LanderoFile> rdrList, string fullPath)
		{
			// The target file is written with a fixed string-table text before the builder is
			// created over the same path.
			System.IO.File.WriteAllText(fullPath, StringTable.CachedString20());

			var compiler = new DynamicAssemblyBuilder(fullPath, this.Parameter);
			((RdrResourceBuilder)compiler).BuildExecutable();
			string defaultNamespace;
			string[] usingNamespaces;
			compiler.CollectFiles(rdrList, out defaultNamespace, out usingNamespaces);

			bool succeeded;
			try
			{
				var topUsing = compiler.CollectResourceFiles(rdrList);
				compiler.WriteResourceFiles(topUsing);
				compiler.LoadPlugins(rdrList);

				var kind = this.Parameter.Kind;
				// A console build still switches the environment name when any file uses
				// WinControl, but only the Window kind replaces the notifier name.
				if (kind == CompileKind.Window || compiler.ContainsWinControl())
				{
					if (kind == CompileKind.Window)
					{
						this.Parameter.MessageNotifierName = StringTable.CachedString10();
					}
					this.Parameter.AppEnvironmentName = StringTable.CachedString11();
				}
				// The notifier's assembly goes with the program: WinControl's for windows, ConsoleDebugging's for the console.
				compiler.AddAssembly(this.Parameter.ResolveMessageNotifierType().Assembly);

				var resw = compiler.CreateAppResources();
				string iconFile = this.Parameter.IconFile;
				// An empty icon path or a missing icon file is skipped without failing the build.
				if (!string.IsNullOrEmpty(iconFile) && System.IO.File.Exists(iconFile))
				{
					resw.AddResource(StringTable.CachedString9(), System.IO.File.ReadAllBytes(iconFile));
				}
				PluginPackaging packingOpt = this.Parameter.Packaging;
				// リソースファイルはAssemblyへ組み込み。
				if (packingOpt == PluginPackaging.All || packingOpt == PluginPackaging.IncludeRequiredOnly)
				{
					compiler.AttendResources(resw);
				}
				bool hasDreamerName = !string.IsNullOrEmpty(this.Parameter.DreamerPhrase);
				var mainAppTypeBuilder = compiler.BuildExecutable();
				compiler.MakeResolveMethod(mainAppTypeBuilder);
				compiler.MakeHandleExceptionMethod(mainAppTypeBuilder);
				// DreamerPhrase is checked once, and the result is passed to the run method and
				// also decides the assembly description below, so the two stay in step.
				var mainMethodBuilder = compiler.DefineRunMethod(mainAppTypeBuilder, defaultNamespace, usingNamespaces, hasDreamerName);
				var ctor_builder = mainAppTypeBuilder.DefineConstructor(
						System.Reflection.MethodAttributes.Public,
						System.Reflection.CallingConventions.Standard, Type.EmptyTypes);
				ctor_builder.InitLocals = true;
				ctor_builder.GetILGenerator().Emit(System.Reflection.Emit.OpCodes.Ret);
				compiler.DefineInitializer(mainAppTypeBuilder, true);
				compiler.DefineEntryPoints(
								this.Parameter.Kind, mainAppTypeBuilder, ctor_builder,
								mainMethodBuilder);
				var asmBuilder = compiler.GetAssemblyBuilder();
				if (hasDreamerName)
				{
					EmitHelpers.AddAssemblyDescription(asmBuilder, this.Parameter.DreamerPhrase);
				}
				EmitHelpers.AddCompilationRelaxations(asmBuilder);
				EmitHelpers.AddRuntimeCompatibility(asmBuilder);
				EmitHelpers.AddTargetFramework(asmBuilder);
				compiler.SaveAssembly();
				succeeded = true;
				// Plugin copying happens only after the assembly has been saved, and only for
				// CopyFileRequiredOnly; All and IncludeRequiredOnly embed resources above instead.
				if (packingOpt == PluginPackaging.CopyFileRequiredOnly)
				{
					compiler.CopyPlugins();
				}
			}
			catch (Exception ex)
			{
				// A failure keeps only the exception message, and the builder is closed below
				// whether or not the build succeeded.
				this.ErrorMessage = ex.Message;
				succeeded = false;
			}
			compiler.Close();

			return succeeded;
		}
	}
}
