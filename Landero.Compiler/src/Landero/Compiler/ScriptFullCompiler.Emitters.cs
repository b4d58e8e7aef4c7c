using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using App.Text;
using CodeGen;
using CodeGen.Scopes;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Statement;
using Landero.TypeModel;

namespace Landero.Compiler
{
	/// <summary>
	/// Emitters for the statement and phrase kinds that neither 005's parts nor 030's hold in a
	/// form over 005's contexts: literals, variables, operators and the control statements. What
	/// each does follows the interpreter (Converters/Engine.*.cs).
	/// </summary>
	public sealed partial class ScriptFullCompiler
	{
		#region 定数・変数
		private bool EmitNumberToken(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			var number = (数値字句)phrase;
			return EmitNumberConstant(il, GetEmitteringPType(phrase, scope), number);
		}

		/// <summary>
		/// Pushes a number written in the script as a constant of the given numeric type; a whole number past 2^53
		/// (9007199254740993) keeps its last digits, which a double loses; so does a 固定小数 (18446744073709551615 was 18446744073709600000).
		/// </summary>
		private bool EmitNumberConstant(ILGenerator il, Type type, 数値字句 number)
		{
			if (number is 数値字句<decimal> && type == WKTypes.Decimal)
			{
				var bits = decimal.GetBits(((数値字句<decimal>)number).NumberValue);
				foreach (var part in new[] { bits[0], bits[1], bits[2], bits[3] < 0 ? 1 : 0, bits[3] >> 16 & 0xFF }) ILUtils.EmitFastInt(il, part);
				il.Emit(OpCodes.Newobj, typeof(decimal).GetConstructor(new[] { typeof(int), typeof(int), typeof(int), typeof(bool), typeof(byte) }));
				return true;
			}
			if (number is 数値字句<long> && (type == WKTypes.Long || type == WKTypes.Decimal))
			{
				il.Emit(OpCodes.Ldc_I8, ((数値字句<long>)number).NumberValue);
				if (type == WKTypes.Decimal) il.Emit(OpCodes.Newobj, typeof(decimal).GetConstructor(new Type[] { typeof(long) }));
				return true;
			}
			return EmitNumberConstant(il, type, number.ToDouble());
		}

		/// <summary>
		/// Pushes value as a constant of the given numeric type; false (nothing pushed) for any other
		/// type.
		/// </summary>
		private bool EmitNumberConstant(ILGenerator il, Type type, double value)
		{
			// A fraction is rounded as the interpreter's Convert rounds it (窓の高さを200.7とする sets 201).
			if (type == WKTypes.Int || type == WKTypes.Boolean) { ILUtils.EmitFastInt(il, (int)Math.Round(value)); return true; }
			// Past a short's range is an OverflowException when run (「70000を短整数として書き込む」 was written wrapped).
			if (type == WKTypes.Short) { ILUtils.EmitFastInt(il, (int)value); EmitConversion(il, type, WKTypes.Int); return true; }
			if (type == WKTypes.Long) { il.Emit(OpCodes.Ldc_I8, (long)value); return true; }
			if (type == WKTypes.Float) { il.Emit(OpCodes.Ldc_R4, (float)value); return true; }
			if (type == WKTypes.Double) { il.Emit(OpCodes.Ldc_R8, value); return true; }
			if (type == WKTypes.Decimal)
			{
				il.Emit(OpCodes.Ldc_R8, value);
				il.Emit(OpCodes.Newobj, typeof(decimal).GetConstructor(new Type[] { typeof(double) }));
				return true;
			}
			return false;
		}

		/// <summary>
		/// A text phrase gives its text, as the interpreter reads it (Engine.VariableImmediate's
		/// EvaluateText): a quoted text the text between the quotes, 「」 the empty text; any other
		/// its ActualText.
		/// </summary>
		private bool EmitText(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			il.Emit(OpCodes.Ldstr, (phrase is 文字列定数句 ? ((文字列定数句)phrase).inner : phrase.ActualText) ?? string.Empty);
			return true;
		}

		/// <summary>
		/// A word left unknown that names a variable declared later (「Lは、7」 in a procedure, L read in the main code) is that
		/// variable, the procedure's, the 種類's or the main code's (read in a referred file's procedure), as the interpreter reads the word (EvaluateUnknownWord); any other word is itself.
		/// </summary>
		private IPhrase UnknownWordAsVariable(IPhrase phrase, ScopeContext scope)
		{
			var word = phrase as 未知語字句;
			PVariable variable = null;
			if (word != null && word.ActualPhrase == null && (scope.GetProcedure()?.LocalVariables.TryGetVariable(word.Text, out variable) == true || (scope.GetTypeModel() as Construct)?.TryGetVariable(word.Text, out variable) == true
				|| rootFile.Global.TryGetVariable(word.Text, out variable)))
			{
				word.SetActualVariable(variable);
			}
			return word?.ActualPhrase ?? phrase;
		}

		/// <summary>
		/// それ: the value the scope holds as its current value, or null when there is none.
		/// </summary>
		private bool EmitItValue(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			var current = scope.GetScope();
			if (current == null)
			{
				il.Emit(OpCodes.Ldnull);
				return true;
			}
			current(il, null, scope);
			return true;
		}

		/// <summary>
		/// それ as an object: what a procedure with no 返す gives at its end or at a bare 「返す」, as the interpreter's ProcedureInvoker does.
		/// </summary>
		private void EmitItAsObject(ILGenerator il, ScopeContext scope)
		{
			EmitItValue(il, null, scope);
			EmitConversion(il, WKTypes.Object, scope.GetScope() == null ? WKTypes.Object : scope.GetStorageType());
		}

		/// <summary>The object on the stack, or それ when it is null (a call giving nothing leaves それ, as in the interpreter).</summary>
		private void EmitValueOrIt(ILGenerator il, ScopeContext scope)
		{
			var given = il.DefineLabel();
			il.Emit(OpCodes.Dup);
			il.Emit(OpCodes.Brtrue, given);
			il.Emit(OpCodes.Pop);
			EmitItAsObject(il, scope);
			il.MarkLabel(given);
		}

		private bool EmitVariable(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			return TryEmitVariableToken(il, ((IVariableToken)phrase).Variable, scope, false);
		}

		/// <summary>
		/// A type written as a value (「ミケは猫」) stands for its shared object: a 種類 of the script,
		/// a static or a global type through EmitLoadTarget (as 001's binder.GetStaticObject&lt;メイン画面&gt;());
		/// another plug-in type that can be made without arguments gives a new object (as the
		/// interpreter's EvaluateTypeToken).
		/// </summary>
		private bool EmitTypeValue(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			var type = ((IPTypeToken)phrase).LanderoType;
			if (type is Construct || type.IsStatic || type.IsGlobalClass)
			{
				return EmitLoadTarget(il, type);
			}
			var constructor = type is PTypeManaged && !type.ManagedType.IsAbstract ? type.ManagedType.GetConstructor(Type.EmptyTypes) : null;
			if (constructor == null)
			{
				// A structure (「期間は、日時期間形式」) is its empty value, as the interpreter makes it (null was stored in it: a Mono JIT assertion).
				if (!(type is PTypeManaged) || !type.ManagedType.IsValueType) return false;
				var empty = il.DeclareLocal(type.ManagedType);
				il.Emit(OpCodes.Ldloca, empty);
				il.Emit(OpCodes.Initobj, type.ManagedType);
				il.Emit(OpCodes.Ldloc, empty);
				return true;
			}
			il.Emit(OpCodes.Newobj, constructor);
			return true;
		}

