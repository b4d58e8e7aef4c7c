/*
 * Builds an executable assembly from a list of Landero files and writes it to fullPath. The output
 * file is emptied first, and an AssemblyFileGenerator is created and configured from Parameter.
 * After AnalyzeProject yields the start class name and extra references, the try block runs the
 * generation steps in order: resources, plugins, the owner type and its methods, the entry point,
 * assembly attributes and the x86 flag. Any exception in those steps is reduced to ErrorMessage
 * and a false result. Close is called on both the success and the failure path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using Landero.Compiler;
using Landero.CoreModel;
using Landero.Model;
using Landero.RuntimeModel;
using Landero.TypeModel;
using Landero.Util;

namespace Landero.RuntimeMaker
{
    public class ExcutableRuntimeMaker
    {
        /// <summary>
        /// Set only when Build fails; a later successful Build does not clear it, so read it only
        /// after a false return.
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// Build writes MessageNotifierName into this object for non-console targets, so the change
        /// stays in the options after the call.
        /// </summary>
        public CompileOptions Parameter = new CompileOptions();

        public bool Build(List<LanderoFile> rdrList, string fullPath)
        {
            // 出力先ファイルを空にしておく
            File.WriteAllText(fullPath,"");
            // バイナリをメモリ生成
            var asmGenerator = new AssemblyFileGenerator(fullPath ,Parameter);
            // The same options object is passed to the constructor and to ApplyOptions, so both
            // see identical settings.
            asmGenerator.ApplyOptions(Parameter);
            // 主ロジック開始クラス名
            string className;

            // 追加参照
            string[] otherReferences;

            // プロジェクトファイル解析
            asmGenerator.AnalyzeProject(rdrList, out className, out otherReferences);

            // 成功か
            bool success;
            // AnalyzeProject and the constructor run outside this try, so their exceptions reach
            // the caller instead of becoming ErrorMessage.
            try
            {
                asmGenerator.MakeItemResource(rdrList);
                // プラグインリストを審判に渡す
                asmGenerator.EnumPlugins(rdrList, Parameter.Packaging);


                CompileKind target = Parameter.Kind;
                switch (target)
                {
                    case CompileKind.Console:
                        break;
                    default:
                        // Every kind other than Console overwrites the notifier with this
                        // assembly-qualified WinForms type; Console keeps whatever name the
                        // options already hold.
                        Parameter.MessageNotifierName = "Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11";
                        break;
                }
                // コンソールアプリケーションの場合だけエラー呼び出し時に動的型を呼び出してブレークする機能をしたい
                if (target == CompileKind.Console)
                {
                    // The console host type's assembly is added to the output, and only for
                    // console targets.
                    asmGenerator.AddAssembly(Parameter.GetConsoleHostType().Assembly);
                }

                //プラグインのパッケージングの種類で場合分け
                PluginPackaging pluginPacking = Parameter.Packaging;
                // Resources are gathered here only for All and IncludeRequiredOnly;
                // CopyFileRequiredOnly copies the plugin files after success is set instead.
                if (pluginPacking == PluginPackaging.All || pluginPacking == PluginPackaging.IncludeRequiredOnly)
                {
                    asmGenerator.AttendResources();
                }

                //開発者のフレーズが存在していれば真
                var existsDreamerPhrase = !string.IsNullOrEmpty(Parameter.DreamerPhrase);
                
                //ここの時点でクラスが生成されてる感じになる
                TypeBuilder ownerTypeBuilder = asmGenerator.DefineOwnerType();

                // リソースマネージャ初期化・アセンブリハンドラ登録をRDRから始める
                asmGenerator.MakeResolveMethod(ownerTypeBuilder);

                // 開発者にメッセージエラーを返す機能を追加
                asmGenerator.MakeHandleExceptionMethod(ownerTypeBuilder);

                // 開始メソッドbuilderを取得
                MethodBuilder builder = asmGenerator.MakeStartMethod(ownerTypeBuilder, className, otherReferences,
                    existsDreamerPhrase, Parameter);

                //引数のないコンストラクタを登録し、結果が空っぽの単なる命令のないメソッドを作る
                ConstructorBuilder ownerConstructorBuilder = ownerTypeBuilder.DefineConstructor(
                    MethodAttributes.Public,
                    CallingConventions.Standard, Type.EmptyTypes);
                // The public parameterless constructor only returns; MakeEntryPoint receives it,
                // so it has to be defined before that call.
                ownerConstructorBuilder.InitLocals = true;
                ownerConstructorBuilder.GetILGenerator().Emit(OpCodes.Ret);
                
                // コンストラクター作る。初期化の動き(スクリプトエンジンの実体化含む)を入れてる感じ。
                asmGenerator.MakeTypeInitializer(ownerTypeBuilder, true, pluginPacking);

                // メソッド作る
                asmGenerator.MakeEntryPoint(target, ownerTypeBuilder, ownerConstructorBuilder, builder);

                //開発者のフレーズをアセンブリの説明に設定する
                if (existsDreamerPhrase)
                {
                    // Runs only when the developer phrase is non-empty, and embeds it in the
                    // assembly description attribute.
                    var attributeWriterConstructor = typeof (AssemblyDescriptionAttribute)
                        .GetConstructor(new[] { typeof (string) });
                    var payload = new CustomAttributeBuilder(attributeWriterConstructor,
                        new object[]
                        {
                            "Developer phrase:" + Parameter.DreamerPhrase + " Check https://runtime.example/enduser.html"
                        });
                    asmGenerator.AssemblyBuilder.SetCustomAttribute(payload);
                }

                //おまじない
                var constructor = typeof (CompilationRelaxationsAttribute)
                    .GetConstructor(new[] {typeof (int)});
                // The value 8 is CompilationRelaxations.NoStringInterning.
                var customAttributeBuilder = new CustomAttributeBuilder(constructor,
                    new object[] {8});
                asmGenerator.AssemblyBuilder.SetCustomAttribute(customAttributeBuilder);

                var runtimeCompatibilityConstructor = typeof (RuntimeCompatibilityAttribute)
                    .GetConstructor(Type.EmptyTypes);
                PropertyInfo[] runtimeCompatibilityProperty = new[]
                    {typeof (RuntimeCompatibilityAttribute).GetProperty("WrapNonExceptionThrows")};
                // WrapNonExceptionThrows = true makes thrown objects that are not Exceptions
                // arrive wrapped in RuntimeWrappedException.
                var customAttributeBuilderForCompatibility = new CustomAttributeBuilder(
                    runtimeCompatibilityConstructor, new object[] { },
                    runtimeCompatibilityProperty, new object[] {true});
                asmGenerator.AssemblyBuilder.SetCustomAttribute(customAttributeBuilderForCompatibility);

                // x86モードで起動するようにアセンブリ情報設定
                asmGenerator.SetX86Mode(Parameter.X86ModeOnly);
                // success is set before CopyPlugins, so if copying throws, the catch block turns
                // the result back to false.
                success = true;

                if (pluginPacking == PluginPackaging.CopyFileRequiredOnly)
                {
                    asmGenerator.CopyPlugins();
                }
            }
            catch (Exception exc)
            {
                // Only the message is kept; the exception type and stack trace are dropped.
                ErrorMessage = exc.Message;
                success = false;
            }
            // バイナリ書き出し
            asmGenerator.Close();
            // Close has already run on both paths, so the binary is written even when a step
            // failed.
            return success;
        }
    }
}
