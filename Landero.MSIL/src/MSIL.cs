/*
 * Builds a .NET assembly at run time for the Landero script. 中間コード生成機 creates a 中間コード, which
 * defines a dynamic assembly with one module. 仮想機械クラス objects then add types to that module, each
 * with methods, fields, properties and a constructor. Type names given as strings go through
 * 中間コード.GetTypeFromName, which maps a few built-in keywords and otherwise searches the assemblies
 * added by 参照 or から参照. 完成 bakes each class, and 保存 writes the module to the temp folder, then
 * moves it and any symbol file to the requested directory.
 */
using System;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.Generic;
using Landero;

namespace Landero.MSIL
{
	/// <summary>
	/// Static entry object for the script; its only state is the symbol flag handed to each code
	/// object it creates.
	/// </summary>
	[種類(DocUrl="/plugins/msil/ilcodegen.htm"),要求動作(RequireActions.Any)]
	public class 中間コード生成機 : ILanderoStaticClass
	{
		/// <summary>
		/// Copied by value into each 中間コード when 作る runs, so changing シンボル情報生成 later does not affect
		/// code objects already made.
		/// </summary>
		bool createSymbol = false;
		[自分("で")]
		public 中間コード 作る([を]string アセンブリ名 )
		{
			// Loads the assembly holding System.Windows.Forms.MessageBox into the current domain
			// on every call; the returned Assembly is not kept.
			Assembly.Load(typeof(System.Windows.Forms.MessageBox).Assembly.FullName);
			return new 中間コード(アセンブリ名, createSymbol);	
		}
		
		public bool シンボル情報生成{get{return createSymbol;}set{createSymbol = value;}}
	}
	
	/// <summary>
	/// Holds one dynamic assembly and its single module, plus the assemblies searched when type
	/// names are resolved.
	/// </summary>
	[種類(DocUrl="/plugins/msil/ilcode.htm")]
	public class 中間コード : ILanderoClass
	{
		AssemblyBuilder assembly;
		ModuleBuilder module;
		/// <summary>
		/// Searched in insertion order by GetType; filled only by 参照 and から参照.
		/// </summary>
		List<Assembly> refferedAssembly = new List<Assembly>();
		bool createSymbol;
		/// <summary>
		/// Module file name, which 保存 needs to find the file that Save writes into the temp folder.
		/// </summary>
		string moduleFileName;
		
		public 中間コード(string アセンブリ名, bool createSymbol)
		{
			this.createSymbol = createSymbol;
			AppDomain domain = Thread.GetDomain();
			AssemblyName an = new AssemblyName();
			an.Name = アセンブリ名;
			// RunAndSave lets the assembly both run in this domain and be saved; Save writes into
			// the temp path given here, and 保存 depends on that.
			this.assembly = domain.DefineDynamicAssembly(an, AssemblyBuilderAccess.RunAndSave, Path.GetTempPath());
			string modname;
			
			// A name without an extension gets ".exe", so "Hello" gives the module file
			// "Hello.exe", while "Hello.dll" is kept as given; the assembly name itself is never
			// changed.
			if(Path.GetExtension(アセンブリ名).Length == 0)
				modname = アセンブリ名 + ".exe";
			else
				modname = アセンブリ名;
			
			// The last argument turns on symbol emission, matching the flag 保存 checks before it
			// moves a .pdb.
			module = assembly.DefineDynamicModule(アセンブリ名, modname, createSymbol);
			this.moduleFileName = modname;
		}
		
		[自分("を")]
		public void 保存([へ]string ファイル名 )
		{
			try
			{
				string path = Path.GetDirectoryName(ファイル名);
				string name = Path.GetFileName(ファイル名);
				// Save always writes into the temp folder given at DefineDynamicAssembly, using
				// the module file name chosen at creation.
				this.assembly.Save(moduleFileName);
				
				// When ファイル名 has no directory part, nothing is moved: the output stays in the temp
				// folder under moduleFileName, and the given name goes unused.
				if(path.Length != 0)
				{
					// The destination name comes from ファイル名, so "out/App.exe" receives the temp
					// file even if the module was named differently.
					string dest = Path.Combine(path, name);
					
					// File.Move fails when the target exists, so any old file is deleted first.
					if(File.Exists(dest)) File.Delete(dest);
					File.Move(Path.Combine(Path.GetTempPath(), moduleFileName), dest);
					
					if(createSymbol)
					{
						// The symbol file takes the base name of the module file, so "Hello.exe" gives
						// "Hello.pdb", and it is moved only when symbols were requested at creation.
						string sym = Path.GetFileNameWithoutExtension(moduleFileName) + ".pdb";
						dest = Path.Combine(path, sym);
						
						if(File.Exists(dest)) File.Delete(dest);
						File.Move(Path.Combine(Path.GetTempPath(), sym), dest);
					}
				}
			}
			catch(Exception error)
			{
				// Any failure, including a missing temp file or a locked target, is rethrown as a
				// LanderoException for the script.
				throw new LanderoException(error);
			}
		}
		
