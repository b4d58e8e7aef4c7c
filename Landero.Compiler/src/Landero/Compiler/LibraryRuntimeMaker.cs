/*
 * Builds a library assembly around one app type whose initializer calls a static init method. That
 * method creates a LanderoFile and the runtime helper once and keeps the helper in a static root
 * field. For each construct in the first file, a public wrapper type implementing ILanderoClass is
 * emitted. Its constructor asks the helper for the construct's object and stores it in an instance
 * field, and every wrapper method, property and public-field accessor forwards to the helper with
 * that object, a member name and boxed values. _mb and _fb_RootObject are set during Build and
 * read by the member builders, so those builders must run afterwards.
 */
using System;
using System.Collections.Generic;

using App.Text;
using CodeGen;
using Landero.Model;

namespace Landero.Compiler
{
	/// <summary>
	/// ライブラリ用のAssemblyを作成するためのクラスです。
	/// </summary>
	public sealed partial class LibraryRuntimeMaker
	{
		/// <summary>
		/// Module of the assembly being built; it is set at the start of Build and used to define
		/// every wrapper type.
		/// </summary>
		private System.Reflection.Emit.ModuleBuilder _mb;
		private System.Reflection.Emit.FieldBuilder _fb;
		/// <summary>
		/// Static field on the app type that holds the runtime helper; it stays null until the init
		/// method has run, and every generated wrapper member loads it.
		/// </summary>
		private System.Reflection.Emit.FieldBuilder _fb_RootObject;

		/// <summary>
		/// エラーメッセージを取得します。
		/// </summary>
		public string ErrorMessage;

		/// <summary>
		/// コンパイルオプションを取得または設定します。
		/// </summary>
		public CompileOptions Parameter = new CompileOptions();

		/// <summary>
		/// 新しいインスタンスを生成します。
		/// </summary>
		public LibraryRuntimeMaker()
		{
		}
		private const string _TYPENAME = "landeroapp";
		private const string _CoreAssemblyName = "Landero_Core";
		private const string _HostAssemblyName = "brirevo_Host";
		/// <summary>
		/// Assemblyを書き出します。
		/// </summary>
		public bool Build(List<LanderoFile> rdrList, string fullPath)
		{
			var compiler = new DynamicAssemblyBuilder(fullPath, this.Parameter);
			var assemblyBuilder = compiler.GetAssemblyBuilder();
			_mb = compiler.ModuleBuilder;
			((RdrResourceBuilder)compiler).BuildExecutable();
			string defaultNamespace;
			string[] usingNamespaces;
			compiler.CollectFiles(rdrList, out defaultNamespace, out usingNamespaces);
			string appName
				= assemblyBuilder.GetName().Name;

			// The first file is the one whose constructs become wrapper types; an empty list
			// throws here, before the try block, so ErrorMessage is not set.
			LanderoFile mainRdr = rdrList[0];

			bool succeeded;
			try
			{
				var topUsing = compiler.CollectResourceFiles(rdrList);
				compiler.WriteResourceFiles(topUsing);
				var resw = compiler.CreateAppResources();
				string iconFile = this.Parameter.IconFile;
				if (!string.IsNullOrEmpty(iconFile) && System.IO.File.Exists(iconFile))
				{
					// The icon is embedded only when the path is non-empty and the file exists.
					resw.AddResource(StringTable.CachedString9(), System.IO.File.ReadAllBytes(iconFile));
				}
				// リソースファイルはAssemblyへ組み込み。
				var packingOpt = this.Parameter.Packaging;
				compiler.LoadPlugins(rdrList);
				if (packingOpt == PluginPackaging.All || packingOpt == PluginPackaging.IncludeRequiredOnly)
				{
					compiler.AttendResources(resw);
				}

				// Unlike the executable build, the notifier name, environment name and notifier
				// assembly are changed only when WinControl is used.
				if (compiler.ContainsWinControl())
				{
					this.Parameter.MessageNotifierName = StringTable.CachedString10();
					this.Parameter.AppEnvironmentName = StringTable.CachedString11();
					compiler.AddAssembly(this.Parameter.ResolveMessageNotifierType().Assembly);
				}

				var tb = compiler.BuildExecutable();
				_fb = compiler.ResourceManagerField;
				compiler.MakeResolveMethod(tb);
				var tbCtor = tb.DefineConstructor(
						System.Reflection.MethodAttributes.Public,
						System.Reflection.CallingConventions.Standard,
						Type.EmptyTypes);
				tbCtor.InitLocals = true;
				var tbIL = tbCtor.GetILGenerator();
				tbIL.Emit(System.Reflection.Emit.OpCodes.Ret);
				// The initializer's body is completed here with a call to the init method and a
				// ret, so loading the app type sets up the helper.
				var cctor = compiler.DefineInitializer(tb, false);
				var cctor_il = cctor.GetILGenerator();
				var mainMethod = this.BuildMethod_InitEntryPoint(mainRdr, defaultNamespace, tb, compiler, appName);
				cctor_il.Emit(System.Reflection.Emit.OpCodes.Call, mainMethod);
				cctor_il.Emit(System.Reflection.Emit.OpCodes.Ret);

				// The app type is created only after the init method and every wrapper type, built
				// and created inside BuildMethod_InitEntryPoint, are defined.
				tb.CreateType();
				RdrResourceBuilder.ApplyAssemblyAttributes(assemblyBuilder, this.Parameter);
				if (!string.IsNullOrEmpty(this.Parameter.DreamerPhrase))
				{
					EmitHelpers.AddAssemblyDescription(assemblyBuilder, this.Parameter.DreamerPhrase);
				}
				EmitHelpers.AddCompilationRelaxations(assemblyBuilder);
				EmitHelpers.AddRuntimeCompatibility(assemblyBuilder);
				compiler.SaveAssembly();
				succeeded = true;
				// CopyFileRequiredOnly copies plugins only after the assembly has been saved
				// successfully.
				if (packingOpt == PluginPackaging.CopyFileRequiredOnly)
				{
					compiler.CopyPlugins();
				}
			}
			catch (Exception ex)
			{
				// Any failure keeps only the message, and the builder is still closed below.
				this.ErrorMessage = ex.Message;
				succeeded = false;
			}
			compiler.Close();

			return succeeded;
		}

