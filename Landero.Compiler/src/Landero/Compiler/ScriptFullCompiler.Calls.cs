using System;
using System.Collections.Generic;
using System.Linq;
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
	/// The calls the compiler does not bind (resolved at run time by the object's scope), object
	/// creation, and the small load and store helpers the other parts call.
	/// </summary>
	public sealed partial class ScriptFullCompiler
	{
		#region 動的呼び出し
		/// <summary>
		/// A call found at run time: the object's scope (ConstructScopeIL.Invoke, see GetCallMethodInfo)
		/// looks the procedure up from the verb, the formal names written (形式補語), the particle of
		/// each value and the values, as 012's RdrCallSite.Invoke(caller, target, verb, names,
		/// particles, arguments) does. The receiver phrase, if the call has one, is the target. The
		/// value returned is converted to the type GetEmitteringPType gives the phrase.
		/// </summary>
		private bool EmitPrototypeCall(ILGenerator il, IPhrase phrase, IPrototypeExpression prototype, ScopeContext scope)
		{
			var verb = prototype == null ? null : ((IVerbTokenOwner)prototype).動詞字句;
			// Without a verb (a sentence the parser left unresolved) there is nothing to call.
			if (verb == null || verb.Verb == null)
			{
				RaiseCompileBreak(StringTable.CachedString193(), phrase.Text, (EmitContext)scope, phrase.Range);
				return false;
			}
			IPhrase target = prototype is IReceiverExpression ? ((IReceiverExpression)prototype).Receiver : null;
			if (target != null && target.PhraseType == PhraseTypes.継承元代名詞字句 && EmitInheritedCall(il, phrase, prototype, verb, scope))
			{
				return true;
			}
			// A 種類's procedure called on its 自分 (「人が合格する」) is called on that value, as on one written before ：.
			IPhrase self = target == null && phrase is ProcedureCallExpression ? GetSelfPhrase(prototype, ((ProcedureCallExpression)phrase).MethodInfo) : null;
			target = target ?? self;
			var particles = new List<string>();
			var values = new List<IPhrase>();
			// A call without arguments (NoArgsPrototypePhrase) gives no particle names (null).
			foreach (string particle in prototype.GetParticleNames() ?? new string[0])
			{
				IPhrase value;
				if (((IComplementOwner)prototype).TryGetPhrase(PParticle.Create(particle), out value) && (self == null || value != self))
				{
					// 「行の「数」へ5を設定する」 on a row typed only at run time: the value before の is the object of a procedure that takes
					// its own element by name (データ行's 設定) and the values written, the name is the value, as the interpreter splits it; so on
					// a card typed スマートカード whose FeliCa 種類, known only when run, takes its block so (「札の9へ読んだを書き込む」).
					var access = PPhrase.GetActual(value) as ObjectAccessPhrase;
					Type owner = access == null ? null : GetEmitteringPType(access.ReceiverPhrase, scope);
					if (target == null && access != null && prototype.PVerb.Overloads.Any(o => (owner == WKTypes.Object || o.DeclaringType.ManagedType.IsSubclassOf(owner)) && o.Complements.Any(c =>
						c is SelfAttributiveIndicatorComplement && ((SelfAttributiveIndicatorComplement)c).Particle.Contains(particle)) && o.Complements.OfType<実補語定義>().Count(c => c.Particle != null) == prototype.GetParticleNames().Length))
					{
						target = access.ReceiverPhrase;
						value = access.MemberPhrase;
					}
					particles.Add(particle);
					values.Add(value);
				}
			}
			List<string> names = null;
			// A receiver call (物:明細を出す) holds the names in its sentence.
			var container = (prototype is レシーバ呼出句 ? ((レシーバ呼出句)prototype).Prototype : prototype) as PhraseContainer;
			if (container != null && container.Phrases != null)
			{
				foreach (IPhrase part in container.Phrases)
				{
					if (part is 形式補語字句)
					{
						if (names == null)
						{
							names = new List<string>();
						}
						names.Add(part.ActualText);
					}
				}
			}
			// A variable where a procedure of the verb takes a variable's name and none its object (「編集へ写すという項目を追加する」, not
			// 「バーを増やす」) goes as that variable, which the procedure makes its object into (and names its events by), as in a call
			// linked when compiling (EmitPhraseArgument).
			LocalPhraseBase[] named = null;
			for (int i = 0; i < values.Count; i++)
			{
				string particle = particles[i];
				var takers = prototype.PVerb.Overloads.SelectMany(o => o.Complements).OfType<実補語定義>().Where(c => c.Particle != null && c.Particle.Contains(particle)).ToList();
				if (PPhrase.GetActual(values[i]) is IVariableToken && takers.Any(c => typeof(PVariableName).IsAssignableFrom(c.ManagedValueType))
					&& !takers.Any(c => c is ISelfComplement))
				{
					named = named ?? new LocalPhraseBase[values.Count];
					named[i] = EmitValueSlot(il, values[i], scope);
				}
			}
			LocalSlots slots = BuildCallArguments(il, scope, prototype, particles, names, values, named);
			// The current value (それ) goes along only when it is held as an object; EmitVerbCall
			// passes it without boxing.
			bool withCurrent = scope.GetScope() != null && !scope.GetStorageType().IsValueType;
			EmitVerbCall(il, target, slots, verb, scope, withCurrent, prototype.UseReturnValue);
			// A negative verb (「Yへ2が存在しない」, 「人が合格しない」 on a value typed only when run) gives the opposite, as the direct call negates it.
			if (verb.IsNegative)
			{
				EmitConversion(il, WKTypes.ILanderoValue, WKTypes.Object);
				il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("Negate"));
			}
			// A .NET array the call gives (すべて読み取ったもの's int[]) is the script array the interpreter makes of it, read, counted and
			// set from 1, as one a call bound when compiled gives (EmitConversion).
			Label made = il.DefineLabel();
			il.Emit(OpCodes.Dup);
			il.Emit(OpCodes.Isinst, typeof(Array));
			il.Emit(OpCodes.Brfalse, made);
			il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreateValue"));
			il.MarkLabel(made);
			EmitConversion(il, GetEmitteringPType(phrase, scope), WKTypes.Object);
			if (named != null)
			{
				// The variable takes the object made once the call is done.
				LocalBuilder result = il.DeclareLocal(GetEmitteringPType(phrase, scope));
				il.Emit(OpCodes.Stloc, result);
				EmitArguments(il, scope, named);
				il.Emit(OpCodes.Ldloc, result);
			}
			return true;
		}

		/// <summary>
		/// The value a script 種類's procedure is written on as its 自分 (「人が」 of 「人が合格する」); null for none.
		/// </summary>
		private static IPhrase GetSelfPhrase(IPrototypeExpression prototype, 手順定義 method)
		{
			var self = method is Procedure ? method.レシーバ補語 as 実補語定義型 : null;
			IPhrase value;
			return self != null && self.Particle != null && prototype.TryGetPhrase(self.Particle, out value) ? value : null;
		}

		/// <summary>
		/// 「継承元：説明する」 in a 種類's procedure: the procedure the inherited 種類 (or the nearest one above it having it)
		/// declares, called on this object without looking it up by the object's type, which would find the overriding one
		/// again, as the Launcher runs it on the inherited object. False when no inherited 種類 of the script has it.
		/// </summary>
		private bool EmitInheritedCall(ILGenerator il, IPhrase phrase, IPrototypeExpression prototype, 動詞字句 verb, ScopeContext scope)
		{
			Procedure[] found = null;
			for (var type = scope.GetTypeModel().InheritType as Construct; type != null && found == null; type = type.InheritType as Construct)
			{
				found = type.GetProcedures(verb.Verb.FullName);
			}
			if (found == null)
			{
				return false;
			}
			var procedure = found.FirstOrDefault(p => p.Parameters.All(a => !(a is 実補語定義) || ((実補語定義)a).Particle == null || prototype.TryGetPhrase(((実補語定義)a).Particle, out _))) ?? found[0];
			il.Emit(OpCodes.Ldarg_0);
			foreach (IUserParameter parameter in procedure.Parameters)
			{
				IPhrase value = null;
				if (parameter is 実補語定義 && ((実補語定義)parameter).Particle != null)
				{
					prototype.TryGetPhrase(((実補語定義)parameter).Particle, out value);
				}
				if (parameter is IVariableParameter)
				{
					EmitConvertedPhrase(il, value, GetManagedType(((PVariable)((IVariableParameter)parameter).Variable).ValueType), scope);
				}
			}
			if (procedure.Kind == Procedure.ProcedureKinds.Nominal)
			{
				il.Emit(OpCodes.Ldnull);
				il.Emit(OpCodes.Ldnull);
			}
			var builder = GetProcedureBuilder(procedure);
			il.Emit(OpCodes.Call, builder);
			EmitConversion(il, GetEmitteringPType(phrase, scope), builder.ReturnType);
			return true;
		}

		/// <summary>The local EmitCountOfUnknown left それ in for a call giving nothing: the value of its clause before て (EmitCompoundSetup).</summary>
		private LocalBuilder countedIt;

		/// <summary>
		/// 増やす or 減らす on a value typed only at run time (「Aの1」, 「C(2)」, a 辞書's 「在庫(「栗」)」, an untyped parameter): a number, or a text holding one (any text for 減らす or だけ), is counted
		/// by the procedure taking the variable by its name (基本数学計算's) and stored back, as the interpreter chooses it
		/// when run (Engine.EvaluateCall); anything else (a プログレスバー the parser linked the call to) goes on to the code
		/// the caller emits next, which ends at the label returned. Null when the call is none of these; result is the type
		/// of the value that code leaves, null for none. So is a number the parser did not know when it linked the call (the main
		/// code's 「件数」 counted in a referred file's procedure: left to run time, or linked to プログレスバー's).
		/// </summary>
		private Label? EmitCountOfUnknown(ILGenerator il, IPrototypeExpression prototype, 手順定義 linked, Type result, ScopeContext scope)
		{
			IPhrase target;
			if (prototype == null || prototype.PVerb == null || prototype.PVerb.FullName != "増やす" && prototype.PVerb.FullName != "減らす"
				|| !prototype.TryGetPhrase(PParticle.を, out target) || target == null || GetEmitteringPType(target, scope) != WKTypes.Object && GetEmitteringPType(target, scope) != WKTypes.ILanderoValue
				&& !(target.GetPType()?.IsNumberType == true && (linked == null || linked.Complements.Any(c => c is ISelfComplement))))
			{
				return null;
			}
			// Only a phrase the value can be stored back into (EmitValueArgument): a variable or an element (「Lの2番目」 too).
			IPhrase named = target;
			UnwrapPhrase(ref named);
			if (!(named is IVariableToken || named is ObjectAccessPhrase || named is MathFunctionStylePhrase || named is 主序数詞句))
			{
				return null;
			}
			外部手順定義 counter = null;
			foreach (手順定義 overload in prototype.PVerb.Overloads)
			{
				if (overload is 外部手順定義 && overload != linked && overload.Complements.Any(c => c is 実補語定義 && typeof(PVariableName).IsAssignableFrom(((実補語定義)c).ManagedValueType)))
				{
					counter = (外部手順定義)overload;
				}
			}
			if (counter == null)
			{
				return null;
			}
			Label other = il.DefineLabel();
			Label number = il.DefineLabel();
			Label end = il.DefineLabel();
			// The number counted is the call's value when run by 基本数学計算's (減らす, or 増やす with だけ); 「…を増やす」 runs
			// 数学関数's, which gives none (EmitStatement keeps それ). When the linked procedure gives none (プログレスバー's),
			// それ is held here: the number counted, or それ before.
			bool gives = prototype.PVerb.FullName == "減らす" || prototype.TryGetPhrase(PParticle.だけ, out _);
			var it = new BlockState { Local = result == null && gives ? scope.DeclareTemp(il, WKTypes.Object) : null };
			if (it.Local != null)
			{
				EmitItAsObject(il, scope);
				il.Emit(OpCodes.Stloc, it.Local);
			}
			EmitConvertedPhrase(il, target, WKTypes.Object, scope);
			il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("ToPValue", new Type[] { WKTypes.Object }));
			// A text holding a number is counted as that number (「家計の「光熱費」を増やす」 on 「12000」), as the Launcher binds it; by
			// 基本数学計算's (減らす, or 増やす with だけ) any text is (「丁」 from 0), where 「…を増やす」's 数学関数 fails on one holding none.
			if (gives)
			{
				il.Emit(OpCodes.Dup);
				il.Emit(OpCodes.Isinst, typeof(文字列));
				il.Emit(OpCodes.Brtrue, number);
			}
			il.Emit(OpCodes.Dup);
			il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("ToString", new Type[] { WKTypes.Object }));
			il.Emit(OpCodes.Call, typeof(StringNumber).GetMethod("IsNumeric"));
			il.Emit(OpCodes.Brtrue, number);
			il.Emit(OpCodes.Isinst, typeof(数値));
			il.Emit(OpCodes.Brfalse, other);
			il.Emit(OpCodes.Ldnull);
			il.MarkLabel(number);
			il.Emit(OpCodes.Pop);
			var cell = EmitValueSlot(il, target, scope);
			EmitArgumentBindings(il, new LocalPhraseBase[] { cell }, scope);
			EmitLoadTarget(il, counter.DeclaringType);
			foreach (IComplement complement in counter.Complements)
			{
				var m = (実補語定義)complement;
				IPhrase amount;
				if (typeof(PVariableName).IsAssignableFrom(m.ManagedValueType)) il.Emit(OpCodes.Ldloc, cell.Builder);
				else if (prototype.TryGetPhrase(m.Particle, out amount) && amount != null) EmitConvertedPhrase(il, amount, m.ManagedValueType, scope);
				else EmitConstant(il, m.GetDefaultValue());
			}
			ILUtils.EmitCall(il, counter.MethodInfo);
			// The value counted goes back into the variable or element before the call's value is left.
			LocalBuilder value = il.DeclareLocal(counter.MethodInfo.ReturnType);
			il.Emit(OpCodes.Stloc, value);
			EmitArguments(il, scope, new LocalPhraseBase[] { cell });
			if (result != null)
			{
				if (gives || result.IsValueType) il.Emit(OpCodes.Ldloc, value);
				else il.Emit(OpCodes.Ldnull);
				EmitConversion(il, result, gives || result.IsValueType ? counter.MethodInfo.ReturnType : WKTypes.Object);
			}
			else if (it.Local != null)
			{
				il.Emit(OpCodes.Ldloc, value);
				EmitConversion(il, WKTypes.Object, counter.MethodInfo.ReturnType);
				il.Emit(OpCodes.Stloc, it.Local);
				scope.SetScope(new TypeEmitter(it.EmitLoadTemp));
				countedIt = it.Local;
			}
			il.Emit(OpCodes.Br, end);
			il.MarkLabel(other);
			return end;
		}

		/// <summary>
		/// A noun made from a verb with its receiver (「Xの…」): the verb is called at run time on
		/// the receiver with no other values; inUse when its value is used in a phrase of another statement (#127 there, not #118).
		/// </summary>
		private void TryEmitExpressionWithPVerbAsContext(ILGenerator il, ScopeContext scope, IPhrase receiver, 動詞語 verb, bool inUse)
		{
			Load(il, (DelegatingContext)scope);
			if (receiver != null)
			{
				// As an object: a 日時形式 (「Aの日付差」) was left unboxed, and the program was invalid IL.
				TryEmitExpression(il, receiver, scope);
			}
			else
			{
				il.Emit(OpCodes.Ldnull);
			}
			il.Emit(OpCodes.Ldstr, verb.ShortName);
			il.Emit(OpCodes.Ldnull);
			il.Emit(OpCodes.Ldnull);
			il.Emit(OpCodes.Ldnull);
			EmitConstant(il, inUse);
			il.Emit(OpCodes.Callvirt, GetCallMethodInfo());
		}

		/// <summary>
		/// The object's scope (the ConstructScopeIL in its this field), reached through the closure
		/// object inside a closure (030 EmitLoadContextField).
		/// </summary>
		private void Load(ILGenerator il, DelegatingContext context)
		{
			var closure = context.FindAncestor<GenericScopeContext>();
			il.Emit(OpCodes.Ldarg_0);
			if (closure != null)
			{
				il.Emit(OpCodes.Ldfld, closure.ClosureField);
			}
			il.Emit(OpCodes.Ldfld, context.FindThisField());
		}

		/// <summary>
		/// Calls a method on the receiver just pushed: a value-type receiver (pushed by address) or a
		/// static method takes call, any other callvirt.
		/// </summary>
		private static void Call(ILGenerator il, Type receiverType, MethodInfo method)
		{
			if (method.IsStatic || receiverType.IsValueType || (method.DeclaringType != null && method.DeclaringType.IsValueType))
			{
				il.Emit(OpCodes.Call, method);
				return;
			}
			il.Emit(OpCodes.Callvirt, method);
		}
		#endregion

		#region オブジェクトの生成
		/// <summary>
		/// 「…を作る」: an object of the type, made with the arguments written after the type name
		/// (種類(…)); with a name (という/として) it is stored into that variable too. A type the
		/// compiler does not know is made by the call the parser bound, as the interpreter does.
		/// </summary>
		private bool EmitCreateObject(ILGenerator il, IPhrase phrase, ScopeContext scope)
		{
			var creation = (CreateObjectExpression)phrase;
			var type = creation.GetPType();
			if (type == null || creation.CallExpr != null)
			{
				if (creation.CallExpr != null)
				{
					EmitPhrase(il, creation.CallExpr, scope);
					// The part a procedure makes (ウィンドウ.作る gives it as its script value) is the object of the type it is typed as.
					if (type != null) EmitConversion(il, GetManagedType(type), GetEmitteringPType(creation.CallExpr, scope));
					return true;
				}
				// A type no one knows (テキストボックス) is #305 with its word when run, as in the interpreter (LanderoCompile stopped with 〔193〕).
				EmitThrowError(il, 305, () => il.Emit(OpCodes.Ldstr, creation.CreateTypePhrase != null ? creation.CreateTypePhrase.ActualText : creation.Text));
				return false;
			}
			var arguments = creation.CreateTypePhrase is FunctionStyleBasePhrase ? ((FunctionStyleBasePhrase)creation.CreateTypePhrase).GetElements() : new IPhrase[0];
			var argumentTypes = new PType[arguments.Length];
			var managedArgumentTypes = new Type[arguments.Length];
			for (int i = 0; i < arguments.Length; i++)
			{
				argumentTypes[i] = arguments[i].GetPType();
				managedArgumentTypes[i] = GetManagedType(argumentTypes[i]);
			}
			var context = new ConstructorCallEmitter();
			context.Compiler = this;
			context.Il = il;
			context.CreateExpression = creation;
			context.TargetType = type;
			context.Arguments = arguments;
			context.Constructor = FindConstructorMethod(type, managedArgumentTypes);
			context.ArgumentTypes = argumentTypes;
			context.Scope = scope;
			var name = creation.NamePhrase as IVariableToken;
			if (name == null)
			{
				EmitConstructorCall(il, creation, type, arguments, context.Constructor, argumentTypes, scope);
				return true;
			}
			var creating = new ObjectCreationEmitter();
			creating.Variable = name.Variable;
			creating.Context = context;
			代入する句を出力する(il, name.Variable, new Action<Type>(creating.EmitCreateObject), scope);
			EmitBindNamedEvents(il, (IPhrase)name, type, scope);
			return true;
		}

		/// <summary>
		/// Leaves the variable's value, an object of the type just made into it. A plug-in object made
		/// into a variable answers its events with the procedures named after the variable
		/// (「ボタン1がクリックされた時」), as one made by a procedure (ウィンドウ.作る) does: the scope binds
		/// them (ConstructScopeIL.AfterCreateObject); so does an object of a 種類 inheriting such a plug-in type (a window 種類).
		/// </summary>
		private void EmitBindNamedEvents(ILGenerator il, IPhrase name, PType type, ScopeContext scope)
		{
			EmitConvertedPhrase(il, name, GetManagedType(type), scope);
			var root = type;
			while (root is Construct && ((Construct)root).継承型 != null) root = ((Construct)root).継承型;
			if (!(root is Construct) && WKTypes.ILanderoClass.IsAssignableFrom(GetManagedType(root)))
			{
				var created = il.DeclareLocal(GetManagedType(type));
				il.Emit(OpCodes.Dup);
				il.Emit(OpCodes.Stloc, created);
				Load(il, (DelegatingContext)scope);
				Load(il, (DelegatingContext)scope);
				il.Emit(OpCodes.Ldstr, ((IVariableToken)name).Variable.Name);
				il.Emit(OpCodes.Ldnull);
				il.Emit(OpCodes.Newobj, typeof(PVariableNameIL<object>).GetConstructor(new Type[] { constructScopeType, WKTypes.String, WKTypes.Object }));
				il.Emit(OpCodes.Ldloc, created);
				il.Emit(OpCodes.Callvirt, constructScopeType.GetMethod("AfterCreateObject"));
			}
		}

		/// <summary>
		/// Pushes the arguments converted to the constructor's parameters and makes the object; a
		/// type with no fitting constructor is a compile break (null pushed in its place).
		/// </summary>
		private void EmitConstructorCall(ILGenerator il, IPhrase creation, PType type, IPhrase[] arguments, ConstructorInfo constructor, PType[] argumentTypes, ScopeContext scope)
		{
			if (constructor == null)
			{
				RaiseCompileBreak(StringTable.CachedString241(), type.Name, (EmitContext)scope, creation.Range);
				il.Emit(OpCodes.Ldnull);
				return;
			}
			var parameters = constructor is ConstructorBuilder ? null : constructor.GetParameters();
			for (int i = 0; i < arguments.Length; i++)
			{
				var parameterType = parameters != null && i < parameters.Length ? parameters[i].ParameterType : GetManagedType(argumentTypes[i]);
				EmitConvertedPhrase(il, arguments[i], parameterType, scope);
			}
			il.Emit(OpCodes.Newobj, constructor);
		}

		/// <summary>
		/// 「XML文章(「図書館.xml」, 偽)」: an object of the type made with the arguments, as the interpreter's
		/// PTypeManaged.CreateInstance: by the constructor of that many parameters taking the arguments' own types (or the .NET
		/// types they stand for), else by the only one of that many parameters, the arguments converted.
		/// </summary>
		private void EmitTypeWithArguments(ILGenerator il, ParameteredTypePhrase phrase, ScopeContext scope)
		{
			var type = phrase.LanderoType;
			var arguments = phrase.GetElements() ?? new IPhrase[0];
			var argumentTypes = new PType[arguments.Length];
			var managedArgumentTypes = new Type[arguments.Length];
			for (int i = 0; i < arguments.Length; i++)
			{
				argumentTypes[i] = arguments[i].GetPType();
				managedArgumentTypes[i] = GetEmitteringPType(arguments[i], scope);
			}
			var candidates = type is Construct ? new ConstructorInfo[0] : Array.FindAll(GetManagedType(type).GetConstructors(), c => c.GetParameters().Length == arguments.Length);
			var constructor = type is Construct ? FindConstructorMethod(type, managedArgumentTypes) : Array.Find(candidates, c => c.GetParameters().Select((p, i) =>
				p.ParameterType.IsAssignableFrom(managedArgumentTypes[i]) || p.ParameterType.IsAssignableFrom(PTypeManaged.GetCorrespondType(argumentTypes[i]))).All(fits => fits));
			// Of several taking the arguments only converted, the one the values convert to is found when run, as the interpreter finds it
			// (an icon's bytes went to .ctor(Icon), the first, as a null icon).
			if (constructor == null && candidates.Length > 1)
			{
				il.Emit(OpCodes.Ldtoken, GetManagedType(type));
				il.Emit(OpCodes.Call, WKTypes.Type.GetMethod("GetTypeFromHandle"));
				il.Emit(OpCodes.Call, typeof(PTypeManaged).GetMethod("GetInstance"));
				il.Emit(OpCodes.Ldnull);
				il.Emit(OpCodes.Ldc_I4_0);
				EmitPhraseArray(il, scope, arguments, WKTypes.ILanderoValue);
				il.Emit(OpCodes.Callvirt, typeof(PType).GetMethod("CreateInstance", new[] { typeof(ICreator), WKTypes.Boolean, typeof(ILanderoValue[]) }));
				EmitConversion(il, GetManagedType(type), WKTypes.ILanderoValue);
				return;
			}
			EmitConstructorCall(il, phrase, type, arguments, constructor ?? candidates.FirstOrDefault(), argumentTypes, scope);
		}

		/// <summary>
		/// The constructor of a type taking the given argument types (none when null): for a script
		/// construct the one defined for it, else the managed type's public one; null if there is
		/// none.
		/// </summary>
		private ConstructorInfo FindConstructorMethod(PType type, Type[] argumentTypes)
		{
			if (argumentTypes == null)
			{
				argumentTypes = Type.EmptyTypes;
			}
			var construct = type as Construct;
			if (construct != null)
			{
				ConstructorBuilder builder;
				if (argumentTypes.Length == 0 && constructConstructors.TryGetValue(construct, out builder))
				{
					return builder;
				}
				foreach (var pair in fixedProcedureConstructors)
				{
					if (pair.Key.Construct == construct && CountParameters(pair.Key) == argumentTypes.Length)
					{
						return pair.Value;
					}
				}
				return null;
			}
			var managed = GetManagedType(type);
			return managed == null ? null : managed.GetConstructor(argumentTypes);
		}

		private static int CountParameters(Procedure procedure)
		{
			int count = 0;
			foreach (IUserParameter parameter in procedure.Parameters)
			{
				if (parameter is UserSingleParameter)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Whether a variable of the type gets an object made for it when nothing is assigned: the
		/// script arrays and the managed array and dictionary types (030 IsCollectionType).
		/// </summary>
		private static bool IsManagedGenerating(PType type)
		{
			return type != null && (type is PTypeArray || type.ManagedType == WKTypes.配列 || type.ManagedType == WKTypes.辞書);
		}

		/// <summary>
		/// The value on the stack put into a new one-element array of the given array type.
		/// </summary>
		private static void ConstructorEmit(ILGenerator il, Type arrayType)
		{
			var elementType = arrayType.GetElementType();
			var value = il.DeclareLocal(elementType);
			il.Emit(OpCodes.Stloc, value);
			il.Emit(OpCodes.Ldc_I4_1);
			il.Emit(OpCodes.Newarr, elementType);
			il.Emit(OpCodes.Dup);
			il.Emit(OpCodes.Ldc_I4_0);
			il.Emit(OpCodes.Ldloc, value);
			EmitStoreElement(il, elementType, true);
		}
		#endregion

		#region 値の補助
		/// <summary>
		/// The host's method that gives the managed object a wrapper-type value stands for, as the
		/// type (RdrCallSite.UnwrapObject&lt;T&gt;(object): named here, requested of the runtime's
		/// owner; no file names it).
		/// </summary>
		private static MethodInfo getUnboxMethodInfo(Type managedType)
		{
			var method = runtimeType.GetMethod("UnwrapObject", new Type[] { WKTypes.Object });
			return method == null ? null : method.MakeGenericMethod(managedType);
		}

		/// <summary>
		/// A value of no known script type (an object) made into the given managed type.
		/// </summary>
		private static void EmitForwardPType(ILGenerator il, Type type)
		{
			EmitConversion(il, type, WKTypes.Object);
		}

		/// <summary>
		/// The CLR type a script type's values have: a plug-in primitive's corresponding type (整数 ->
		/// int), else its managed type.
		/// </summary>
		private Type DereferencePByrefType(PType type)
		{
			var plugin = type as PTypePlugin;
			if (plugin != null && plugin.CorrespondType != null)
			{
				return plugin.CorrespondType;
			}
			return GetManagedType(type);
		}

		/// <summary>
		/// Stores the value on the stack into the array element below it; typed uses the element
		/// type's own store, else a reference store.
		/// </summary>
		private static void EmitStoreElement(ILGenerator il, Type elementType, bool typed)
		{
			if (typed && elementType.IsValueType)
			{
				il.Emit(OpCodes.Stelem, elementType);
				return;
			}
			il.Emit(OpCodes.Stelem_Ref);
		}

		/// <summary>
		/// Two values of a phrase pair combined by an arithmetic operator, in the given type (whole
		/// and real numbers with the IL operators, anything else counted in double).
		/// </summary>
		private void EmitBinaryOperation(ILGenerator il, ScopeContext scope, IPhrase left, IPhrase right, OperatorTypes operatorType, Type type)
		{
			var operandType = type.IsPrimitive && type != WKTypes.Boolean ? type : WKTypes.Double;
			EmitConvertedPhrase(il, left, operandType, scope);
			EmitConvertedPhrase(il, right, operandType, scope);
			switch (operatorType)
			{
				case OperatorTypes.Plus: il.Emit(OpCodes.Add); break;
				case OperatorTypes.Minus: il.Emit(OpCodes.Sub); break;
				case OperatorTypes.Multiply: il.Emit(OpCodes.Mul); break;
				case OperatorTypes.Divide: il.Emit(OpCodes.Div); break;
			}
			EmitConversion(il, type, operandType);
		}

		/// <summary>
		/// A number written in the script emitted in the given type, with the index offset added.
		/// </summary>
		private void 数値字句を出力する(ILGenerator il, 数値字句 number, Type type, int offset, ScopeContext scope)
		{
			if (!EmitNumberConstant(il, type, number.ToDouble() + offset))
			{
				EmitNumberConstant(il, WKTypes.Double, number.ToDouble() + offset);
				EmitConversion(il, type, WKTypes.Double);
			}
		}

		/// <summary>
		/// Whether a value of the type is already a script value.
		/// </summary>
		private static bool 適切な型か確認する(Type type)
		{
			return WKTypes.ILanderoValue.IsAssignableFrom(type);
		}

		/// <summary>
		/// The value on the stack as an object (boxed when it is a value type).
		/// </summary>
		private static void オブジェクトに変換する(ILGenerator il, Type type)
		{
			if (type.IsValueType)
			{
				il.Emit(OpCodes.Box, type);
			}
		}

		/// <summary>
		/// The constructor of a script literal type taking the CLR value (cached).
		/// </summary>
		private static ConstructorInfo 値コンストラクタを取得する(Type literalType, Type valueType)
		{
			ConstructorInfo constructor;
			lock (cachedConstructors)
			{
				if (!cachedConstructors.TryGetValue(literalType, out constructor) || constructor.GetParameters()[0].ParameterType != valueType)
				{
					constructor = literalType.GetConstructor(new Type[] { valueType });
					cachedConstructors[literalType] = constructor;
				}
			}
			return constructor;
		}
		#endregion
	}
}