		/// <summary>
		/// 「ミケの満腹」: the field of a 種類 of the script read from its receiver (a static field
		/// alone), as 添字アクセスの代入を出力する stores it; a field of another type is read at run time.
		/// </summary>
		private bool EmitFieldAccess(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			var access = (フィールドアクセス句)phrase;
			var field = access.FieldVariable;
			if (!(field.DeclaringType is Construct))
			{
				il.Emit(OpCodes.Ldsfld, hostField);
				TryEmitExpression(il, access.ReceiverPhrase, scope);
				il.Emit(OpCodes.Ldstr, access.MemberPhrase.ActualText);
				il.Emit(OpCodes.Callvirt, getMemberValue);
				return true;
			}
			var builder = ((EmitContext)constructBuilders[(Construct)field.DeclaringType]).GetFieldBuilder(field);
			if (!builder.IsStatic)
			{
				EmitValueLoad(il, access.ReceiverPhrase, field.DeclaringType, scope);
			}
			il.Emit(builder.IsStatic ? OpCodes.Ldsfld : OpCodes.Ldfld, builder);
			return true;
		}

		private bool EmitInnerPhrase(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			EmitPhrase(il, ((囲い句)phrase).ActualPhrase, scope);
			return true;
		}

		private void EmitVariableLoad(ILGenerator il, PVariable variable, ScopeContext scope)
		{
			TryEmitVariableToken(il, variable, scope, false);
		}

		/// <summary>
		/// Loads a variable's value, or with asAddress its address when it holds a value type (the
		/// receiver form an instance call on a value type needs).
		/// </summary>
		private bool TryEmitVariableToken(ILGenerator il, PVariable variable, ScopeContext scope, bool asAddress)
		{
			var type = GetManagedType(variable.ValueType);
			asAddress = asAddress && type.IsValueType;
			var closure = ((DelegatingContext)scope).FindAncestor<GenericScopeContext>();
			if (closure != null && closure.IsCaptured(variable))
			{
				var field = closure.GetOrDefineField(variable, type);
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldfld, closure.ClosureField);
				il.Emit(asAddress ? OpCodes.Ldflda : OpCodes.Ldfld, field);
				return true;
			}
			if (variable is PLocalVariable)
			{
				LocalBuilder local;
				if (!((EmitContext)scope).TryGetLocal((PLocalVariable)variable, out local))
				{
					// A variable read before any store gets its slot here and reads its default.
					local = scope.DeclareLocal(il, type, (PLocalVariable)variable);
				}
				il.Emit(asAddress ? OpCodes.Ldloca : OpCodes.Ldloc, local);
			}
			else if (variable is PInnerVariable && innerLocals.ContainsKey((PInnerVariable)variable))
			{
				il.Emit(asAddress ? OpCodes.Ldloca : OpCodes.Ldloc, innerLocals[(PInnerVariable)variable]);
			}
			else if (variable is PArgVariable)
			{
				var argument = (PArgVariable)variable;
				var index = scope.GetArgIndex(argument);
				if (asAddress && !argument.IsByRef)
				{
					il.Emit(OpCodes.Ldarga, index);
					return true;
				}
				ILEmitHelper.EmitLoadArgument(il, index);
				if (argument.IsByRef && !asAddress)
				{
					値をポインタ化する(il, type, false);
				}
			}
			else if (variable is フィールド変数定義)
			{
				var field = scope.GetFieldBuilder((フィールド変数定義)variable);
				if (field.IsStatic)
				{
					EmitReferredFileEntry(il, (フィールド変数定義)variable, scope);
					il.Emit(asAddress ? OpCodes.Ldsflda : OpCodes.Ldsfld, field);
					return true;
				}
				il.Emit(OpCodes.Ldarg_0);
				if (closure != null)
				{
					il.Emit(OpCodes.Ldfld, closure.ClosureField);
				}
				il.Emit(asAddress ? OpCodes.Ldflda : OpCodes.Ldfld, field);
			}
			else
			{
				il.Emit(OpCodes.Ldnull);
			}
			return true;
		}

		/// <summary>A top-level variable of a referred file is read or set after that file's main code ran (once), as the Launcher does on the first use.</summary>
		private void EmitReferredFileEntry(ILGenerator il, フィールド変数定義 variable, EmitContext scope)
		{
			var file = ((Construct)variable.DeclaringType).LanderoFile;
			var module = scope.FindAncestor<ModuleContext>();
			MethodBuilder fileEntry;
			if (file != scope.SourceFile() && module.methodBuilders.TryGetValue(file, out fileEntry))
			{
				il.Emit(OpCodes.Ldsfld, staticFieldsByType[module.SourceFile().Global]);
				il.Emit(OpCodes.Call, fileEntry);
			}
		}

		/// <summary>
		/// Reads (store false) or writes (store true) a value of the given type through the address
		/// on the stack.
		/// </summary>
		private void 値をポインタ化する(ILGenerator il, Type type, bool store)
		{
			il.Emit(store ? OpCodes.Stobj : OpCodes.Ldobj, type);
		}

		private bool EmitArrayLiteral(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			// The elements go in as they are (一括追加), as the interpreter holds them (EvaluateArray): an array among them is that array,
			// not the copy the 配列(object[]) constructor stores, so 「L={B}」 then 「Lの1の2を7とする」 sets B's element.
			il.Emit(OpCodes.Newobj, WKTypes.配列.GetConstructor(Type.EmptyTypes));
			il.Emit(OpCodes.Dup);
			EmitPhraseArray(il, scope, ((配列句)phrase).ActualPhrases, WKTypes.ILanderoValue);
			il.Emit(OpCodes.Callvirt, WKTypes.配列.GetMethod("一括追加", new Type[] { WKTypes.ILanderoValue.MakeArrayType() }));
			return true;
		}

		/// <summary>
		/// 「{りんご=12,なし=7}」: a 辞書 given each entry, a key written as a word or text being that text (as 辞書.FromConstant).
		/// </summary>
		private bool EmitDictionaryLiteral(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			var dictionary = (辞書定数句)phrase;
			il.Emit(OpCodes.Newobj, WKTypes.辞書.GetConstructor(Type.EmptyTypes));
			for (int i = 0; i < dictionary.Values.Length; i++)
			{
				il.Emit(OpCodes.Dup);
				string key = dictionary.GetKeyString(i);
				if (key != null)
				{
					il.Emit(OpCodes.Ldstr, key);
					EmitConversion(il, WKTypes.ILanderoValue, WKTypes.String);
				}
				else
				{
					EmitConvertedPhrase(il, dictionary.Keys[i], WKTypes.ILanderoValue, scope);
				}
				EmitConvertedPhrase(il, dictionary.Values[i], WKTypes.ILanderoValue, scope);
				il.Emit(OpCodes.Callvirt, WKTypes.辞書.GetMethod("設定"));
			}
			return true;
		}

		private bool EmitJoinedText(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			il.Emit(OpCodes.Ldstr, string.Empty);
			foreach (IPhrase part in ((連結文字列句)phrase).Phrases)
			{
				// A text with [ ] embedded holds its own quotes.
				if (part == null || PPhrase.IsWhiteSpace(part) || part is アンパサンド字句 || part is 括弧字句)
				{
					continue;
				}
				EmitConvertedPhrase(il, part, WKTypes.String, scope);
				il.Emit(OpCodes.Call, typeof(string).GetMethod("Concat", new Type[] { typeof(string), typeof(string) }));
			}
			return true;
		}