		/// <summary>
		/// Emits the static init method, which builds the LanderoFile and runtime helper once and
		/// stores them in the static root field, then defines one wrapper type per construct in the
		/// main file.
		/// </summary>
		private System.Reflection.Emit.MethodBuilder BuildMethod_InitEntryPoint(LanderoFile rdr, string defaultNamespace, System.Reflection.Emit.TypeBuilder tb, DynamicAssemblyBuilder compiler, string appName)
		{
			// The root field is static and typed as the runtime helper, so all wrapper instances
			// share one helper.
			_fb_RootObject = tb.DefineField(
								StringTable.CachedString12(),
								_typeOf_ScriptEngine,
								System.Reflection.FieldAttributes.Private
								| System.Reflection.FieldAttributes.FamANDAssem
								| System.Reflection.FieldAttributes.Static);
			var mainMethod = tb.DefineMethod(
										StringTable.CachedString13(),
										System.Reflection.MethodAttributes.Private
										| System.Reflection.MethodAttributes.FamANDAssem
										| System.Reflection.MethodAttributes.Static
										| System.Reflection.MethodAttributes.HideBySig,
										typeof(void),
										Type.EmptyTypes);
			mainMethod.InitLocals = true;
			var mainIL = mainMethod.GetILGenerator();
			// 多重初期化防止
			var label_Final = mainIL.DefineLabel();
			var label_Init = mainIL.DefineLabel();
			// Ldsfld, ldnull and ceq push 1 when the field is null; only then does control reach
			// the setup code, otherwise it jumps straight to the return, so later calls keep the
			// existing helper.
			mainIL.Emit(System.Reflection.Emit.OpCodes.Ldsfld, _fb_RootObject);
			mainIL.Emit(System.Reflection.Emit.OpCodes.Ldnull);
			mainIL.Emit(System.Reflection.Emit.OpCodes.Ceq);
			mainIL.Emit(System.Reflection.Emit.OpCodes.Brtrue, label_Init);
			mainIL.Emit(System.Reflection.Emit.OpCodes.Br, label_Final);
			mainIL.MarkLabel(label_Init);

			var loadContext = ((RdrResourceBuilder)compiler).EmitPluginLoadingCode(mainIL);
			compiler.EmitPluginLoadingCode(mainIL);

			var projLocal = mainIL.DeclareLocal(typeof(LanderoFile));
			// The plugin context local returned above becomes the first argument of the
			// LanderoFile factory called below.
			mainIL.Emit(System.Reflection.Emit.OpCodes.Ldloc, loadContext);

			mainIL.Emit(System.Reflection.Emit.OpCodes.Call, typeof(System.Reflection.Assembly).GetMethod(StringTable.CachedString14()));
			mainIL.Emit(System.Reflection.Emit.OpCodes.Ldstr, _mb.ScopeName);
			mainIL.Emit(System.Reflection.Emit.OpCodes.Ldstr, defaultNamespace);
			// The stack now holds the plugin context, an assembly, the module scope name and the
			// default namespace, which matches this overload's four parameters in order.
			mainIL.Emit(System.Reflection.Emit.OpCodes.Call, typeof(LanderoFile).GetMethod(StringTable.CachedString15(), new[] { typeof(Landero.TypeModel.PluginManager), typeof(System.Reflection.Assembly), typeof(string), typeof(string) }));

			mainIL.Emit(System.Reflection.Emit.OpCodes.Stloc, projLocal);
			mainIL.Emit(System.Reflection.Emit.OpCodes.Ldloc, projLocal);
			// The helper is built from the loaded LanderoFile and stored in the root field, which
			// ends the one-time setup.
			mainIL.Emit(System.Reflection.Emit.OpCodes.Newobj, _typeOf_ScriptEngine.GetConstructor(new Type[] { typeof(LanderoFile) }));
			mainIL.Emit(System.Reflection.Emit.OpCodes.Stsfld, _fb_RootObject);

			mainIL.MarkLabel(label_Final);
			mainIL.Emit(System.Reflection.Emit.OpCodes.Ret);

			// Wrapper types are defined only after the init body is complete, because each
			// wrapper's initializer calls this method.
			var constructs = rdr.GetConstructs();
			if (constructs.Length != 0)
			{
				for (int i = 0; i < constructs.Length; i++)
				{
					this.BuildType_construct(
									constructs[i],
									mainMethod,
									appName);
				}
			}

			return mainMethod;
		}
		private void BuildType_construct(
						Construct construct, System.Reflection.Emit.MethodBuilder mainMethod, string appName)
		{
			// Construct names must be unique, since the wrapper name is the app name, a fixed
			// string-table separator and the construct name, and DefineType rejects a duplicate
			// name.
			var tb = _mb.DefineType(appName + StringTable.CachedString16() + ((Landero.TypeModel.PType)construct).Name,
											System.Reflection.TypeAttributes.Public);
			tb.AddInterfaceImplementation(typeof(ILanderoClass));

			System.Reflection.Emit.FieldBuilder fb_rootprop;
			// The constructor is built first because it defines the field holding the construct's
			// object, which every member body below loads.
			this.BuildConstructor(construct, tb, mainMethod, out fb_rootprop);

			this.BuildProceduresProperties(construct.GetProcedures(), tb, fb_rootprop, false);
			this.BuildPPropertyInfos(construct, tb, fb_rootprop);
			this.BuildCustomFields(construct, tb, fb_rootprop);
			// The type is created only after all of its members are emitted, because nothing can
			// be added to it afterwards.
			tb.CreateType();
		}

