using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using App.Text;
using CodeGen;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.Compiler
{
	public sealed partial class ScriptFullCompiler
	{
		#region ビルトイン句
		/// <summary>
		/// 設定項目アクセス句
		/// </summary>
		private bool EmitSettingAccess(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = phrase as 設定項目アクセス句;
			var pi = pr.PropertyInfo;
			// Static properties are read by name through the host's member lookup, and the result
			// is unboxed to the property's managed type.
			if (プラグインか判別する(pr.ReceiverPhrase, pi))
			{
				il.Emit(OpCodes.Ldsfld, this.hostField);
				TryEmitExpression(il, pr.ReceiverPhrase, env);
				il.Emit(OpCodes.Ldstr, pi.Name);
				ILUtils.EmitCall(il, getMemberValue);
				var pimp = GetManagedType(pi.ValueType);
				EmitConversion(il, pimp, pi.ManagedType);
			}
			else if (pi is PPropertyInfoPlugin)
			{
				var plugin_pi = pi as PPropertyInfoPlugin;
				var getter = plugin_pi.PropertyInfo.GetGetMethod();
				if (!getter.IsStatic)
					EmitMemberReceiver(il, pr.ReceiverPhrase, pi.DeclaringType as PTypePlugin, getter.DeclaringType, env);
				// A receiver holding nothing (画 whose 画像(…) failed) is error 119, as the interpreter reports it (was a NullReferenceException).
				if (!getter.IsStatic && !getter.DeclaringType.IsValueType)
					EmitTypedReceiverCheck(il, pr.ReceiverPhrase);
				ILUtils.EmitCall(il, getter);
				var pimp = GetManagedType(pi.ValueType);
				EmitConversion(il, pimp, plugin_pi.PropertyInfo.PropertyType);
			}
			else if (pi is PPropertyInfoProcedure)
			{
				var mi = GetProcedureBuilder((pi as PPropertyInfoProcedure).GetterProcedure);
				// The receiver is pushed only for an instance getter, since a static call takes no
				// receiver.
				if (!mi.IsStatic)
					EmitValueLoad(il, pr.ReceiverPhrase, pi.DeclaringType, env);
				ILUtils.EmitCall(il, mi);
				var landero = GetManagedType(pi.ValueType);
				EmitConversion(il, landero, mi.ReturnType);
			}
			else if (pi is PPropertyInfoManaged)
			{
				var getter = (pi as PPropertyInfoManaged).PropertyInfo.GetGetMethod();
				if (!getter.IsStatic)
					EmitValueLoad(il, pr.ReceiverPhrase, pi.DeclaringType, env);
				ILUtils.EmitCall(il, getter);
			}
			else
			{
				throw new InvalidOperationException();
			}
			return true;
		}

		/// <summary>
		/// 「内容」 alone in a procedure of a 種類: the property of the object the procedure runs on,
		/// as 添字アクセスの代入を出力する sets it.
		/// </summary>
		private bool EmitPropertyName(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pi = ((設定項目名字句)phrase).PropertyInfo;
			MethodInfo getter = pi is PPropertyInfoPlugin ? ((PPropertyInfoPlugin)pi).PropertyInfo.GetGetMethod()
				: pi is PPropertyInfoManaged ? ((PPropertyInfoManaged)pi).PropertyInfo.GetGetMethod()
				: pi is PPropertyInfoProcedure ? GetProcedureBuilder(((PPropertyInfoProcedure)pi).GetterProcedure) : null;
			if (getter == null)
			{
				RaiseCompileBreak(StringTable.CachedString193(), phrase.Text, (EmitContext)env, phrase.Range);
				return false;
			}
			if (!getter.IsStatic && typeof(IExtraTypeInfo).IsAssignableFrom(getter.DeclaringType))
			{
				EmitDriver(il, getter.DeclaringType, () => il.Emit(OpCodes.Ldarg_0));
			}
			else if (!getter.IsStatic)
			{
				il.Emit(OpCodes.Ldarg_0);
			}
			ILUtils.EmitCall(il, getter);
			EmitConversion(il, GetManagedType(pi.ValueType), getter.ReturnType);
			return true;
		}

		private void EmitValueLoad(ILGenerator il, IPhrase phrase, PType wrapped_type, ScopeContext env)
		{
			var context = wrapped_type as PTypePlugin;
			if (context != null)
			{
				EmitPluginValue(il, phrase, context, env);
				return;
			}

			if (phrase is IVariableToken)
			{
				TryEmitVariableToken(il, (phrase as IVariableToken).Variable, env, true);
			}
			else
			{
				EmitPhrase(il, phrase, env);
			}
		}

		private void EmitPluginValue(ILGenerator il, IPhrase phrase, PTypePlugin context, ScopeContext env)
		{
			var intf_type = GetManagedType(context);
			var from = context != null ? context.ManagedType : intf_type;
			// A value-type receiver held in a variable of its type is loaded straight from the variable token
			// and skips all the conversions below (an untyped parameter holds it boxed: 「甲と乙の日付差」).
			if (intf_type.IsValueType && phrase is IVariableToken && GetManagedType((phrase as IVariableToken).Variable.ValueType).IsValueType)
			{
				var vari = (phrase as IVariableToken).Variable;
				TryEmitVariableToken(il, vari, env, true);
				return;
			}
			// Wrapper types are unwrapped through the host. The host is pushed first because it is
			// the instance the unbox method is called on.
			if (context.IsWarpperType)
			{
				var op_eq = getUnboxMethodInfo(context.ManagedType);
				il.Emit(OpCodes.Ldsfld, hostField);
				EmitPhrase(il, phrase, env);
				il.Emit(OpCodes.Callvirt, op_eq);
				return;
			}

			if (typeof(IExtraTypeInfo).IsAssignableFrom(from))
			{
				EmitDriver(il, from, () => TryEmitExpression(il, phrase, env));
				return;
			}
			bool isNeedUnboxing = false;
			var ebt = this.GetEmitteringPType(phrase, env);
			EmitPhrase(il, phrase, env);
			if (context.IsPrimitive)
			{
				// If the emitted type can't be assigned to the managed type, it is wrapped first.
				// Only a value-type result needs its address taken.
				if (!from.IsAssignableFrom(ebt))
				{
					EmitConversion(il, from, ebt);
				}
				isNeedUnboxing = from.IsValueType;
			}
			else
			{
				var ept = phrase.GetPType();
				// With no known PType, the conversion is left to EmitForwardPType.
				if (ept == null)
				{
					EmitForwardPType(il, from);
					isNeedUnboxing = from.IsValueType;
				}
				else if (ept != context && ept.IsAssignable(context))
				{
					EmitConversion(il, from, ebt);
					isNeedUnboxing = from.IsValueType;
				}
				else if (context.IsAssignable(ept))
				{
					EmitConversion(il, intf_type, ebt);
					if (intf_type.IsValueType) isNeedUnboxing = true;
				}
				else
				{
					// When neither type is assignable to the other, the value is unboxed,
					// converted and then explicitly cast to the plugin's managed type.
					var from2 = DereferencePByrefType(ept);
					EmitConversion(il, from2, ebt);
					EmitConversion(il, context.ManagedType, from2);
				}
			}
			// An instance getter on a value type needs a managed pointer as its receiver. The
			// converted value is therefore stored in a local and its address is pushed instead of
			// the value.
			if (isNeedUnboxing)
			{
				var local = il.DeclareLocal(from);
				il.Emit(OpCodes.Stloc, local);
				il.Emit(OpCodes.Ldloca, local);
			}
		}

		/// <summary>
		/// The receiver of a plug-in member declared on declaring: a member the type takes from its driver type
		/// (テキストベース's 内容 on a テキスト) acts on the receiver's driver, as in the interpreter (PTypeManaged.Target).
		/// </summary>
		private void EmitMemberReceiver(ILGenerator il, IPhrase phrase, PTypePlugin context, Type declaring, ScopeContext env)
		{
			if (typeof(IExtraTypeInfo).IsAssignableFrom(declaring) && !declaring.IsAssignableFrom(context.ManagedType))
				EmitDriver(il, declaring, () => EmitPluginValue(il, phrase, context, env));
			else
				EmitPluginValue(il, phrase, context, env);
		}

		/// <summary>
		/// The object a member of a driver type (ウィンドウ部品 for every Control) acts on: the driver
		/// of the value emitTarget pushes, as in the interpreter (PTypeManaged.Target).
		/// </summary>
		private static void EmitDriver(ILGenerator il, Type driverType, Action emitTarget)
		{
			il.Emit(OpCodes.Ldtoken, driverType);
			il.Emit(OpCodes.Call, typeof(Type).GetMethod("GetTypeFromHandle"));
			emitTarget();
			il.Emit(OpCodes.Call, typeof(PTypeManaged).GetMethod("Target"));
			il.Emit(OpCodes.Castclass, driverType);
		}

		private bool EmitObjectAccess(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = phrase as ObjectAccessPhrase;
			// A field of the script's 種類 that a procedure made (「題名は…」), met before it was
			// parsed, is read as 「ミケの満腹」 is: the run-time binder sees no fields of compiled types.
			if (pr.ReceiverPhrase.GetPType() is Construct construct && construct.TryGetField(pr.MemberPhrase.ActualText, out IPField field) && field is フィールド変数定義)
			{
				var fieldType = GetManagedType(((フィールド変数定義)field).ValueType);
				EmitFieldAccess(il, new フィールドアクセス句((フィールド変数定義)field, pr.ReceiverPhrase, pr.MemberPhrase, pr.Phrases), env);
				EmitConversion(il, GetEmitteringPType(phrase, env), fieldType);
				return true;
			}
			if (IsElementAfterNo(pr))
				return EmitIndexedElement(il, pr, pr.ReceiverPhrase, pr.MemberPhrase, pr.GetPType(), false, env);
			// On a plug-in's abstract type the value's own type may have the member (「トレイの一覧」, トレイ a 受信トレイ 箱から受信したもの
			// typed 受信メールボックス型), so it is chosen when run, as below.
			if (pr.MemberPhrase is 名詞手順名字句 && pr.ReceiverPhrase.GetPType() is PTypePlugin plugin && plugin.ManagedType.IsAbstract
				&& !plugin.TryGetAttributeMember(pr.MemberPhrase.ActualText, out _))
				return EmitMemberOrNounProcedure(il, pr, env);
			// A plug-in's global noun procedure on a value of a known 種類 that has no such member (「3のスペース」) fails when run (EmitUnfitGlobalNoun).
			if (pr.MemberPhrase is 名詞手順名字句 globalNoun && !PType.IsVariant(pr.ReceiverPhrase.GetPType()) && !pr.ReceiverPhrase.GetPType().TryGetAttributeMember(globalNoun.ActualText, out _)
				&& !IsList(pr.ReceiverPhrase.GetPType().ManagedType) && globalNoun.Verb.Overloads.Any(o => o.DeclaringType.IsGlobalClass && o.DeclaringType is PTypePlugin))
				return EmitUnfitGlobalNoun(il, globalNoun.Verb, globalNoun.ActualText, pr != bareStatement);
			// A noun procedure the parser left as a member (「D=Aの偏差値」) is called on the receiver, as the interpreter calls it;
			// a .NET list (画布の図形一覧) is a script list whose members are read below (「一覧の個数」), and so is a .NET array
			// for a member of the script array (「文書2の要素一覧の個数」); on a value typed only when run (a 辞書's entry: 「E(「x」)の個数」,
			// 「D(「t」)の行数」 was 〔193〕) the member or noun procedure is chosen when run, below, as on a procedure's parameter.
			if (pr.MemberPhrase is 名詞手順名字句 && !PType.IsVariant(pr.ReceiverPhrase.GetPType()) && !pr.ReceiverPhrase.GetPType().TryGetAttributeMember(pr.MemberPhrase.ActualText, out _)
				&& !IsList(pr.ReceiverPhrase.GetPType().ManagedType)
				&& !(pr.ReceiverPhrase.GetPType().ManagedType is Type array && array.IsArray && PTypeArray.GetInstance(null, PTypeArray.ArrayKind.Flex).TryGetAttributeMember(pr.MemberPhrase.ActualText, out _)))
			{
				var noun = new BaseNounPhrase(pr.ReceiverPhrase, (名詞手順名字句)pr.MemberPhrase, pr.Phrases, null);
				// Standing alone (「Aの平均」 as a statement) it is still one: #118 there, 127 in a phrase of another statement.
				if (pr == bareStatement)
					bareStatement = noun;
				return EmitVerbPhrase(il, noun, env);
			}
			// On a value typed only when run (「Cの合計」, C a procedure's result) the noun procedure is called when the value's
			// type has no member of that name, as the interpreter chooses (「Cの個数」 stays the member).
			if (pr.MemberPhrase is 名詞手順名字句 && PType.IsVariant(pr.ReceiverPhrase.GetPType()))
				return EmitMemberOrNounProcedure(il, pr, env);
			// A verb after の with its values left out (「10の剰余演算」) is no member of the value: #127 with the verb, as the
			// interpreter fails to read it (EvaluateMember, EvaluateAny; was #130); the null after the throw is never reached.
			if (pr.MemberPhrase is 動詞字句 && pr.ReceiverPhrase.GetPType() is PType owner && !owner.IsChildCreatable && owner.ManagedType is Type net && !net.IsArray && !IsList(net)
				&& !typeof(IObjectCollection).IsAssignableFrom(net) && !owner.TryGetAttributeMember(pr.MemberPhrase.ActualText, out _))
			{
				EmitThrowError(il, 127, () => il.Emit(OpCodes.Ldstr, pr.MemberPhrase.ActualText));
				il.Emit(OpCodes.Ldnull);
				return true;
			}
			if (IsVariableAfterNoWhenRun(pr))
			{
				var receiver = il.DeclareLocal(WKTypes.Object);
				var element = il.DefineLabel();
				var end = il.DefineLabel();
				TryEmitExpression(il, pr.ReceiverPhrase, env);
				EmitReceiverCheck(il, pr);
				il.Emit(OpCodes.Stloc, receiver);
				EmitElementTest(il, receiver, pr, element);
				il.Emit(OpCodes.Ldsfld, this.hostField);
				il.Emit(OpCodes.Ldloc, receiver);
				il.Emit(OpCodes.Ldstr, pr.MemberPhrase.ActualText);
				ILUtils.EmitCall(il, getMemberValue);
				il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreateValue"));
				il.Emit(OpCodes.Br, end);
				il.MarkLabel(element);
				il.Emit(OpCodes.Ldloc, receiver);
				EmitConvertedPhrase(il, pr.MemberPhrase, WKTypes.Object, env);
				EmitConstant(il, false);
				EmitConstant(il, pr != bareStatement);
				il.EmitCall(OpCodes.Call, invokeMethod, null);
				il.MarkLabel(end);
				return true;
			}
			il.Emit(OpCodes.Ldsfld, this.hostField);
			TryEmitExpression(il, pr.ReceiverPhrase, env);
			EmitReceiverCheck(il, pr);
			EmitMemberName(il, pr, env);
			ILUtils.EmitCall(il, getMemberValue);
			// The binder gives the raw .NET value (a Size); the interpreter reads it as a script value ({75,23}).
			il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreateValue"));
			return true;
		}

		/// <summary>
		/// 「TのN」, 「Tの(N-1)」 on an array: the element the variable or the bracket gives (counted from 1), as the interpreter reads it;
		/// a variable named like a member of the array (個数) leaves the member, which the interpreter takes first. On any other value
		/// but a 辞書 (EmitMemberName's) the bracket's value, or a text's with a bracket in it (「行の「[列名]」」), is the element's name
		/// or index (「一件の(列名)」 on a データ行, 「表の(名)」 on a 【表】 typed only when run), as the interpreter takes it. A plug-in's
		/// .NET array or list (リスト1の一覧) is such an array.
		/// </summary>
		private bool IsElementAfterNo(ObjectAccessPhrase access)
		{
			var indexed = GetIndexedPType(access.ReceiverPhrase);
			if (!(indexed is PTypeArray) && indexed?.ManagedType is Type netType && (netType.IsArray || IsList(netType)))
				indexed = PTypeArray.GetInstance(null, PTypeArray.ArrayKind.Flex);
			if (indexed is PTypeArray array)
				return (access.MemberPhrase is 変数字句 || access.MemberPhrase is 囲い句) && !array.TryGetAttributeMember(access.MemberPhrase.ActualText, out _);
			return (access.MemberPhrase is 囲い句 || access.MemberPhrase is 連結文字列句) && !(GetIndexedPType(access.ReceiverPhrase)?.ManagedType is Type type && WKTypes.辞書.IsAssignableFrom(type));
		}

		/// <summary>「Lのi」 on a value typed only when run (a procedure's 【L】): the variable after の may give the element (EmitElementTest).</summary>
		private bool IsVariableAfterNoWhenRun(ObjectAccessPhrase access)
		{
			return access.MemberPhrase is 変数字句 && PType.IsVariant(GetIndexedPType(access.ReceiverPhrase));
		}

		/// <summary>
		/// Jumps to element when the receiver is an array, a 辞書 or a value with an indexer of one index (表のRows) with no member of the variable's name: the variable's value is then
		/// the element's index or key, as the interpreter reads and sets it (EvaluateMember); any other value goes on to its member of that name.
		/// </summary>
		private void EmitElementTest(ILGenerator il, LocalBuilder receiver, ObjectAccessPhrase access, Label element)
		{
			var value = il.DeclareLocal(WKTypes.ILanderoValue);
			var member = il.DeclareLocal(typeof(IPMemberInfo));
			var held = il.DefineLabel();
			var named = il.DefineLabel();
			il.Emit(OpCodes.Ldloc, receiver);
			il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreateValue"));
			il.Emit(OpCodes.Stloc, value);
			il.Emit(OpCodes.Ldloc, value);
			il.Emit(OpCodes.Isinst, WKTypes.配列形);
			il.Emit(OpCodes.Brtrue, held);
			il.Emit(OpCodes.Ldloc, value);
			il.Emit(OpCodes.Isinst, WKTypes.辞書);
			il.Emit(OpCodes.Brtrue, held);
			il.Emit(OpCodes.Ldloc, value);
			il.Emit(OpCodes.Callvirt, typeof(ILanderoValue).GetProperty("LanderoType").GetGetMethod());
			il.Emit(OpCodes.Ldc_I4_1);
			il.Emit(OpCodes.Newarr, typeof(PType));
			il.Emit(OpCodes.Ldloca, il.DeclareLocal(typeof(IPIndexerInfo)));
			il.Emit(OpCodes.Callvirt, typeof(PType).GetMethod("TryGetIndexerInfo"));
			il.Emit(OpCodes.Brfalse, named);
			il.MarkLabel(held);
			EmitMemberTest(il, value, access.MemberPhrase.ActualText, member, element);
			il.MarkLabel(named);
		}

		/// <summary>Jumps to none when the value's type has no member of the name (PType.TryGetAttributeMember), the member kept in member.</summary>
		private static void EmitMemberTest(ILGenerator il, LocalBuilder value, string name, LocalBuilder member, Label none)
		{
			il.Emit(OpCodes.Ldloc, value);
			il.Emit(OpCodes.Callvirt, typeof(ILanderoValue).GetProperty("LanderoType").GetGetMethod());
			il.Emit(OpCodes.Ldstr, name);
			il.Emit(OpCodes.Ldloca, member);
			il.Emit(OpCodes.Callvirt, typeof(PType).GetMethod("TryGetAttributeMember"));
			il.Emit(OpCodes.Brfalse, none);
		}

		/// <summary>A receiver holding nothing is error 119 (was a NullReferenceException), as the interpreter reports it.</summary>
		private static void EmitReceiverCheck(ILGenerator il, ObjectAccessPhrase pr)
		{
			il.Emit(OpCodes.Ldstr, pr.ReceiverPhrase.ActualText);
			il.Emit(OpCodes.Call, runtimeType.GetMethod("Receiver"));
		}

		/// <summary>EmitReceiverCheck on a typed receiver, which stays on the stack as it is.</summary>
		private static void EmitTypedReceiverCheck(ILGenerator il, IPhrase receiver)
		{
			il.Emit(OpCodes.Dup);
			il.Emit(OpCodes.Ldstr, receiver.ActualText);
			il.Emit(OpCodes.Call, runtimeType.GetMethod("Receiver"));
			il.Emit(OpCodes.Pop);
		}

		/// <summary>A member of a value typed only when run, or else the noun procedure of that name called on it.</summary>
		private bool EmitMemberOrNounProcedure(ILGenerator il, ObjectAccessPhrase pr, ScopeContext env)
		{
			var receiver = il.DeclareLocal(WKTypes.ILanderoValue);
			var member = il.DeclareLocal(typeof(IPMemberInfo));
			var noun = il.DefineLabel();
			var end = il.DefineLabel();
			TryEmitExpression(il, pr.ReceiverPhrase, env);
			EmitReceiverCheck(il, pr);
			il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreateValue"));
			il.Emit(OpCodes.Stloc, receiver);
			EmitMemberTest(il, receiver, pr.MemberPhrase.ActualText, member, noun);
			il.Emit(OpCodes.Ldsfld, this.hostField);
			il.Emit(OpCodes.Ldloc, receiver);
			il.Emit(OpCodes.Ldstr, pr.MemberPhrase.ActualText);
			ILUtils.EmitCall(il, getMemberValue);
			il.Emit(OpCodes.Br, end);
			il.MarkLabel(noun);
			Load(il, (DelegatingContext)env);
			il.Emit(OpCodes.Ldloc, receiver);
			il.Emit(OpCodes.Ldstr, ((名詞手順名字句)pr.MemberPhrase).Verb.FullName);
			il.Emit(OpCodes.Ldnull);
			il.Emit(OpCodes.Ldnull);
			il.Emit(OpCodes.Ldnull);
			// Its value is used in a phrase of another statement, where a procedure that does not fit is 127 (RdrCallSite.Invoke).
			EmitConstant(il, pr != bareStatement);
			il.Emit(OpCodes.Callvirt, GetCallMethodInfo());
			il.MarkLabel(end);
			il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreateValue"));
			return true;
		}

		/// <summary>
		/// The name the binder reads or sets a member after の by: on a 辞書 a variable or a bracket (「記録のK」, 「予算の(分類)」)
		/// gives the key it holds, as the Launcher takes it, unless the 辞書 has a member of the variable's name (見出し); otherwise
		/// the word written. A text with a bracket in it (「Dの「[K]」」) gives the text made when run, as the interpreter evaluates it.
		/// </summary>
		private void EmitMemberName(ILGenerator il, ObjectAccessPhrase access, ScopeContext env)
		{
			if (access.MemberPhrase is 連結文字列句 || access.ReceiverPhrase.GetPType() is PType receiverType && receiverType.ManagedType is Type type && WKTypes.辞書.IsAssignableFrom(type)
				&& (access.MemberPhrase is 囲い句 || access.MemberPhrase is 変数字句 && !receiverType.TryGetAttributeMember(access.MemberPhrase.ActualText, out _)))
			{
				EmitConvertedPhrase(il, access.MemberPhrase, WKTypes.String, env);
				return;
			}
			il.Emit(OpCodes.Ldstr, access.MemberPhrase.ActualText);
		}
		#endregion

		#region ビルトイン送り手句・名詞句
		private bool EmitVerbPhrase(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = phrase as BaseNounPhrase;
			// A plug-in's global procedure called so (「収入のパーセント形式」, its 桁 left out: #127 in the Launcher) needs its type made
			// known to the runtime by a method whose name is lost (266): on a value typed only when run the phrase is not compiled (was
			// ArgumentNullException, no place); on one of a known 種類 the parser could not fit it, and it fails when run (EmitUnfitGlobalNoun).
			foreach (手順定義 overload in pr.PVerb.Overloads)
			{
				if (overload.DeclaringType.IsGlobalClass && overload.DeclaringType is PTypePlugin)
				{
					if (!PType.IsVariant(pr.ReceiverPhrase?.GetPType()))
						return EmitUnfitGlobalNoun(il, pr.PVerb, phrase.Text, phrase != bareStatement);
					RaiseCompileBreak(StringTable.CachedString193(), phrase.Text, (EmitContext)env, phrase.Range);
					return false;
				}
			}
			RegisterPluginTypes(pr.PVerb.Overloads, env.SourceFile());
			TryEmitExpressionWithPVerbAsContext(il, env, pr.ReceiverPhrase, pr.PVerb, phrase != bareStatement);
			return true;
		}
		/// <summary>
		/// A plug-in's global noun procedure the parser could not fit to a value of a known 種類 (「3のスペース」, 「0.5のパーセント形式」 with its
		/// 桁 left out, 「Tの行数」 on a タイマー) fails when run, as in the interpreter: #118 when none of its procedures takes the value, nothing
		/// when one does; in a phrase of another statement a 例外監視 reads 127 (LanderoCompile stopped with 〔193〕).
		/// </summary>
		private bool EmitUnfitGlobalNoun(ILGenerator il, 動詞語 verb, string text, bool inPhrase)
		{
			if (inPhrase || !verb.Overloads.Any(o => o.HasDefaultParticle))
				EmitThrowError(il, inPhrase ? 127 : 118, () => il.Emit(OpCodes.Ldstr, text));
			return false;
		}
		private bool EmitMathIndexerAccess(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = phrase as MathFunctionStylePhrase;
			return EmitIndexedElement(il, pr, pr.FunctionName, pr.ParameterPhrase, pr.GetPType(), false, env);
		}
		private bool EmitIndexerAccess(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = phrase as インデクサアクセス句;
			return EmitIndexedElement(il, pr, pr.ReceiverPhrase, pr.MemberPhrase, pr.GetPType(), false, env);
		}
		private bool EmitZeroIndexerAccess(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = phrase as 零インデクサアクセス句;
			return EmitIndexedElement(il, pr, pr.ReceiverPhrase, pr.MemberPhrase, pr.GetPType(), true, env);
		}
		private bool EmitIndexedElement(ILGenerator il, IPhrase phrase, IPhrase sender, IPhrase indexer, PType returnType, bool isZeroIndexer, ScopeContext env)
		{
			var sender_type_info = GetIndexedPType(sender);
			// A plug-in's .NET array or list (板の図形一覧, 表の行一覧) is read as the script array the interpreter makes of it, from 1.
			if (!(sender_type_info is PTypeArray) && sender_type_info?.ManagedType is Type netType && (netType.IsArray || IsList(netType)))
				sender_type_info = PTypeArray.GetInstance(null, PTypeArray.ArrayKind.Flex);
			if (sender_type_info != null)
			{
				if (sender_type_info is PTypeArray)
				{
					var array_info = sender_type_info as PTypeArray;
					var etype = ResolveArrayType(array_info, false);

					var idxem = PType.IsTypeOf(indexer.GetPType(), PPrimitiveType.INTEGER);
					// INTEGER-typed indices are emitted as long and all others as int. The indexer
					// lookup and the +1 constant depend on this choice.
					var idx_element_rtt = idxem ? WKTypes.Long : WKTypes.Int;

					EmitConvertedPhrase(il, sender, etype, env);

					var kind = array_info.Kind;
					if (indexer is カンマ列挙句)
					{
						var ayh = (indexer as カンマ列挙句).GetElements();

						var etype_generic = array_info.GetElementPType(ayh.Length);
						// The element type is ILanderoValue when unknown, the declared managed
						// type for nested arrays and non-primitives, and the dereferenced type for
						// primitives.
						var etype_generic_m = etype_generic == null ? WKTypes.ILanderoValue
							: etype_generic is PTypeArray ? etype_generic.ManagedType
							: !etype_generic.IsPrimitive ? etype_generic.ManagedType
							: DereferencePByrefType(etype_generic);
						if (kind == PTypeArray.ArrayKind.Multi)
						{
							var m_type = etype_generic_m.MakeArrayType(ayh.Length);

							var f_arr = ((PType)array_info).ManagedType.GetField(StringTable.CachedString153());
							il.Emit(OpCodes.Ldfld, f_arr);

							// The field value is cast to the rank-N array type built above so that
							// the accessor looked up on that type can be called with one int per
							// dimension.
							il.Emit(OpCodes.Castclass, m_type);

							// Script indices are one-based unless this is a zero indexer, and CLR
							// arrays are zero-based, so each index is shifted by this offset. For
							// example, script index 3 reads CLR element 2, while a zero-indexer
							// index 2 is passed unchanged.
							var is_array = isZeroIndexer ? 0 : -1;
							for (var i = 0; i < ayh.Length; i++)
							{
								置換式を出力する(il, ayh[i], WKTypes.Int, is_array, env);
							}
							var m_indexer = m_type.GetMethod(StringTable.CachedString192(), BindingFlags.Instance | BindingFlags.Public);
							il.Emit(OpCodes.Callvirt, m_indexer);

							var last_idx_rtt = m_indexer.ReturnType;
							// Unboxing is emitted only when the accessor's return type differs
							// from the expected element type.
							if (last_idx_rtt != etype_generic_m)
							{
								EmitConversion(il, etype_generic_m, last_idx_rtt);
							}
						}
						else
						{
							// The getter by several indices (246 is lost: RdrCallSite.GetElementByIndices).
							if (arrayGetByIndicesMethod == null)
							{
								RaiseCompileBreak(StringTable.CachedString193(), sender.ActualText + StringTable.CachedString194(), (EmitContext)env, ((ICodeElement)sender).Range);
								return false;
							}
							添字配列を出力する(il, ayh, isZeroIndexer, env);
							ILUtils.EmitCall(il, arrayGetByIndicesMethod);
							var last_idx_rtt = WKTypes.ILanderoValue;
							if (last_idx_rtt != etype_generic_m)
							{
								EmitConversion(il, etype_generic_m, last_idx_rtt);
							}
						}
					}
					else
					{
						var etype2 = array_info.ElementPType;
						var etype2_m = GetManagedType(etype2);

						// インデクス生成
						// A fractional number is cut to its whole part, as the interpreter's ToInt cuts it (X(1.5) is X(1); x_full.exe rounded it to X(2)).
						if (!idxem && PType.IsNumber(indexer.GetPType())) { EmitConvertedPhrase(il, indexer, WKTypes.Double, env); il.Emit(OpCodes.Conv_I4); }
						else
							EmitConvertedPhrase(il, indexer, idx_element_rtt, env);

						// The runtime getters below take one-based indices, so a zero-indexer
						// index gets 1 added. For example, index 0 becomes 1.
						if (isZeroIndexer)
						{
							// Add needs both operands of the same width, so the constant 1 must
							// match the index type chosen by idx_element_rtt.
							if (idxem)
							{
								il.Emit(OpCodes.Ldc_I8, 1L);
							}
							else
							{
								il.Emit(OpCodes.Ldc_I4_1);
							}
							il.Emit(OpCodes.Add);
						}
						if (etype == WKTypes.配列形)
						{
							ILUtils.EmitCall(il, arrayGetByIndexMethod);
						}
						else if (HasTypeModel(etype))
						{
							// TypeBuilder.GetMethod maps the getter found on the generic template
							// onto the constructed type etype, because etype's own members can't
							// be reflected on while it is still being built.
							var method_info = TypeBuilder.GetMethod(etype, FindTypeIndexer(array_info.GenericsTemplate, new Type[] { idx_element_rtt }).GetGetMethod());
							// Read through RdrCallSite.GetArrayElement, as below.
							if (!idxem) il.Emit(OpCodes.Conv_I8);
							il.Emit(OpCodes.Call, runtimeType.GetMethod("GetArrayElement").MakeGenericMethod(etype.GenericTypeArguments[0]));
							// The template getter returns a generic parameter. Its position picks
							// the matching concrete type argument of etype, and that type is
							// compared with the element type to decide whether to unbox.
							var idx_ptype = method_info.ReturnType.GenericParameterPosition;
							var last_idx_rtt = etype.GenericTypeArguments[idx_ptype];
							if (last_idx_rtt != etype2_m)
							{
								EmitConversion(il, etype2_m, method_info.ReturnType);
							}
						}
						else
						{
							var m1 = FindTypeIndexer(etype, new Type[] { idx_element_rtt }).GetGetMethod();
							// A script array's element is read by a number through RdrCallSite.GetArrayElement: out of its range is error 2, as in the interpreter (was 123); by a text (「L(「a」)」) 123.
							var arrayType = m1.GetBaseDefinition().DeclaringType;
							if (arrayType.IsGenericType && arrayType.GetGenericTypeDefinition() == WKTypes.配列形T && !PType.IsTypeOf(indexer.GetPType(), PPrimitiveType.文字列))
							{
								if (!idxem) il.Emit(OpCodes.Conv_I8);
								il.Emit(OpCodes.Call, runtimeType.GetMethod("GetArrayElement").MakeGenericMethod(arrayType.GenericTypeArguments));
							}
							else
								il.Emit(OpCodes.Callvirt, m1);
							// An element of a plug-in's .NET list (「板の図形一覧(2)」) is of the list's type: the object itself, not the value wrapping it.
							var element_m = returnType != null ? GetManagedType(returnType) : etype2_m;
							if (m1.ReturnType != element_m)
							{
								EmitConversion(il, element_m, m1.ReturnType);
							}
						}
					}
					return true;
				}
				else
				{
					var elements = indexer is カンマ列挙句 ? ((カンマ列挙句)indexer).GetElements() : new IPhrase[] { indexer };
					if ((indexer is カンマ列挙句 || indexer.GetPType() != null) && sender_type_info.TryGetIndexerInfo(elements.Select(e => e.GetPType()).ToArray(), out IPIndexerInfo propinfo))
					{
						var propmnfo = GetIndexerProperty(propinfo);
						var mi2 = propmnfo.GetGetMethod();

						EmitValueLoad(il, sender, sender_type_info, env);
						var pars = propmnfo.GetIndexParameters();
						for (var i = 0; i < pars.Length; i++)
						{
							EmitConvertedPhrase(il, elements[i], pars[i].ParameterType, env);
						}
						il.Emit(OpCodes.Callvirt, mi2);
						// A number, truth or date a plug-in's element gives as an object (a データ行's cell) is a script value, as in the interpreter.
						if (mi2.ReturnType == WKTypes.Object && sender_type_info is PTypePlugin)
							il.Emit(OpCodes.Call, typeof(PConverter).GetMethod("CreatePrimitiveValue"));

						var condef = GetManagedType(((IPPropertyInfo)propinfo).ValueType);
						if (mi2.ReturnType != condef)
						{
							EmitConversion(il, condef, mi2.ReturnType);
						}
						return true;
					}
					// A part of a plug-in container (XML文章's 「文書の「/目録/@店」」) is found by its name, as the interpreter
					// looks it up; a name it does not find is error 130.
					if (typeof(IObjectCollection).IsAssignableFrom(sender_type_info.ManagedType) && !(indexer is カンマ列挙句))
					{
						var part = il.DeclareLocal(typeof(ILanderoClass));
						var found = il.DefineLabel();
						EmitValueLoad(il, sender, sender_type_info, env);
						il.Emit(OpCodes.Ldstr, indexer.ActualText);
						il.Emit(OpCodes.Ldloca, part);
						il.Emit(OpCodes.Callvirt, typeof(IObjectCollection).GetMethod("TryGeyValue"));
						il.Emit(OpCodes.Brtrue, found);
						il.Emit(OpCodes.Ldc_I4, 130);
						il.Emit(OpCodes.Ldc_I4_0);
						il.Emit(OpCodes.Newarr, WKTypes.Object);
						il.Emit(OpCodes.Newobj, typeof(LanderoException).GetConstructor(new Type[] { typeof(int), WKTypes.ArrayObject }));
						il.Emit(OpCodes.Throw);
						il.MarkLabel(found);
						il.Emit(OpCodes.Ldloc, part);
						return true;
					}
				}
			}
			// With no usable type information, a comma list (「A(2,1)」, a 表配列's 「表(2,1)」) is read through the getter by several
			// indices (RdrCallSite.GetElementByIndices, as 246 is lost), which takes the receiver as it is. Any other index
			// (「Dの1の1」, 「行の「名」」 on a row typed only when run) goes through invokeMethod, which gets the zero-indexer flag
			// and whether the read is in a phrase of another statement as its last arguments.
			if (indexer is ComplementContainer || (indexer is カンマ列挙句 ? arrayGetByIndicesMethod : invokeMethod) == null)
			{
				RaiseCompileBreak(StringTable.CachedString193(), sender.ActualText + StringTable.CachedString194(), (EmitContext)env, ((ICodeElement)sender).Range);
				return false;
			}
			else if (indexer is カンマ列挙句)
			{
				var ary = indexer as カンマ列挙句;
				EmitConvertedPhrase(il, sender, WKTypes.Object, env);
				var indexers = ary.GetElements();
				添字配列を出力する(il, indexers, isZeroIndexer, env);
				ILUtils.EmitCall(il, arrayGetByIndicesMethod);
			}
			else
			{
				EmitConvertedPhrase(il, sender, WKTypes.Object, env);
				// A whole sum of 整数 (「表のRowsの(i－1)」), counted in long, is the 整数 the interpreter makes of it while it fits, which a .NET int indexer takes.
				bool whole = GetEmitteringPType(indexer, env) == WKTypes.Long && indexer.GetPType()?.PrimitiveType == PPrimitiveType.整数;
				EmitConvertedPhrase(il, indexer, whole ? WKTypes.Long : WKTypes.Object, env);
				if (whole) il.Emit(OpCodes.Call, runtimeType.GetMethod("WholeNumber"));
				EmitConstant(il, isZeroIndexer);
				EmitConstant(il, phrase != bareStatement);
				il.EmitCall(OpCodes.Call, invokeMethod, null);
			}
			return true;
		}

		/// <summary>
		/// The kind of a value read or set by its element: a script array for a variable a plug-in procedure gave an array (netArrayVariables),
		/// the elements' kind for an each loop's variable over a plug-in's array (loopElementTypes).
		/// </summary>
		private PType GetIndexedPType(IPhrase sender)
		{
			if (sender.GetPType() == null && sender is IVariableToken && netArrayVariables.Contains(((IVariableToken)sender).Variable))
				return PTypeArray.GetInstance(null, PTypeArray.ArrayKind.Flex);
			if (sender.GetPType() == null && sender is IVariableToken && loopElementTypes.TryGetValue(((IVariableToken)sender).Variable, out PType element))
				return element;
			return sender.GetPType();
		}

		private bool HasTypeModel(Type type)
		{
			return managedTypeMap.ContainsKey(type);
		}

		private PropertyInfo GetIndexerProperty(IPIndexerInfo info)
		{
			if (info is PPropertyInfoPlugin)
			{
				return (info as PPropertyInfoPlugin).PropertyInfo;
			}
			if (info is PPropertyInfoManaged)
			{
				return (info as PPropertyInfoManaged).PropertyInfo;
			}
			return null;
		}

		private PropertyInfo FindTypeIndexer(Type type, Type[] indexTypes)
		{
			return FindIndexerByName(StringTable.CachedString94(), type, indexTypes);
		}

		private static PropertyInfo FindIndexerByName(string name, Type type, Type[] indexTypes)
		{
			PropertyInfo found = null;
			foreach (var prop in type.GetProperties())
			{
				if (prop.Name != name) continue;
				var pars = prop.GetIndexParameters();
				// A property counts as a match only when every one of its index parameters equals
				// the type at the same position. Extra entries in indexTypes are ignored, a
				// shorter indexTypes never matches, and the first match wins, or null if there is
				// none.
				var unmatched = pars.Length;
				for (var i = 0; i < pars.Length && i < indexTypes.Length; i++)
				{
					if (pars[i].ParameterType == indexTypes[i]) unmatched--;
				}
				if (unmatched == 0)
				{
					found = prop;
					break;
				}
			}
			return found;
		}

		private void EmitOrdinalReceiver(ILGenerator il, ScopeContext env, 主序数詞句 phrase)
		{
			// The arguments are pushed in the same order as RdrCallSite.GetOrdinal's
			// parameters: receiver, index, measure word, then whether it is in a phrase of another statement.
			EmitConvertedPhrase(il, phrase.ReceiverPhrase, WKTypes.ILanderoValue, env);
			EmitConvertedPhrase(il, phrase.Index, WKTypes.ILanderoValue, env);
			il.Emit(OpCodes.Ldstr, phrase.MeasureWord);
			EmitConstant(il, phrase != bareStatement);
			// The phrase stands for the element at the position, as in the interpreter.
			il.Emit(OpCodes.Call, typeof(RdrCallSite).GetMethod("GetOrdinal"));
			EmitConversion(il, GetEmitteringPType(phrase, env), WKTypes.Object);
		}

		private bool EmitOrdinalVerb(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = phrase as OrdinalVerbPhrase;
			return EmitPrototypeCall(il, pr, pr, env);
		}

		private bool EmitOrdinalIndex(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = (phrase as 序数詞句);
			EmitPhrase(il, pr.Index, env);
			return true;
		}

		private bool EmitComplementNoun(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = phrase as ComplementBaseNounPhrase;
			return EmitPrototypeCall(il, pr, pr, env);
		}

		/// <summary>多重助詞用送り手名詞句コンパイル</summary>
		private bool EmitMultiplexArray(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var me = phrase as MultiplexParticleDummyPhrase;
			// The elements are first gathered into an object array, which is then passed to the 配列
			// constructor that takes object[].
			EmitPhraseArray(il, env, me.Elements.ToArray(), WKTypes.Object);
			var ctor = WKTypes.配列.GetConstructor(new Type[] { WKTypes.ArrayObject });
			il.Emit(OpCodes.Newobj, ctor);
			return true;
		}
		/// <summary>複文条件句</summary>
		private bool EmitCompoundCondition(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var pr = phrase as 複文条件句;
			// 「7を二乗して、それが10より大きいなら」: the right side is a condition itself; the clause runs first and its value is それ.
			if (pr.RightPhrase is Landero.Model.日本語条件句 || pr.RightPhrase is 否定条件句)
			{
				EmitCompoundSetup(il, pr.LeftPhrase, env);
				EmitConvertedPhrase(il, pr.RightPhrase, WKTypes.Boolean, env);
				return true;
			}
			EmitComparison(il, env, pr.LeftPhrase, pr.RightPhrase, pr.CompareType);
			return true;
		}
		private bool EmitCompoundStatement(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			EmitCompoundSetup(il, phrase, env);
			TryEmitExpression(il, EmptyPhrase.Instance, phrase.GetPType(), env);
			return true;
		}
		private void EmitCompoundSetup(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			var state = new BlockState();
			var ex = (phrase as 複文句);
			var outer = countedIt;
			countedIt = null;
			EmitPhrase(il, ex.Expression, env);
			var tr = GetEmitteringPType(ex.Expression, env);
			// 「Lの1を2だけ増やして、」 on a value typed only when run: the number counted, not the linked call's nothing (EmitCountOfUnknown).
			if (countedIt != null && tr == WKTypes.Object)
			{
				il.Emit(OpCodes.Pop);
				il.Emit(OpCodes.Ldloc, countedIt);
			}
			countedIt = outer;
			// The expression's value is stored in a temp before the scope is changed, so later
			// phrases in the new scope read it back through EmitLoadTemp.
			state.Local = env.DeclareTemp(il, tr);
			il.Emit(OpCodes.Stloc, state.Local);
			((EmitContext)env).SetScope(new TypeEmitter(state.EmitLoadTemp));
		}

		private bool EmitProcedureCallDefault(ILGenerator il, IPhrase phrase, ScopeContext env)
		{
			// A library procedure, the one of its verb fitting, called on a value typed only when run (「Xから2.5を消す」, X given an array, the call
			// linked to 辞書's) is called so when the value is of its 種類; any other is bound by the value's 種類, as the interpreter binds it again.
			// Not a verb with a procedure taking that value's variable by its name (増やす: a number is counted by it, EmitCountOfUnknown).
			var spc = (StaticCallExpression)phrase;
			var ext = spc.MethodInfo as 外部手順定義;
			IPhrase self = null;
			if (ext?.レシーバ補語 is 実補語定義型 own && !(own is SelfOrdinalComplement || own is SelfAttributiveIndicatorComplement) && own.Particle != null && spc.Expression.TryGetPhrase(own.Particle, out self)
				&& !(PPhrase.GetActual(self) is ProcedureCallExpression) && !spc.Expression.PVerb.Overloads.Any(o => o.Complements.OfType<実補語定義>().Any(c => c.Particle != null && c.Particle.Contains(own.Particle) && typeof(PVariableName).IsAssignableFrom(c.ManagedValueType))) && !ext.MethodInfo.IsStatic && !ext.MethodInfo.DeclaringType.ContainsGenericParameters && GetEmitteringPType(self, env) is var held && (held == WKTypes.Object || held == WKTypes.ILanderoValue))
			{
				// The value is tested as held (a text), then as the object it wraps (a plug-in's); nothing is the direct call's error (310).
				Label wraps = il.DefineLabel(), fits = il.DefineLabel(), done = il.DefineLabel();
				EmitConvertedPhrase(il, self, WKTypes.Object, env);
				il.Emit(OpCodes.Dup);
				il.Emit(OpCodes.Isinst, ext.MethodInfo.DeclaringType);
				il.Emit(OpCodes.Brtrue, wraps);
				il.Emit(OpCodes.Dup);
				il.Emit(OpCodes.Brfalse, wraps);
				il.Emit(OpCodes.Call, GetGenericConverter("ConvertTo").MakeGenericMethod(WKTypes.Object));
				il.Emit(OpCodes.Isinst, ext.MethodInfo.DeclaringType);
				il.Emit(OpCodes.Brtrue, fits);
				EmitPrototypeCall(il, spc, spc.Expression, env);
				if (ext.HasReturnValue) EmitConversion(il, GetManagedType(spc.GetPType()), GetEmitteringPType(spc, env)); else il.Emit(OpCodes.Pop);
				il.Emit(OpCodes.Br, done);
				il.MarkLabel(wraps);
				il.Emit(OpCodes.Pop);
				il.MarkLabel(fits);
				var returnsome = EmitProcedureCall(il, phrase, (PType)null, env);
				il.MarkLabel(done);
				return returnsome;
			}
			return EmitProcedureCall(il, phrase, (PType)null, env);
		}

		/// <summary>
		/// The 種類's procedures of its verb a colon call linked to a library or global procedure calls on a value typed only when run when the value
		/// is of one (EmitProcedureCall), or on one typed as a 種類 declared after the call, the parser having linked the library's before
		/// reading it (「【M:換算器】」); none for any other call. One typed as a value (「表(「a」)：…」 on a 辞書), whose Overloads holds only
		/// the value type's methods, is tested by the verb's. Such a call gives what the procedure called gives, as the interpreter (a text
		/// from 換算器's 引く, not 基本数学計算's number): a value (GetEmitteringPType).
		/// </summary>
		private Procedure[] GetColonOwners(StaticCallExpression spc, ScopeContext env)
		{
			var colon = spc.Expression as レシーバ呼出句;
			var receiver = colon == null ? null : GetEmitteringPType(colon.Receiver, env);
			return receiver == WKTypes.Object || receiver == WKTypes.ILanderoValue || colon?.Receiver.GetPType() is Construct ? (receiver == WKTypes.Object ? colon.Overloads : colon.PVerb.Overloads).OfType<Procedure>().ToArray() : new Procedure[0];
		}

		private bool EmitProcedureCall(ILGenerator il, IPhrase phrase,
			PType to, ScopeContext env)
		{
			var spc = phrase as StaticCallExpression;
			var exmeth = spc.MethodInfo;
			var ext = exmeth as 外部手順定義;
			var returnsome = false;
			// A procedure with no 返す, of the script or a library's (「M=Lを並べ替えたもの」), whose value is used (「X=休んだもの」, not a statement)
			// is not run: #109, 127 in a 例外監視 (RdrCallSite.NoValueGiven); それ stays.
			var verb = (spc.Expression as IVerbTokenOwner)?.動詞字句;
			if (!exmeth.HasReturnValue && verb is 動詞名詞化字句 && phrase != bareStatement)
			{
				il.Emit(OpCodes.Ldstr, verb.ActualText);
				il.Emit(OpCodes.Ldstr, exmeth.Name);
				il.Emit(OpCodes.Call, runtimeType.GetMethod("NoValueGiven"));
				il.Emit(OpCodes.Throw);
				return false;
			}
			if (ext != null || exmeth.DeclaringType.IsGlobalClass && GetColonOwners(spc, env).Length > 0)
			{
				switch (ext?.SpecialType)
				{
					// Special external procedures are emitted inline and return false here. The
					// cases that use break fall back to the general call when the inline form
					// isn't emitted.
					// Increase/Decrease: the isIncrement argument of EmitNumberOperand names them.
					// The five other roles carry names that exist nowhere (Impl_DotOperatorCore,
					// Impl_OperatorPhrase_*, Adv_植元*演算子平文, with OperatorTypes Range, Declare,
					// D演算子, K演算子); which SpecialMethods and OperatorTypes members they stand for
					// is not shown by the code, so they stay out of the build. No library method
					// carries [特殊手順], so SpecialType is None at run time anyway.
#if LOST_SPECIAL_METHODS
					case SpecialMethods.Impl_DotOperatorCore:
						EmitArrayArgument(il, spc, env);
						return false;
#endif
					case SpecialMethods.Increase:
						if (this.EmitNumberOperand(il, spc, env, true)) return false; break;
					case SpecialMethods.Decrease:
						if (this.EmitNumberOperand(il, spc, env, false)) return false; break;
#if LOST_SPECIAL_METHODS
					case SpecialMethods.Impl_OperatorPhrase_GetRangeDNAData:
						if (this.EmitOperatorCall(il, OperatorTypes.Range, spc, env)) return false; break;
					case SpecialMethods.Impl_OperatorPhrase_GetDeclareDNAData:
						if (this.EmitOperatorCall(il, OperatorTypes.Declare, spc, env)) return false; break;
					case SpecialMethods.Adv_植元D演算子平文:
						if (this.EmitOperatorCall(il, OperatorTypes.D演算子, spc, env)) return false; break;
					case SpecialMethods.Adv_植元K演算子平文:
						if (this.EmitOperatorCall(il, OperatorTypes.K演算子, spc, env)) return false; break;
#endif
				}
				// Non-private external procedures are called directly. Private ones are emitted
				// from their expression, and the result is then converted from the declared return
				// type to the requested type. So is a structure's procedure that changes it on a value held as object
				// (「延長へ1ヶ月足す」, 延長 a loop's element or a DATE cell): the binder changes the variable's value, as for
				// 「延長へ10日足す」 and in the interpreter; called directly it changed a copy.
				if (ext == null || (ext.MethodInfo.Attributes & MethodAttributes.Private)
					!= MethodAttributes.Private && !(ext.MethodInfo.DeclaringType.IsValueType && !ext.HasReturnValue && ext.レシーバ補語 is 実補語定義型 self
					&& self.Particle != null && spc.Expression.TryGetPhrase(self.Particle, out var held) && GetEmitteringPType(held, env) == WKTypes.Object))
				{
					Label? counted = EmitCountOfUnknown(il, spc.Expression, exmeth, exmeth.HasReturnValue ? GetEmitteringPType(spc, env) : null, env);
					// A colon call on a value typed only when run (「M：6を2で割ったもの」, M given a 計算機) calls the procedure its 種類 has
					// of the verb when the value is of it, as the interpreter binds it again; any other value, the one linked. One read from an
					// array (「並び(2)：9から4を引いたもの」) is tested as the object it wraps. Either call's value is left as a value (GetColonOwners).
					var colon = spc.Expression as レシーバ呼出句;
					var owners = GetColonOwners(spc, env);
					Label own = il.DefineLabel(), linked = il.DefineLabel(), done = il.DefineLabel();
					if (owners.Length > 0)
					{
						EmitConvertedPhrase(il, colon.Receiver, WKTypes.Object, env);
						il.Emit(OpCodes.Call, GetGenericConverter("ConvertTo").MakeGenericMethod(WKTypes.Object));
						foreach (Procedure procedure in owners)
						{
							il.Emit(OpCodes.Dup);
							il.Emit(OpCodes.Isinst, GetProcedureBuilder(procedure).DeclaringType);
							il.Emit(OpCodes.Brtrue, own);
						}
						il.Emit(OpCodes.Pop);
						il.Emit(OpCodes.Br, linked);
						il.MarkLabel(own);
						il.Emit(OpCodes.Pop);
						EmitPrototypeCall(il, spc, spc.Expression, env);
						il.Emit(OpCodes.Br, done);
						il.MarkLabel(linked);
					}
					// 「列の1番へ「先」を挿入する」 (or 「列：1番へ…」) on a value typed only when run that is not of the linked procedure's 種類 (an array, the call linked
					// to リストボックス's) calls the procedure its own 種類 has, as the interpreter binds it again.
					var at = ext?.レシーバ補語 as SelfOrdinalComplement;
					var value = at == null || owners.Length > 0 ? null : colon != null ? colon.Receiver : (spc.Expression.TryGetPhrase(at.Particle, out var position) ? position as 主序数詞句 : null)?.ReceiverPhrase;
					Label fits = il.DefineLabel();
					if (value != null && GetEmitteringPType(value, env) == WKTypes.Object)
					{
						EmitConvertedPhrase(il, value, WKTypes.Object, env);
						il.Emit(OpCodes.Call, GetGenericConverter("ConvertTo").MakeGenericMethod(WKTypes.Object));
						il.Emit(OpCodes.Isinst, ext.MethodInfo.DeclaringType);
						il.Emit(OpCodes.Brtrue, fits);
						EmitPrototypeCall(il, spc, spc.Expression, env);
						if (ext.HasReturnValue) EmitConversion(il, GetManagedType(to ?? spc.GetPType()), GetEmitteringPType(spc, env)); else il.Emit(OpCodes.Pop);
						il.Emit(OpCodes.Br, done);
						il.MarkLabel(fits);
					}
					returnsome = EmitProcedureCall(il, (ProcedureCallExpression)spc, to, env);
					if (owners.Length > 0) EmitConversion(il, GetEmitteringPType(spc, env), GetManagedType(spc.GetPType()));
					il.MarkLabel(done);
					if (counted != null) il.MarkLabel(counted.Value);
				}
				else
				{
					returnsome = EmitPrototypeCall(il, spc, spc.Expression, env);
					if (returnsome)
					{
						var tfrom = GetManagedType(ext.ReturnValueType);
						var tto2 = GetManagedType(to);
						EmitConversion(il, tto2, tfrom);
					}
				}
			}
			else if ((GetSelfPhrase(spc.Expression, exmeth) ?? (spc.Expression as レシーバ呼出句)?.Receiver) is IPhrase self && GetEmitteringPType(self, env) == WKTypes.Object)
			{
				// On a value typed only when run (a loop's element, also before ： in a 種類's procedure) the procedure is found by the
				// value's 種類, as the interpreter finds it; the value was called as the linked 種類's object, which it may not hold.
				returnsome = EmitPrototypeCall(il, spc, spc.Expression, env);
				var given = GetEmitteringPType(spc, env);
				if (returnsome && to != null)
				{
					EmitConversion(il, GetManagedType(to), given);
				}
			}
			else
			{
				returnsome = EmitProcedureCall(il, (ProcedureCallExpression)spc, to, env);
			}
			return returnsome;
		}
		#endregion
	}
}