		/// <summary>
		/// A sentence (a call by its verb and particles) goes through the scope's dynamic call.
		/// </summary>
		private bool EmitSentenceCall(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			// 「…を利用する」 / 「…を参照する」 loaded their plug-in or file when the script was parsed;
			// they do nothing when run, as in the interpreter.
			var reserved = (phrase as IPrototypeExpression)?.PVerb as 予約動詞語;
			if (reserved != null && (reserved.VerbType == ReservedVerbs.利用 || reserved.VerbType == ReservedVerbs.参照))
			{
				return false;
			}
			Label? counted = EmitCountOfUnknown(il, phrase as IPrototypeExpression, null, GetEmitteringPType(phrase, scope), scope);
			bool called = EmitPrototypeCall(il, phrase, phrase as IPrototypeExpression, scope);
			if (counted != null) il.MarkLabel(counted.Value);
			return called;
		}
		#endregion

		#region 演算
		private bool EmitBinaryExpression(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			var expression = (二項演算式)phrase;
			var resultType = GetEmitteringPType(phrase, scope);
			var compare = expression.OperatorPhrase as ICompareOperator;
			if (compare != null)
			{
				if (compare.CompareType == OperatorTypes.And || compare.CompareType == OperatorTypes.Or)
				{
					// The right side is evaluated only when the left side does not decide.
					var end = il.DefineLabel();
					EmitConvertedPhrase(il, expression.LeftPhrase, WKTypes.Boolean, scope);
					il.Emit(OpCodes.Dup);
					il.Emit(compare.CompareType == OperatorTypes.Or ? OpCodes.Brtrue : OpCodes.Brfalse, end);
					il.Emit(OpCodes.Pop);
					EmitConvertedPhrase(il, expression.RightPhrase, WKTypes.Boolean, scope);
					il.MarkLabel(end);
				}
				else
				{
					EmitComparison(il, scope, expression.LeftPhrase, expression.RightPhrase, compare.CompareType);
				}
				EmitConversion(il, resultType, WKTypes.Boolean);
				return true;
			}
			bool numbers = IsKnownNumber(expression.LeftPhrase, scope) && IsKnownNumber(expression.RightPhrase, scope);
			// An operand holding no number is #130; in a phrase of another statement a 例外監視 reads it as 127 (RdrCallSite.ToNumber).
			bool inPhrase = phrase != bareStatement;
			if (expression.OperatorPhrase is PowerOperatorToken)
			{
				EmitOperand(il, expression.LeftPhrase, WKTypes.Double, scope, inPhrase);
				EmitOperand(il, expression.RightPhrase, WKTypes.Double, scope, inPhrase);
				il.Emit(OpCodes.Call, typeof(Math).GetMethod("Pow"));
				EmitConversion(il, resultType, WKTypes.Double);
				return true;
			}
			var operatorType = GetOperatorType(expression.OperatorPhrase);
			if ((operatorType == OperatorTypes.Plus || operatorType == OperatorTypes.Minus || operatorType == OperatorTypes.Multiply) && !numbers)
			{
				// ＋ on values not known to be numbers is decided at run time, as the interpreter
				// does: two numbers are added (数値.Calc), anything else is joined as text.
				// － and × of two numbers are counted so too (whole numbers stay whole), anything else in double.
				var left = il.DeclareLocal(WKTypes.ILanderoValue);
				var right = il.DeclareLocal(WKTypes.ILanderoValue);
				var text = il.DefineLabel();
				var done = il.DefineLabel();
				EmitConvertedPhrase(il, expression.LeftPhrase, WKTypes.ILanderoValue, scope);
				il.Emit(OpCodes.Stloc, left);
				EmitConvertedPhrase(il, expression.RightPhrase, WKTypes.ILanderoValue, scope);
				il.Emit(OpCodes.Stloc, right);
				il.Emit(OpCodes.Ldloc, left);
				il.Emit(OpCodes.Isinst, typeof(数値));
				il.Emit(OpCodes.Brfalse, text);
				il.Emit(OpCodes.Ldloc, right);
				il.Emit(OpCodes.Isinst, typeof(数値));
				il.Emit(OpCodes.Brfalse, text);
				il.Emit(OpCodes.Ldloc, left);
				il.Emit(OpCodes.Castclass, typeof(数値));
				ILUtils.EmitFastInt(il, (int)operatorType);
				il.Emit(OpCodes.Ldloc, right);
				il.Emit(OpCodes.Castclass, typeof(数値));
				il.Emit(OpCodes.Callvirt, typeof(数値).GetMethod("Calc"));
				il.Emit(OpCodes.Br, done);
				il.MarkLabel(text);
				if (operatorType != OperatorTypes.Plus)
				{
					il.Emit(OpCodes.Ldloc, left);
					EmitConstant(il, inPhrase);
					il.Emit(OpCodes.Call, runtimeType.GetMethod("ToNumber"));
					il.Emit(OpCodes.Ldloc, right);
					EmitConstant(il, inPhrase);
					il.Emit(OpCodes.Call, runtimeType.GetMethod("ToNumber"));
					il.Emit(operatorType == OperatorTypes.Minus ? OpCodes.Sub : OpCodes.Mul);
					il.Emit(OpCodes.Newobj, typeof(倍浮動小数).GetConstructor(new Type[] { typeof(double) }));
					il.Emit(OpCodes.Br, done);
				}
				il.Emit(OpCodes.Ldloc, left);
				il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("ToString", new Type[] { typeof(object) }));
				il.Emit(OpCodes.Ldloc, right);
				il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("ToString", new Type[] { typeof(object) }));
				il.Emit(OpCodes.Call, typeof(string).GetMethod("Concat", new Type[] { typeof(string), typeof(string) }));
				il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("ToLanderoValue"));
				il.MarkLabel(done);
				EmitConversion(il, resultType, WKTypes.ILanderoValue);
				return true;
			}
			// Whole numbers count in long, everything else in double; ÷ always gives a real
			// quotient and 除余算 (the whole quotient) is floored.
			bool whole = IsWholeNumber(GetEmitteringPType(expression.LeftPhrase, scope)) && IsWholeNumber(GetEmitteringPType(expression.RightPhrase, scope))
				&& !(operatorType == OperatorTypes.Divide && !(expression.OperatorPhrase is 除余算演算子字句));
			var operandType = whole ? WKTypes.Long : WKTypes.Double;
			EmitOperand(il, expression.LeftPhrase, operandType, scope, inPhrase);
			EmitOperand(il, expression.RightPhrase, whole && (operatorType == OperatorTypes.LeftShift || operatorType == OperatorTypes.RightShift) ? WKTypes.Int : operandType, scope, inPhrase);
			// A real division by zero is an error too, as whole numbers' and the interpreter's are.
			if (!whole && (operatorType == OperatorTypes.Divide || operatorType == OperatorTypes.Remainder))
			{
				var nonZero = il.DefineLabel();
				il.Emit(OpCodes.Dup);
				il.Emit(OpCodes.Ldc_R8, 0.0);
				il.Emit(OpCodes.Bne_Un, nonZero);
				il.Emit(OpCodes.Newobj, typeof(DivideByZeroException).GetConstructor(Type.EmptyTypes));
				il.Emit(OpCodes.Throw);
				il.MarkLabel(nonZero);
			}
			switch (operatorType)
			{
				case OperatorTypes.Plus: il.Emit(OpCodes.Add); break;
				case OperatorTypes.Minus: il.Emit(OpCodes.Sub); break;
				case OperatorTypes.Multiply: il.Emit(OpCodes.Mul); break;
				case OperatorTypes.Divide:
					il.Emit(OpCodes.Div);
					if (!whole && expression.OperatorPhrase is 除余算演算子字句)
					{
						il.Emit(OpCodes.Call, typeof(Math).GetMethod("Floor", new Type[] { typeof(double) }));
					}
					break;
				case OperatorTypes.Remainder: il.Emit(OpCodes.Rem); break;
				case OperatorTypes.LeftShift: il.Emit(OpCodes.Shl); break;
				case OperatorTypes.RightShift: il.Emit(OpCodes.Shr); break;
				default:
					RaiseCompileBreak(StringTable.CachedString193(), expression.OperatorPhrase.ActualText, (EmitContext)scope, phrase.Range);
					break;
			}
			EmitConversion(il, resultType, operandType);
			return true;
		}

		/// <summary>An operand of arithmetic in the given number type; a text (or a value typed at run time) goes through
		/// RdrCallSite.ToNumber, so that one holding no number is #130 as in the interpreter.</summary>
		private void EmitOperand(ILGenerator il, IPhrase phrase, Type type, ScopeContext scope, bool inPhrase = true)
		{
			Type from = GetEmitteringPType(phrase, scope);
			if (from == null || from.IsPrimitive || from == WKTypes.Decimal || IsWholeNumber(from))
			{
				EmitConvertedPhrase(il, phrase, type, scope);
				return;
			}
			EmitConvertedPhrase(il, phrase, WKTypes.Object, scope);
			EmitConstant(il, inPhrase);
			il.Emit(OpCodes.Call, runtimeType.GetMethod("ToNumber"));
			EmitConversion(il, type, WKTypes.Double);
		}

		/// <summary>A whole-number type, .NET's or the script's (a variable holding 9007199254740993 is a 長整数, counted in long as written numbers are).</summary>
		private static bool IsWholeNumber(Type type)
		{
			return type == WKTypes.Int || type == WKTypes.Long || type == WKTypes.Short || type == typeof(整数) || type == typeof(長整数) || type == typeof(短整数);
		}

		/// <summary>The arithmetic the operator token stands for (as the interpreter reads it).</summary>
		private static OperatorTypes GetOperatorType(IPhrase operatorPhrase)
		{
			if (operatorPhrase is 加算演算子字句) return OperatorTypes.Plus;
			if (operatorPhrase is 減算演算子字句) return OperatorTypes.Minus;
			if (operatorPhrase is 乗算演算子字句 || operatorPhrase is バツ字句) return OperatorTypes.Multiply;
			if (operatorPhrase is 除算演算子字句 || operatorPhrase is 除余算演算子字句) return OperatorTypes.Divide;
			if (operatorPhrase is 剰演算子字句) return OperatorTypes.Remainder;
			if (operatorPhrase is 左シフト演算子) return OperatorTypes.LeftShift;
			if (operatorPhrase is 右シフト演算子) return OperatorTypes.RightShift;
			return OperatorTypes.None;
		}

		/// <summary>
		/// Compares two values as script values and leaves a bool.
		/// </summary>
		private void EmitComparison(ILGenerator il, ScopeContext scope, IPhrase left, IPhrase right, OperatorTypes compareType)
		{
			EmitConvertedPhrase(il, left, WKTypes.ILanderoValue, scope);
			EmitConvertedPhrase(il, right, WKTypes.ILanderoValue, scope);
			ILUtils.EmitFastInt(il, (int)compareType);
			il.Emit(OpCodes.Call, runtimeType.GetMethod("Compare", new Type[] { WKTypes.ILanderoValue, WKTypes.ILanderoValue, typeof(OperatorTypes) }));
		}

		private bool EmitSigned(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			var signed = (符号付き句)phrase;
			var resultType = GetEmitteringPType(phrase, scope);
			// － negates a number (not as a truth, which PConverter.Negate does): a whole one in long, any other in double.
			if (signed.Prefix is 減算演算子字句 && signed.Expr.GetPType() is PType number && number.IsNumberType)
			{
				var operandType = IsWholeNumber(GetEmitteringPType(signed.Expr, scope)) ? WKTypes.Long : WKTypes.Double;
				EmitOperand(il, signed.Expr, operandType, scope);
				il.Emit(OpCodes.Neg);
				EmitConversion(il, resultType, operandType);
				return true;
			}
			EmitConvertedPhrase(il, signed.Expr, WKTypes.ILanderoValue, scope);
			var exprType = GetEmitteringPType(signed.Expr, scope);
			if (signed.Prefix is 減算演算子字句 && (exprType == typeof(文字列) || exprType == WKTypes.String))
			{
				// － on a text is #130, as in the interpreter (EvaluateSigned); the null after the throw is never reached.
				il.Emit(OpCodes.Pop);
				il.Emit(OpCodes.Ldc_I4, 130);
				il.Emit(OpCodes.Ldc_I4_1);
				il.Emit(OpCodes.Newarr, WKTypes.Object);
				il.Emit(OpCodes.Dup);
				il.Emit(OpCodes.Ldc_I4_0);
				il.Emit(OpCodes.Ldstr, phrase.ActualText);
				il.Emit(OpCodes.Stelem_Ref);
				il.Emit(OpCodes.Newobj, typeof(LanderoException).GetConstructor(new Type[] { typeof(int), WKTypes.ArrayObject }));
				il.Emit(OpCodes.Throw);
				il.Emit(OpCodes.Ldnull);
			}
			else if (signed.Prefix is 減算演算子字句)
			{
				il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("Negate"));
			}
			EmitConversion(il, resultType, WKTypes.ILanderoValue);
			return true;
		}

		/// <summary>
		/// 「AがBなら」 (日本語条件句): the two sides compared as script values, equal unless the
		/// suffix (〜以上 ...) names another comparison (Engine.Calculator EvaluateJapaneseCondition).
		/// </summary>
		private bool EmitJapaneseCondition(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			var condition = (Landero.Model.日本語条件句)phrase;
			// 「3を倍にして、それが6なら」: the clause before runs first, and its value is それ.
			if (condition.Phrases.Length > 0 && condition.Phrases[0] is 複文句)
			{
				EmitCompoundSetup(il, condition.Phrases[0], scope);
			}
			var compareType = OperatorTypes.Equal;
			var suffixed = condition as Landero.Model.末尾付き日本語条件句;
			if (suffixed != null && suffixed.末尾 != null)
			{
				compareType = suffixed.末尾.CompareType;
			}
			EmitComparison(il, scope, condition.左辺, condition.右辺, compareType);
			return true;
		}

		private bool EmitNotCondition(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			EmitConvertedPhrase(il, ((否定条件句)phrase).式句, WKTypes.Boolean, scope);
			il.Emit(OpCodes.Ldc_I4_0);
			il.Emit(OpCodes.Ceq);
			return true;
		}
		#endregion

		#region 値の変換
		/// <summary>
		/// Converts the value on the stack from one managed type to another: boxing for object,
		/// the script value wrap for ILanderoValue, numeric widening or narrowing between numbers,
		/// and PConverter for everything else.
		/// </summary>
		private static void EmitConversion(ILGenerator il, Type to, Type from)
		{
			if (to == null || to == WKTypes.Void || to == from || to.IsGenericParameter)
			{
				return;
			}
			if (from == null || from == WKTypes.Void)
			{
				from = WKTypes.Object;
			}
			if (to.IsAssignableFrom(from))
			{
				if (from.IsValueType && !to.IsValueType)
				{
					il.Emit(OpCodes.Box, from);
				}
				// A .NET value, array or list held as an object or a text (a plug-in property's Size, the int[] 探す gives, 画布の図形一覧)
				// and a truth (a procedure's 真) are script values, as the interpreter makes them ({300,300}, {2}, {}, ○), and so is a
				// Bitmap (画像効果's ネガポジ反転したもの, 切り取ったもの): the 画像 its members and 保存 are found on.
				if (to == WKTypes.Object && (from.IsValueType && !from.IsPrimitive || from == WKTypes.Boolean || from.IsArray || IsList(from) || from.IsSubclassOf(typeof(System.Drawing.Image))))
					il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreateValue"));
				return;
			}
			// A driver type (ウィンドウ部品 for every Control) stands for the object it drives (ボタン1の親, a Form); EmitDriver finds the driver where a member is used.
			if (typeof(IExtraTypeInfo).IsAssignableFrom(to) && from != WKTypes.Object)
				return;
			if (to.IsPrimitive && from.IsPrimitive)
			{
				// A value out of a short or unsigned type's range is an OverflowException (「-1を符号なし整数として」 was written wrapped),
				// with the text the interpreter's #901 shows: Convert's.
				if (to == WKTypes.Int || to == WKTypes.Boolean) il.Emit(OpCodes.Conv_I4);
				else if (to == WKTypes.Long) il.Emit(OpCodes.Conv_I8);
				else if (to == WKTypes.Short) il.Emit(OpCodes.Call, typeof(Convert).GetMethod("ToInt16", new[] { from }));
				else if (to == WKTypes.Float) il.Emit(OpCodes.Conv_R4);
				else if (to == WKTypes.Double) il.Emit(OpCodes.Conv_R8);
				else if (to == typeof(uint)) il.Emit(OpCodes.Call, typeof(Convert).GetMethod("ToUInt32", new[] { from }));
				else if (to == typeof(ushort)) il.Emit(OpCodes.Call, typeof(Convert).GetMethod("ToUInt16", new[] { from }));
				else if (to == WKTypes.Byte) il.Emit(OpCodes.Call, typeof(Convert).GetMethod("ToByte", new[] { from }));
				else if (to == typeof(ulong)) il.Emit(OpCodes.Call, typeof(Convert).GetMethod("ToUInt64", new[] { from }));
				return;
			}
			if (from.IsValueType)
			{
				il.Emit(OpCodes.Box, from);
			}
			// A value known only when run (a byte[] or a ulong a call bound at run time gives) is joined as its script value too, and so is
			// a .NET object its type's converter makes one of (an Encoding, joined by its name as the 文字エンコーディング shows it).
			if (to == WKTypes.String && (from == WKTypes.Object || from.IsValueType && !from.IsPrimitive || from == WKTypes.Boolean || from.IsArray || IsList(from)
				|| from != WKTypes.String && !WKTypes.ILanderoValue.IsAssignableFrom(from) && PluginManager.TryGetConverter(from, out _)))
				il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreateValue"));
			if (to == WKTypes.ILanderoValue)
			{
				il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("ToLanderoValue"));
			}
			else if (to == WKTypes.String)
			{
				il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("ToString", new Type[] { typeof(object) }));
			}
			else if (WKTypes.ILanderoClass.IsAssignableFrom(to))
			{
				il.Emit(OpCodes.Call, GetGenericConverter("CastTo").MakeGenericMethod(to));
			}
			else
			{
				// A text written in the script goes to a number or truth parameter as the script's text does (「×」 as 真偽値 false,
				// 「１２」 12, 「」 0), not by .NET's Parse (FormatException), and to an array parameter (埋める's object[]) as that text.
				if (from == WKTypes.String && (to.IsPrimitive || to == WKTypes.Decimal || to.IsArray))
					il.Emit(OpCodes.Newobj, WKTypes.文字列.GetConstructor(new[] { WKTypes.String }));
				il.Emit(OpCodes.Call, GetGenericConverter("ConvertTo").MakeGenericMethod(to));
			}
		}

		/// <summary>A .NET List&lt;T&gt; (a plug-in's list of objects).</summary>
		private static bool IsList(Type type)
		{
			return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>);
		}

		private static MethodInfo GetGenericConverter(string name)
		{
			foreach (var method in typeof(PConverter).GetMethods())
			{
				if (method.Name == name && method.IsGenericMethodDefinition)
				{
					return method;
				}
			}
			return null;
		}
		#endregion

		#region 制御文
		/// <summary>
		/// Emits a phrase as a condition (a bool).
		/// </summary>
		private void EmitCondition(ILGenerator il, IPhrase condition, ScopeContext scope)
		{
			EmitConvertedPhrase(il, condition, WKTypes.Boolean, scope);
		}

		/// <summary>
		/// Emits statements in a nested scope that keeps the given jump targets.
		/// </summary>
		private void EmitBlock(ILGenerator il, StatementCollection statements, ScopeContext scope, Label exitLabel, Label entryLabel)
		{
			var block = new LocalScopeContext(scope);
			block.ExitLabel = exitLabel;
			block.EntryLabel = entryLabel;
			EmitStatement(il, statements, block);
		}

		/// <summary>
		/// もし: the cases in order (でない cases inverted), then the else case.
		/// </summary>
		private void EmitIfStatement(ILGenerator il, IStatement statement, ScopeContext scope)
		{
			var ifStatement = (もし文)statement;
			var end = il.DefineLabel();
			// それ after the もし (and in a case after one that gives it) is what the case that ran gave, else それ before it, as when run.
			var kept = il.DeclareLocal(WKTypes.Object);
			EmitItAsObject(il, scope);
			il.Emit(OpCodes.Stloc, kept);
			bool given = false;
			foreach (CaseIf caseIf in ifStatement.CaseList)
			{
				var next = il.DefineLabel();
				EmitCondition(il, caseIf.Condition, scope);
				il.Emit(caseIf.NotCondition ? OpCodes.Brtrue : OpCodes.Brfalse, next);
				given |= EmitCaseBlock(il, caseIf.Statements, scope, kept);
				il.Emit(OpCodes.Br, end);
				il.MarkLabel(next);
				if (given) EmitKeptAsIt(il, scope, kept);
			}
			if (ifStatement.ElseCase != null)
			{
				given |= EmitCaseBlock(il, ifStatement.ElseCase.Statements, scope, kept);
			}
			il.MarkLabel(end);
			if (given) EmitKeptAsIt(il, scope, kept);
		}

		/// <summary>A case of もし; when its statements give それ, it is kept for after the もし. True when they gave it.</summary>
		private bool EmitCaseBlock(ILGenerator il, StatementCollection statements, ScopeContext scope, LocalBuilder kept)
		{
			var before = scope.GetScope();
			EmitBlock(il, statements, scope, scope.ExitLabel, scope.EntryLabel);
			if (scope.GetScope() == before) return false;
			EmitItAsObject(il, scope);
			il.Emit(OpCodes.Stloc, kept);
			return true;
		}

		/// <summary>それ becomes the value kept by EmitCaseBlock.</summary>
		private void EmitKeptAsIt(ILGenerator il, ScopeContext scope, LocalBuilder kept)
		{
			var state = new BlockState { Local = scope.DeclareTemp(il, WKTypes.Object) };
			il.Emit(OpCodes.Ldloc, kept);
			il.Emit(OpCodes.Stloc, state.Local);
			scope.SetScope(new TypeEmitter(state.EmitLoadTemp));
		}

		/// <summary>
		/// A counting loop's start, step, end (a double) or count (a long): a text, or a value whose kind is known only when run,
		/// counts by the number it holds, and one that holds no number is error 130, as in the interpreter (RdrCallSite.ToLoopNumber;
		/// 「たくさん」 was converted unchecked and stepped by 0 for ever, and as a count or an untyped parameter stopped the program
		/// with a FormatException, #901 in 例外監視).
		/// </summary>
		private void EmitLoopNumber(ILGenerator il, IPhrase phrase, ScopeContext scope, Type type = null)
		{
			if (!PType.IsTypeOf(PPhrase.GetActual(phrase).GetPType(), PPrimitiveType.文字列) && GetEmitteringPType(phrase, scope) != WKTypes.Object)
			{
				EmitConvertedPhrase(il, phrase, type ?? WKTypes.Double, scope);
				return;
			}
			EmitConvertedPhrase(il, phrase, WKTypes.String, scope);
			il.Emit(OpCodes.Ldstr, phrase.ActualText);
			il.Emit(OpCodes.Call, runtimeType.GetMethod("ToLoopNumber"));
			if (type == WKTypes.Long) il.Emit(OpCodes.Conv_I8);
		}

		/// <summary>
		/// 繰り返し: counted (LoopCount passes, or InitValue to EndValue by Steps in the CountBound
		/// direction), while/until a condition, endless, or over each element of a collection.
		/// 抜ける jumps to the end, 続ける to the next pass.
		/// </summary>
		private void EmitLoopStatement(ILGenerator il, IStatement statement, ScopeContext scope)
		{
			var loop = (繰り返し文)statement;
			var check = il.DefineLabel();
			var next = il.DefineLabel();
			var exit = il.DefineLabel();
			switch (loop.ForLoopType)
			{
				case 繰り返し文.ForTypes.Count:
				case 繰り返し文.ForTypes.ToNumber:
					{
						var counter = il.DeclareLocal(WKTypes.Double);
						var step = il.DeclareLocal(WKTypes.Double);
						var end = il.DeclareLocal(WKTypes.Double);
						var direction = il.DeclareLocal(WKTypes.Double);
						var passes = il.DeclareLocal(WKTypes.Long);
						var pass = il.DeclareLocal(WKTypes.Long);
						if (loop.InitValue != null) EmitLoopNumber(il, loop.InitValue, scope); else il.Emit(OpCodes.Ldc_R8, 1d);
						il.Emit(OpCodes.Stloc, counter);
						if (loop.Steps != null) EmitLoopNumber(il, loop.Steps, scope); else il.Emit(OpCodes.Ldc_R8, 1d);
						il.Emit(OpCodes.Call, typeof(Math).GetMethod("Abs", new Type[] { typeof(double) }));
						il.Emit(OpCodes.Stloc, step);
						il.Emit(OpCodes.Ldc_I8, -1L);
						il.Emit(OpCodes.Stloc, passes);
						if (loop.ForLoopType == 繰り返し文.ForTypes.Count)
						{
							if (loop.LoopCount != null)
							{
								EmitLoopNumber(il, loop.LoopCount, scope, WKTypes.Long);
								il.Emit(OpCodes.Stloc, passes);
							}
							il.Emit(OpCodes.Ldc_R8, loop.CountBound < 0 ? -1d : 1d);
						}
						else
						{
							EmitLoopNumber(il, loop.EndValue, scope);
							il.Emit(OpCodes.Stloc, end);
							if (loop.CountBound != 0)
							{
								il.Emit(OpCodes.Ldc_R8, loop.CountBound < 0 ? -1d : 1d);
							}
							else
							{
								// Up unless the end lies below the start.
								var up = il.DefineLabel();
								var set = il.DefineLabel();
								il.Emit(OpCodes.Ldloc, end);
								il.Emit(OpCodes.Ldloc, counter);
								il.Emit(OpCodes.Bge, up);
								il.Emit(OpCodes.Ldc_R8, -1d);
								il.Emit(OpCodes.Br, set);
								il.MarkLabel(up);
								il.Emit(OpCodes.Ldc_R8, 1d);
								il.MarkLabel(set);
							}
						}
						il.Emit(OpCodes.Stloc, direction);
						il.Emit(OpCodes.Ldc_I8, 0L);
						il.Emit(OpCodes.Stloc, pass);

						il.MarkLabel(check);
						var bounded = il.DefineLabel();
						var body = il.DefineLabel();
						il.Emit(OpCodes.Ldloc, passes);
						il.Emit(OpCodes.Ldc_I8, 0L);
						il.Emit(OpCodes.Blt, bounded);
						il.Emit(OpCodes.Ldloc, pass);
						il.Emit(OpCodes.Ldloc, passes);
						il.Emit(OpCodes.Bge, exit);
						il.Emit(OpCodes.Br, body);
						il.MarkLabel(bounded);
						if (loop.ForLoopType == 繰り返し文.ForTypes.ToNumber)
						{
							var down = il.DefineLabel();
							il.Emit(OpCodes.Ldloc, direction);
							il.Emit(OpCodes.Ldc_R8, 0d);
							il.Emit(OpCodes.Blt, down);
							il.Emit(OpCodes.Ldloc, counter);
							il.Emit(OpCodes.Ldloc, end);
							il.Emit(OpCodes.Bgt, exit);
							il.Emit(OpCodes.Br, body);
							il.MarkLabel(down);
							il.Emit(OpCodes.Ldloc, counter);
							il.Emit(OpCodes.Ldloc, end);
							il.Emit(OpCodes.Blt, exit);
						}
						il.MarkLabel(body);
						if (loop.CountVariable != null)
						{
							var value = new ConvertedLocalLoader();
							value.Il = il;
							value.Local = counter;
							句へ代入する(il, loop.CountVariable, new Action<Type>(value.EmitConvertedLocal), scope);
						}
						EmitBlock(il, loop.Statements, scope, exit, next);
						il.MarkLabel(next);
						// A body that changed the counter variable moves the loop on from that value.
						if (loop.CountVariable != null)
						{
							EmitConvertedPhrase(il, loop.CountVariable, WKTypes.Double, scope);
							il.Emit(OpCodes.Stloc, counter);
						}
						il.Emit(OpCodes.Ldloc, counter);
						il.Emit(OpCodes.Ldloc, direction);
						il.Emit(OpCodes.Ldloc, step);
						il.Emit(OpCodes.Mul);
						il.Emit(OpCodes.Add);
						// Through decimal, so the counter keeps the decimals written (1, 1.1 … 2 by 0.1) rather than drifting.
						il.Emit(OpCodes.Call, typeof(Convert).GetMethod("ToDecimal", new Type[] { typeof(double) }));
						il.Emit(OpCodes.Call, typeof(decimal).GetMethod("ToDouble", new Type[] { typeof(decimal) }));
						il.Emit(OpCodes.Stloc, counter);
						il.Emit(OpCodes.Ldloc, pass);
						il.Emit(OpCodes.Ldc_I8, 1L);
						il.Emit(OpCodes.Add);
						il.Emit(OpCodes.Stloc, pass);
						il.Emit(OpCodes.Br, check);
						break;
					}
				case 繰り返し文.ForTypes.While:
				case 繰り返し文.ForTypes.Until:
					il.MarkLabel(check);
					il.MarkLabel(next);
					EmitCondition(il, loop.Condition, scope);
					il.Emit(loop.ForLoopType == 繰り返し文.ForTypes.While ? OpCodes.Brfalse : OpCodes.Brtrue, exit);
					EmitBlock(il, loop.Statements, scope, exit, next);
					il.Emit(OpCodes.Br, check);
					break;
				case 繰り返し文.ForTypes.Each:
					{
						// Each element becomes the counter variable's value and the current value
						// (それ) of the pass, held as the temporary whose type それ is read as (not a statement's before the loop).
						var enumerator = il.DeclareLocal(typeof(IEnumerator));
						var element = new BlockState();
						element.Local = scope.DeclareTemp(il, WKTypes.Object);
						EmitConvertedPhrase(il, loop.IterateArray, WKTypes.Object, scope);
						// The value's elements as the interpreter takes them (a .NET collection's, each a script value); a value with none (a number, a text, a 辞書) is #130.
						var iterable = il.DefineLabel();
						il.Emit(OpCodes.Call, GetGenericConverter("ConvertTo").MakeGenericMethod(typeof(IEnumerable)));
						il.Emit(OpCodes.Dup);
						il.Emit(OpCodes.Brtrue, iterable);
						EmitThrowError(il, 130, () => il.Emit(OpCodes.Ldstr, loop.IterateArray.ActualText));
						il.MarkLabel(iterable);
						// The elements are taken first, as in the interpreter, so a body that changes the array does not disturb the passes.
						il.Emit(OpCodes.Call, typeof(System.Linq.Enumerable).GetMethod("Cast").MakeGenericMethod(WKTypes.Object));
						il.Emit(OpCodes.Call, typeof(System.Linq.Enumerable).GetMethod("ToArray").MakeGenericMethod(WKTypes.Object));
						il.Emit(OpCodes.Callvirt, typeof(IEnumerable).GetMethod("GetEnumerator"));
						il.Emit(OpCodes.Stloc, enumerator);
						il.MarkLabel(check);
						il.MarkLabel(next);
						il.Emit(OpCodes.Ldloc, enumerator);
						il.Emit(OpCodes.Callvirt, typeof(IEnumerator).GetMethod("MoveNext"));
						il.Emit(OpCodes.Brfalse, exit);
						il.Emit(OpCodes.Ldloc, enumerator);
						il.Emit(OpCodes.Callvirt, typeof(IEnumerator).GetProperty("Current").GetGetMethod());
						il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreateValue"));
						il.Emit(OpCodes.Stloc, element.Local);
						if (loop.CountVariable != null)
						{
							if (loop.CountVariable is IVariableToken && loop.IterateArray.GetPType()?.ManagedType is Type arrayType && arrayType.IsArray)
								loopElementTypes[((IVariableToken)loop.CountVariable).Variable] = FindPType(arrayType.GetElementType());
							var value = new ConvertedLocalLoader();
							value.Il = il;
							value.Local = element.Local;
							句へ代入する(il, loop.CountVariable, new Action<Type>(value.EmitConvertedLocal), scope);
						}
						var block = new LocalScopeContext(scope);
						block.ExitLabel = exit;
						block.EntryLabel = next;
						block.SetScope(new TypeEmitter(element.EmitLoadTemp));
						EmitStatement(il, loop.Statements, block);
						il.Emit(OpCodes.Br, check);
						break;
					}
				default:
					il.MarkLabel(check);
					il.MarkLabel(next);
					EmitBlock(il, loop.Statements, scope, exit, next);
					il.Emit(OpCodes.Br, check);
					break;
			}
			il.MarkLabel(exit);
		}

		/// <summary>
		/// 代入文 and its verb and property forms: the right side is stored into the left side.
		/// </summary>
		private void EmitAssignStatement(ILGenerator il, IStatement statement, ScopeContext scope)
		{
			if (statement is 代入文)
			{
				EmitAssignment(il, ((代入文)statement).Left, ((代入文)statement).Right, scope);
			}
			else if (statement is AssignVerbStatement)
			{
				EmitAssignment(il, ((AssignVerbStatement)statement).左辺, ((AssignVerbStatement)statement).右辺, scope);
			}
			else if (statement is SetPropertyValueStatement)
			{
				EmitAssignment(il, ((SetPropertyValueStatement)statement).対象, ((SetPropertyValueStatement)statement).内容, scope);
			}
		}

		/// <summary>
		/// Emits the throw of error <paramref name="number"/> with the values the arguments push, one object each
		/// (the LanderoException the interpreter raises there).
		/// </summary>
		private static void EmitThrowError(ILGenerator il, int number, params Action[] arguments)
		{
			il.Emit(OpCodes.Ldc_I4, number);
			il.Emit(OpCodes.Ldc_I4, arguments.Length);
			il.Emit(OpCodes.Newarr, WKTypes.Object);
			for (int i = 0; i < arguments.Length; i++)
			{
				il.Emit(OpCodes.Dup);
				il.Emit(OpCodes.Ldc_I4, i);
				arguments[i]();
				il.Emit(OpCodes.Stelem_Ref);
			}
			il.Emit(OpCodes.Newobj, typeof(LanderoException).GetConstructor(new Type[] { typeof(int), WKTypes.ArrayObject }));
			il.Emit(OpCodes.Throw);
		}

		/// <summary>
		/// Stores the right side into the left side. A new object of a type made into a variable
		/// (「ボタン1は、ボタン」, 「ボタン1をボタンとする」: a plug-in type EmitTypeValue makes without
		/// arguments) answers its events as one made by 作る does.
		/// </summary>
		private void EmitAssignment(ILGenerator il, IPhrase left, IPhrase right, ScopeContext scope)
		{
			left = UnknownWordAsVariable(left, scope);
			// A ＋ decided at run time that gives a text (「合計＋行」, 行 a line read) stored in a number variable is error 115 and the
			// variable keeps its value, as the interpreter refuses it (TryAcceptValue); the joined digits were read back as a number.
			var variable = (left as IVariableToken)?.Variable;
			if (variable?.ValueType?.IsNumberType == true && GetEmitteringPType(right, scope) == WKTypes.ILanderoValue)
			{
				var value = il.DeclareLocal(WKTypes.ILanderoValue);
				var number = il.DefineLabel();
				EmitConvertedPhrase(il, right, WKTypes.ILanderoValue, scope);
				il.Emit(OpCodes.Stloc, value);
				il.Emit(OpCodes.Ldloc, value);
				il.Emit(OpCodes.Isinst, typeof(数値));
				il.Emit(OpCodes.Brtrue, number);
				EmitThrowError(il, 115, () => il.Emit(OpCodes.Ldstr, variable.ValueType.Name), () => il.Emit(OpCodes.Ldstr, variable.Name), () =>
				{
					il.Emit(OpCodes.Ldloc, value);
					il.Emit(OpCodes.Callvirt, typeof(ILanderoValue).GetProperty("LanderoType").GetGetMethod());
					il.Emit(OpCodes.Callvirt, typeof(PType).GetProperty("Name").GetGetMethod());
				});
				il.MarkLabel(number);
				句へ代入する(il, left, value, scope);
				return;
			}
			// So is a whole sum (kept in long) past the 整数 range stored in a 整数 variable: the 長整数 is refused (was #901, Convert's overflow).
			if (variable != null && GetManagedType(variable.ValueType) == typeof(整数) && GetEmitteringPType(right, scope) == WKTypes.Long)
			{
				var fits = il.DefineLabel();
				句へ代入する(il, left, type =>
				{
					EmitConvertedPhrase(il, right, WKTypes.Long, scope);
					il.Emit(OpCodes.Dup);
					il.Emit(OpCodes.Dup);
					il.Emit(OpCodes.Conv_I4);
					il.Emit(OpCodes.Conv_I8);
					il.Emit(OpCodes.Beq, fits);
					EmitThrowError(il, 115, () => il.Emit(OpCodes.Ldstr, variable.ValueType.Name), () => il.Emit(OpCodes.Ldstr, variable.Name), () => il.Emit(OpCodes.Ldstr, PluginManager.ConvertType(typeof(長整数)).Name));
					il.MarkLabel(fits);
					EmitConversion(il, type, WKTypes.Long);
				}, scope);
				return;
			}
			// An element set (「帳(それ)は、7」, 「L(2)を9とする」) makes the value set それ, as the interpreter's ExecuteAssign does for a
			// target それ can refer to (x_full.exe left それ as it was); 「Xは、7」 and 「Lの2は、9」 leave it.
			if (left is IItReferedPhrase)
			{
				var kept = il.DeclareLocal(WKTypes.Object);
				句へ代入する(il, left, type => { EmitConvertedPhrase(il, right, type, scope); il.Emit(OpCodes.Dup); EmitConversion(il, WKTypes.Object, type ?? WKTypes.Object); il.Emit(OpCodes.Stloc, kept); }, scope);
				EmitKeptAsIt(il, scope, kept);
				return;
			}
			句へ代入する(il, left, right, scope);
			var type = (PPhrase.GetActual(right) as IPTypeToken)?.LanderoType;
			if (left is IVariableToken && type is PTypeManaged && !type.IsStatic && !type.IsGlobalClass && !type.ManagedType.IsAbstract && type.ManagedType.GetConstructor(Type.EmptyTypes) != null)
			{
				EmitBindNamedEvents(il, left, type, scope);
				il.Emit(OpCodes.Pop);
			}
		}

		/// <summary>
		/// 分岐: the value is taken once; the first case whose value (any of a comma list) equals
		/// it, or whose condition (〜以上 ...) holds, runs and the statement ends; else the
		/// otherwise case (030 EmitSwitchStatement; comparisons as the interpreter makes them).
		/// </summary>
		private void EmitSwitchStatement(ILGenerator il, IStatement statement, ScopeContext scope)
		{
			var switchStatement = (分岐文)statement;
			var value = il.DeclareLocal(WKTypes.ILanderoValue);
			EmitConvertedPhrase(il, switchStatement.Expression, WKTypes.ILanderoValue, scope);
			il.Emit(OpCodes.Stloc, value);
			var end = il.DefineLabel();
			SwitchCaseBase otherwise = switchStatement.ElseCase;
			foreach (IStatement element in switchStatement.Statements)
			{
				var switchCase = element as SwitchCase;
				if (switchCase == null)
				{
					if (element is SwitchCaseBase && otherwise == null)
					{
						otherwise = (SwitchCaseBase)element;
					}
					continue;
				}
				var next = il.DefineLabel();
				if (switchCase.CasePhrase is カンマ列挙句)
				{
					var matched = il.DefineLabel();
					foreach (IPhrase casePhrase in ((カンマ列挙句)switchCase.CasePhrase).GetElements())
					{
						EmitCaseComparison(il, value, casePhrase, OperatorTypes.Equal, scope);
						il.Emit(OpCodes.Brtrue, matched);
					}
					il.Emit(OpCodes.Br, next);
					il.MarkLabel(matched);
				}
				else if (switchCase.CasePhrase is SwitchConditionPhrase)
				{
					var condition = (SwitchConditionPhrase)switchCase.CasePhrase;
					EmitCaseComparison(il, value, condition.ValuePhrase, condition.CompareType, scope);
					il.Emit(OpCodes.Brfalse, next);
				}
				else
				{
					EmitCaseComparison(il, value, switchCase.CasePhrase, OperatorTypes.Equal, scope);
					il.Emit(OpCodes.Brfalse, next);
				}
				EmitBlock(il, switchCase.Statements, scope, scope.ExitLabel, scope.EntryLabel);
				il.Emit(OpCodes.Br, end);
				il.MarkLabel(next);
			}
			if (otherwise != null)
			{
				EmitBlock(il, otherwise.Statements, scope, scope.ExitLabel, scope.EntryLabel);
			}
			il.MarkLabel(end);
		}

		/// <summary>
		/// Leaves whether the switch value compares to the case value as the operator says.
		/// </summary>
		private void EmitCaseComparison(ILGenerator il, LocalBuilder value, IPhrase casePhrase, OperatorTypes compareType, ScopeContext scope)
		{
			il.Emit(OpCodes.Ldloc, value);
			EmitConvertedPhrase(il, casePhrase, WKTypes.ILanderoValue, scope);
			ILUtils.EmitFastInt(il, (int)compareType);
			il.Emit(OpCodes.Call, runtimeType.GetMethod("Compare", new Type[] { WKTypes.ILanderoValue, WKTypes.ILanderoValue, typeof(OperatorTypes) }));
		}

		/// <summary>
		/// 例外監視: the watched statements in a try block; the 発生した場合 statements in its catch, with
		/// its error variable (エラー情報) holding what was caught: its number, message and line, as the
		/// interpreter gives them (RdrCallSite.CreateErrorInfo).
		/// </summary>
		private void EmitTryStatement(ILGenerator il, IStatement statement, ScopeContext scope)
		{
			var tryStatement = (TryCatchStatement)statement;
			var end = il.BeginExceptionBlock();
			var watched = new LocalScopeContext(scope);
			// Counted while the watched statements run, so an error in them, and in the procedures they call, comes here
			// rather than being reported where it happened (RdrCallSite.ReportError).
			ILUtils.EmitFastInt(il, 1);
			il.Emit(OpCodes.Call, runtimeType.GetMethod("Watch"));
			var depth = il.DeclareLocal(typeof(int));
			il.Emit(OpCodes.Call, runtimeType.GetProperty("Depth").GetGetMethod());
			il.Emit(OpCodes.Stloc, depth);
			il.BeginExceptionBlock();
			EmitStatement(il, tryStatement.TryStatements, watched);
			il.BeginFinallyBlock();
			ILUtils.EmitFastInt(il, -1);
			il.Emit(OpCodes.Call, runtimeType.GetMethod("Watch"));
			// The procedures an error left end here (RdrCallSite.Enter).
			il.Emit(OpCodes.Ldloc, depth);
			il.Emit(OpCodes.Call, runtimeType.GetProperty("Depth").GetSetMethod());
			il.EndExceptionBlock();
			il.BeginCatchBlock(typeof(Exception));
			var error = il.DeclareLocal(typeof(エラー情報));
			il.Emit(OpCodes.Call, runtimeType.GetMethod("CreateErrorInfo"));
			il.Emit(OpCodes.Stloc, error);
			代入する句を出力する(il, tryStatement.ErrorVariable, error, scope);
			if (tryStatement.CatchStatements != null)
			{
				EmitStatement(il, tryStatement.CatchStatements, new LocalScopeContext(scope));
			}
			il.EndExceptionBlock();
		}
		#endregion
	}
}