		private void BuildProceduresProperties(
						Procedure[] procs, System.Reflection.Emit.TypeBuilder tb,
						System.Reflection.Emit.FieldBuilder fb_rootProp, bool VOID)
		{
			Dictionary<Procedure, System.Reflection.Emit.MethodBuilder> methodDictionary = new Dictionary<Procedure, System.Reflection.Emit.MethodBuilder>();
			// The first pass defines a method for each procedure and records it in
			// methodDictionary, and the second pass emits the bodies; both passes skip
			// FixedProcedure, so the second pass looks up only procedures the first pass handled.
			foreach (Procedure proc in procs)
			{
				if (proc is Model.FixedProcedure) continue;
				this.BuildEmptyProcedureMethod(tb, methodDictionary, proc);
			}
			foreach (Procedure proc in procs)
			{
				if (proc is Model.FixedProcedure) continue;
				this.BuildProcImplementMethod(
						proc, methodDictionary[proc], fb_rootProp);
			}
		}

		private void BuildPPropertyInfos(
						Construct construct, System.Reflection.Emit.TypeBuilder tb,
						System.Reflection.Emit.FieldBuilder fb_rootProp)
		{
			foreach (Landero.TypeModel.IPPropertyInfo pro in ((Landero.TypeModel.PType)construct).Properties)
			{
				// Every entry in Properties must be a PPropertyInfoProcedure, since P is used
				// below without a null check.
				Landero.TypeModel.PPropertyInfoProcedure P = pro as Landero.TypeModel.PPropertyInfoProcedure;
				Type valueType = _GetPType(P.ValueType);
				System.Reflection.Emit.PropertyBuilder proB = tb.DefineProperty(
																P.Name, System.Reflection.PropertyAttributes.None,
																valueType, Type.EmptyTypes);

				// A property without a getter procedure ends up write-only, and one without a
				// setter procedure ends up read-only.
				if (P.GetterProcedure != null)
				{
					System.Reflection.Emit.MethodBuilder mb
						= this.BuildEmptyMethodBuilder(tb, P.GetterProcedure, P);
					this.BuildProcImplement(P, mb, fb_rootProp, true);
					proB.SetGetMethod(mb);
				}
				if (P.SetterProcedure != null)
				{
					System.Reflection.Emit.MethodBuilder mb
						= this.BuildEmptyMethodBuilder(tb, P.SetterProcedure, P);
					this.BuildProcImplement(P, mb, fb_rootProp, false);
					proB.SetSetMethod(mb);
				}
			}
		}
		private System.Reflection.Emit.MethodBuilder BuildEmptyMethodBuilder(
						System.Reflection.Emit.TypeBuilder tb, Procedure proc, Landero.TypeModel.PPropertyInfoProcedure e)
		{
			System.Reflection.MethodAttributes attr = System.Reflection.MethodAttributes.Public;
			// Public is the default: Private, Internal and Protected map to Private, Assembly and
			// Family, and any other modifier stays Public.
			switch (((Landero.TypeModel.手順定義)proc).Modifier)
			{
				case AccessModifiers.Private:
					attr = System.Reflection.MethodAttributes.Private;
					break;
				case AccessModifiers.Internal:
					attr = System.Reflection.MethodAttributes.Assembly;
					break;
				case AccessModifiers.Protected:
					attr = System.Reflection.MethodAttributes.Family;
					break;
			}

			Type valueType = _GetPType(e.ValueType);
			System.Reflection.MethodAttributes methodattr = attr;
			string pre;
			Type retType = valueType;
			Type[] argsType = Type.EmptyTypes;
			// Get gives a parameterless method returning the mapped type, Set gives a void method
			// taking one value of that type, and any other kind gives a parameterless method with
			// the mapped return type; for a 数値 property the setter takes a double.
			if (proc.Kind == Procedure.ProcedureKinds.Get)
			{
				pre = StringTable.CachedString17();
				methodattr |= System.Reflection.MethodAttributes.SpecialName;
			}
			else if (proc.Kind == Procedure.ProcedureKinds.Set)
			{
				pre = StringTable.CachedString18();
				methodattr |= System.Reflection.MethodAttributes.SpecialName;
				retType = typeof(void);
				argsType = new[] { valueType };
				proc.LocalVariables.GetVariable(StringTable.CachedString19());
			}
			else
			{
				pre = StringTable.CachedString20();
			}
			// The method is named from the prefix chosen above plus the property name, not the
			// procedure's own name, and its access comes from attr.
			var mb = tb.DefineMethod(
									pre + e.Name,
									attr
									| System.Reflection.MethodAttributes.HideBySig,
									retType, argsType);
			mb.InitLocals = true;
			return mb;
		}