		[自分("へ")]
		public 仮想機械クラス 作る([という]string 名前)
		{
			// Same as クラスを作る; the two differ only in how the script phrases the call.
			return クラスを作る(名前);
		}
		
		[自分("へ"), 手順名("クラスを","作る")]
		public 仮想機械クラス クラスを作る([という]string 名前 )
		{
			// Each call defines a new type in the shared module, passing the name unchanged to
			// ModuleBuilder.DefineType.
			return new 仮想機械クラス(名前,this.module, this);
		}
		
		[自分("で")]
		public void 参照([を]string アセンブリ名 )
		{
			// Assembly.Load resolves a display name through the normal binding rules, while から参照
			// below loads from an exact file path.
			this.refferedAssembly.Add(Assembly.Load(アセンブリ名));
		}
		
		[自分("で"), 手順("参照")]
		public void から参照([から]string ファイル名 )
		{
			this.refferedAssembly.Add(Assembly.LoadFile(ファイル名));
		}
		
		public 仮想機械メソッド 開始メソッド
		{
			// The cast needs value.Method to be a MethodInfo; this entry point marks the saved
			// file as a windowed application, and the setter below marks it as a console one.
			set{ this.assembly.SetEntryPoint((MethodInfo)value.Method, PEFileKinds.WindowApplication); }
		}
		
		public 仮想機械メソッド コンソール開始メソッド
		{
			set{ this.assembly.SetEntryPoint((MethodInfo)value.Method, PEFileKinds.ConsoleApplication); }	
		}
		
		public bool シンボル情報生成{get{return this.createSymbol;}}
		
		/// <summary>
		/// Returns the first match from the referenced assemblies in the order they were added,
		/// then falls back to Type.GetType; returns null when nothing matches.
		/// </summary>
		internal Type GetType(string className)
		{
			Type type = null;
			foreach(Assembly asm in refferedAssembly)
			{
				type = asm.GetType(className);
				if(type != null) break;
			}
			
			if(type == null)
				type = Type.GetType(className);
			
			return type;
		}
		
		/// <summary>
		/// unsafe is needed for typeof(int*). By-ref types use the "&amp;" suffix, so
		/// "System.Int32[]&amp;" is a by-ref int array. Any other name goes to GetType, so lookup
		/// depends on which assemblies have been referenced.
		/// </summary>
		internal unsafe Type GetTypeFromName(string valueType)
		{
			Type type;
			switch(valueType)
			{
				case "整数":
					type = typeof(int);
					break;
					
				case "整数ポインタ":
					type = typeof(int*);
					break;
					
				case "整数参照":
					type = Type.GetType("System.Int32&");
					break;
					
				case "整数配列参照":
					type = Type.GetType("System.Int32[]&");
					break;
					
				case "整数配列":
					type = typeof(int).MakeArrayType();
					break;
					
				case "浮動小数":
					type = typeof(float);
					break;
				case "文字列":
					type = typeof(string);
					break;
				case "真偽値":
					type = typeof(bool);
					break;
				default:
					type = GetType(valueType);
					break;
			}
			return type;
		}
	}

	/// <summary>
	/// Wraps one TypeBuilder in the shared module and records the methods created on it.
	/// </summary>
	[種類(DocUrl="/plugins/msil/vclass.htm")]
	public class 仮想機械クラス : ILanderoClass
	{
		/// <summary>
		/// Owning code object, used here for type-name lookup.
		/// </summary>
		internal 中間コード Program;
		internal TypeBuilder classType;
		仮想機械コンストラクタ ctor;
		/// <summary>
		/// Methods kept in creation order, split into instance and static lists that back メソッド一覧
		/// and 静的メソッド一覧.
		/// </summary>
		List<仮想機械メソッド> methods = new List<仮想機械メソッド>(), staticMethods = new List<仮想機械メソッド>();
		
		public 仮想機械クラス(string 名前, ModuleBuilder module, 中間コード parentProgram)
		{
			classType = module.DefineType(名前);
			Program = parentProgram;
		}
		
