/*
 * Builds an executable assembly from a list of input files by driving an ExecutableCompiler
 * through a fixed order of steps. It empties the output file, builds the Win32 resource and
 * prepares the files. It then embeds resources and plugins and defines a main type with resolve,
 * exception-handling and run methods, a constructor, a static initializer and an entry point.
 * Finally it stamps assembly-level attributes, saves, and copies plugins if asked. Exceptions
 * inside the try block become a false result with ErrorMessage set; those from the steps before it
 * reach the caller.
 */
using Landero;
using System;
using System.Collections.Generic;

namespace Landero.Compiler
{
    using System.IO;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Resources;
    using System.Runtime.Versioning;
    using static System.Console;
    using static System.Environment;

    public class ExcutableRuntimeMaker
    {
        /// <summary>
        /// Holds the message of the last exception caught by Build; it is not cleared on success.
        /// </summary>
        public string ErrorMessage;
        public CompileOptions Parameter = new CompileOptions();

        public ExcutableRuntimeMaker()
        {
        }

        /// <summary>
        /// Returns true once the assembly is saved and any plugins are copied. The compiler is
        /// closed whether the try block succeeds or fails.
        /// </summary>
        public bool Build(List<LanderoFile> rdrList, string fullPath)
        {
            // Creates the output file, or empties an existing one, before the compiler is
            // constructed on that path.
            File.WriteAllText(fullPath, "");

            ExecutableCompiler runtimeContructor = new ExecutableCompiler(fullPath, Parameter);

            runtimeContructor.BuildWin32Resource(Parameter);

            string activeHandler;
            string[] DefineItems;

            // The active handler and define items produced here feed DefineRunMethod further down.
            runtimeContructor.PrepareFiles(rdrList, out activeHandler, out DefineItems);

            bool result;
            try
            {
                #region ResourceGenerating
                runtimeContructor.MakeItemResource(rdrList);

                runtimeContructor.EnumPlugins(rdrList, Parameter.Packaging);
                // Non-console kinds replace the notifier name with the WinForm notifier. Console
                // kind keeps the configured name and adds the resolved notifier type's assembly to
                // the output.
                if (Parameter.Kind != CompileKind.Console)
                {
                    Parameter.MessageNotifierName = "Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11";
                }
                if (Parameter.Kind == CompileKind.Console)
                {
                    runtimeContructor.AddAssembly(Parameter.ResolveMessageNotifierType().Assembly);
                }
                var p = Parameter.Packaging;
                // Only All and IncludeRequiredOnly embed resources here; CopyFileRequiredOnly
                // copies plugin files after the save instead.
                if (p == PluginPackaging.All || p == PluginPackaging.IncludeRequiredOnly)
                {
                    runtimeContructor.AttendResources();
                }
                #endregion


                // Computed once so the run method and the description attribute agree on whether a
                // phrase is present.
                bool regPhrase = !string.IsNullOrEmpty(Parameter.DreamerPhrase);
                TypeBuilder dreamType = runtimeContructor.DefineMainClass();

                runtimeContructor.MakeResolveMethod(dreamType);

                runtimeContructor.MakeHandleExceptionMethod(dreamType);

                MethodBuilder cron = runtimeContructor.DefineRunMethod(dreamType, activeHandler, DefineItems, regPhrase, Parameter);
                // A public parameterless constructor whose body only returns; it is passed to
                // DefineEntryPoint with the run method.
                ConstructorBuilder builder = dreamType.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes);
                builder.InitLocals = true;
                ILGenerator constructorGenerator = builder.GetILGenerator();
                constructorGenerator.Emit(OpCodes.Ret);

                runtimeContructor.DefineStaticInitializer(dreamType, true, p);

                runtimeContructor.DefineEntryPoint(Parameter.Kind, dreamType, builder, cron);


                var decAssembly = runtimeContructor.DynamicAssembly;
                if (regPhrase)
                {
                    AddDeveloperPhraseAttribute(decAssembly, Parameter.DreamerPhrase);
                }
                AddCompilationRelaxationsAttribute(decAssembly);
                AddRuntimeCompatibilityAttribute(decAssembly);
                AddTargetFrameworkAttribute(decAssembly);
                // Attributes are set before saving so that they are written into the file.
                runtimeContructor.SaveAssembly(Parameter.X86ModeOnly);
                if (p == PluginPackaging.CopyFileRequiredOnly)
                {
                    runtimeContructor.CopyPlugins();
                }
                result = true;
            }
            #region CATCH_RangeOfExceptionHandling
            catch (Exception ex)
            {
                // Only the message is kept; the exception type and stack trace are dropped.
                ErrorMessage = ex.Message;
                result = false;
            }
            #endregion

            // Runs after both success and a caught failure, so the compiler is released either
            // way.
            runtimeContructor.Close();

            return result;
        }

        internal static void AddDeveloperPhraseAttribute(AssemblyBuilder asm, string phrase)
        {
            // The phrase is joined between fixed text into a single AssemblyDescription string.
            CustomAttributeBuilder cn = new CustomAttributeBuilder(typeof(AssemblyDescriptionAttribute).GetConstructor(new[] { typeof(string) }),
                new object[] { "Developer phrase:" + phrase + " Check https://developer-phrase.example/enduser.html" });
            asm.SetCustomAttribute(cn);
        }

        internal static void AddCompilationRelaxationsAttribute(AssemblyBuilder asm)
        {
            // Uses the constructor that takes an int and passes it the value 8.
            CustomAttributeBuilder cn = new CustomAttributeBuilder(typeof(System.Runtime.CompilerServices.CompilationRelaxationsAttribute).GetConstructor(new[] { WKTypes.Int }),
                new object[] { 8 });
            asm.SetCustomAttribute(cn);
        }

        internal static void AddRuntimeCompatibilityAttribute(AssemblyBuilder asm)
        {
            PropertyInfo[] RuntimeCompatibilityAttributeArgName = new[] {
                typeof(System.Runtime.CompilerServices.RuntimeCompatibilityAttribute).GetProperty("WrapNonExceptionThrows"),
            };
            // Calls the parameterless constructor and sets the named property
            // WrapNonExceptionThrows to true.
            CustomAttributeBuilder cn = new CustomAttributeBuilder(typeof(System.Runtime.CompilerServices.RuntimeCompatibilityAttribute).GetConstructor(Type.EmptyTypes),
                new object[] { },
                RuntimeCompatibilityAttributeArgName,
                new object[] {
                    true,
                }
                );
            asm.SetCustomAttribute(cn);
        }

        internal static void AddTargetFrameworkAttribute(AssemblyBuilder asm)
        {
            // Reads the TargetFramework attribute of the assembly containing this class, so the
            // output declares the same framework name and display name.
            TargetFrameworkAttribute attriA = typeof(ExcutableRuntimeMaker).Assembly.GetCustomAttribute<TargetFrameworkAttribute>();
            PropertyInfo[] workAttributeExtension = new[] {
                typeof(TargetFrameworkAttribute).GetProperty("FrameworkDisplayName"),
            };
            CustomAttributeBuilder cn = new CustomAttributeBuilder(typeof(TargetFrameworkAttribute).GetConstructor(new[] { WKTypes.String }),
                new object[] {
                    attriA.FrameworkName
                },
                workAttributeExtension,
                new object[] {
                    attriA.FrameworkDisplayName
                }
                );
            asm.SetCustomAttribute(cn);
        }
    }
}