		private void BuildProcImplement(
				Landero.TypeModel.PPropertyInfoProcedure prop,
				System.Reflection.Emit.MethodBuilder mb,
				System.Reflection.Emit.FieldBuilder fb_rootprop,
				bool returnValue)
		{
			Type valueType = _GetPType(prop.ValueType);
			var proc = mb.GetILGenerator();
			// The call's operands are pushed in order: the helper from the static root field as
			// receiver, then this instance's construct object, then the property name.
			proc.Emit(System.Reflection.Emit.OpCodes.Ldsfld, _fb_RootObject);
			proc.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
			proc.Emit(System.Reflection.Emit.OpCodes.Ldfld, fb_rootprop);
			proc.Emit(System.Reflection.Emit.OpCodes.Ldstr, prop.Name);

			if (returnValue)
			{
				proc.Emit(System.Reflection.Emit.OpCodes.Call,
												_typeOf_ScriptEngine.GetMethod(
															StringTable.CachedString21(),
															new[] { typeof(Landero.RuntimeModel.IPObject), typeof(string) }));
				// A value-type result, such as double for 数値, comes back boxed and is unboxed to
				// match the getter's return type; reference results are returned as they are.
				_Emit_UnboxType(proc, valueType, true);
			}
			else
			{
				proc.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
				// The setter's value argument is boxed when it is a value type, because the
				// helper's value parameter is object.
				Emit_Boxing(proc, valueType);
				proc.Emit(	System.Reflection.Emit.OpCodes.Call,
							_typeOf_ScriptEngine.GetMethod(
										StringTable.CachedString22(),
										new[] { typeof(Landero.RuntimeModel.IPObject), typeof(string), typeof(object) }));
			}
			proc.Emit(System.Reflection.Emit.OpCodes.Ret);
		}

