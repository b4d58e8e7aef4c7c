/*
 * Describes a plugin's .NET method as a script procedure and runs it. The constructor turns
 * parameters into complements, which are argument slots keyed by Japanese particles, chosen by
 * their attributes. It then adds a receiver complement and formal complements. CheckMatch compares
 * a call against the essential complements. The Call overloads convert values, apply the security
 * policy and thread rules, and invoke the method. They use either reflection or a delegate emitted
 * once per definition. `外部実補語定義` exposes one parameter's type, name and by-ref flag to the
 * complement machinery.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

using Landero.RuntimeModel;

namespace Landero.TypeModel
{
	[種類("プラグイン手順定義")]
	public class 外部手順定義 : 手順定義, ILanderoClass
	{
		#region Fields

		private readonly IPName verbs;
		private readonly PTypePlugin declaringType;
		private readonly IPParticle defaultParticle;
		private readonly bool isFixedSuffix;
		private IPName yomigana;

		private readonly IComplement[] complements;

		private readonly MethodInfo methodInfo;

		private PType returnValueType;

		private DynamicMethod dynamicMethod = null;
		private Func<object, object[], object> method = null;
		private Action<object, object[]> method2 = null;

		private RequireActions requireActions;
		#endregion


		#region Constructor

		/// <summary>
		/// The complement array is built in a fixed order: parameter complements come first, then a
		/// receiver from the 自分 attribute, then formal complements. Formal complements come from
		/// `complementOrders` when it is given and from 補語 attributes otherwise. Parameters for
		/// which NewComplement returns null are left out, so an array index need not equal the
		/// parameter position.
		/// </summary>
		internal 外部手順定義(MethodInfo methodInfo, PTypePlugin typeInfo, IPName verbs, IPName yomigana, bool isFixedSuffix, string[] complementOrders)
		{
			bool hasDefault = false;
			this.declaringType = typeInfo;
			this.isFixedSuffix = isFixedSuffix;
			this.yomigana = yomigana;
			this.methodInfo = methodInfo;
			this.returnValueType = PluginManager.ConvertType(this.methodInfo.ReturnType, false);
			var pparam = methodInfo.GetParameters();
			var prairy = new  List<IComplement>(pparam.Length);
			for (int i = 0; i < pparam.Length; i++) {
				var item = this.NewComplement(pparam[i]);
				if (item != null) {
					// The first attributive complement makes の the default particle; each later
					// one only raises a warning.
					if (item is IAttributiveComplement) {
						if (hasDefault) {
							PluginManager.ReportWarning("", methodInfo);
						} else {
							this.defaultParticle = PParticle.の;
							hasDefault = true;
						}
					}
					prairy.Add(item);
				}
			}
			var jibun = PTypePlugin.GetCustomAttribute<自分Attribute>(methodInfo);
			if (jibun != null) {
				if (jibun.Particle == null)
					throw new PluginException("対象となる助詞が指定されていません\n", methodInfo);
				// A receiver particle containing の gives the default-receiver kind of complement.
				if (jibun.Particle.Contains("の")) {
					prairy.Add(new PluginDefaultReceiverComplement(typeInfo, jibun.Particle));
				} else {
					prairy.Add(new PluginReceiverComplement(typeInfo, jibun.Particle));
				}
			}
			if (complementOrders == null) {
				var comp = methodInfo.GetCustomAttributes(typeof(補語Attribute), false) as 補語Attribute[];
				for (int i = 0; i < comp.Length; i++) {
					prairy.Add(new 形式補語定義(comp[i].形式補語));
				}
			} else {
				for (int i = 0; i < complementOrders.Length; i++) {
					prairy.Add(new 形式補語定義(complementOrders[i]));
				}
			}
			var vri = PTypePlugin.GetCustomAttribute<要求動作Attribute>(methodInfo);
			if (vri != null) {
				requireActions = vri.Action;
			}
			this.verbs = verbs;
			this.complements = prairy.ToArray();
		}

		/// <summary>
		/// Scope and host parameters are filled by the engine and get no particle. Any other
		/// parameter without a 助詞 attribute returns null and is skipped. A 既定 parameter becomes a
		/// DefaultComplement and an enum parameter an EnumParticleInfo. Everything else gets a
		/// subclass picked by the particle attribute's kind, tested in the order written, or by a
		/// PTarget parameter type.
		/// </summary>
		private IComplement NewComplement(ParameterInfo param)
		{
			if (typeof(IScope).IsAssignableFrom(param.ParameterType)) {
				return new PScopeParameter();
			}
			if (typeof(IreHost).IsAssignableFrom(param.ParameterType)) {
				return new IreHostParameter();
			}
			var partAttr = PTypePlugin.GetCustomAttribute<助詞Attribute>(param);
			if (partAttr == null) return null;
			var part = partAttr.Particle;
			if (part == null)
				throw new PluginException("助詞は必ず一つ以上指定してください。", param.Member);

			var type = param.ParameterType;
			bool isDefault = param.IsDefined(typeof(既定Attribute), false);
			var optionAttr = PTypePlugin.GetCustomAttribute<省略Attribute>(param);
			// `optional` is true when there is no 省略 attribute; it becomes IsEssential, so only
			// parameters marked 省略 may be left out.
			var optional = optionAttr == null;
			実補語定義 temp;
			if (isDefault) {
				temp = new DefaultComplement(param, part);
			} else if (type.IsEnum) {
				var enumAttr = PTypePlugin.GetCustomAttribute<列挙体Attribute>(type);
				Type enumType;
				if (enumAttr != null) {
					enumType = enumAttr.EnumType;
					if (enumType == null) {
						enumType = type;
					}
				} else {
					// An enum without a 列挙体 attribute must have an entry in EnumTable, or loading
					// the plugin fails.
					if (!PluginManager.EnumTable.TryGetValue(type, out enumType)) {
						throw new PluginException("列挙体属性を含まない列挙体には対応していません。列挙体の関連付けが必要です。", param.Member);
					}
				}
				temp = new EnumParticleInfo(part, param, enumType);
			} else {
				外部実補語定義 p;
				if (partAttr is 自分序数詞Attribute) {
					var attr = partAttr as 自分序数詞Attribute;
					p = new SelfOrdinalComplement(this.DeclaringType, param, part, attr.MeasureWord);
				} else if (partAttr is 自分連体詞Attribute) {
					p = new SelfAttributiveIndicatorComplement(this.DeclaringType, param, part);
				} else if (partAttr is 序数詞Attribute) {
					var attr = partAttr as 序数詞Attribute;
					p = new OrdinalComplement(param, part, attr.MeasureWord);
				} else if (param.ParameterType == typeof(PTarget)) {
					p = new AttributiveIndicatorComplement(param, part);
				} else {
					p = new 外部実補語定義(param, part);
				}

				// Only these plugin complements take the 省略 default value; default and enum
				// complements never get one.
				if (!optional)
					p.DefaultValue = optionAttr.DefaultValue;

				temp = p;
			}
			temp.IsEssential = optional;
			return temp;
		}
		#endregion


		#region Method
		/// <summary>
		/// Every value complement the call lacks is checked, except receivers. Attributive
		/// complements are excused when the call has a verb token. A missing essential one throws
		/// error 106 when `exception` is false; when `exception` is true, the method returns false
		/// instead.
		/// </summary>
		internal bool CheckMatch(IProcedurePrototype callInfo, bool exception, Landero.Model.CodePosition position)
		{
			bool b = true;
			for (int i = 0; i < complements.Length; i++) {
				if (complements[i] is 実補語定義 &&
					!(complements[i] is IReceiverComplement)) {
					実補語定義 c = complements[i] as 実補語定義;
					if (!callInfo.Contains(c)) {
						if (!(c is IAttributiveComplement) ||
							((IVerbTokenOwner)callInfo).動詞字句 == null) {
							if (c.IsEssential) {
								if (!exception)
									throw new LanderoException(106, string.Format(
										"{0}({1}:{2})",
										((IVerbTokenOwner)callInfo).動詞字句?.ActualText,
										methodInfo.DeclaringType.Name,
										Verb),
										c.Particle.Text);
								else
									b = false;
							}
						}
					}
				}
			}
			return b;
		}

		/// <summary>
		/// Required actions are demanded before anything runs. A main-thread type called from
		/// another engine thread is run through Engine.Invoke. The security policy then picks
		/// reflection (Call2) or the emitted delegate. A LanderoException is reported to the scope
		/// and null is returned, as it is for void methods.
		/// </summary>
		internal ILanderoValue Call(PTypePlugin typeInfo, object baseObject, Object[] args, Converters.ScriptScope scope)
		{
			if (this.requireActions != 0) {
				scope.Demand(this.requireActions);
			}
			object result;
			baseObject = PTypeManaged.Target(this.methodInfo.DeclaringType, baseObject);
			try {
				if (typeInfo.RunsAtMainThread && scope.Engine.IsOtherThread()) {
					result = scope.Engine.Invoke(() =>
					{
						if (ScriptEngine.SecurityPolicy == SecurityPolicy.InRuntime) {
							return Call2(baseObject, args);
						} else {
							return Call(baseObject, args);
						}
					});
				} else if (ScriptEngine.SecurityPolicy == SecurityPolicy.InRuntime) {
					result = Call2(baseObject, args);
				} else {
					result = Call(baseObject, args);
				}
			} catch (LanderoException ex) {
				scope.ReportError(ex);
				return null;
			}

			if (this.HasReturnValue) {
				return PConverter.ToLanderoValue(result);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Phrases are evaluated left to right and converted to the parameter types. Extra phrases
		/// beyond the parameter count are ignored. If any evaluation fails, null is returned and
		/// the method is not called.
		/// </summary>
		internal ILanderoValue Call(ILanderoClass baseObject, Converters.ScriptScope scope, Landero.Model.IPhrase[] phList)
		{
			var prm = this.methodInfo.GetParameters();
			if (phList.Length < prm.Length)
				throw new LanderoException("必要な情報の個数が不足しています。");


			object[] vlList = new object[prm.Length];
			for (int i = 0; i < prm.Length; i++) {
				ILanderoValue value;
				if (!scope.EvaluateValue(phList[i], out value))
					return null;
				vlList[i] = PConverter.ToManagedValue(value, prm[i].ParameterType);
			}
			object result;
			try {
				if (ScriptEngine.SecurityPolicy == SecurityPolicy.InRuntime) {
					result = Call2(baseObject, vlList);
				} else {
					result = Call(baseObject, vlList);
				}
			} catch (LanderoException ex) {
				scope.ReportError(ex);
				return null;
			}

			if (this.HasReturnValue) {
				return PConverter.ToLanderoValue(result);
			} else {
				return null;
			}
		}
		#endregion


		#region Property
		public override IComplement[] Complements
		{
			get { return this.complements; }
		}

		public override Landero.TypeModel.PType DeclaringType
		{
			get { return this.declaringType; }
		}

		public override IPParticle DefaultParticle
		{
			get { return this.defaultParticle; }
		}


		public override bool HasReturnValue
		{
			get { return this.methodInfo.ReturnType != typeof(void); }
		}


		public override bool IsNounForm
		{
			get { return this.isFixedSuffix; }
		}

		public override bool MustUseReturnValue
		{
			get { return false; }
		}

		/// <summary>[特殊手順] 属性で示された特別な役割を取得します。無ければ None です。</summary>
		public SpecialMethods SpecialType
		{
			get
			{
				var attr = PTypePlugin.GetCustomAttribute<特殊手順Attribute>(this.methodInfo);
				return attr == null ? SpecialMethods.None : attr.Type;
			}
		}


		public MethodInfo MethodInfo
		{
			get { return methodInfo; }
		}


		public override PType ReturnValueType
		{
			get { return returnValueType; }
		}

		public override string Verb
		{
			get { return this.verbs.Text; }
		}

		public override IPName Verbs
		{
			get
			{
				return this.verbs;
			}
		}

		public override string Yomigana
		{
			get
			{
				if (this.yomigana != null) {
					return this.yomigana.Text;
				} else {
					return null;
				}
			}
		}


		public override bool IsCreateMethod
		{
			get { return this.methodInfo.IsDefined(typeof(部品生成Attribute), false); }
		}
		#endregion


		#region Property
		public override bool VisibleOnDesigner
		{
			get { return this.DeclaringType.IsVisible(VisibilityTarget.Method) && !this.methodInfo.IsDefined(typeof(非表示Attribute), false); }
		}
		#endregion


		#region Emit
		/// <summary>
		/// Under this path `args` is changed in place: null value-type entries are filled, and
		/// by-ref results are written back, so the caller's array shows both.
		/// </summary>
		public Object Call(object baseObject, Object[] args)
		{
			var parameters = this.methodInfo.GetParameters();
			for (int i = 0; i < parameters.Length && i < args.Length; i++) {
				// An omitted value-type argument is its type's default value (the method is unboxing it).
				if (args[i] == null && parameters[i].ParameterType.IsValueType) args[i] = Activator.CreateInstance(parameters[i].ParameterType);
			}
			// Engines running at once (the web server's) make the method once: another saw dynamicMethod before its
			// delegate was set and called nothing (a page's 送る sent nothing, a procedure gave no value).
			lock (this)
			if (this.dynamicMethod == null) {
				var prm = parameters;
				dynamicMethod = CreateDynamicMethod(this.methodInfo.DeclaringType, prm, args);
				// The delegate kind follows the return type. A void method leaves `method` null
				// and runs through `method2`, returning null.
				if (this.methodInfo.ReturnType != typeof(void)) {
					this.method = this.dynamicMethod.CreateDelegate(typeof(Func<object, object[], object>)) as Func<object, object[], object>;
				} else {
					this.method2 = this.dynamicMethod.CreateDelegate(typeof(Action<object, object[]>)) as Action<object, object[]>;
				}
			}
			if (method != null) {
				return method(baseObject, args);
			} else if (method2 != null) {
				method2(baseObject, args);
			}
			return null;
		}

		/// <summary>
		/// The method has the signature (object target, object[] args). A static method ignores the
		/// target. For an instance method on a value type, the target is unboxed to an address so
		/// the call acts on the boxed value itself.
		/// </summary>
		private DynamicMethod CreateDynamicMethod(Type baseType, ParameterInfo[] arrInfo, Object[] args)
		{
			DynamicMethod dynamicMethod;
			if (this.methodInfo.ReturnType != typeof(void)) {
				dynamicMethod = new DynamicMethod(this.Verb,
								typeof(Object),
								new Type[] { typeof(Object), typeof(Object[]) },
								baseType.Module);
			} else {
				dynamicMethod = new DynamicMethod(this.Verb,
					null,
					new Type[] { typeof(Object), typeof(Object[]) },
					baseType.Module);
			}
			var il = dynamicMethod.GetILGenerator();
			var byRefLocals = new LocalBuilder[arrInfo.Length];
			if (!this.methodInfo.IsStatic) il.Emit(OpCodes.Ldarg_0);
			// A structure's method (日時形式) takes the address of the boxed value, not the box.
			if (!this.methodInfo.IsStatic && baseType.IsValueType) il.Emit(OpCodes.Unbox, baseType);
			for (int i = 0; i < arrInfo.Length; i++) {
				il.Emit(OpCodes.Ldarg_1);
				il.Emit(OpCodes.Ldc_I4, i);
				var prmType = arrInfo[i].ParameterType;

				if (prmType.IsByRef) {
					// A ref parameter gets the address of a local holding args[i]; the local is
					// copied back into args after the call.
					byRefLocals[i] = EmitByRefArgument(il, prmType.GetElementType());
				} else if (prmType.IsValueType) {
					il.Emit(OpCodes.Ldelem, typeof(Object));
					il.Emit(OpCodes.Unbox, prmType);
					il.Emit(OpCodes.Ldobj, prmType);
				} else {
					il.Emit(OpCodes.Ldelem, prmType);
					il.Emit(OpCodes.Castclass, prmType);
				}
			}
			// Any return value stays on the stack below the write-back stores that follow, and Ret
			// returns it.
			il.Emit(this.methodInfo.IsVirtual ? OpCodes.Callvirt : OpCodes.Call, this.methodInfo);
			if (this.methodInfo.ReturnType != typeof(void) && this.methodInfo.ReturnType.IsValueType) {
				il.Emit(OpCodes.Box, this.methodInfo.ReturnType);
			}
			for (int i = 0; i < arrInfo.Length; i++) {
				if (byRefLocals[i] != null) {
					il.Emit(OpCodes.Ldarg_1);
					il.Emit(OpCodes.Ldc_I4, i);
					il.Emit(OpCodes.Ldloc, byRefLocals[i]);
					if (byRefLocals[i].LocalType.IsValueType) {
						il.Emit(OpCodes.Box, byRefLocals[i].LocalType);
					}
					il.Emit(OpCodes.Stelem_Ref);
				}
			}
			il.Emit(OpCodes.Ret);
			return dynamicMethod;
		}

		/// <summary>
		/// 配列要素（スタック上の配列と添字）を参照渡しの引数にします。要素を型の局所変数に入れ、
		/// その番地を積みます。要素が null ならば局所変数は既定値のままです。
		/// </summary>
		private static LocalBuilder EmitByRefArgument(ILGenerator il, Type elementType)
		{
			var local = il.DeclareLocal(elementType);
			var isNull = il.DefineLabel();
			var loaded = il.DefineLabel();
			il.Emit(OpCodes.Ldelem_Ref);
			// Dup keeps a copy for the null test. The non-null path stores it into the local and
			// the null path pops it, so both reach `loaded` with the element gone from the stack.
			il.Emit(OpCodes.Dup);
			il.Emit(OpCodes.Brfalse, isNull);
			il.Emit(elementType.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, elementType);
			il.Emit(OpCodes.Stloc, local);
			il.Emit(OpCodes.Br, loaded);
			il.MarkLabel(isNull);
			il.Emit(OpCodes.Pop);
			il.MarkLabel(loaded);
			il.Emit(OpCodes.Ldloca, local);
			return local;
		}

		/// <summary>
		/// Reflection wraps exceptions thrown by the target; the inner exception is rethrown as a
		/// LanderoException so the Call overloads report it to the scope.
		/// </summary>
		private object Call2(object baseObject, Object[] args)
		{
			try {
				return this.MethodInfo.Invoke(baseObject, args);
			} catch (TargetInvocationException ex) {
				throw new LanderoException(ex.InnerException);
			}
		}
		#endregion

		public override Model.AccessModifiers Modifier
		{
			get
			{
				return Landero.Model.AccessModifiers.Public;
			}
		}

		[設定項目]
		public System.Reflection.MethodInfo メソッド情報
		{
			get { return this.MethodInfo; }
		}

		public override string ToString()
		{
			return string.Format("{0}@{1}", this.Name, this.declaringType.Name);
		}
	}

	#region PluginComplement

	[非表示]
	public class 外部実補語定義 : 実補語定義
	{
		#region Fields

		protected ParameterInfo parameterInfo;

		#endregion


		#region Constructor
		internal 外部実補語定義(ParameterInfo param, IPParticle particle)
			: base(particle)
		{
			this.parameterInfo = param;
		}
		#endregion


		#region Property


		/// <summary>
		/// True only when the parameter's type is exactly one of these four types; any other type
		/// gives false, derived ones included.
		/// </summary>
		public override bool IsLiteral
		{
			get
			{
				Type mvType = ManagedValueType;
				return
					(mvType != null &&
						(mvType == typeof(PLiteral) ||
						mvType == typeof(PVariableName) ||
						mvType == typeof(PTypeName) ||
						mvType == typeof(Landero.Model.IPhrase)));

			}
		}

		public override string ParameterName
		{
			get { return this.parameterInfo.Name; }
		}


		public override Landero.TypeModel.PType ValueType
		{
			get { return PluginManager.ConvertType(this.parameterInfo.ParameterType); }
		}

		public override Type ManagedValueType
		{
			get { return this.parameterInfo.ParameterType; }
		}

		/// <summary>
		/// True for ref and out parameters; CreateDynamicMethod passes these through a local and
		/// copies the local back afterwards.
		/// </summary>
		public override bool IsByRef
		{
			get { return this.parameterInfo.ParameterType.IsByRef; }
		}
		#endregion
	}

	#endregion
}