		[自分("へ"), 手順名("コンストラクタを","作る")]
		public 仮想機械コンストラクタ コンストラクタを作る([という]string 名前 )
		{
			// Parameterless constructor; the two access flags OR to 6, the same bits as
			// MethodAttributes.Public.
			ConstructorBuilder ctor =
				classType.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig, CallingConventions.Standard, Type.EmptyTypes);
			
			// InitLocals zeroes locals on entry; the stored wrapper is replaced by each later
			// call.
			ctor.InitLocals = true;
			return this.ctor = new 仮想機械コンストラクタ(ctor);
		}
		
		[自分("へ"), 手順名("メソッドを","作る")]
		public 仮想機械メソッド メソッドを作る([という]string 名前, [で][省略]string[] 型一覧, [助詞("型の")][省略]string 戻り型 )
		{
			//型たち
			Type[] paramTypes;
			Type retType;
			// Each name is resolved through GetTypeFromName, and the first unknown one aborts with
			// a LanderoException naming it. A null list means no parameters, and a null return
			// type means void.
			if(型一覧 != null)
			{
				paramTypes = new Type[型一覧.Length];
				for(int i = 0;i < 型一覧.Length;i++)
				{
					paramTypes[i] = Program.GetTypeFromName(型一覧[i]);
					if(paramTypes[i] == null)
						throw new LanderoException(型一覧[i]+"というクラスは、ありません。");
				}
			}
			else
				paramTypes = Type.EmptyTypes;

			if(戻り型 != null)
			{
				retType = Program.GetTypeFromName(戻り型);
				
				if(retType == null)
					throw new LanderoException(戻り型+"というクラスは、ありません。");
			}
			else
				retType = typeof(void);

			MethodBuilder method = classType.DefineMethod(名前,
				MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig,
				retType, paramTypes);
			
			if(型一覧 != null)
			{
				// DefineParameter positions start at 1 because 0 is the return value, so
				// ["整数","文字列"] gives (int p1, string p2).
				for(int i = 1;i <= 型一覧.Length;i++)
					method.DefineParameter(i, ParameterAttributes.None, "p"+i.ToString());
			}

			仮想機械メソッド vmethod = new 仮想機械メソッド(method, this);
			this.methods.Add(vmethod);
			return vmethod;
		}
		
		[自分("へ"), 手順名("メソッドを","作る")]
		public 仮想機械メソッド メソッドを作る([という]string 名前, [で][省略]Type[] 型一覧, [助詞("型の")][省略] Type 戻り型 )
		{
			//型たち
			Type[] paramTypes;
			// The caller's Type array is handed to DefineMethod as is, with no check on its items.
			if(型一覧 != null)
				paramTypes = 型一覧;
			else
				paramTypes = Type.EmptyTypes;
			
			if(戻り型 == null)
				戻り型 = typeof(void);
				
			MethodBuilder method = classType.DefineMethod(名前,
				MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig,
				戻り型, paramTypes);
			
			if(型一覧 != null)
			{
				for(int i = 1;i <= 型一覧.Length;i++)
					method.DefineParameter(i, ParameterAttributes.None, "p"+i.ToString());
			}

			仮想機械メソッド vmethod = new 仮想機械メソッド(method, this);
			methods.Add(vmethod);
			return vmethod;
		}
		
		
		
		[自分("へ"), 手順名("静的メソッドを","作る")]
		public 仮想機械メソッド 静的メソッドを作る([という]string 名前, [で][省略]string[] 型一覧, [助詞("型の")][省略]string 戻り型名 )
		{
			//型たち
			Type[] paramTypes;
			Type retType;
			if(型一覧 != null)
			{
				paramTypes = new Type[型一覧.Length];
				for(int i = 0;i < 型一覧.Length;i++)
				{
					paramTypes[i] = Program.GetTypeFromName(型一覧[i]);
					if(paramTypes[i] == null)
						throw new LanderoException(型一覧[i]+"というクラスは、ありません。");
				}
			}
			else
				paramTypes = Type.EmptyTypes;
			
			if(戻り型名 != null)
			{
				retType = Program.GetTypeFromName(戻り型名);
				
				if(retType == null)
					throw new LanderoException(戻り型名+"というクラスは、ありません。");
			}
			else
				retType = typeof(void);
				
			// Same flags plus Static, and the result goes into staticMethods instead of methods.
			MethodBuilder method = classType.DefineMethod(名前,
				MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static | MethodAttributes.HideBySig,
				retType, paramTypes);
			
			if(型一覧 != null)
			{
				for(int i = 1;i <= 型一覧.Length;i++)
					method.DefineParameter(i, ParameterAttributes.None, "p"+i.ToString());
			}

			仮想機械メソッド vmethod = new 仮想機械メソッド(method, this);
			this.staticMethods.Add(vmethod);
			return vmethod;
		}
		