		private void BuildCustomFields(
										Construct construct, System.Reflection.Emit.TypeBuilder tb,
										System.Reflection.Emit.FieldBuilder fb_rootProp)
		{
			foreach (var fd in ((Landero.TypeModel.PType)construct).Fields)
			{
				フィールド変数定義 field = (フィールド変数定義)(object)fd;
				// Only public fields are exposed, and each one becomes a property with both a
				// getter and a setter.
				if (field.Modifier != AccessModifiers.Public) continue;
				var propType = typeof(object);
				System.Reflection.Emit.PropertyBuilder proB = tb.DefineProperty(
																((PVariable)field).Name, System.Reflection.PropertyAttributes.None,
																propType, Type.EmptyTypes);

				System.Reflection.Emit.MethodBuilder mb1
					= this.BuildEmptyMethodBuilder(tb, true, field);
				this.BuildCustomFieldImplement(field, mb1, fb_rootProp, true);
				proB.SetGetMethod(mb1);
				System.Reflection.Emit.MethodBuilder mb2
					= this.BuildEmptyMethodBuilder(tb, false, field);
				this.BuildCustomFieldImplement(field, mb2, fb_rootProp, false);
				proB.SetSetMethod(mb2);
			}
		}

		private System.Reflection.Emit.MethodBuilder BuildEmptyMethodBuilder(
						System.Reflection.Emit.TypeBuilder tb, bool get, フィールド変数定義 d)
		{
			System.Reflection.MethodAttributes attr = System.Reflection.MethodAttributes.Public;

			var valueType = _GetPType(((PVariable)d).ValueType);
			System.Reflection.MethodAttributes methodattr = attr;
			string pre;
			Type retType = valueType;
			Type[] argsType = Type.EmptyTypes;

			if (get)
			{
				pre = StringTable.CachedString17();
				methodattr |= System.Reflection.MethodAttributes.SpecialName;
			}
			else
			{
				pre = StringTable.CachedString18();
				methodattr |= System.Reflection.MethodAttributes.SpecialName;
				retType = typeof(void);
				// Field setters take object, while the getter returns the mapped type.
				argsType = new[] { typeof(object) };
			}
			var mb = tb.DefineMethod(
									pre + ((PVariable)d).Name,
									attr | System.Reflection.MethodAttributes.HideBySig,
									retType, argsType);
			mb.InitLocals = true;
			return mb;
		}

