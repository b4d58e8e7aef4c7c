/*
 * Part of ScriptFullCompiler that emits IL to build arrays from phrases or constants and maps
 * script types (PType) to the managed types the emitted code uses. It also maps managed types back
 * to script types and counts compile breaks, reporting them to a handler. Script classes are still
 * TypeBuilders during compilation, so array types over them are built as closed generics and
 * cached in managedTypeMap. The static fields resolve runtime and converter methods once, when the
 * class is initialised. The small nested classes capture an IL generator, scope, phrase or local,
 * so a later callback that receives only a Type (or il, PType and scope) can emit a load, a
 * conversion or an arithmetic step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.TypeModel;
using Landero.RuntimeModel;
using Landero.Debugger;
using CodeRange = Landero.Model.CodeRange;
using App.Text;
using CodeGen;
using CodeGen.Scopes;
namespace Landero.Compiler
{
	/// <summary>
	/// Landeroコードを実行するためのコードを生成する
	/// </summary>
	public sealed partial class ScriptFullCompiler
	{
		#region 配列の生成
		/// <summary>
		/// 句の並びから、指定した要素型の配列を生成するコードを書き出す
		/// </summary>
		private void EmitPhraseArray(ILGenerator il, ScopeContext scope, IPhrase[] phrases, Type elementType)
		{
			// Decided once for the whole array; an object-typed array stores every element as a
			// reference.
			bool isObject = elementType == WKTypes.Object;
			// The new array stays on the stack for the whole loop. Each element does dup, index,
			// value and store, and the store consumes the copy. For two phrases this gives: push
			// 2, newarr, dup 0 value store, dup 1 value store, leaving the array for the caller.
			ILUtils.EmitFastInt(il, phrases.Length);
			il.Emit(OpCodes.Newarr, elementType);
			for (int i = 0; i < phrases.Length; i++)
			{
				IPhrase phrase = phrases[i];
				il.Emit(OpCodes.Dup);
				ILUtils.EmitFastInt(il, i);
				// A missing phrase leaves a null reference in its slot instead of emitting
				// anything.
				if (phrase == null)
				{
					il.Emit(OpCodes.Ldnull);
					il.Emit(OpCodes.Stelem_Ref);
				}
				else if (isObject)
				{
					// Object elements need no conversion beyond boxing a value (a number) so that it
					// is stored as a reference.
					this.EmitConvertedPhrase(il, phrase, elementType, scope);
					il.Emit(OpCodes.Stelem_Ref);
				}
				else
				{
					this.EmitConvertedPhrase(il, phrase, elementType, scope);
					// The value is already converted to elementType, so the store opcode is chosen
					// from that type.
					EmitStoreElement(il, elementType, true);
				}
			}
		}

		/// <summary>
		/// 定数の並びから、指定した要素型の配列を生成するコードを書き出す
		/// </summary>
		private void EmitObjectArray(ILGenerator il, Type elementType, params object[] values)
		{
			ILUtils.EmitFastInt(il, values.Length);
			il.Emit(OpCodes.Newarr, elementType);
			bool isObject = elementType == WKTypes.Object;
			for (int i = 0; i < values.Length; i++)
			{
				il.Emit(OpCodes.Dup);
				ILUtils.EmitFastInt(il, i);
				if (elementType == WKTypes.Int)
				{
					// The unboxing cast needs values[i] to be a boxed int; any other value throws
					// InvalidCastException while the IL is being emitted.
					ILUtils.EmitFastInt(il, (int)values[i]);
					if (isObject)
						il.Emit(OpCodes.Stelem_Ref);
					else
						il.Emit(OpCodes.Stelem_I4);
				}
				else if (elementType == WKTypes.String)
				{
					// Each string value is embedded as a literal.
					il.Emit(OpCodes.Ldstr, (string)values[i]);
					il.Emit(OpCodes.Stelem_Ref);
				}
				else if (isObject && (values[i] == null || values[i] is int || values[i] is string))
				{
					// Only null, int and string values reach here. An int is boxed so it can be
					// stored as an object reference.
					if (values[i] is int intValue)
					{
						ILUtils.EmitFastInt(il, intValue);
						il.Emit(OpCodes.Box, WKTypes.Int);
					}
					else if (values[i] is string stringValue)
						il.Emit(OpCodes.Ldstr, stringValue);
					else
						il.Emit(OpCodes.Ldnull);
					il.Emit(OpCodes.Stelem_Ref);
				}
				else
				{
					// Other values leave the element at its default; the array copy and index are dropped.
					il.Emit(OpCodes.Pop);
					il.Emit(OpCodes.Pop);
				}
			}
		}
		#endregion

		#region 生成系
		/// <summary>
		/// 手順定義の中から、グローバルクラスとなるプラグイン型を登録する。
		/// </summary>
		private void RegisterPluginTypes(OverloadCollection overloads, LanderoFile file)
		{
			// Every overload's declaring type is checked; only global classes that are plugins are
			// collected.
			foreach (手順定義 extension in overloads)
			{
				var type = extension.DeclaringType;
				if (type.IsGlobalClass && type is PTypePlugin)
				{
					this.pluginGlobalTypes.Add(type);
				}
			}
		}

		/// <summary>
		/// コンパイルエラーを数え、ハンドラに通知する
		/// </summary>
		private void RaiseCompileBreak(string code, string message, EmitContext context, CodeRange range)
		{
			// The count rises even when no handler is set. The handler's return value is not
			// inspected, so compilation is not stopped from here.
			breakCount++;
			if (breakHandler != null)
			{
				breakHandler(code, message, new BreakRange(context.SourcePath(), range));
			}
		}
		#endregion

		#region 型の解決
		private MethodBuilder GetProcedureBuilder(Procedure procedure)
		{
			// The dictionary indexer throws KeyNotFoundException if no builder has been registered
			// for the procedure yet.
			return this.procedureBuilders[procedure];
		}

		/// <summary>
		/// プロデュール型から、生成コードで使う型を求める
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private Type GetManagedType(PType type)
		{
			// Script classes map to their TypeBuilder, and constructBuilders must already hold the
			// construct or the indexer throws. The pattern checks fail on null, so the null case
			// further down is still reached.
			if (type is Construct construct)
			{
				return this.constructBuilders[construct].typeBuilder;
			}

			if (type is PTypeArray arrayType)
			{
				// Passing false makes an array whose managed type fits no known family fall back
				// to 配列形 rather than 配列.
				return this.ResolveArrayType(arrayType, false);
			}

			if (type == null)
			{
				// An untyped value is treated as object.
				return WKTypes.Object;
			}

			var modelOrValue = type.ManagedType;
			// IPValueType and the driver of any script value (基本オブジェクト, the type of a 辞書's values) are folded
			// into ILanderoValue, so emitted code sees a single value interface for them.
			if (WKTypes.ILanderoValue == modelOrValue || typeof(IPValueType) == modelOrValue || typeof(IPDriverType).IsAssignableFrom(modelOrValue))
			{
				return WKTypes.ILanderoValue;
			}

			return modelOrValue;
		}

		private Type ResolveArrayType(PTypeArray arrayType, bool array2array)
		{
			// The element type is resolved first, recursively, so a nested array type resolves its
			// innermost element before the outer array.
			var elementType = this.GetManagedType(arrayType.ElementPType);
			var canContain = ((PType)arrayType).ManagedType;
			// A managed type that is already a closed 固定長配列T or 多次元配列T is used unchanged.
			if (canContain.IsGenericType)
			{
				var definition = canContain.GetGenericTypeDefinition();
				if (WKTypes.固定長配列T == definition || WKTypes.多次元配列T == definition)
				{
					return canContain;
				}
			}

			// Each of the three families follows the same rule. An object element gives the
			// non-generic family type. A TypeBuilder element gives the generic form closed over
			// the builder. Any other element keeps the PType's own managed type.
			if (WKTypes.固定長配列.IsAssignableFrom(canContain))
			{
				if (elementType == WKTypes.Object) return WKTypes.固定長配列;
				if (elementType is TypeBuilder) return this.MakeGenericArrayType(arrayType, WKTypes.固定長配列T, elementType);
				return ((PType)arrayType).ManagedType;
			}

			if (WKTypes.多次元配列.IsAssignableFrom(canContain))
			{
				if (elementType == WKTypes.Object) return WKTypes.多次元配列;
				if (elementType is TypeBuilder) return this.MakeGenericArrayType(arrayType, WKTypes.多次元配列T, elementType);
				return ((PType)arrayType).ManagedType;
			}

			if (WKTypes.配列.IsAssignableFrom(canContain))
			{
				if (elementType == WKTypes.Object) return WKTypes.配列;
				if (elementType is TypeBuilder) return this.MakeGenericArrayType(arrayType, WKTypes.配列T, elementType);
				return ((PType)arrayType).ManagedType;
			}

			// None of the families matched. Example: a script class X (a TypeBuilder) with
			// array2array false becomes 配列形T<X>; with true it becomes 配列T<X>.
			if (elementType == WKTypes.Object)
			{
				if (array2array) return WKTypes.配列;
				return WKTypes.配列形;
			}

			if (elementType is TypeBuilder)
			{
				if (array2array) return this.MakeGenericArrayType(arrayType, WKTypes.配列T, elementType);
				return this.MakeGenericArrayType(arrayType, WKTypes.配列形T, elementType);
			}

			return ((PType)arrayType).ManagedType;
		}
		/// <summary>
		/// managedTypeMap is keyed by the generic type and holds the PTypeArray as its value.
		/// Lookup is a linear scan over the values.
		/// </summary>
		private Type MakeGenericArrayType(PTypeArray arrayType, Type genericTypeDefinition, Type elementType)
		{
			//既にキャッシュしているもの返す
			foreach (var arrayTypeCache in this.managedTypeMap)
			{
				// Casting to object forces a reference comparison, so only this exact PTypeArray
				// instance matches. The first generic built for it is then returned, whatever
				// genericTypeDefinition is passed later.
				if ((object)arrayTypeCache.Value == arrayType)
				{
					return arrayTypeCache.Key;
				}
			}

			var generic = genericTypeDefinition.MakeGenericType(elementType);

			// Registered so that later requests for the same array PType reuse this closed type.
			this.managedTypeMap[generic] = arrayType;
			return generic;
		}

		/// <summary>
		/// Reverses GetManagedType in three steps: a TypeBuilder is matched back to its construct,
		/// then the root file's references are asked, then PluginManager converts the type.
		/// </summary>
		private PType FindPType(Type type)
		{
			if (type is TypeBuilder)
			{
				// When no builder matches, FirstOrDefault yields a default pair, so the result is
				// that pair's Key.
				return this.constructBuilders.FirstOrDefault(L => L.Value.typeBuilder == type).Key;
			}

			if (this.rootFile.References.GetLanderoType(type) is var result && result != null)
			{
				return result;
			}

			return PluginManager.ConvertType(type);
		}
		#endregion

		#region 静的フィールド
		/// <summary>
		/// Shared parameter-type arrays used for the constructor lookups below.
		/// </summary>
		private static readonly Type[] StringParams = new Type[] { typeof(string) };
		private static readonly Type[] StringArrayParams = new Type[] { typeof(string[]) };
		private static readonly Type[] TwoStringParams = new Type[] { typeof(string), typeof(string) };
		private static readonly Type[] ThreeStringParams = new Type[] { typeof(string), typeof(string), typeof(string) };
		private static readonly Type[] FourStringParams = new Type[] { typeof(string), typeof(string), typeof(string), typeof(string) };
		private static readonly Type[] TwoObjectParams = new Type[] { typeof(object), typeof(object) };
		private static readonly Type assemblyDictionaryType = typeof(Dictionary<string, Assembly>);
		private static readonly Type runtimeType = typeof(RdrCallSite);
		private static readonly Type constructScopeType = typeof(ConstructScopeIL);
		private static readonly Type globalScopeType = typeof(GlobalScopeIL);
		private static readonly Type managedHelperType = typeof(RuntimeHelper);
		private static readonly Type converterType = typeof(PConverter);
		private static readonly Type cellType = typeof(PVariableNameIL);
		private static readonly Type genericCellType = typeof(PVariableNameIL<>);
		/// <summary>
		/// These reflection lookups run once, during type initialisation. A lookup by name alone
		/// needs that name not to be overloaded on the type, or GetMethod throws
		/// AmbiguousMatchException and the whole class fails to initialise.
		/// </summary>
		private static readonly MethodInfo GetDynamicMember = runtimeType.GetMethod(StringTable.CachedString22(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { WKTypes.Object, WKTypes.String, WKTypes.Object }, null);
		private static readonly MethodInfo getMemberValue = runtimeType.GetMethod(StringTable.CachedString21(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { WKTypes.Object, WKTypes.String }, null);
		/// <summary>
		/// The ?? fallbacks use the named RdrCallSite method only when the name lookup returns
		/// null.
		/// </summary>
		private static readonly MethodInfo invokeMethod = runtimeType.GetMethod(StringTable.CachedString245()) ?? runtimeType.GetMethod(nameof(RdrCallSite.GetElement)); // 245 is lost: an element of a value typed only when run, read
		private static readonly MethodInfo arrayGetByIndexMethod = WKTypes.配列形.GetMethod(StringTable.CachedString246(), new Type[] { typeof(int) });
		private static readonly MethodInfo SetArrayElement = WKTypes.配列形.GetMethod(StringTable.CachedString247(), new Type[] { typeof(int), WKTypes.ILanderoValue });
		private static readonly MethodInfo arrayGetByIndicesMethod = WKTypes.配列形.GetMethod(StringTable.CachedString246(), new Type[] { typeof(int[]) }) ?? runtimeType.GetMethod(nameof(RdrCallSite.GetElementByIndices)); // 246 is lost: an element read by several indices
		private static readonly MethodInfo BuildArrayLiteral = WKTypes.配列形.GetMethod(StringTable.CachedString247(), new Type[] { typeof(int[]), WKTypes.ILanderoValue }) ?? runtimeType.GetMethod(nameof(RdrCallSite.SetElementByIndices)); // 247 is lost: and set
		private static readonly MethodInfo SetDynamicMember = runtimeType.GetMethod(StringTable.CachedString248()) ?? runtimeType.GetMethod(nameof(RdrCallSite.SetElement)); // 248 is lost: and set
		private static readonly MethodInfo getTypeFromHandle = WKTypes.Type.GetMethod(StringTable.CachedString249());
		private static readonly MethodInfo EnsureNumericType = converterType.GetMethod(StringTable.CachedString250());
		private static readonly MethodInfo WrapAsLanderoValue = converterType.GetMethod(StringTable.CachedString251());
		private static readonly MethodInfo converterCreateMethod = converterType.GetMethod(StringTable.CachedString252());
		/// <summary>
		/// Two overloads share one name and are told apart by operand types: a pair of
		/// ILanderoValue or a pair of object.
		/// </summary>
		private static readonly MethodInfo converterOperatorValueMethod = converterType.GetMethod(StringTable.CachedString253(), new Type[] { WKTypes.ILanderoValue, WKTypes.ILanderoValue, typeof(OperatorTypes) });
		private static readonly MethodInfo converterOperatorObjectMethod = converterType.GetMethod(StringTable.CachedString253(), new Type[] { WKTypes.Object, WKTypes.Object, typeof(OperatorTypes) });
		private static readonly MethodInfo converterWrapMethod = converterType.GetMethod(StringTable.CachedString254(), new Type[] { WKTypes.Object });
		private static readonly MethodInfo runtimeHelperMethod = managedHelperType.GetMethod(StringTable.CachedString253());
		private static readonly MethodInfo constructScopeGetMethod = constructScopeType.GetMethod(StringTable.CachedString255());
		/// <summary>
		/// The four lookups below share one name and differ only in their parameter lists.
		/// </summary>
		private static readonly MethodInfo constructScopeArrayMethod = constructScopeType.GetMethod(StringTable.CachedString256(), new Type[] { WKTypes.ArrayObject });
		private static readonly MethodInfo constructScopeTwoArrayMethod = constructScopeType.GetMethod(StringTable.CachedString256(), new Type[] { WKTypes.ArrayObject, WKTypes.ArrayObject });
		private static readonly MethodInfo constructScopeStringArrayMethod = constructScopeType.GetMethod(StringTable.CachedString256(), new Type[] { WKTypes.String, WKTypes.ArrayObject });
		private static readonly MethodInfo constructScopeNamedArrayMethod = constructScopeType.GetMethod(StringTable.CachedString256(), new Type[] { WKTypes.String, WKTypes.ArrayString, WKTypes.ArrayObject });
		private static readonly MethodInfo constructScopeInvokeWithTargetMethod = constructScopeType.GetMethod(StringTable.CachedString257(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { WKTypes.Object, WKTypes.String, WKTypes.ArrayObject }, null);
		private static readonly MethodInfo constructScopeInvokeMethod = constructScopeType.GetMethod(StringTable.CachedString257(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { WKTypes.String, WKTypes.ArrayObject }, null);
		private static readonly MethodInfo AddEventHandler = runtimeType.GetMethod(StringTable.CachedString258());
		private static readonly MethodInfo rdrBinaryMethod = runtimeType.GetMethod(StringTable.CachedString253(), new Type[] { WKTypes.Object, WKTypes.Object });
		private static readonly MethodInfo getGenericInstance = runtimeType.GetMethod(StringTable.CachedString259(), Type.EmptyTypes);
		private static readonly MethodInfo stringConcatMethod = WKTypes.文字列.GetMethod(StringTable.CachedString260(), new Type[] { WKTypes.String, WKTypes.String });
		private static readonly MethodInfo stringEqualityMethod = WKTypes.String.GetMethod(StringTable.CachedString261(), new Type[] { WKTypes.String, WKTypes.String });
		private static readonly MethodInfo stringOperatorMethod = WKTypes.String.GetMethod(StringTable.CachedString253(), new Type[] { WKTypes.String, WKTypes.String });
		private static readonly MethodInfo converterObjectMethod = converterType.GetMethod(StringTable.CachedString262(), new Type[] { WKTypes.Object });
		/// <summary>
		/// The three overloads below are distinguished by parameters: (ILanderoValue, Type),
		/// (ILanderoValue) and (string).
		/// </summary>
		private static readonly MethodInfo UnboxObjectValue = converterType.GetMethod(StringTable.CachedString263(), new Type[] { WKTypes.ILanderoValue, WKTypes.Type });
		private static readonly MethodInfo UnboxGeneric = converterType.GetMethod(StringTable.CachedString263(), new Type[] { WKTypes.ILanderoValue });
		private static readonly MethodInfo CastGeneric = converterType.GetMethod(StringTable.CachedString263(), new Type[] { WKTypes.String });
		private static readonly MethodInfo converterBoxMethod = converterType.GetMethod(StringTable.CachedString264(), new Type[] { WKTypes.Object });
		private static readonly MethodInfo converterParseStringMethod = converterType.GetMethod(StringTable.CachedString201(), new Type[] { WKTypes.String });
		private static readonly MethodInfo converterStringMethod = converterType.GetMethod(StringTable.CachedString202(), new Type[] { WKTypes.String });
		private static readonly MethodInfo converterStringBMethod = converterType.GetMethod(StringTable.CachedString204(), new Type[] { WKTypes.String });
		private static readonly MethodInfo converterParseObjectMethod = converterType.GetMethod(StringTable.CachedString201(), new Type[] { WKTypes.Object });
		private static readonly MethodInfo converterObjectBMethod = converterType.GetMethod(StringTable.CachedString202(), new Type[] { WKTypes.Object });
		private static readonly MethodInfo rdrObjectMethod = runtimeType.GetMethod(StringTable.CachedString265(), new Type[] { WKTypes.Object });
		private static readonly MethodInfo rdrTypeMethod = runtimeType.GetMethod(StringTable.CachedString266(), new Type[] { WKTypes.Type });
		/// <summary>
		/// Attribute constructors are found by their parameter arrays above: one string, or for
		/// 手順名Attribute a string array.
		/// </summary>
		private static readonly ConstructorInfo selfAttributeConstructor = typeof(自分Attribute).GetConstructor(StringParams);
		private static readonly ConstructorInfo verbAttributeConstructor = typeof(動詞Attribute).GetConstructor(StringParams);
		private static readonly ConstructorInfo particleAttributeConstructor = typeof(助詞Attribute).GetConstructor(StringParams);
		private static readonly ConstructorInfo procedureNameAttributeConstructor = typeof(手順名Attribute).GetConstructor(StringArrayParams);
		private static readonly ConstructorInfo nounProcedureAttributeConstructor = typeof(名詞手順Attribute).GetConstructor(StringParams);
		/// <summary>
		/// These caches are static, so they are shared by every compiler instance.
		/// </summary>
		private static Dictionary<Type, MethodInfo> cachedMethodInfos = new Dictionary<Type, MethodInfo>();
		private static Dictionary<Type, MethodInfo> cachedConverters = new Dictionary<Type, MethodInfo>();
		private static Dictionary<Type, ConstructorInfo> cachedConstructors = new Dictionary<Type, ConstructorInfo>();
		#endregion

		#region 内部クラス
		private sealed class LocalLoader
		{
			public LocalBuilder Local;
			/// <summary>
			/// The type and scope parameters are ignored; only the captured local is loaded.
			/// </summary>
			internal void EmitLoadLocal(ILGenerator il, PType type, ScopeContext scope)
			{
				il.Emit(OpCodes.Ldloc, Local);
			}
		}

		private sealed class LoopEmitter
		{
			public ScriptFullCompiler Compiler;
			public ILGenerator Il;
			public LocalScopeContext Scope;
			public 繰り返し文 LoopStatement;
			internal void EmitLoopBody(Type type)
			{
				// Pushes the number 1 in the requested type.
				Compiler.EmitNumberConstant(Il, type, 1d);
			}
		}

		private sealed class StepEmitter
		{
			public PVariable Variable;
			public LocalBuilder Local;
			public bool UseSteps;
			public Type StepType;
			public bool IsAddition;
			public LoopEmitter Loop;
			internal void EmitStepValue(Type type)
			{
				// Leaves the variable's current value and then the step on the stack. The step is
				// the captured local if set, otherwise the loop's Steps converted to StepType,
				// otherwise 1. Example: counting down with no local and no steps emits variable,
				// 1, sub, which gives variable minus one. The type parameter is not used.
				Loop.Compiler.EmitVariableLoad(Loop.Il, Variable, (ScopeContext)Loop.Scope);
				if (Local != null)
				{
					Loop.Il.Emit(OpCodes.Ldloc, Local);
				}
				else if (UseSteps)
				{
					Loop.Compiler.EmitConvertedPhrase(Loop.Il, Loop.LoopStatement.Steps, StepType, (ScopeContext)Loop.Scope);
				}
				else
				{
					Loop.Compiler.EmitNumberConstant(Loop.Il, StepType, 1d);
				}
				if (IsAddition)
				{
					Loop.Il.Emit(OpCodes.Add);
					return;
				}
				Loop.Il.Emit(OpCodes.Sub);
			}
		}

		private sealed class SecondLocalLoader
		{
			public LocalBuilder Local;
			internal void EmitLoadSecondLocal(ILGenerator il, PType type, ScopeContext scope)
			{
				// Loads only the captured local; the other parameters are ignored.
				il.Emit(OpCodes.Ldloc, Local);
			}
		}

		private sealed class AssignmentEmitter
		{
			public ScriptFullCompiler Compiler;
			public 代入文 Assignment;
			internal void EmitAssignTarget(ILGenerator il, PType type, ScopeContext scope)
			{
				// Emits the assignment's left side; the requested PType is ignored.
				Compiler.EmitPhrase(il, Assignment.Left, scope);
			}
		}

		private sealed class ProcessAssignEmitter
		{
			public ScriptFullCompiler Compiler;
			public 変える文 ProcessStatement;
			internal void EmitProcessVariable(ILGenerator il, PType type, ScopeContext scope)
			{
				// Emits the statement's 対象; the requested PType is ignored.
				Compiler.EmitPhrase(il, ProcessStatement.対象, scope);
			}
		}

		private sealed class RuntimeHelperCaller
		{
			public ILGenerator Il;
			internal void EmitRuntimeHelperCall(Type type)
			{
				// The helper method is looked up by name on every call rather than taken from the
				// static fields.
				Il.Emit(OpCodes.Call, ScriptFullCompiler.managedHelperType.GetMethod(StringTable.CachedString297()));
			}
		}

		private sealed class AssignEventClosure
		{
			public ScriptFullCompiler Compiler;
			public ILGenerator Il;
			public IPhrase Phrase;
			public ScopeContext Scope;
			internal void EmitFirstPhrase(Type type)
			{
				// Converts the captured phrase to whatever type the callback is given.
				Compiler.EmitConvertedPhrase(Il, Phrase, type, Scope);
			}
		}

		private sealed class LocalAssignClosure
		{
			public ScriptFullCompiler Compiler;
			public ILGenerator Il;
			public IPhrase Phrase;
			public ScopeContext Scope;
			internal void EmitSecondPhrase(Type type)
			{
				// Does the same as the first-phrase closure, but for the phrase captured here.
				Compiler.EmitConvertedPhrase(Il, Phrase, type, Scope);
			}
		}

		private sealed class ThirdPhraseEmitter
		{
			public ScriptFullCompiler Compiler;
			public ILGenerator Il;
			public IPhrase Phrase;
			public ScopeContext Scope;
			internal void EmitThirdPhrase(Type type)
			{
				// Also converts its captured phrase to the requested type.
				Compiler.EmitConvertedPhrase(Il, Phrase, type, Scope);
			}
		}

		private sealed class ConvertedLocalLoader
		{
			public ILGenerator Il;
			public LocalBuilder Local;
			internal void EmitConvertedLocal(Type type)
			{
				Il.Emit(OpCodes.Ldloc, Local);
				// A null type leaves the local's raw value, with no conversion.
				if (type != null)
					ScriptFullCompiler.EmitConversion(Il, type, Local.LocalType);
			}
		}

		private sealed class DefaultLocalLoader
		{
			public ILGenerator Il;
			public LocalBuilder Local;
			internal void EmitLocalWithDefault(Type type)
			{
				// Unlike EmitLocalCast below, a null type falls back to object before converting
				// from the local's type.
				if (type == null) type = WKTypes.Object;
				Il.Emit(OpCodes.Ldloc, Local);
				ScriptFullCompiler.EmitConversion(Il, type, Local.LocalType);
			}
			internal void EmitLocalCast(Type type)
			{
				Il.Emit(OpCodes.Ldloc, Local);
				ScriptFullCompiler.EmitConversion(Il, type, Local.LocalType);
			}
		}

		private sealed class TempLocalLoader
		{
			public LocalBuilder Local;
			internal void EmitTempLocal(ILGenerator il, PType type, ScopeContext scope)
			{
				// Pushes the captured local; the PType and scope are ignored.
				il.Emit(OpCodes.Ldloc, Local);
			}
		}

		private sealed class ResultLocalLoader
		{
			public LocalBuilder Local;
			internal void EmitResultLocal(ILGenerator il, PType type, ScopeContext scope)
			{
				// Pushes the captured local; the PType and scope are ignored.
				il.Emit(OpCodes.Ldloc, Local);
			}
		}

		private sealed class ConstructorCallEmitter
		{
			public ScriptFullCompiler Compiler;
			public IPhrase Phrase;
			public ILGenerator Il;
			public CreateObjectExpression CreateExpression;
			public PType TargetType;
			public IPhrase[] Arguments;
			public ConstructorInfo Constructor;
			public PType[] ArgumentTypes;
			public ScopeContext Scope;
			internal void EmitCreateTarget(ILGenerator il, PType type, ScopeContext scope)
			{
				// Emits only the captured Phrase; the other fields are used by
				// ObjectCreationEmitter.
				Compiler.EmitPhrase(il, Phrase, scope);
			}
		}

		private sealed class ObjectCreationEmitter
		{
			public PVariable Variable;
			public ConstructorCallEmitter Context;
			internal void EmitCreateObject(Type type)
			{
				Context.Compiler.EmitConstructorCall(Context.Il, Context.CreateExpression, Context.TargetType, Context.Arguments, Context.Constructor, Context.ArgumentTypes, Context.Scope);
				// The conversion target is the variable's managed type, not the type passed in. No
				// conversion is emitted when the created type is already assignable to it.
				Type createdType = Context.Compiler.GetManagedType(Context.TargetType);
				Type variableType = Context.Compiler.GetManagedType(Variable.ValueType);
				if (!variableType.IsAssignableFrom(createdType))
				{
					// A script class stored into an ILanderoValue variable uses the
					// class-to-value wrap and skips the general conversion.
					if (WKTypes.ILanderoClass.IsAssignableFrom(createdType) && variableType == WKTypes.ILanderoValue)
					{
						ScriptFullCompiler.EmitConversion(Context.Il, WKTypes.ILanderoValue, createdType);
						return;
					}
					ScriptFullCompiler.EmitConversion(Context.Il, variableType, createdType);
				}
			}
		}

		private sealed class BlockState
		{
			public LocalBuilder Local;
			internal void EmitLoadTemp(ILGenerator il, PType type, ScopeContext scope)
			{
				// Pushes the captured temporary; the other parameters are ignored.
				il.Emit(OpCodes.Ldloc, Local);
			}
		}

		private sealed class ArrayElementEmitter
		{
			public ILGenerator Il;
			public LocalBuilder Array;
			public int Index;
			public ScriptFullCompiler Compiler;
			public Type ElementType;
			public MethodInfo GetItemMethod;
			public Action<Type> OnEmitLoad;
			public Action<Type> OnEmitStore;
			public Action<Type> OnEmitDefault;
			internal void EmitArrayElement(Type type)
			{
				// Emits a bounds check. Length and Index are compared, and bgt jumps to the load
				// only when length > Index. Otherwise it pushes the type's zero, or null when
				// EmitNumberConstant reports the type is not numeric. Example: length 2 and Index
				// 2 gives the default; Index 1 loads element 1.
				var finallyLabel = Il.DefineLabel();
				var endLabel = Il.DefineLabel();
				Il.Emit(OpCodes.Ldloc, Array);
				Il.Emit(OpCodes.Ldlen);
				Il.Emit(OpCodes.Conv_I4);
				ILUtils.EmitFastInt(Il, Index);
				Il.Emit(OpCodes.Bgt, finallyLabel);
				if (Compiler.EmitNumberConstant(Il, type, 0d) == false)
					Il.Emit(OpCodes.Ldnull);
				Il.Emit(OpCodes.Br, endLabel);
				Il.MarkLabel(finallyLabel);
				Il.Emit(OpCodes.Ldloc, Array);
				ILUtils.EmitFastInt(Il, Index);
				// Ldelem_Ref reads the slot as a reference before converting from ElementType.
				Il.Emit(OpCodes.Ldelem_Ref);
				ScriptFullCompiler.EmitConversion(Il, type, ElementType);
				Il.MarkLabel(endLabel);
			}
			internal void EmitArrayIndexedCall(Type type)
			{
				Il.Emit(OpCodes.Ldloc, Array);
				// GetItemMethod gets Index + 1, so Index 0 asks for item 1.
				ILUtils.EmitFastInt(Il, Index + 1);
				Il.Emit(OpCodes.Callvirt, GetItemMethod);
				ScriptFullCompiler.EmitConversion(Il, type, ElementType);
			}
			internal void EmitArrayCallAt(Type type)
			{
				Il.Emit(OpCodes.Ldloc, Array);
				// Emits the same sequence as EmitArrayIndexedCall, including the Index + 1
				// argument.
				ILUtils.EmitFastInt(Il, Index + 1);
				Il.Emit(OpCodes.Callvirt, GetItemMethod);
				ScriptFullCompiler.EmitConversion(Il, type, ElementType);
			}
		}

		private sealed class IncrementEmitter
		{
			public ScriptFullCompiler Compiler;
			public ILGenerator Il;
			public IPhrase Phrase;
			public ScopeContext Scope;
			public bool HasAlternate;
			public IPhrase AlternatePhrase;
			public bool HasFormer;
			public Sentence Sentence;
			public bool IsIncrement;
			internal void EmitIncrement(Type type)
			{
				// Pushes the operand, then the amount. The amount is AlternatePhrase, or the
				// sentence's Former followed by EmptyPhrase converted to the type, or 1. Add or
				// sub then combines them.
				Compiler.EmitConvertedPhrase(Il, Phrase, type, Scope);
				if (HasAlternate)
				{
					Compiler.EmitConvertedPhrase(Il, AlternatePhrase, type, Scope);
				}
				else if (HasFormer)
				{
					Compiler.EmitPhrase(Il, (IPhrase)Sentence.Former, Scope);
					Compiler.EmitConvertedPhrase(Il, EmptyPhrase.Instance, type, Scope);
				}
				else
				{
					Compiler.EmitNumberConstant(Il, type, 1d);
				}
				if (IsIncrement)
				{
					Il.Emit(OpCodes.Add);
					return;
				}
				Il.Emit(OpCodes.Sub);
			}
		}

		private sealed class OperatorCallState
		{
			public ScriptFullCompiler Compiler;
			public ILGenerator Il;
			public ScopeContext Scope;
			public IPhrase LeftPhrase;
			public IPhrase RightPhrase;
			public OperatorTypes Operator;
			internal void EmitOperatorOperands(Type type)
			{
				// Defers the binary operation until the required result type is known.
				Compiler.EmitBinaryOperation(Il, Scope, LeftPhrase, RightPhrase, Operator, type);
			}
		}

		private sealed class ArgumentEmitState
		{
			public ILGenerator Il;
			public TypedPhraseEntry Entry;
			internal void EmitVariableNameGet(Type type)
			{
				// Calls a generic PVariableName method closed over the requested type on the
				// entry's local. The method is resolved by reflection on each call.
				Il.Emit(OpCodes.Ldloc, Entry.Builder);
				Il.Emit(OpCodes.Callvirt, typeof(PVariableName).GetMethod(StringTable.CachedString21()).MakeGenericMethod(type));
			}
			internal void EmitVariableNameLookup(Type type)
			{
				Il.Emit(OpCodes.Ldloc, Entry.Builder);
				// Emits the same instructions as EmitVariableNameGet.
				Il.Emit(OpCodes.Callvirt, typeof(PVariableName).GetMethod(StringTable.CachedString21()).MakeGenericMethod(type));
			}
			internal void EmitVariableNameFetch(Type type)
			{
				Il.Emit(OpCodes.Ldloc, Entry.Builder);
				// Emits the same instructions as EmitVariableNameGet.
				Il.Emit(OpCodes.Callvirt, typeof(PVariableName).GetMethod(StringTable.CachedString21()).MakeGenericMethod(type));
			}
		}

		private sealed class ZeroIntEmitter
		{
			public ILGenerator Il;
			internal void EmitZeroInt(Type type)
			{
				// Pushes int 0 and converts it from int to the requested type.
				ScriptFullCompiler.EmitConstant(Il, 0);
				ScriptFullCompiler.EmitConversion(Il, type, WKTypes.Int);
			}
		}
		#endregion

		#region デリゲート
		private delegate void StatementEmitDelegate(ILGenerator il, IStatement statement, ScopeContext scope);
		/// <summary>
		/// Public because callers outside the compiler supply it; it receives the error code,
		/// message and source range.
		/// </summary>
		public delegate bool CompileErrorHandler(string code, string message, BreakRange range);
		/// <summary>
		/// Returns a bool, unlike StatementEmitDelegate, which returns nothing.
		/// </summary>
		internal delegate bool PhraseEmitDelegate(ILGenerator il, IPhrase phrase, ScopeContext scope);
		#endregion
	}
}
