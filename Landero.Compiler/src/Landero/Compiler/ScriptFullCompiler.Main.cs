using System;
using System.Collections.Generic;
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
	/// The main part of the full compiler: its state, the tables that send each statement and phrase
	/// kind to its emitter, and the dispatch and value conversion the other parts call. Joined from
	/// 030's older main part (ScriptFullCompiler.cs: fields, constructor, Register*Handlers; .2.cs:
	/// EmitStatements; .4.cs: EmitPhrase), under the names 005's parts call.
	/// </summary>
	public sealed partial class ScriptFullCompiler
	{
		#region 状態
		/// <summary>
		/// オプションパラメータ
		/// </summary>
		public CompileOptions Options = new CompileOptions();

		/// <summary>
		/// コンパイルエラーが発生したときのハンドラ
		/// </summary>
		public event CompileErrorHandler CompileError
		{
			add { breakHandler += value; }
			remove { breakHandler -= value; }
		}

		private CompileErrorHandler breakHandler;
		private int breakCount;
		private int warningCount;

		private ModuleBuilder moduleBuilder;
		private TypeBuilder mainTypeBuilder;
		private TypeBuilder globalTypeBuilder;
		private TypeBuilder stringArrayTypeBuilder;
		private FieldBuilder hostField;
		private ILGenerator constructorIl;
		private ILGenerator staticConstructorIl;
		private MethodBuilder initMethod;
		private LanderoFile rootFile;

		private readonly Dictionary<PType, FieldBuilder> staticFieldsByType = new Dictionary<PType, FieldBuilder>();
		/// <summary>
		/// The variables given a .NET array or list by a plug-in (「S=「a,b,c」を「,」で区切ったもの」, 「一覧は、キャンバス1の図形一覧」),
		/// typed script arrays (HoldsNetArray): their elements (「Sの2」, 「S(3)」) are read and set as a script array's, which the value is at run time.
		/// </summary>
		private readonly HashSet<PVariable> netArrayVariables = new HashSet<PVariable>();
		/// <summary>
		/// The each loops' variables of no written kind that go over a plug-in's .NET array (「表の行一覧のすべての行について」), with the
		/// kind of its elements (データ行): their elements (「行の「名」」) are read by that kind's indexer, as the interpreter finds it.
		/// </summary>
		private readonly Dictionary<PVariable, PType> loopElementTypes = new Dictionary<PVariable, PType>();
		/// <summary>
		/// The local of each variable of a block (例外監視's エラー情報 in a loop), in the one method its block is emitted in.
		/// </summary>
		private readonly Dictionary<PInnerVariable, LocalBuilder> innerLocals = new Dictionary<PInnerVariable, LocalBuilder>();
		private readonly Dictionary<Procedure, MethodBuilder> procedureBuilders = new Dictionary<Procedure, MethodBuilder>();
		private readonly Dictionary<Construct, TypeContext> constructBuilders = new Dictionary<Construct, TypeContext>();
		/// <summary>
		/// A constructor builder for each constructor procedure, whatever its parameters.
		/// </summary>
		private readonly Dictionary<FixedProcedure, ConstructorBuilder> fixedProcedureConstructors = new Dictionary<FixedProcedure, ConstructorBuilder>();
		/// <summary>
		/// The parameterless constructor of each construct that declares none.
		/// </summary>
		private readonly Dictionary<Construct, ConstructorBuilder> constructConstructors = new Dictionary<Construct, ConstructorBuilder>();
		private readonly Dictionary<ConstructEvent, FieldBuilder> eventFields = new Dictionary<ConstructEvent, FieldBuilder>();
		/// <summary>
		/// Closed generic array types made for script arrays, with the script array each stands for.
		/// </summary>
		private readonly Dictionary<Type, PTypeArray> managedTypeMap = new Dictionary<Type, PTypeArray>();
		private readonly HashSet<PType> pluginGlobalTypes = new HashSet<PType>();
		private readonly List<TypeContext> pendingTypes = new List<TypeContext>();
		private readonly Dictionary<string, FieldBuilder> stringArrayFieldsByKey = new Dictionary<string, FieldBuilder>();
		private readonly Dictionary<FieldBuilder, string[]> stringArrayFields = new Dictionary<FieldBuilder, string[]>();
		private static MethodInfo callMethodInfo;
		private static MethodInfo callWithResultMethodInfo;

		private readonly DelegateList<StatementEmitDelegate> statementEmitters = new DelegateList<StatementEmitDelegate>();
		private readonly DelegateList<PhraseEmitDelegate> phraseEmitters = new DelegateList<PhraseEmitDelegate>();
		#endregion

		public ScriptFullCompiler()
		{
			// Both tables are filled here, before any compile call can use them.
			RegisterStatementEmitters();
			RegisterPhraseEmitters();
		}

		/// <summary>What blocks ends, comments and layout emit.</summary>
		private static readonly StatementEmitDelegate emitNothing = (il, statement, scope) => { };

		/// <summary>
		/// The statement kinds the parser produces (the interpreter's table in ScriptEngine keys the
		/// same kinds).
		/// </summary>
		private void RegisterStatementEmitters()
		{
			statementEmitters.Add(PhraseTypes.もし文, EmitIfStatement);
			statementEmitters.Add(PhraseTypes.繰り返し文, EmitLoopStatement);
			statementEmitters.Add(PhraseTypes.分岐文, EmitSwitchStatement);
			statementEmitters.Add(PhraseTypes.代入文, EmitAssignStatement);
			statementEmitters.Add(PhraseTypes.変える文, 変える文を出力する);
			statementEmitters.Add(PhraseTypes.AssignVerbStatement, EmitAssignStatement);
			statementEmitters.Add(PhraseTypes.SetPropertyValueStatement, EmitAssignStatement);
			statementEmitters.Add(PhraseTypes.返す文, 返す文を出力する);
			statementEmitters.Add(PhraseTypes.抜け出す文, 抜ける文を出力する);
			statementEmitters.Add(PhraseTypes.続ける文, 続ける文を出力する);
			statementEmitters.Add(PhraseTypes.TryCatchStatement, EmitTryStatement);
			statementEmitters.Add(PhraseTypes.対象限定文, 対象限定文を出力する);
			statementEmitters.Add(PhraseTypes.使う文, 参照文を出力する);
			statementEmitters.Add(PhraseTypes.AssignEventStatement, 代入する文);
			// A statement the code-keeping parser wrapped to keep its source text is emitted as the statement it wraps.
			statementEmitters.Add(PhraseTypes.GenerateIncomplete, (il, statement, scope) => EmitStatement(il, ((GenerateIncompleteStatement)statement).Statement, scope));
			// Blocks ends, comments and layout emit nothing.
			StatementEmitDelegate nothing = emitNothing;
			statementEmitters.Add(PhraseTypes.ブロック終了文, nothing);
			statementEmitters.Add(PhraseTypes.アノテーション文, nothing);
			statementEmitters.Add(PhraseTypes.コメント字句, nothing);
			statementEmitters.Add(PhraseTypes.一行コメント字句, nothing);
			statementEmitters.Add(PhraseTypes.改行字句, nothing);
			statementEmitters.Add(PhraseTypes.空白字句, nothing);
			statementEmitters.Add(PhraseTypes.インデント空白, nothing);
			statementEmitters.Add(PhraseTypes.句点字句, nothing);
		}

		private void RegisterPhraseEmitters()
		{
			phraseEmitters.Add(PhraseTypes.StaticCall, EmitProcedureCallDefault);
			phraseEmitters.Add(PhraseTypes.DynamicCall, EmitProcedureCall);
			phraseEmitters.Add(PhraseTypes.DynamicCall2, EmitDynamicCall);
			// The parser now makes a NoArgsPrototypePhrase of this kind (the interpreter runs it as a
			// prototype); a bare verb token of it still goes through EmitNoArgsCall.
			phraseEmitters.Add(PhraseTypes.NoArgsProcedureCall, (il, phrase, scope) => phrase is IPrototypeExpression ? EmitSentenceCall(il, phrase, scope) : EmitNoArgsCall(il, phrase, scope));
			phraseEmitters.Add(PhraseTypes.Sentence, EmitSentenceCall);
			phraseEmitters.Add(PhraseTypes.CreateObjectExpression, EmitCreateObject);
			phraseEmitters.Add(PhraseTypes.レシーバ呼出句, EmitSentenceCall);
			phraseEmitters.Add(PhraseTypes.NumberTokenInt, EmitNumberToken);
			phraseEmitters.Add(PhraseTypes.NumberTokenLong, EmitNumberToken);
			phraseEmitters.Add(PhraseTypes.NumberTokenFloat, EmitNumberToken);
			phraseEmitters.Add(PhraseTypes.NumberTokenDouble, EmitNumberToken);
			phraseEmitters.Add(PhraseTypes.NumberTokenDecimal, EmitNumberToken);
			phraseEmitters.Add(PhraseTypes.文字列定数句, EmitText);
			phraseEmitters.Add(PhraseTypes.文字列字句片, EmitText);
			phraseEmitters.Add(PhraseTypes.文字列定数字句, EmitText);
			phraseEmitters.Add(PhraseTypes.StringToken, EmitText);
			phraseEmitters.Add(PhraseTypes.定型句, EmitText);
			phraseEmitters.Add(PhraseTypes.未知語, EmitText);
			phraseEmitters.Add(PhraseTypes.BooleanTrueToken, (il, phrase, scope) => { il.Emit(OpCodes.Ldc_I4_1); return true; });
			phraseEmitters.Add(PhraseTypes.BooleanFalseToken, (il, phrase, scope) => { il.Emit(OpCodes.Ldc_I4_0); return true; });
			phraseEmitters.Add(PhraseTypes.無字句, (il, phrase, scope) => { il.Emit(OpCodes.Ldnull); return true; });
			phraseEmitters.Add(PhraseTypes.検書句, EmitItValue);
			phraseEmitters.Add(PhraseTypes.それ代名詞字句, EmitItValue);
			phraseEmitters.Add(PhraseTypes.これ代名詞字句, (il, phrase, scope) => { il.Emit(OpCodes.Ldarg_0); return true; });
			phraseEmitters.Add(PhraseTypes.自分代名詞字句, (il, phrase, scope) => { il.Emit(OpCodes.Ldarg_0); return true; });
			phraseEmitters.Add(PhraseTypes.継承元代名詞字句, (il, phrase, scope) => { il.Emit(OpCodes.Ldarg_0); return true; });
			// この時 (発生元, イベント) where no event gave one holds nothing, as the interpreter reads it (EvaluateSpecialVariable).
			phraseEmitters.Add(PhraseTypes.SpecialVariableToken, (il, phrase, scope) => scope.GetProcedure()?.GetSpecialVariable(phrase.ActualText, false) is PArgVariable special
				&& scope.GetArgIndex(special) >= 0 && TryEmitVariableToken(il, special, scope, false));
			phraseEmitters.Add(PhraseTypes.VariableToken, EmitVariable);
			phraseEmitters.Add(PhraseTypes.変数宣言句, EmitVariable);
			phraseEmitters.Add(PhraseTypes.丸囲い句, EmitInnerPhrase);
			phraseEmitters.Add(PhraseTypes.DoubleQuotedPhrase, EmitInnerPhrase);
			phraseEmitters.Add(PhraseTypes.四角囲い句, EmitInnerPhrase);
			phraseEmitters.Add(PhraseTypes.実補語句, (il, phrase, scope) => { EmitPhrase(il, ((実補語句)phrase).Expression, scope); return true; });
			phraseEmitters.Add(PhraseTypes.複文句, EmitCompoundStatement);
			phraseEmitters.Add(PhraseTypes.複文条件句, EmitCompoundCondition);
			phraseEmitters.Add(PhraseTypes.二項演算式, EmitBinaryExpression);
			phraseEmitters.Add(PhraseTypes.符号付き句, EmitSigned);
			phraseEmitters.Add(PhraseTypes.否定条件句, EmitNotCondition);
			phraseEmitters.Add(PhraseTypes.日本語条件句, EmitJapaneseCondition);
			phraseEmitters.Add(PhraseTypes.末尾付き日本語条件句, EmitJapaneseCondition);
			phraseEmitters.Add(PhraseTypes.連結文字列句, EmitJoinedText);
			phraseEmitters.Add(PhraseTypes.配列句, EmitArrayLiteral);
			phraseEmitters.Add(PhraseTypes.辞書定数句, EmitDictionaryLiteral);
			phraseEmitters.Add(PhraseTypes.PTypeToken, EmitTypeValue);
			// 「表は、データ表()」: a type with empty () is made as the type written alone; with arguments by its constructor taking them;
			// a 種類 of the script with empty () (「A=人()」) is a new object, as the interpreter makes it (alone it is the shared one).
			phraseEmitters.Add(PhraseTypes.ParameteredType, (il, phrase, scope) =>
			{
				if (((ParameteredTypePhrase)phrase).ParameterPhrase == null && !(((ParameteredTypePhrase)phrase).LanderoType is Construct)) return EmitTypeValue(il, phrase, scope);
				EmitTypeWithArguments(il, (ParameteredTypePhrase)phrase, scope);
				return true;
			});
			phraseEmitters.Add(PhraseTypes.フィールドアクセス句, EmitFieldAccess);
			phraseEmitters.Add(PhraseTypes.ObjectAccess, EmitObjectAccess);
			phraseEmitters.Add(PhraseTypes.設定項目アクセス句, EmitSettingAccess);
			phraseEmitters.Add(PhraseTypes.設定項目名字句, EmitPropertyName);
			phraseEmitters.Add(PhraseTypes.インデクサアクセス句, EmitIndexerAccess);
			phraseEmitters.Add(PhraseTypes.零インデクサアクセス句, EmitZeroIndexerAccess);
			phraseEmitters.Add(PhraseTypes.MathIndexerAccessPhrase, EmitMathIndexerAccess);
			// An element of an element in brackets (「Dの2(1)」), read as the interpreter reads both (EvaluateFunctionStyle).
			phraseEmitters.Add(PhraseTypes.MathFunctionStyle, EmitMathIndexerAccess);
			phraseEmitters.Add(PhraseTypes.序数詞句, EmitOrdinalIndex);
			phraseEmitters.Add(PhraseTypes.主序数詞句, (il, phrase, scope) => { EmitOrdinalReceiver(il, scope, (主序数詞句)phrase); return true; });
			phraseEmitters.Add(PhraseTypes.OrdinalVerb, EmitOrdinalVerb);
			phraseEmitters.Add(PhraseTypes.BaseNoun, EmitVerbPhrase);
			phraseEmitters.Add(PhraseTypes.ComplementBaseNoun, EmitComplementNoun);
			phraseEmitters.Add(PhraseTypes.MultipleParticleDummy, EmitMultiplexArray);
		}

		#region 文と句の振り分け
		/// <summary>
		/// Emits each statement in order and stops once the scope is closed (after a return or a
		/// jump), so nothing after it is emitted. An error of a statement is reported and the code goes on with the next
		/// statement, as the interpreter does (RdrCallSite.ReportError); inside 例外監視, or once the user stopped the
		/// program, it goes on to the enclosing statement, and from the main code's own statements to its end.
		/// </summary>
		internal void EmitStatement(ILGenerator il, StatementCollection statements, ScopeContext scope)
		{
			for (int i = 0; i < statements.Count; i++)
			{
				if (scope.IsClosed)
				{
					break;
				}
				il.BeginExceptionBlock();
				EmitStatement(il, statements[i], scope);
				il.BeginCatchBlock(typeof(Exception));
				var caught = il.DeclareLocal(typeof(Exception));
				il.Emit(OpCodes.Stloc, caught);
				il.Emit(OpCodes.Ldsfld, hostField);
				il.Emit(OpCodes.Ldloc, caught);
				il.Emit(OpCodes.Callvirt, runtimeType.GetMethod("ReportError"));
				var next = il.DefineLabel();
				il.Emit(OpCodes.Brtrue, next);
				if (scope == mainContext)
				{
					il.Emit(OpCodes.Leave, mainEnd);
				}
				else
				{
					il.Emit(OpCodes.Rethrow);
				}
				il.MarkLabel(next);
				il.EndExceptionBlock();
			}
		}

		/// <summary>The phrase being emitted as a statement of its own (「S×2」, 「Xの2」): its errors keep their number (EmitBinaryExpression, RdrCallSite.GetElement).</summary>
		private IPhrase bareStatement;

		private void EmitStatement(ILGenerator il, IStatement statement, ScopeContext scope)
		{
			StatementEmitDelegate emitter;
			statementEmitters.TryGetValue(statement.PhraseType, out emitter);
			// The line an error in the statement reports (RdrCallSite.CreateErrorInfo).
			if (emitter != emitNothing && statement.Range != null)
			{
				ILUtils.EmitFastInt(il, statement.Range.Start.LineNo);
				il.Emit(OpCodes.Call, runtimeType.GetProperty("CurrentLine").GetSetMethod());
			}
			// 「Xを倍にして、それを返す」: the clause before a reserved verb's statement runs first and its value is それ, as before a call.
			var former = ((statement as SpecialStatement)?.Prototype as Sentence)?.Former;
			if (emitter != null && former != null && GetEmitteringPType(former.Expression, scope) == WKTypes.Void)
			{
				EmitPhrase(il, former.Expression, scope);
			}
			else if (emitter != null && former != null)
			{
				EmitCompoundSetup(il, former, scope);
			}
			if (emitter != null)
			{
				emitter(il, statement, scope);
				return;
			}
			var phrase = statement as IPhrase;
			PhraseEmitDelegate phraseEmitter;
			if (phrase != null && phraseEmitters.TryGetValue(statement.PhraseType, out phraseEmitter))
			{
				var valueType = GetEmitteringPType(phrase, scope);
				// A division by zero in a bare calculation (「1÷0」) is error 2, as the interpreter reports it; in a phrase of
				// another statement it is 127 (RdrCallSite.CreateErrorInfo).
				bool bare = statement.PhraseType == PhraseTypes.二項演算式;
				if (bare) il.BeginExceptionBlock();
				bareStatement = phrase;
				// A true result means the handler left a value on the stack. It becomes the value
				// later statements read as それ, held in a temporary.
				if (phraseEmitter(il, phrase, scope) && valueType != WKTypes.Void)
				{
					var state = new BlockState();
					state.Local = scope.DeclareTemp(il, valueType);
					// A call giving nothing when run leaves それ as it was, as in the interpreter (Engine.ExecuteStatements).
					if (valueType == WKTypes.Object && scope.GetScope() != null)
						EmitValueOrIt(il, scope);
					il.Emit(OpCodes.Stloc, state.Local);
					scope.SetScope(new TypeEmitter(state.EmitLoadTemp));
				}
				if (bare)
				{
					il.BeginCatchBlock(typeof(DivideByZeroException));
					il.Emit(OpCodes.Newobj, typeof(LanderoException).GetConstructor(new[] { typeof(Exception) }));
					il.Emit(OpCodes.Throw);
					il.EndExceptionBlock();
				}
				return;
			}
			RaiseCompileBreak(StringTable.CachedString193(), statement.Text, (EmitContext)scope, statement.Range);
		}

		/// <summary>
		/// Emits a phrase and leaves its value, of the type GetEmitteringPType gives, on the stack.
		/// </summary>
		private void EmitPhrase(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			if (phrase == null)
			{
				il.Emit(OpCodes.Ldnull);
				return;
			}
			phrase = UnknownWordAsVariable(phrase, scope);
			PhraseEmitDelegate emitter;
			if (phraseEmitters.TryGetValue(phrase.PhraseType, out emitter))
			{
				// A false return means the handler produced no value, so null is pushed in its place.
				if (!emitter(il, phrase, scope))
				{
					il.Emit(OpCodes.Ldnull);
				}
				return;
			}
			RaiseCompileBreak(StringTable.CachedString193(), phrase.Text, (EmitContext)scope, phrase.Range);
			il.Emit(OpCodes.Ldnull);
		}

		/// <summary>
		/// The managed type of the value EmitPhrase leaves for the phrase.
		/// </summary>
		private Type GetEmitteringPType(IPhrase phrase, ScopeContext scope)
		{
			phrase = UnknownWordAsVariable(phrase, scope);
			if (phrase == null || phrase is 無字句)
			{
				return WKTypes.Object;
			}
			if (phrase is EmptyPhrase || phrase is それ代名詞字句)
			{
				return scope.GetScope() == null ? WKTypes.Object : scope.GetStorageType();
			}
			if (phrase is 囲い句)
			{
				return GetEmitteringPType(((囲い句)phrase).ActualPhrase, scope);
			}
			if (phrase is 実補語句)
			{
				return GetEmitteringPType(((実補語句)phrase).Expression, scope);
			}
			if (phrase is 数値字句)
			{
				return ((数値字句)phrase).GetType().GetGenericArguments()[0];
			}
			// ＋ (－, ×) on values not known to be numbers is decided at run time (EmitBinaryExpression): a number or a text.
			var binary = phrase as 二項演算式;
			if (binary != null && GetOperatorType(binary.OperatorPhrase) is var op && (op == OperatorTypes.Plus || op == OperatorTypes.Minus || op == OperatorTypes.Multiply) && !(IsKnownNumber(binary.LeftPhrase, scope) && IsKnownNumber(binary.RightPhrase, scope)))
			{
				return WKTypes.ILanderoValue;
			}
			// A whole-number variable widened after the sum was typed (WidenFractionTargets) widens the sum it is in.
			var operatorType = binary == null ? OperatorTypes.None : GetOperatorType(binary.OperatorPhrase);
			if ((operatorType == OperatorTypes.Plus || operatorType == OperatorTypes.Minus || operatorType == OperatorTypes.Multiply || operatorType == OperatorTypes.Remainder)
				&& (binary.LeftPhrase.GetPType()?.PrimitiveType == PPrimitiveType.数値 || binary.RightPhrase.GetPType()?.PrimitiveType == PPrimitiveType.数値))
			{
				return GetManagedType(PType.MergeType(binary.LeftPhrase.GetPType(), binary.RightPhrase.GetPType()));
			}
			// Whole numbers widen past 整数 to 長整数 (Engine.Calculator MakeNumber): a whole sum, difference, product or negation is kept in long.
			if ((operatorType == OperatorTypes.Plus || operatorType == OperatorTypes.Minus || operatorType == OperatorTypes.Multiply)
				&& IsWholeNumber(GetEmitteringPType(binary.LeftPhrase, scope)) && IsWholeNumber(GetEmitteringPType(binary.RightPhrase, scope))
				|| phrase is 符号付き句 signed && signed.Prefix is 減算演算子字句 && IsWholeNumber(GetEmitteringPType(signed.Expr, scope)))
			{
				return WKTypes.Long;
			}
			if (phrase is 真偽値字句 || phrase is 否定条件句 || phrase is Landero.Model.日本語条件句 || phrase is 複文条件句)
			{
				return WKTypes.Boolean;
			}
			if (phrase is StaticCallExpression call && call.MethodInfo.HasReturnValue && (call.MethodInfo is 外部手順定義 linked
				? (linked.MethodInfo.Attributes & MethodAttributes.Private) != MethodAttributes.Private : call.MethodInfo.DeclaringType.IsGlobalClass) && GetColonOwners(call, scope).Length > 0)
			{
				return WKTypes.ILanderoValue;
			}
			switch (phrase.PhraseType)
			{
				case PhraseTypes.文字列定数句:
				case PhraseTypes.文字列字句片:
				case PhraseTypes.文字列定数字句:
				case PhraseTypes.StringToken:
				case PhraseTypes.定型句:
				case PhraseTypes.未知語:
				case PhraseTypes.連結文字列句:
					return WKTypes.String;
				case PhraseTypes.これ代名詞字句:
				case PhraseTypes.自分代名詞字句:
					return scope.GetStorageType();
				case PhraseTypes.継承元代名詞字句:
					return GetManagedType(scope.GetTypeModel().InheritType);
				case PhraseTypes.配列句:
				case PhraseTypes.MultipleParticleDummy:
					return WKTypes.配列;
				case PhraseTypes.BaseNoun:
					// Called at run time (TryEmitExpressionWithPVerbAsContext): an object.
					return WKTypes.Object;
				case PhraseTypes.序数詞句:
					// EmitOrdinalIndex leaves the index alone (「表から1行を消す」).
					return GetEmitteringPType(((序数詞句)phrase).Index, scope);
			}
			if (phrase is IVariableToken)
			{
				return GetManagedType(((IVariableToken)phrase).Variable.ValueType);
			}
			return GetManagedType(phrase.GetPType());
		}

		/// <summary>
		/// A phrase the parser types as a number whose value is one: not a ＋ decided at run time, which the parser types so too
		/// (「A＋B」 on two texts is their joined text, so 「A＋B＋1」 joins 1 to it, as in the interpreter).
		/// </summary>
		private bool IsKnownNumber(IPhrase phrase, ScopeContext scope)
		{
			return phrase.GetPType() is PType type && type.IsNumberType && GetEmitteringPType(phrase, scope) != WKTypes.ILanderoValue;
		}

		/// <summary>
		/// Emits a phrase converted to the given managed type; numbers written in the script are
		/// emitted straight in that type.
		/// </summary>
		private void EmitConvertedPhrase(ILGenerator il, IPhrase phrase, Type type, ScopeContext scope)
		{
			if (type == null)
			{
				type = WKTypes.Object;
			}
			var actual = phrase is 囲い句 ? ((囲い句)phrase).ActualPhrase : phrase;
			if (actual is 数値字句 && EmitNumberConstant(il, type, (数値字句)actual))
			{
				return;
			}
			// A type a procedure makes an object of (ウィンドウ.作る's 部品名) is handed as the object's
			// scope names it, as the compiled programs 001 and 002 do (_scope.CreatePTypeName<T>()).
			if (type == typeof(PTypeName) && actual is IPTypeToken)
			{
				Load(il, (DelegatingContext)scope);
				il.Emit(OpCodes.Ldnull);
				il.Emit(OpCodes.Callvirt, constructScopeType.GetMethod("CreatePTypeName").MakeGenericMethod(GetManagedType(((IPTypeToken)actual).LanderoType)));
				return;
			}
			// A word that names no type (「窓へ欄というテキストボックスを作る」) is #305 with the word when run, as the interpreter's
			// PTypeNameInternal.CreateObject fails (x_full.exe gave the procedure null: #901); the null after the throw is never reached.
			if (type == typeof(PTypeName))
			{
				EmitThrowError(il, 305, () => il.Emit(OpCodes.Ldstr, phrase.ActualText));
				il.Emit(OpCodes.Ldnull);
				return;
			}
			// A type word given for an enum parameter (「整数として読み取る」) is the member of that name, as a plain word
			// (「倍精度浮動小数点数として」) is.
			if (type.IsEnum && actual is IPTypeToken)
			{
				il.Emit(OpCodes.Ldstr, actual.ActualText);
				EmitConversion(il, type, WKTypes.String);
				return;
			}
			// A type word given where a type is wanted (「列のデータ型を倍浮動小数とする」), also one read as a noun procedure (整数),
			// is that type, as in the interpreter's ConvertPhrase.
			var typeWord = type != WKTypes.Type ? null : actual is IPTypeToken ? ((IPTypeToken)actual).LanderoType : actual is 名詞手順名字句 ? PluginManager.GetPType(actual.ActualText) : null;
			if (typeWord != null)
			{
				il.Emit(OpCodes.Ldtoken, PTypeManaged.GetCorrespondType(typeWord));
				il.Emit(OpCodes.Call, WKTypes.Type.GetMethod("GetTypeFromHandle"));
				return;
			}
			// A target (図形描画's 「画布の{30,60}へ」) is handed as its receiver and element, as the interpreter's PTargetInternal.
			if (type == typeof(PTarget))
			{
				var access = actual as ObjectAccessPhrase;
				if (access != null) TryEmitExpression(il, access.ReceiverPhrase, scope); else il.Emit(OpCodes.Ldnull);
				TryEmitExpression(il, access != null ? access.MemberPhrase : phrase, scope);
				il.Emit(OpCodes.Newobj, typeof(PTargetRuntime).GetConstructor(new Type[] { WKTypes.Object, WKTypes.Object }));
				return;
			}
			// A procedure of the script named with 手順 (「Bを比べる手順で並べ替える」) is handed as that procedure on the object it is
			// of, as the interpreter's ProcedureDelegate (x_full.exe handed the text, and the sort failed with #901).
			Procedure named = null;
			string name = actual == null ? "" : actual.ActualText;
			if (type == typeof(PDelegate) && name.EndsWith("手順") && ((scope.GetTypeModel() as Construct)?.Procedures.TryGetProcedure(name.Substring(0, name.Length - 2), out named) == true
				|| scope.SourceFile().Global.Procedures.TryGetProcedure(name.Substring(0, name.Length - 2), out named)))
			{
				var method = GetProcedureBuilder(named);
				il.Emit(OpCodes.Ldsfld, this.hostField);
				if (method.IsStatic) il.Emit(OpCodes.Ldnull);
				else if (named.Construct.IsAssignable(scope.GetTypeModel())) il.Emit(OpCodes.Ldarg_0);
				else EmitLoadTarget(il, named.Construct);
				il.Emit(OpCodes.Ldtoken, method);
				il.Emit(OpCodes.Call, typeof(MethodBase).GetMethod("GetMethodFromHandle", new Type[] { typeof(RuntimeMethodHandle) }));
				il.Emit(OpCodes.Newobj, typeof(CompiledProcedureDelegate).GetConstructor(new Type[] { WKTypes.Object, typeof(MethodBase) }));
				il.Emit(OpCodes.Newobj, typeof(匿名手順).GetConstructor(new Type[] { typeof(IScope), typeof(ILanderoDelegate) }));
				return;
			}
			var from = GetEmitteringPType(phrase, scope);
			EmitPhrase(il, phrase, scope);
			EmitConversion(il, type, from);
		}

		/// <summary>
		/// Emits a phrase as an object (boxed when it is a value).
		/// </summary>
		private void TryEmitExpression(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			EmitConvertedPhrase(il, phrase, WKTypes.Object, scope);
		}

		private void TryEmitExpression(ILGenerator il, IPhrase phrase, PType type, ScopeContext scope)
		{
			EmitConvertedPhrase(il, phrase, GetManagedType(type), scope);
		}
		#endregion
	}
}