		private void BuildCustomFieldImplement(
				フィールド変数定義 fld,
				System.Reflection.Emit.MethodBuilder mb,
				System.Reflection.Emit.FieldBuilder fb_rootprop,
				bool returnValue)
		{
			var proc = mb.GetILGenerator();
			proc.Emit(System.Reflection.Emit.OpCodes.Ldsfld, _fb_RootObject);
			proc.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
			proc.Emit(System.Reflection.Emit.OpCodes.Ldfld, fb_rootprop);
			proc.Emit(System.Reflection.Emit.OpCodes.Ldstr, ((PVariable)fld).Name);
			if (!returnValue)
			{
				// The setter passes its argument unchanged, since its parameter is already typed
				// object.
				proc.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
			}
			if (returnValue)
			{
				proc.Emit(System.Reflection.Emit.OpCodes.Call,
												_typeOf_ScriptEngine.GetMethod(
															StringTable.CachedString23(),
															new[] { typeof(Landero.RuntimeModel.IPObject), typeof(string) }));
				// The getter returns the field's mapped type (BuildEmptyMethodBuilder): a value
				// type arrives boxed, as for properties.
				_Emit_UnboxType(proc, _GetPType(((PVariable)fld).ValueType), true);
			}
			else
			{
				proc.Emit(	System.Reflection.Emit.OpCodes.Call,
							_typeOf_ScriptEngine.GetMethod(
										StringTable.CachedString24(),
										new[] { typeof(Landero.RuntimeModel.IPObject), typeof(string), typeof(object) }));
			}

			proc.Emit(System.Reflection.Emit.OpCodes.Ret);
		}
		/// <summary>
		/// Maps a script type to a CLR type: numbers become double, types with a corresponding type
		/// use it, and null, ILanderoValue or anything else falls back to object.
		/// </summary>
		private static Type _GetPType(Landero.TypeModel.PType t)
		{
			if (t == null) return WKTypes.Object;
			Type valueType;
			if (t.ManagedType == WKTypes.数値)
			{
				valueType = WKTypes.Double;
			}
			else if (t is ICorrespondType)
			{
				valueType = (t as ICorrespondType).CorrespondType;
				if (valueType == WKTypes.ILanderoValue || valueType == null)
				{
					valueType = WKTypes.Object;
				}
			}
			else
			{
				valueType = WKTypes.Object;
			}
			return valueType;
		}