		[自分("へ"), 手順名("静的メソッドを","作る")]
		public 仮想機械メソッド 静的メソッドを作る([という]string 名前, [で]Type[] 型一覧, [助詞("型の")][省略] Type 戻り型名 )
		{
			//型たち
			Type[] paramTypes;
			// Although 型一覧 has no omit marker here, null still means no parameters.
			if(型一覧 != null)
				paramTypes = 型一覧;
			else
				paramTypes = Type.EmptyTypes;

			if(戻り型名 == null)
				戻り型名 = typeof(void);

			MethodBuilder method = classType.DefineMethod(名前,
				MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static | MethodAttributes.HideBySig,
				戻り型名, paramTypes);
			
			if(型一覧 != null)
			{
				for(int i = 1;i <= 型一覧.Length;i++)
					method.DefineParameter(i, ParameterAttributes.None, "p"+i.ToString());
			}

			仮想機械メソッド vmethod = new 仮想機械メソッド(method, this);
			staticMethods.Add(vmethod);
			return vmethod;
		}
		
		[自分("へ"), 手順名("フィールドを","作る")]
		public 仮想機械フィールド フィールドを作る([という]string 名前, [助詞("である")] PLiteral 型名 )
		{
			// Each field overload is a thin call into DeclareField; the first flag asks for an
			// array, the second for a static field.
			return new 仮想機械フィールド(DeclareField(名前, (string)型名, false, false));
		}
		
		[自分("へ"), 手順名("フィールドを","作る")]
		public 仮想機械フィールド フィールドを作る([という]string 名前, [助詞("である")] Type ネット型 )
		{
			return new 仮想機械フィールド(DeclareField(名前, ネット型, false, false));
		}
		
		[自分("へ"), 手順名("フィールドを","作る")]
		public 仮想機械フィールド フィールドを作る([という]string 名前, [助詞("である")] 仮想機械クラス クラス )
		{
			return new 仮想機械フィールド(DeclareField(名前, クラス.ドットネット型, false, false));
		}
		
		[自分("へ"), 手順名("配列として","フィールドを","作る")]
		public 仮想機械フィールド 配列として作る([という]string 名前, [助詞("である")] PLiteral 型名 )
		{
			return new 仮想機械フィールド(DeclareField(名前, (string)型名, true, false));
		}
		
		[自分("へ"), 手順名("配列として","フィールドを","作る")]
		public 仮想機械フィールド 配列として作る([という]string 名前, [助詞("である")] Type ネット型 )
		{
			return new 仮想機械フィールド(DeclareField(名前, ネット型, true, false));
		}
		
		[自分("へ"), 手順名("配列として","フィールドを","作る")]
		public 仮想機械フィールド 配列として作る([という]string 名前, [助詞("である")] 仮想機械クラス クラス )
		{
			return new 仮想機械フィールド(DeclareField(名前, クラス.ドットネット型, true, false));
		}
		
		[自分("へ"), 手順名("静的フィールドを","作る")]
		public 仮想機械フィールド 静的フィールドを作る([という]string 名前, [助詞("である")] PLiteral 型名 )
		{
			return new 仮想機械フィールド(DeclareField(名前, (string)型名, false, true));
		}
		
		[自分("へ"), 手順名("静的フィールドを","作る")]
		public 仮想機械フィールド 静的フィールドを作る([という]string 名前, [助詞("である")] Type ネット型 )
		{
			return new 仮想機械フィールド(DeclareField(名前, ネット型, false, true));
		}
		
		[自分("へ"), 手順名("静的フィールドを","作る")]
		public 仮想機械フィールド 静的フィールドを作る([という]string 名前, [助詞("である")] 仮想機械クラス クラス )
		{
			return new 仮想機械フィールド(DeclareField(名前, クラス.ドットネット型, false, true));
		}
		
		[自分("へ"), 手順名("配列として","静的フィールドを","作る")]
		public 仮想機械フィールド 配列として静的フィールド作る([という]string 名前, [助詞("である")] PLiteral 型名 )
		{
			return new 仮想機械フィールド(DeclareField(名前, (string)型名, true, true));
		}
		
		[自分("へ"), 手順名("配列として","静的フィールドを","作る")]
		public 仮想機械フィールド 配列として静的フィールド作る([という]string 名前, [助詞("である")] Type ネット型 )
		{
			return new 仮想機械フィールド(DeclareField(名前, ネット型, true, true));
		}
		
