/*
 * Emits IL for statements that store a value or move control: binding a procedure to an event,
 * storing into a variable, array element, indexer, property or field, and the return, exit,
 * continue, use and change statements. Most store paths take the value as an Action<Type> callback
 * that is told the CLR type the target expects and pushes the value converted to that type. Small
 * closure objects (AssignEventClosure, LocalAssignClosure, ThirdPhraseEmitter,
 * ConvertedLocalLoader, DefaultLocalLoader) carry the phrase or local that the callback emits. The
 * callback is invoked only after the receiver and indices are on the stack, so the value is
 * evaluated last. Stores that cannot be resolved at compile time go through the host's dynamic
 * helpers, with the host loaded from hostField.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

using App.Text;
using CodeGen;
using CodeGen.Scopes;

using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.TypeModel;
using Landero.CoreLibrary;

namespace Landero.Compiler
{
	public sealed partial class ScriptFullCompiler
	{
		/// <summary>
		/// Builds host.AddEventHandler(owner, event name, delegate), where the delegate wraps the
		/// assigned procedure's method bound to arg 0. If the statement has no procedure, a compile
		/// break is raised and no IL is emitted.
		/// </summary>
		private void 代入する文(ILGenerator イルジェネレータ, IStatement 文, ScopeContext 構築情報)
		{
			var 代入する文 = 文 as AssignEventStatement;

			if (代入する文.AssignProcedure == null)
			{
				this.RaiseCompileBreak(StringTable.CachedString151(), StringTable.CachedString140() + 代入する文.ActionPhrase.ActualText + StringTable.CachedString152(), (EmitContext)構築情報, 代入する文.ActionPhrase.Range);
				return;
			}

			var 対象イベント = 代入する文.EventInfo;

			// The stack order must match AddEventHandler: host, owner (the current instance when
			// there is no target), event name, delegate.
			イルジェネレータ.Emit(OpCodes.Ldsfld, hostField);
			if (代入する文.Target == null)
			{
				イルジェネレータ.Emit(OpCodes.Ldarg_0);
			}
			else
			{
				this.EmitPhrase(イルジェネレータ, 代入する文.Target, 構築情報);
			}
			イルジェネレータ.Emit(OpCodes.Ldstr, 代入する文.EventName);
			// A delegate constructor takes (object target, IntPtr method), so arg 0 is pushed
			// before the function pointer.
			イルジェネレータ.Emit(OpCodes.Ldarg_0);
			イルジェネレータ.Emit(OpCodes.Ldftn, procedureBuilders[代入する文.AssignProcedure]);
			// With no resolved EventInfo, the delegate type is EventHandler; otherwise it is the
			// event's own handler type.
			if (対象イベント == null)
			{
				イルジェネレータ.Emit(OpCodes.Newobj, typeof(EventHandler).GetConstructor(new Type[] { typeof(object), typeof(IntPtr) }));
			}
			else
			{
				イルジェネレータ.Emit(OpCodes.Newobj, 対象イベント.EventHandlerType.GetConstructor(new Type[] { typeof(object), typeof(IntPtr) }));
			}
			イルジェネレータ.EmitCall(OpCodes.Call, AddEventHandler, null);
		}

		/// <summary>
		/// Turns the object on the stack into 取得対象型. For object, the type token is passed to
		/// UnboxObjectValue; any other type uses UnboxGeneric closed over that type.
		/// </summary>
		private static void 変数から取得する(ILGenerator イルジェネレータ, Type 取得対象型)
		{
			if (取得対象型 == typeof(object))
			{
				EmitTypeToken(イルジェネレータ, 取得対象型);
				イルジェネレータ.EmitCall(OpCodes.Call, UnboxObjectValue, null);
			}
			else
			{
				イルジェネレータ.EmitCall(OpCodes.Call, UnboxGeneric.MakeGenericMethod(取得対象型), null);
			}
		}

		/// <summary>
		/// No cast is emitted for object, because every value already fits it.
		/// </summary>
		private static void 取替メソッド呼出し(ILGenerator イルジェネレータ, Type 取替対象型)
		{
			if (取替対象型 == typeof(object))
				return;
			イルジェネレータ.EmitCall(OpCodes.Call, CastGeneric.MakeGenericMethod(取替対象型), null);
		}

		/// <summary>
		/// Numeric enforcement is skipped for object targets.
		/// </summary>
		private static void 数値型を保証する(ILGenerator イルジェネレータ, Type 型)
		{
			if (型 == typeof(object))
				return;
			イルジェネレータ.EmitCall(OpCodes.Call, EnsureNumericType, null);
		}

		/// <summary>
		/// Each CLR primitive is wrapped in its matching literal type, then converted to object.
		/// Any other type is wrapped as ILanderoValue only when it is not already an acceptable
		/// type, and a value type is boxed first.
		/// </summary>
		private static void 組み込み値オブジェクト化(ILGenerator イルジェネレータ, Type 値の型)
		{
			Type リテラル型;

			if (値の型 == typeof(string))
			{
				リテラル型 = WKTypes.文字列;
			}
			else if (値の型 == typeof(bool))
			{
				リテラル型 = typeof(真偽値);
			}
			else if (値の型 == typeof(short))
			{
				リテラル型 = typeof(短整数);
			}
			else if (値の型 == typeof(int))
			{
				リテラル型 = typeof(整数);
			}
			else if (値の型 == typeof(long))
			{
				リテラル型 = typeof(長整数);
			}
			else if (値の型 == typeof(float))
			{
				リテラル型 = typeof(浮動小数);
			}
			else if (値の型 == typeof(double))
			{
				リテラル型 = typeof(倍浮動小数);
			}
			else if (値の型 == typeof(decimal))
			{
				リテラル型 = typeof(固定小数);
			}
			else if (値の型 == typeof(char))
			{
				リテラル型 = typeof(単一文字);
			}
			else
			{
				// Values already of an acceptable type are left untouched. Value types are
				// converted to object before they are wrapped as ILanderoValue.
				if (!適切な型か確認する(値の型))
				{
					if (値の型.IsValueType)
					{
						オブジェクトに変換する(イルジェネレータ, 値の型);
					}
					イルジェネレータ.EmitCall(OpCodes.Call, WrapAsLanderoValue.MakeGenericMethod(WKTypes.ILanderoValue), null);
				}
				return;
			}

			// Calls the literal type's constructor that takes the raw CLR type. For example, an
			// int 5 on the stack becomes new 整数(5) and is then converted to object.
			イルジェネレータ.Emit(OpCodes.Newobj, 値コンストラクタを取得する(リテラル型, 値の型));
			オブジェクトに変換する(イルジェネレータ, リテラル型);
		}

		/// <summary>
		/// Wraps a numeric CLR value in its literal type. 非検証式 decides whether the wrapped value is
		/// also converted to object. Any other type is first converted to string (unless it already
		/// is one) and then cast to 数値. For example, a bool goes through string and then to 数値.
		/// </summary>
		private static void 組み込み値オブジェクトから取得する(ILGenerator イルジェネレータ, Type 元の型, bool 非検証式)
		{
			Type リテラル型;

			if (元の型 == typeof(short))
			{
				リテラル型 = typeof(短整数);
			}
			else if (元の型 == typeof(int))
			{
				リテラル型 = typeof(整数);
			}
			else if (元の型 == typeof(long))
			{
				リテラル型 = typeof(長整数);
			}
			else if (元の型 == typeof(float))
			{
				リテラル型 = typeof(浮動小数);
			}
			else if (元の型 == typeof(double))
			{
				リテラル型 = typeof(倍浮動小数);
			}
			else if (元の型 == typeof(decimal))
			{
				リテラル型 = typeof(固定小数);
			}
			else
			{
				if (元の型 != typeof(string))
				{
					EmitConversion(イルジェネレータ, typeof(string), 元の型);
				}
				取替メソッド呼出し(イルジェネレータ, WKTypes.数値);
				return;
			}

			イルジェネレータ.Emit(OpCodes.Newobj, 値コンストラクタを取得する(リテラル型, 元の型));

			if (非検証式)
			{
				オブジェクトに変換する(イルジェネレータ, リテラル型);
			}
		}

		/// <summary>
		/// The value phrase is held in an AssignEventClosure, whose EmitFirstPhrase emits it
		/// converted to the type the target asks for.
		/// </summary>
		private void 句へ代入する(ILGenerator イルジェネレータ, IPhrase 代入先, IPhrase 代入値, ScopeContext 構築情報)
		{
			var 処理 = new AssignEventClosure();
			処理.Compiler = this;
			処理.Il = イルジェネレータ;
			処理.Phrase = 代入値;
			処理.Scope = 構築情報;
			this.句へ代入する(処理.Il, 代入先, new Action<Type>(処理.EmitFirstPhrase), 処理.Scope);
		}

		/// <summary>
		/// Chooses the store by the shape of the target. The indexer forms are ObjectAccessPhrase
		/// as well, so they must be tested before the general member-access cases below.
		/// </summary>
		private void 句へ代入する(ILGenerator イルジェネレータ, IPhrase 代入先, Action<Type> 値発行, ScopeContext 構築情報)
		{
			if (代入先 is IVariableToken)
			{
				var 変数 = (代入先 as IVariableToken).Variable;
				this.代入する句を出力する(イルジェネレータ, 変数, 値発行, 構築情報);
				return;
			}
			if (代入先 is 主序数詞句)
			{
				var 序数句 = 代入先 as 主序数詞句;
				this.要素へ代入する(イルジェネレータ, 序数句.ReceiverPhrase, ((序数詞句)序数句).Index, false, 値発行, 構築情報);
				return;
			}
			if (代入先 is MathFunctionStylePhrase)
			{
				var 関数句 = 代入先 as MathFunctionStylePhrase;
				this.要素へ代入する(イルジェネレータ, 関数句.FunctionName, 関数句.ParameterPhrase, false, 値発行, 構築情報);
				return;
			}
			if (代入先 is IndexerAccessPhrase || 代入先 is 零インデクサアクセス句)
			{
				var 添字アクセス = 代入先 as ObjectAccessPhrase;
				// Only 零インデクサアクセス句 counts its index from zero; every other form here counts from
				// 1.
				bool 零起点 = 代入先 is 零インデクサアクセス句;
				this.要素へ代入する(イルジェネレータ, 添字アクセス.ReceiverPhrase, 添字アクセス.MemberPhrase, 零起点, 値発行, 構築情報);
				return;
			}
			// 「Bの3」: a number after の is an element (counted from 1), not a member named 3; so is a variable, a bracket or
			// a text holding a number (「Bの「3」」) on an array.
			if (代入先 is ObjectAccessPhrase && ((代入先 as ObjectAccessPhrase).MemberPhrase is 数値字句 || IsElementAfterNo((ObjectAccessPhrase)代入先)
				|| (代入先 as ObjectAccessPhrase).MemberPhrase is 文字列定数句 && GetIndexedPType((代入先 as ObjectAccessPhrase).ReceiverPhrase) is PTypeArray))
			{
				this.要素へ代入する(イルジェネレータ, (代入先 as ObjectAccessPhrase).ReceiverPhrase, (代入先 as ObjectAccessPhrase).MemberPhrase, false, 値発行, 構築情報);
				return;
			}
			// 「私のかごは、{}」: the parser declares 私 and leaves the word unknown (TryScanTypeInfo). The word is that variable, which is
			// given a 辞書 when it holds nothing, as the interpreter reads the word and makes the container (EvaluateUnknownWord, AssignIndexedElement).
			var 受側語 = (代入先 as ObjectAccessPhrase)?.ReceiverPhrase as 未知語字句;
			PVariable 受側変数 = null;
			// The unknown word is looked up first as a local of the current procedure, then as a
			// variable of the enclosing Construct.
			if (受側語 != null && (構築情報.GetProcedure()?.LocalVariables.TryGetVariable(受側語.Text, out 受側変数) == true || (構築情報.GetTypeModel() as Construct)?.TryGetVariable(受側語.Text, out 受側変数) == true))
			{
				受側語.SetActualVariable(受側変数);
				var 受側 = イルジェネレータ.DeclareLocal(WKTypes.Object);
				var 有る = イルジェネレータ.DefineLabel();
				// The current value is kept in a local. When it is null, a new 辞書 is stored both
				// in that local and back in the variable, so the member store below always targets
				// the container held in the local.
				this.EmitConvertedPhrase(イルジェネレータ, 受側語.ActualPhrase, WKTypes.Object, 構築情報);
				イルジェネレータ.Emit(OpCodes.Dup);
				イルジェネレータ.Emit(OpCodes.Stloc, 受側);
				イルジェネレータ.Emit(OpCodes.Brtrue, 有る);
				イルジェネレータ.Emit(OpCodes.Newobj, typeof(辞書).GetConstructor(Type.EmptyTypes));
				イルジェネレータ.Emit(OpCodes.Stloc, 受側);
				this.代入する句を出力する(イルジェネレータ, 受側変数, 受側, 構築情報);
				イルジェネレータ.MarkLabel(有る);
				this.添字アクセスの代入を出力する(イルジェネレータ, 受側, 代入先, 値発行, 構築情報);
				return;
			}
			// No receiver local is used here: the receiver is evaluated from the target phrase
			// itself.
			this.添字アクセスの代入を出力する(イルジェネレータ, null, 代入先, 値発行, 構築情報);
		}

		/// <summary>
		/// Stores into an element. Arrays are handled by their array kind and index type, typed
		/// indexers through their setter, and anything else through SetDynamicMember. In every path
		/// the value callback runs last.
		/// </summary>
		private void 要素へ代入する(ILGenerator イルジェネレータ, IPhrase 受側句, IPhrase 添字句, bool 零起点, Action<Type> 値発行, ScopeContext 構築情報)
		{
			var 受側型 = this.GetIndexedPType(受側句);
			var 添字型 = 添字句.GetPType();

			if (受側型 != null && 受側型.IsArray)
			{
				var 配列型 = 受側型 as PTypeArray;
				var 要素型 = 配列型.ElementPType;
				Type 要素の実型;
				if (要素型 == null)
				{
					// An array with no element type stores ILanderoValue.
					要素の実型 = WKTypes.ILanderoValue;
				}
				else
				{
					要素の実型 = this.GetManagedType(要素型);
				}
				var 配列の実型 = this.ResolveArrayType(配列型, false);
				// The index is pushed as long only when its PType is Long; otherwise it is pushed
				// as int.
				var 長整数添字 = PType.IsTypeOf(添字型, PPrimitiveType.Long);
				var 添字の実型 = 長整数添字 ? typeof(long) : typeof(int);
				var 配列の種類 = 配列型.Kind;

				if (添字句 is カンマ列挙句)
				{
					this.EmitConvertedPhrase(イルジェネレータ, 受側句, 配列の実型, 構築情報);
					var 添字一覧 = (添字句 as カンマ列挙句).GetElements();
					if (配列の種類 == PTypeArray.ArrayKind.Multi)
					{
						// The rank equals the number of indices; for example, 「A(1,2)」 stores into
						// a two-dimensional CLR array of the element type.
						var 多次元配列型 = 要素の実型.MakeArrayType(添字一覧.Length);
						// The wrapper's field named in the string table holds the CLR array, which
						// is cast to the rank-n array type before its set method is called.
						var 配列フィールド = ((PType)配列型).ManagedType.GetField(StringTable.CachedString153());
						イルジェネレータ.Emit(OpCodes.Ldfld, 配列フィールド);
						イルジェネレータ.Emit(OpCodes.Castclass, 多次元配列型);
						// CLR arrays count from zero, so a script index counted from 1 is lowered
						// by 1 (3 becomes 2), while a zero-based index is kept as it is.
						var 補正値 = 零起点 ? 0 : -1;
						for (int i = 0; i < 添字一覧.Length; i++)
						{
							this.置換式を出力する(イルジェネレータ, 添字一覧[i], typeof(int), 補正値, 構築情報);
						}
						// The array's set method takes every index first and the value last, so
						// the value is emitted after the loop.
						var 設定メソッド = 多次元配列型.GetMethod(StringTable.CachedString154(), BindingFlags.Instance | BindingFlags.Public);
						値発行(要素の実型);
						イルジェネレータ.Emit(OpCodes.Callvirt, 設定メソッド);
						return;
					}
					// Other array kinds receive an int[] of indices plus the value, and store
					// through BuildArrayLiteral.
					this.添字配列を出力する(イルジェネレータ, 添字一覧, 零起点, 構築情報);
					値発行(WKTypes.ILanderoValue);
					ILUtils.EmitCall(イルジェネレータ, BuildArrayLiteral);
					return;
				}

				this.EmitConvertedPhrase(イルジェネレータ, 受側句, 配列の実型, 構築情報);
				this.EmitConvertedPhrase(イルジェネレータ, 添字句, 添字の実型, 構築情報);
				// The destination counts from 1, so a zero-based index is raised by 1 in its own
				// width (0 becomes 1).
				if (零起点)
				{
					if (長整数添字)
					{
						イルジェネレータ.Emit(OpCodes.Ldc_I8, 1L);
					}
					else
					{
						イルジェネレータ.Emit(OpCodes.Ldc_I4_1);
					}
					イルジェネレータ.Emit(OpCodes.Add);
				}
				値発行(要素の実型);
				if (配列の実型 == WKTypes.配列形)
				{
					ILUtils.EmitCall(イルジェネレータ, SetArrayElement);
					return;
				}
				// For an array type defined in this compilation, the indexer is found on the
				// generic template and mapped onto the constructed type with
				// TypeBuilder.GetMethod, because members of a type under construction cannot be
				// looked up directly.
				if (this.HasTypeModel(配列の実型))
				{
					イルジェネレータ.Emit(OpCodes.Callvirt, TypeBuilder.GetMethod(配列の実型, this.FindTypeIndexer(配列型.GenericsTemplate, new Type[] { 添字の実型 }).GetSetMethod()));
					return;
				}
				イルジェネレータ.Emit(OpCodes.Callvirt, this.FindTypeIndexer(配列の実型, new Type[] { 添字の実型 }).GetSetMethod());
				return;
			}

			// A non-array receiver with comma-separated indices is set through BuildArrayLiteral (247 is lost:
			// RdrCallSite.SetElementByIndices, which takes the receiver as it is, a 表配列 too).
			if (添字句 is カンマ列挙句)
			{
				var 添字一覧 = (添字句 as カンマ列挙句).GetElements();
				this.EmitConvertedPhrase(イルジェネレータ, 受側句, WKTypes.Object, 構築情報);
				this.添字配列を出力する(イルジェネレータ, 添字一覧, 零起点, 構築情報);
				値発行(WKTypes.ILanderoValue);
				ILUtils.EmitCall(イルジェネレータ, BuildArrayLiteral);
				return;
			}

			// A typed indexer is used only when both PTypes are known and the receiver has an
			// indexer for the index PType.
			var 添字型一覧 = new PType[] { 添字句.GetPType() };
			IPIndexerInfo 索引子情報;
			if (受側型 != null && 添字句.GetPType() != null && 受側型.TryGetIndexerInfo(添字型一覧, out 索引子情報))
			{
				var 索引子 = this.GetIndexerProperty(索引子情報);
				this.EmitConvertedPhrase(イルジェネレータ, 受側句, 受側型.ManagedType, 構築情報);
				var 引数一覧 = 索引子.GetIndexParameters();
				// The same index phrase is emitted once for each indexer parameter, converted to
				// that parameter's type.
				for (int i = 0; i < 引数一覧.Length; i++)
				{
					this.EmitConvertedPhrase(イルジェネレータ, 添字句, 引数一覧[i].ParameterType, 構築情報);
				}
				値発行(索引子.PropertyType);
				// A number or text goes to an object indexer (a データ行's cell) as its .NET value, which the row stores as the column's
				// type, as the interpreter's SetIndexerValue converts it (a script number was #901 Couldn't store <101> in an Int32 column).
				if (索引子.PropertyType == WKTypes.Object)
					イルジェネレータ.Emit(OpCodes.Call, GetGenericConverter("ConvertTo").MakeGenericMethod(WKTypes.Object));
				イルジェネレータ.Emit(OpCodes.Callvirt, 索引子.GetSetMethod());
				return;
			}

			// Fallback: the receiver, the index, the value as object and the zero-based flag go to
			// SetDynamicMember (「Dの1の2を5とする」, 「数(1)は、…」 on a value typed only when run).
			this.EmitConvertedPhrase(イルジェネレータ, 受側句, WKTypes.Object, 構築情報);
			// A whole sum of 整数 (「件(k＋1)」), counted in long, is the 整数 the interpreter makes of it while it fits, as the read path does.
			bool 整数和 = GetEmitteringPType(添字句, 構築情報) == WKTypes.Long && 添字句.GetPType()?.PrimitiveType == PPrimitiveType.整数;
			this.EmitConvertedPhrase(イルジェネレータ, 添字句, 整数和 ? WKTypes.Long : WKTypes.Object, 構築情報);
			if (整数和) イルジェネレータ.Emit(OpCodes.Call, runtimeType.GetMethod("WholeNumber"));
			値発行(typeof(object));
			// The zero-based flag is the last argument of SetDynamicMember.
			EmitConstant(イルジェネレータ, 零起点);
			イルジェネレータ.EmitCall(OpCodes.Call, SetDynamicMember, null);
		}

		/// <summary>
		/// Leaves an int[] holding every index on the stack. When the indices are zero-based, each
		/// is raised by 1; for example, (0,2) becomes {1,3}.
		/// </summary>
		private void 添字配列を出力する(ILGenerator イルジェネレータ, IPhrase[] 添字一覧, bool 零起点, ScopeContext 構築情報)
		{
			int 補正値 = 零起点 ? 1 : 0;
			ILUtils.EmitFastInt(イルジェネレータ, 添字一覧.Length);
			イルジェネレータ.Emit(OpCodes.Newarr, typeof(int));
			for (int i = 0; i < 添字一覧.Length; i++)
			{
				イルジェネレータ.Emit(OpCodes.Dup);
				ILUtils.EmitFastInt(イルジェネレータ, i);
				this.置換式を出力する(イルジェネレータ, 添字一覧[i], typeof(int), 補正値, 構築情報);
				イルジェネレータ.Emit(OpCodes.Stelem_I4);
			}
		}

		/// <summary>
		/// Emits a phrase converted to 型 and then shifted by 指標補正値. Number tokens are passed with
		/// their offset to 数値字句を出力する.
		/// </summary>
		private void 置換式を出力する(ILGenerator イルジェネレータ, IPhrase 会話句, Type 型, int 指標補正値, ScopeContext 構築情報)
		{
			if (会話句 is 数値字句)
			{
				this.数値字句を出力する(イルジェネレータ, 会話句 as 数値字句, 型, 指標補正値, 構築情報);
				return;
			}

			this.EmitConvertedPhrase(イルジェネレータ, 会話句, 型, 構築情報);

			// A decimal cannot use the add opcode, so a nonzero offset is applied through a
			// decimal method named in the string table.
			if (型 == typeof(decimal))
			{
				if (指標補正値 != 0)
				{
					ILUtils.EmitFastInt(イルジェネレータ, 指標補正値);
					イルジェネレータ.Emit(OpCodes.Call, typeof(decimal).GetMethod(StringTable.CachedString155()));
				}
			}
			else if (指標補正値 > 0)
			{
				ILUtils.EmitFastInt(イルジェネレータ, 指標補正値);
				イルジェネレータ.Emit(OpCodes.Add);
			}
			else if (指標補正値 < 0)
			{
				ILUtils.EmitFastInt(イルジェネレータ, -指標補正値);
				イルジェネレータ.Emit(OpCodes.Sub);
			}
		}

		/// <summary>
		/// Returns true for constant and expression phrases. プラグインか判別する uses this for receivers
		/// whose type is a variant.
		/// </summary>
		private bool 索引子の範囲式では式すべきか判定する(IPhrase 式)
		{
			if (式 is IConstantPhrase)
				return true;
			if (式 is IExpressionPhrase)
				return true;
			return false;
		}

		/// <summary>
		/// The value phrase is carried by a LocalAssignClosure, whose EmitSecondPhrase emits it.
		/// </summary>
		private void 添字アクセスの代入を出力する(ILGenerator イルジェネレータ, LocalBuilder 受側, IPhrase 添字, IPhrase 設定値, ScopeContext 構築情報)
		{
			var 処理 = new LocalAssignClosure();
			処理.Compiler = this;
			処理.Il = イルジェネレータ;
			処理.Phrase = 設定値;
			処理.Scope = 構築情報;
			this.添字アクセスの代入を出力する(処理.Il, 受側, 添字, new Action<Type>(処理.EmitSecondPhrase), 処理.Scope);
		}

		/// <summary>
		/// Stores into a property, a field or a named member. The receiver is the given local when
		/// there is one, otherwise the target's receiver phrase, otherwise arg 0. Any other target
		/// shape emits nothing.
		/// </summary>
		private void 添字アクセスの代入を出力する(ILGenerator イルジェネレータ, LocalBuilder 受側, IPhrase 添字, Action<Type> 値発行, ScopeContext 構築情報)
		{
			if (添字 is 設定項目アクセス句 || 添字 is 設定項目名字句)
			{
				IPhrase 受側プレーズ;
				IPPropertyInfo 設定項目情報;
				if (添字 is 設定項目アクセス句)
				{
					var 設定項目設定文 = 添字 as 設定項目アクセス句;
					設定項目情報 = 設定項目設定文.PropertyInfo;
					受側プレーズ = 設定項目設定文.ReceiverPhrase;
				}
				else
				{
					設定項目情報 = (添字 as 設定項目名字句).PropertyInfo;
					受側プレーズ = null;
				}

				// Writing a read-only property raises a compile break and emits nothing.
				if (!設定項目情報.CanWrite)
				{
					this.RaiseCompileBreak(StringTable.CachedString156(), StringTable.CachedString128() + 設定項目情報.Name + StringTable.CachedString157(), (EmitContext)構築情報, 添字.Range);
					return;
				}

				// Dynamic stores pass the host, the receiver, the name and the value as object to
				// GetDynamicMember.
				if (this.プラグインか判別する(受側プレーズ, 設定項目情報))
				{
					イルジェネレータ.Emit(OpCodes.Ldsfld, hostField);
					if (受側 != null)
					{
						イルジェネレータ.Emit(OpCodes.Ldloc, 受側);
					}
					else if (受側プレーズ != null)
					{
						TryEmitExpression(イルジェネレータ, 受側プレーズ, 構築情報);
					}
					else
					{
						イルジェネレータ.Emit(OpCodes.Ldarg_0);
					}
					イルジェネレータ.Emit(OpCodes.Ldstr, 設定項目情報.Name);
					値発行(typeof(object));
					ILUtils.EmitCall(イルジェネレータ, GetDynamicMember);
					return;
				}

				// The setter depends on the property kind: plugin and managed properties use their
				// reflected setter, and procedure properties use the builder of their setter
				// procedure. Any other kind emits nothing.
				MethodInfo 設定メソッド = null;
				if (設定項目情報 is PPropertyInfoPlugin)
				{
					設定メソッド = (設定項目情報 as PPropertyInfoPlugin).PropertyInfo.GetSetMethod();
				}
				else if (設定項目情報 is PPropertyInfoProcedure)
				{
					var 手順設定項目 = 設定項目情報 as PPropertyInfoProcedure;
					設定メソッド = this.GetProcedureBuilder(手順設定項目.SetterProcedure);
				}
				else if (設定項目情報 is PPropertyInfoManaged)
				{
					設定メソッド = (設定項目情報 as PPropertyInfoManaged).PropertyInfo.GetSetMethod();
				}
				else
				{
					return;
				}

				// An instance setter needs its receiver on the stack before the value; a static
				// setter takes none.
				if (!設定メソッド.IsStatic)
				{
					if (受側 != null)
					{
						イルジェネレータ.Emit(OpCodes.Ldloc, 受側);
					}
					else if (受側プレーズ != null && 設定項目情報.DeclaringType is PTypePlugin)
					{
						this.EmitMemberReceiver(イルジェネレータ, 受側プレーズ, (PTypePlugin)設定項目情報.DeclaringType, 設定メソッド.DeclaringType, 構築情報);
						// A receiver holding nothing (S whose SFTPクライアント(…) failed) is error 119, as the interpreter reports it (was a NullReferenceException).
						if (!設定メソッド.DeclaringType.IsValueType)
							EmitTypedReceiverCheck(イルジェネレータ, 受側プレーズ);
					}
					else if (受側プレーズ != null)
					{
						this.EmitValueLoad(イルジェネレータ, 受側プレーズ, 設定項目情報.DeclaringType, 構築情報);
					}
					else if (typeof(IExtraTypeInfo).IsAssignableFrom(設定メソッド.DeclaringType))
					{
						// When the setter's declaring type implements IExtraTypeInfo, the receiver
						// is produced by EmitDriver from arg 0.
						EmitDriver(イルジェネレータ, 設定メソッド.DeclaringType, () => イルジェネレータ.Emit(OpCodes.Ldarg_0));
					}
					else
					{
						イルジェネレータ.Emit(OpCodes.Ldarg_0);
					}
				}

				// A compiled library's field (LibraryRuntimeMaker) has the property's type on its getter only: its setter takes object.
				var 設定値の引数 = 設定項目情報 is PPropertyInfoPlugin ? 設定メソッド.GetParameters() : null;
				// For plugin properties, the value is converted to the setter's last parameter
				// type; otherwise it is converted to the property's managed type.
				値発行(設定値の引数 != null ? 設定値の引数[設定値の引数.Length - 1].ParameterType : 設定項目情報.ManagedType);
				ILUtils.EmitCall(イルジェネレータ, 設定メソッド);
			}
			else if (添字 is フィールドアクセス句 || 添字 is フィールド名字句)
			{
				フィールド変数定義 添字フィールド変数定義;
				if (添字 is フィールドアクセス句)
				{
					添字フィールド変数定義 = (添字 as フィールドアクセス句).FieldVariable;
				}
				else
				{
					添字フィールド変数定義 = (添字 as フィールド名字句).FieldInfo as フィールド変数定義;
				}

				var この文語の宣言型 = 添字フィールド変数定義.DeclaringType;
				FieldBuilder 添字フィールド変数ファーストビルド;

				// A field of a Construct compiled here is stored through its FieldBuilder, found
				// via that Construct's context in constructBuilders. A static field needs no
				// receiver.
				if (この文語の宣言型 is Construct)
				{
					var 添字フィールド変数構築情報 = (EmitContext)this.constructBuilders[この文語の宣言型 as Construct];
					添字フィールド変数ファーストビルド = 添字フィールド変数構築情報.GetFieldBuilder(添字フィールド変数定義);

					if (添字フィールド変数ファーストビルド.IsStatic)
					{
						値発行(this.GetManagedType(添字フィールド変数定義.ValueType));
						イルジェネレータ.Emit(OpCodes.Stsfld, 添字フィールド変数ファーストビルド);
						return;
					}

					if (受側 != null)
					{
						イルジェネレータ.Emit(OpCodes.Ldloc, 受側);
					}
					else if (添字 is フィールドアクセス句)
					{
						this.EmitValueLoad(イルジェネレータ, ((添字 as フィールドアクセス句) as ObjectAccessPhrase).ReceiverPhrase, 添字フィールド変数定義.DeclaringType, 構築情報);
					}
					else
					{
						イルジェネレータ.Emit(OpCodes.Ldarg_0);
					}

					値発行(this.GetManagedType(添字フィールド変数定義.ValueType));
					イルジェネレータ.Emit(OpCodes.Stfld, 添字フィールド変数ファーストビルド);
				}
				else
				{
					// A field of any other declaring type is stored by name through the host's
					// GetDynamicMember, with the value as object.
					var 第一ビルトフィールドアクセス句 = 添字 as ObjectAccessPhrase;

					イルジェネレータ.Emit(OpCodes.Ldsfld, hostField);
					if (受側 != null)
					{
						イルジェネレータ.Emit(OpCodes.Ldloc, 受側);
					}
					else
					{
						TryEmitExpression(イルジェネレータ, 第一ビルトフィールドアクセス句.ReceiverPhrase, 構築情報);
					}
					イルジェネレータ.Emit(OpCodes.Ldstr, 第一ビルトフィールドアクセス句.MemberPhrase.ActualText);
					値発行(typeof(object));
					ILUtils.EmitCall(イルジェネレータ, GetDynamicMember);
				}
			}
			else if (添字 is ObjectAccessPhrase && this.IsVariableAfterNoWhenRun((ObjectAccessPhrase)添字))
			{
				var 添字ObjectAccess句 = 添字 as ObjectAccessPhrase;
				var 受側値 = イルジェネレータ.DeclareLocal(WKTypes.Object);
				var 設定値 = イルジェネレータ.DeclareLocal(WKTypes.Object);
				var 要素 = イルジェネレータ.DefineLabel();
				var 終わり = イルジェネレータ.DefineLabel();
				if (受側 != null)
				{
					イルジェネレータ.Emit(OpCodes.Ldloc, 受側);
				}
				else
				{
					TryEmitExpression(イルジェネレータ, 添字ObjectAccess句.ReceiverPhrase, 構築情報);
				}
				イルジェネレータ.Emit(OpCodes.Stloc, 受側値);
				値発行(typeof(object));
				イルジェネレータ.Emit(OpCodes.Stloc, 設定値);
				this.EmitElementTest(イルジェネレータ, 受側値, 添字ObjectAccess句, 要素);
				イルジェネレータ.Emit(OpCodes.Ldsfld, hostField);
				イルジェネレータ.Emit(OpCodes.Ldloc, 受側値);
				イルジェネレータ.Emit(OpCodes.Ldstr, 添字ObjectAccess句.MemberPhrase.ActualText);
				イルジェネレータ.Emit(OpCodes.Ldloc, 設定値);
				ILUtils.EmitCall(イルジェネレータ, GetDynamicMember);
				イルジェネレータ.Emit(OpCodes.Br, 終わり);
				イルジェネレータ.MarkLabel(要素);
				イルジェネレータ.Emit(OpCodes.Ldloc, 受側値);
				this.EmitConvertedPhrase(イルジェネレータ, 添字ObjectAccess句.MemberPhrase, WKTypes.Object, 構築情報);
				イルジェネレータ.Emit(OpCodes.Ldloc, 設定値);
				EmitConstant(イルジェネレータ, false);
				イルジェネレータ.EmitCall(OpCodes.Call, SetDynamicMember, null);
				イルジェネレータ.MarkLabel(終わり);
			}
			else if (添字 is ObjectAccessPhrase)
			{
				// Other member accesses store by the name that EmitMemberName emits.
				var 添字ObjectAccess句 = 添字 as ObjectAccessPhrase;
				イルジェネレータ.Emit(OpCodes.Ldsfld, hostField);
				if (受側 != null)
				{
					イルジェネレータ.Emit(OpCodes.Ldloc, 受側);
				}
				else
				{
					TryEmitExpression(イルジェネレータ, 添字ObjectAccess句.ReceiverPhrase, 構築情報);
				}
				EmitMemberName(イルジェネレータ, 添字ObjectAccess句, 構築情報);
				値発行(typeof(object));
				ILUtils.EmitCall(イルジェネレータ, GetDynamicMember);
			}
			else if (受側 != null && 添字 is メンバ名字句)
			{
				var メンバ添字句 = 添字 as メンバ名字句;
				イルジェネレータ.Emit(OpCodes.Ldsfld, hostField);
				イルジェネレータ.Emit(OpCodes.Ldloc, 受側);
				イルジェネレータ.Emit(OpCodes.Ldstr, メンバ添字句.ActualText);
				値発行(typeof(object));
				ILUtils.EmitCall(イルジェネレータ, GetDynamicMember);
			}
		}

		/// <summary>
		/// Loads a value for a receiver of type 受側型. For a wrapper type, the host is pushed first
		/// and its unbox method is then called on the value. The source is the local 値, or arg 0
		/// when there is no phrase, or otherwise the phrase through EmitValueLoad.
		/// </summary>
		private void 代入する句を出力する(ILGenerator イルジェネレータ, IPhrase 代入句, LocalBuilder 値, PType 受側型, ScopeContext 構築情報)
		{
			var 手順設定値アクセスメソッド = !受側型.IsWarpperType ? null : getUnboxMethodInfo(受側型.ManagedType);

			if (値 != null)
			{
				if (手順設定値アクセスメソッド != null)
				{
					イルジェネレータ.Emit(OpCodes.Ldsfld, hostField);
				}
				イルジェネレータ.Emit(OpCodes.Ldloc, 値);
				if (手順設定値アクセスメソッド != null)
				{
					イルジェネレータ.Emit(OpCodes.Callvirt, 手順設定値アクセスメソッド);
				}
			}
			else if (代入句 == null)
			{
				if (手順設定値アクセスメソッド != null)
				{
					イルジェネレータ.Emit(OpCodes.Ldsfld, hostField);
				}
				イルジェネレータ.Emit(OpCodes.Ldarg_0);
				if (手順設定値アクセスメソッド != null)
				{
					イルジェネレータ.Emit(OpCodes.Callvirt, 手順設定値アクセスメソッド);
				}
			}
			else
			{
				this.EmitValueLoad(イルジェネレータ, 代入句, 受側型, 構築情報);
			}
		}

		/// <summary>
		/// Returns true when a property must be set dynamically. That is the case for a dynamic
		/// property on a non-wrapper type, and, when there is a receiver, only when the receiver's
		/// PType is a variant and the receiver is a constant or an expression.
		/// </summary>
		private bool プラグインか判別する(IPhrase 受側プレーズ, IPPropertyInfo 設定項目情報)
		{
			var を入れてはならない = 設定項目情報.IsDynamic && !設定項目情報.DeclaringType.IsWarpperType;

			if (受側プレーズ != null && !を入れてはならない)
			{
				if (PType.IsVariant(受側プレーズ.GetPType()))
				{
					を入れてはならない = this.索引子の範囲式では式すべきか判定する(受側プレーズ);
				}
				else
				{
					を入れてはならない = false;
				}
			}

			return を入れてはならない;
		}

		/// <summary>
		/// The value phrase is carried by a ThirdPhraseEmitter, whose EmitThirdPhrase emits it.
		/// </summary>
		private void 代入する句を出力する(ILGenerator イルジェネレータ, PVariable 変数, IPhrase 代入句, ScopeContext 構築情報)
		{
			var 処理 = new ThirdPhraseEmitter();
			処理.Compiler = this;
			処理.Il = イルジェネレータ;
			処理.Phrase = 代入句;
			処理.Scope = 構築情報;
			this.代入する句を出力する(処理.Il, 変数, new Action<Type>(処理.EmitThirdPhrase), 処理.Scope);
		}

		private void 代入する句を出力する(ILGenerator イルジェネレータ, PVariable 変数, Action<Type> 値発行, ScopeContext 構築情報)
		{
			// A structure's value held as object (a date of a list, 「X=一覧の1」) goes in as a copy, as the interpreter stores one
			// (BindPhraseValue), so that 「Xへ1日足す」, which changes the boxed value in place, moves X only.
			var 元の値発行 = 値発行;
			値発行 = 型 => { 元の値発行(型); if (型 == WKTypes.Object) イルジェネレータ.Emit(OpCodes.Call, typeof(System.Runtime.CompilerServices.RuntimeHelpers).GetMethod("GetObjectValue")); };
			// A variable captured by the nearest generic scope lives in a field of that scope's
			// closure, not in a local. If the current context is nested inside that scope, the
			// store is emitted again with the scope itself as context.
			var この構築情報がステートか = ((DelegatingContext)構築情報).FindAncestor<GenericScopeContext>();
			if (この構築情報がステートか != null && この構築情報がステートか.IsCaptured(変数))
			{
				if ((object)この構築情報がステートか != 構築情報)
				{
					this.代入する句を出力する(イルジェネレータ, 変数, 値発行, (ScopeContext)この構築情報がステートか);
				}
				else
				{
					// The closure field is created on first use, loaded through arg 0's
					// ClosureField, written, and recorded as captured.
					var 引数を変数にする = この構築情報がステートか.GetOrDefineField(変数, this.GetManagedType(変数.ValueType));

					イルジェネレータ.Emit(OpCodes.Ldarg_0);
					イルジェネレータ.Emit(OpCodes.Ldfld, この構築情報がステートか.ClosureField);
					値発行(引数を変数にする.FieldType);
					イルジェネレータ.Emit(OpCodes.Stfld, 引数を変数にする);
					この構築情報がステートか.AddCapturedVariable(変数);
				}
			}
			else if (変数 is PLocalVariable)
			{
				var 局所変数 = 変数 as PLocalVariable;
				var 局所変数の型 = this.GetManagedType(局所変数.ValueType);
				値発行(局所変数の型);

				LocalBuilder 局所変数設定内容;
				// A local is declared on its first store and reused afterwards. Its name is
				// written to the symbols only when PDB output is on.
				if (!((EmitContext)構築情報).TryGetLocal(局所変数, out 局所変数設定内容))
				{
					局所変数設定内容 = 構築情報.DeclareLocal(イルジェネレータ, 局所変数の型, 局所変数);

					if (this.Options.OutputPdb)
					{
						局所変数設定内容.SetLocalSymInfo(局所変数.Name);
					}
				}

				イルジェネレータ.Emit(OpCodes.Stloc, 局所変数設定内容);
			}
			else if (変数 is PInnerVariable)
			{
				var 型 = this.GetManagedType(変数.ValueType);
				値発行(型);
				// Inner variables share the innerLocals table, so only the first store declares
				// their local.
				if (!innerLocals.ContainsKey((PInnerVariable)変数))
				{
					innerLocals.Add((PInnerVariable)変数, イルジェネレータ.DeclareLocal(型));
				}
				イルジェネレータ.Emit(OpCodes.Stloc, innerLocals[(PInnerVariable)変数]);
			}
			else if (変数 is PArgVariable)
			{
				var 引数変数 = 変数 as PArgVariable;
				var 引数位置 = 構築情報.GetArgIndex(引数変数);
				var 型 = this.GetManagedType(引数変数.ValueType);

				// A by-ref argument holds an address: the address is pushed, then the value, and
				// 値をポインタ化する stores through it.
				if (引数変数.IsByRef)
				{
					ILEmitHelper.EmitLoadArgument(イルジェネレータ, 引数位置);
					値発行(型);
					this.値をポインタ化する(イルジェネレータ, 型, true);
				}
				else
				{
					値発行(型);
					イルジェネレータ.Emit(OpCodes.Starg, 引数位置);
				}
			}
			else if (変数 is フィールド変数定義)
			{
				var フィールド変数 = 変数 as フィールド変数定義;
				var 処理単位 = 構築情報.GetFieldBuilder(フィールド変数);
				if (処理単位.IsStatic)
				{
					// For a static field, EmitReferredFileEntry is emitted before the value is
					// pushed.
					EmitReferredFileEntry(イルジェネレータ, フィールド変数, 構築情報);
					値発行(処理単位.FieldType);
					イルジェネレータ.Emit(OpCodes.Stsfld, 処理単位);
				}
				else
				{
					// Inside a generic scope, an instance field is reached through the closure
					// field instead of directly through arg 0, and the field is recorded as
					// captured.
					if (この構築情報がステートか != null)
					{
						イルジェネレータ.Emit(OpCodes.Ldarg_0);
						イルジェネレータ.Emit(OpCodes.Ldfld, この構築情報がステートか.ClosureField);
						値発行(処理単位.FieldType);
						イルジェネレータ.Emit(OpCodes.Stfld, 処理単位);
						この構築情報がステートか.AddCapturedVariable(変数);
						return;
					}
					else
					{
						イルジェネレータ.Emit(OpCodes.Ldarg_0);
						値発行(処理単位.FieldType);
						イルジェネレータ.Emit(OpCodes.Stfld, 処理単位);
					}
				}
			}
		}

		/// <summary>
		/// The local is read through a ConvertedLocalLoader, whose EmitConvertedLocal pushes it for
		/// the requested type.
		/// </summary>
		private void 代入する句を出力する(ILGenerator イルジェネレータ, PVariable 変数, LocalBuilder 値, ScopeContext 構築情報)
		{
			var 処理 = new ConvertedLocalLoader();
			処理.Il = イルジェネレータ;
			処理.Local = 値;
			this.代入する句を出力する(処理.Il, 変数, new Action<Type>(処理.EmitConvertedLocal), 構築情報);
		}

		/// <summary>
		/// Stores a local into a target after UnwrapPhrase has reduced the target to its actual
		/// shape. Only variables, member access and function-style targets emit a store; any other
		/// shape emits nothing.
		/// </summary>
		private void 句へ代入する(ILGenerator イルジェネレータ, IPhrase 代入先, LocalBuilder 値, ScopeContext 構築情報)
		{
			var 処理 = new DefaultLocalLoader();
			処理.Il = イルジェネレータ;
			処理.Local = 値;
			this.UnwrapPhrase(ref 代入先);
			if (代入先 is IVariableToken)
			{
				var 変数 = (代入先 as IVariableToken).Variable;
				this.代入する句を出力する(処理.Il, 変数, 処理.Local, 構築情報);
				return;
			}
			if (代入先 is ObjectAccessPhrase)
			{
				this.添字アクセスの代入を出力する(処理.Il, null, 代入先, new Action<Type>(処理.EmitLocalWithDefault), 構築情報);
				return;
			}
			if (代入先 is MathFunctionStylePhrase)
			{
				var 関数句 = 代入先 as MathFunctionStylePhrase;
				this.要素へ代入する(処理.Il, 関数句.FunctionName, 関数句.ParameterPhrase, false, new Action<Type>(処理.EmitLocalCast), 構築情報);
			}
		}

		private void 対象限定文を出力する(ILGenerator イルジェネレータ, IStatement 文, ScopeContext 構築情報)
		{
			_ = (対象限定文)文;
		}

		/// <summary>
		/// The returned value is converted to the enclosing generic scope's type parameter when
		/// inside such a scope; otherwise it is converted to the procedure's declared return type.
		/// </summary>
		private void 返す文を出力する(ILGenerator イルジェネレータ, IStatement 文, ScopeContext 構築情報)
		{
			var 返す文 = 文 as 返す文;
			var 値なし = false;
			if (返す文.ReturnPhrase != null)
			{
				var 手順戻り値処理系 = ((DelegatingContext)構築情報).FindAncestor<GenericScopeContext>();
				Type 戻り値型;
				if (手順戻り値処理系 == null)
				{
					戻り値型 = this.GetManagedType(((手順定義)構築情報.GetProcedure()).ReturnValueType);
				}
				else
				{
					戻り値型 = 手順戻り値処理系.GetTypeParameter();
				}
				this.EmitConvertedPhrase(イルジェネレータ, 返す文.ReturnPhrase, 戻り値型, 構築情報);

				// A value-type result is stored into a fresh local and loaded back.
				if (戻り値型.IsValueType)
				{
					var 戻り値が代入された変数 = イルジェネレータ.DeclareLocal(戻り値型);
					イルジェネレータ.Emit(OpCodes.Stloc, 戻り値が代入された変数);
					イルジェネレータ.Emit(OpCodes.Ldloc, 戻り値が代入された変数);
				}

				// A result of a generic-parameter type gets unbox.any to that parameter.
				if (戻り値型.IsGenericParameter)
				{
					イルジェネレータ.Emit(OpCodes.Unbox_Any, 戻り値型);
				}
			}
			else if (構築情報.GetProcedure().Kind == Procedure.ProcedureKinds.Function || ((手順定義)構築情報.GetProcedure()).HasReturnValue)
			{
				// NOTE: 値を返していない箇所の保証
				イルジェネレータ.Emit(OpCodes.Ldnull);
			}
			else
			{
				値なし = true;
			}

			// After ret, the scope is marked closed; a procedure and the main code leave their statement's try block to their end.
			var 手順 = ((DelegatingContext)構築情報).FindAncestor<ProcedureContext>();
			KeyValuePair<Label, LocalBuilder> 終わり;
			// procedureEnds maps a procedure's context to its end label and, when the method gives
			// a value, a result local. The CLR does not allow ret inside a try block, so the value
			// is stored and control leaves to the end label.
			if (手順 != null && procedureEnds.TryGetValue(手順, out 終わり))
			{
				if (終わり.Value != null)
				{
					// A bare 「返す」 in a procedure whose method gives a value gives それ, as the procedure's end does.
					if (値なし)
					{
						EmitItAsObject(イルジェネレータ, 構築情報);
					}
					イルジェネレータ.Emit(OpCodes.Stloc, 終わり.Value);
				}
				イルジェネレータ.Emit(OpCodes.Leave, 終わり.Key);
			}
			else
			{
				// With no recorded end, a plain ret returns whatever is on the stack.
				イルジェネレータ.Emit(OpCodes.Ret);
			}
			構築情報.IsClosed = true;
		}

		private void 抜ける文を出力する(ILGenerator イルジェネレータ, IStatement 文, ScopeContext 構築情報)
		{
			var このラベル = 構築情報.ExitLabel;
			// Exit leaves (its statement's try block) to the scope's exit label and closes the scope.
			イルジェネレータ.Emit(OpCodes.Leave, このラベル);
			構築情報.IsClosed = true;
		}

		private void 続ける文を出力する(ILGenerator イルジェネレータ, IStatement 文, ScopeContext 構築情報)
		{
			var このラベル = 構築情報.EntryLabel;
			// Continue leaves (its statement's try block) to the scope's entry label and closes the scope.
			イルジェネレータ.Emit(OpCodes.Leave, このラベル);
			構築情報.IsClosed = true;
		}

		private void 参照文を出力する(ILGenerator イルジェネレータ, IStatement 文, ScopeContext 構築情報)
		{
			var 参照文 = (使う文)文;
			// When the use statement names a Landero file, that file's method is looked up in the
			// module's methodBuilders and called with arg 0. If the file has no method there,
			// nothing is emitted; any other use statement emits its sentence as an expression.
			var 対象産物構築情報 = ((DelegatingContext)構築情報).FindAncestor<ModuleContext>();
			var 参照プロデューサーファイル = 参照文.ReferLanderoFile;
			if (参照プロデューサーファイル != null)
			{
				MethodBuilder メソッド参照情報;
				if (対象産物構築情報.methodBuilders.TryGetValue(参照プロデューサーファイル, out メソッド参照情報))
				{
					イルジェネレータ.Emit(OpCodes.Ldarg_0);
					イルジェネレータ.EmitCall(OpCodes.Call, メソッド参照情報, null);
				}
			}
			else
			{
				TryEmitExpression(イルジェネレータ, (IPhrase)参照文.Sentence, 構築情報);
			}
		}

		/// <summary>
		/// The change statement is emitted by EmitAssignment, with its 対象 as the target and its 内容
		/// as the value.
		/// </summary>
		private void 変える文を出力する(ILGenerator イルジェネレータ, IStatement 文, ScopeContext 構築情報)
		{
			var 変える文 = 文 as 変える文;

			this.EmitAssignment(イルジェネレータ, 変える文.対象, 変える文.内容, 構築情報);
		}
	}
}