		private void BuildProcImplementMethod(
										Procedure proc, System.Reflection.Emit.MethodBuilder mb, System.Reflection.Emit.FieldBuilder fb_rootProp)
		{
			var il = mb.GetILGenerator();
			il.Emit(System.Reflection.Emit.OpCodes.Ldsfld, _fb_RootObject);
			il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
			il.Emit(System.Reflection.Emit.OpCodes.Ldfld, fb_rootProp);
			// The signature tells apart procedures of one verb (鳴く, 【回数】だけ鳴く).
			il.Emit(System.Reflection.Emit.OpCodes.Ldstr, ((Landero.TypeModel.手順定義)proc).GetSignature(false));

			// Arguments are packed into an object array sized by the parameter count; n indexes
			// the array from 0, while nn indexes method arguments from 1 because argument 0 is
			// this. With two parameters, argument 1 goes to slot 0 and argument 2 to slot 1.
			int len = proc.Parameters.Length;
			DynamicAssemblyBuilder.EmitIntConstant(il, len);
			il.Emit(System.Reflection.Emit.OpCodes.Newarr, WKTypes.Object);

			int n = 0;
			int nn = 1;
			foreach (var param in proc.Parameters)
			{
				// Dup keeps the array reference on the stack, both for this element store and for
				// the final call.
				il.Emit(System.Reflection.Emit.OpCodes.Dup);
				DynamicAssemblyBuilder.EmitIntConstant(il, n);
				var type = _GetPType(((Landero.Model.IPhrase)param).GetPType());
				il.Emit(System.Reflection.Emit.OpCodes.Ldarg, nn++);
				// Value-type arguments, such as double, are boxed and then handed to
				// ScriptFullCompiler.Emit_Boxing; reference arguments are stored into the array
				// directly with stelem.ref.
				if (type.IsValueType)
				{
					il.Emit(System.Reflection.Emit.OpCodes.Box, type);
					ScriptFullCompiler.Emit_Boxing(il, type, true);
				}
				else
				{
					il.Emit(System.Reflection.Emit.OpCodes.Stelem_Ref);
				}

				n++;
			}

			// The helper receives the construct object, the signature and the argument array, and
			// whatever its call leaves on the stack is what this method returns.
			il.Emit(System.Reflection.Emit.OpCodes.Callvirt,
											_typeOf_ScriptEngine.GetMethod(
														StringTable.CachedString25(),
														new[] { typeof(Landero.RuntimeModel.IPObject), WKTypes.String, WKTypes.ArrayObject }));
			il.Emit(System.Reflection.Emit.OpCodes.Ret);
		}
		private void BuildConstructor(
											Construct construct, System.Reflection.Emit.TypeBuilder tb,
											System.Reflection.Emit.MethodBuilder mainMethod,
											out System.Reflection.Emit.FieldBuilder fb_rootprop)
		{
			// The Static flag makes this the wrapper's type initializer; it calls the shared init
			// method so the helper exists before any instance is built, and the init method's null
			// check means only the first wrapper to load triggers the setup.
			var ctor = tb.DefineConstructor(
							System.Reflection.MethodAttributes.FamANDAssem
								| System.Reflection.MethodAttributes.Family
								| System.Reflection.MethodAttributes.Static,
							System.Reflection.CallingConventions.Standard,
							Type.EmptyTypes);
			ctor.InitLocals = true;
			var ctor_il = ctor.GetILGenerator();
			ctor_il.Emit(System.Reflection.Emit.OpCodes.Call, (System.Reflection.MethodInfo)mainMethod);
			ctor_il.Emit(System.Reflection.Emit.OpCodes.Ret);

			// The public parameterless constructor asks the helper for the object named after the
			// construct and keeps it in a private instance field that every generated member
			// reads.
			var ctor2 = tb.DefineConstructor(
							System.Reflection.MethodAttributes.Public,
							System.Reflection.CallingConventions.Standard,
							Type.EmptyTypes);
			ctor2.InitLocals = true;
			fb_rootprop = tb.DefineField(StringTable.CachedString26(),
														typeof(Landero.RuntimeModel.IPObject),
														System.Reflection.FieldAttributes.Private);

			var ctor2_il = ctor2.GetILGenerator();
			ctor2_il.DeclareLocal(typeof(ScriptEngine));
			ctor2_il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
			ctor2_il.Emit(System.Reflection.Emit.OpCodes.Ldsfld, _fb_RootObject);
			ctor2_il.Emit(System.Reflection.Emit.OpCodes.Ldstr, ((Landero.TypeModel.PType)construct).Name);
			ctor2_il.Emit(System.Reflection.Emit.OpCodes.Callvirt,
				_typeOf_ScriptEngine.GetMethod(
							StringTable.CachedString27(),
							new[] { typeof(string) }));
			ctor2_il.Emit(System.Reflection.Emit.OpCodes.Stfld, fb_rootprop);
			ctor2_il.Emit(System.Reflection.Emit.OpCodes.Ret);
		}
		static readonly Type[] _knsatArgs = new[] { typeof(string) };
		static readonly Type[] _InitArgs = new[] { typeof(string[]) };
		/// <summary>
		/// The runtime helper type is both the type of the root field and the owner of every method
		/// the generated IL calls.
		/// </summary>
		static Type _typeOf_ScriptEngine = typeof(RuntimeHelper);

		private static void Emit_Boxing(System.Reflection.Emit.ILGenerator proc, Type t)
		{
			// Reference types already fit an object parameter, so only value types are boxed.
			if (t.IsValueType)
			{
				proc.Emit(System.Reflection.Emit.OpCodes.Box, t);
			}
		}
		private static void _Emit_UnboxType(System.Reflection.Emit.ILGenerator proc, Type origtype, bool isresult)
		{
			// Unboxing happens only for a value type that is a call result; in every other case
			// the value stays as the helper returned it.
			if (origtype.IsValueType)
			{
				if (isresult)
				{
					proc.Emit(System.Reflection.Emit.OpCodes.Unbox_Any, origtype);
				}
			}
		}
	}
}