		[自分("へ"), 手順名("配列として","静的フィールドを","作る")]
		public 仮想機械フィールド 配列として静的フィールド作る([という]string 名前, [助詞("である")] 仮想機械クラス クラス )
		{
			return new 仮想機械フィールド(DeclareField(名前, クラス.ドットネット型, true, true));
		}
		
		/// <summary>
		/// Resolves the name, wraps it once in a single-dimension array type when isArray is set,
		/// and always makes the field public, adding Static on request; an unknown name throws
		/// before anything is defined.
		/// </summary>
		FieldBuilder DeclareField(string name, string typeName, bool isArray, bool isStatic)
		{
			Type paramType = Program.GetTypeFromName(typeName);
			
			if(paramType == null)
				throw new LanderoException(typeName+"というクラスは、ありません。");
			
			if(isArray)
				paramType = paramType.MakeArrayType();
			
			FieldAttributes attr = FieldAttributes.Public;
			if(isStatic)
				attr = attr | FieldAttributes.Static;
			
			FieldBuilder field = classType.DefineField(name, paramType, attr);
			return field;
		}
		
		/// <summary>
		/// Same as above with a ready Type, so int with isArray true becomes an int[] field.
		/// </summary>
		FieldBuilder DeclareField(string name, Type type, bool isArray, bool isStatic)
		{
			if(isArray)
				type = type.MakeArrayType();
			
			FieldAttributes attr = FieldAttributes.Public;
			if(isStatic)
				attr = attr | FieldAttributes.Static;
			
			FieldBuilder field = classType.DefineField(name, type, attr);
			return field;
		}
		
		[自分("へ"), 手順名("プロパティを","作る")]
		public 仮想機械プロパティ プロパティを作る([という]string 名前,[助詞("である")] PLiteral 型名 )
		{
			// Properties are defined with no index parameters, and no accessors are attached here.
			Type type = Program.GetTypeFromName((string)型名);
			if(type == null)
				throw new LanderoException((string)型名+"というクラスは、ありません。");
			
			return new 仮想機械プロパティ(classType.DefineProperty(名前, PropertyAttributes.None,
													   type, Type.EmptyTypes), this);
		}
		
		[自分("へ"), 手順名("プロパティを","作る")]
		public 仮想機械プロパティ プロパティを作る([という]string 名前,[助詞("である")] Type ネット型 )
		{
			return new 仮想機械プロパティ(classType.DefineProperty(名前, PropertyAttributes.None,
													   ネット型, Type.EmptyTypes), this);
		}
		
		[自分("へ"), 手順名("プロパティを","作る")]
		public 仮想機械プロパティ プロパティを作る([という]string 名前,[助詞("である")] 仮想機械クラス クラス )
		{
			// Passes the other class's TypeBuilder itself rather than a created type.
			return new 仮想機械プロパティ(classType.DefineProperty(名前, PropertyAttributes.None,
													   クラス.classType, Type.EmptyTypes), this);
		}
		
		[自分("を")]
		public void 完成(){
			try{
				// CreateType completes the type, after which the TypeBuilder accepts no new
				// members, so every method, field and property must be defined before this call;
				// errors are wrapped for the script.
				classType.CreateType();
			}
			catch(Exception error){
				throw new LanderoException(error);
			}
		}
		
		public string 名前
		{
			get{ return classType.Name; }
		}
		
		public 仮想機械メソッド[] メソッド一覧
		{
			// ToArray returns a snapshot, so methods added later do not appear in an array already
			// returned.
			get{ return this.methods.ToArray(); }
		}
		
		public 仮想機械メソッド[] 静的メソッド一覧
		{
			get{ return this.staticMethods.ToArray(); }
		}
		
		public Type ドットネット型
		{
			// Returns the TypeBuilder itself, whether or not 完成 has run.
			get{ return this.classType; }
		}
	}
	
	/// <summary>
	/// イニシャライザ
	/// </summary>
	[種類(DocUrl="/plugins/msil/vctor.htm")]
	public class 仮想機械コンストラクタ : ILanderoClass
	{
		/// <summary>
		/// Kept internal so other classes in this assembly can reach the builder.
		/// </summary>
		internal ConstructorBuilder ctor;
		ILGenerator generator;
		
		public 仮想機械コンストラクタ(ConstructorBuilder ctor)
		{
			this.ctor = ctor;
			generator = ctor.GetILGenerator();
			// The body is only a ret, emitted as soon as the wrapper is made, so the constructor
			// just returns.
			generator.Emit(OpCodes.Ret);
		}
	}
}
