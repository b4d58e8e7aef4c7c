using System;
using System.Collections.Generic;
using System.Reflection;
using Converters;

namespace Landero.TypeModel
{
	/// <summary>
	/// .NET の型をそのまま扱う種類を表します。
	/// </summary>
	public class PTypeManaged : PType
	{
		/// <summary>対応する .NET の型。</summary>
		protected Type correspondType;

		static readonly Dictionary<Type, PTypeManaged> instances = new Dictionary<Type, PTypeManaged>();

		protected PTypeManaged()
		{
		}

		protected PTypeManaged(Type managedType)
		{
			this.correspondType = managedType;
			this.name = managedType.Name;
		}

		/// <summary>
		/// 指定した .NET の型の種類を取得します。プラグインの種類があればそれを、なければ .NET の型をそのまま包んだ種類を返します。
		/// </summary>
		public static PType GetInstance(Type managedType)
		{
			var ptype = PluginManager.ConvertType(managedType);
			if (ptype != null)
			{
				return ptype;
			}
			lock (instances)
			{
				if (!instances.TryGetValue(managedType, out PTypeManaged managed))
				{
					managed = new PTypeManaged(managedType);
					instances.Add(managedType, managed);
				}
				return managed;
			}
		}

		/// <summary>
		/// 種類に対応する .NET の型を取得します。プラグインの種類なら [対応型] の型（文字列 なら string）です。種類が未定なら object です。
		/// </summary>
		public static Type GetCorrespondType(PType ptype)
		{
			if (ptype == null || ptype.ManagedType == null)
			{
				return typeof(object);
			}
			if (ptype is PTypePlugin)
			{
				return (ptype as PTypePlugin).CorrespondType;
			}
			return ptype.ManagedType;
		}

		public override Type ManagedType
		{
			get { return correspondType; }
		}

		/// <summary>
		/// .NET のオブジェクトの、名前で指定した公開プロパティかフィールドに値を設定します。値はその型に変換します。どちらも無ければ例外です。
		/// </summary>
		internal void SetMemberValue(ILanderoValue receiver, string memberName, ILanderoValue value)
		{
			object target = GetManagedObject(receiver);
			IPPropertyInfo info;
			if (TryGetPropertyInfo(memberName, out info) && info is PPropertyInfoManaged)
			{
				((PPropertyInfoManaged)info).SetPropertyValue(target, value);
				return;
			}
			var property = correspondType.GetProperty(memberName);
			if (property != null)
			{
				property.SetValue(target, PConverter.ConvertTo(value, property.PropertyType), null);
				return;
			}
			var field = correspondType.GetField(memberName);
			if (field != null)
			{
				field.SetValue(target, PConverter.ConvertTo(value, field.FieldType));
				return;
			}
			throw new MissingMemberException(correspondType.FullName, memberName);
		}

		/// <summary>
		/// .NET のオブジェクトの、名前で指定した公開プロパティかフィールド（継承元 .NET 型のものも）を読みます（SetMemberValue の読み取り側）。
		/// どちらも無ければ false です。
		/// </summary>
		internal bool TryGetMemberValue(ILanderoValue receiver, string memberName, IScope scope, out ILanderoValue value)
		{
			object target = GetManagedObject(receiver);
			PropertyInfo property = null;
			if (correspondType == null) { value = null; return false; }
			foreach (var candidate in correspondType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				// The nearest declaration first (a property a derived class hides with new is not ambiguous here).
				if (candidate.Name == memberName && candidate.CanRead && candidate.GetIndexParameters().Length == 0) { property = candidate; break; }
			}
			var field = property == null ? correspondType.GetField(memberName) : null;
			if (target == null || property == null && field == null)
			{
				value = null;
				return false;
			}
			object result = InvokeMember(scope, () => property != null ? property.GetValue(target, null) : field.GetValue(target));
			value = PConverter.CreateValue(result);
			return true;
		}

		/// <summary>.NET のプロパティの値を読み、スクリプトの値にします。</summary>
		internal override ILanderoValue GetPropertyValue(ILanderoValue space, IPPropertyInfo pro, IScope scope)
		{
			var property = pro as PPropertyInfoManaged;
			if (property == null)
			{
				return base.GetPropertyValue(space, pro, scope);
			}
			// A property of the script's own value (整数's 内容) is read on it, not on the .NET value it holds.
			object target = property.PropertyInfo.DeclaringType.IsInstanceOfType(space) ? space : GetManagedObject(space);
			return PConverter.CreateValue(InvokeMember(scope, () => property.GetPropertyValue(target)));
		}

		/// <summary>.NET のプロパティに値を設定します。値はプロパティの型に変換します。</summary>
		internal override void SetPropertyValue(ILanderoValue spaceObj, IPPropertyInfo field, ILanderoValue value, IScope callerScope)
		{
			var property = field as PPropertyInfoManaged;
			if (property == null)
			{
				base.SetPropertyValue(spaceObj, field, value, callerScope);
				return;
			}
			object target = GetManagedObject(spaceObj);
			InvokeMember(callerScope, () =>
			{
				property.SetPropertyValue(target, value);
				return null;
			});
		}

		/// <summary>
		/// メンバを読み書きします。[メインスレッド] の種類ならメインスレッドで行います。プラグインの誤りはスクリプトの誤りとして知らせます。
		/// </summary>
		object InvokeMember(IScope scope, Func<object> access)
		{
			var scriptScope = scope as ScriptScope;
			var plugin = this as PTypePlugin;
			try
			{
				try
				{
					if (plugin != null && plugin.RunsAtMainThread && scriptScope != null && scriptScope.Engine.IsOtherThread())
					{
						return scriptScope.Engine.Invoke(access);
					}
					return access();
				}
				catch (TargetInvocationException ex)
				{
					// The plug-in's own exception (タイマー's 間隔 of -5) goes on to the statement running, which reports it as a procedure's
					// (#901, at its line; it was error 2 with its stack trace, at line 0).
					throw ex.InnerException;
				}
			}
			catch (LanderoException ex)
			{
				if (scriptScope == null) throw;
				scriptScope.ReportError(ex);
				return null;
			}
		}

		/// <summary>添字の種類を受け取る公開インデクサ（[除外] を除きます）を探します。無ければ継承元を探します。</summary>
		public override bool TryGetIndexerInfo(PType[] indexTypes, out IPIndexerInfo indexer)
		{
			foreach (var property in correspondType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				var parameters = property.GetIndexParameters();
				if (parameters.Length != indexTypes.Length || property.IsDefined(typeof(除外Attribute), true)) continue;
				bool match = true;
				for (int i = 0; i < parameters.Length && match; i++)
				{
					match = indexTypes[i] == null || parameters[i].ParameterType == typeof(object)
						|| parameters[i].ParameterType.IsAssignableFrom(GetCorrespondType(indexTypes[i]))
						|| PType.IsNumberAssignable(PTypeManaged.GetInstance(parameters[i].ParameterType), indexTypes[i]);
				}
				if (match)
				{
					indexer = new PPropertyInfoManaged(property, this);
					return true;
				}
			}
			return base.TryGetIndexerInfo(indexTypes, out indexer);
		}

		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, Dictionary<Type, object>> drivers = new System.Runtime.CompilerServices.ConditionalWeakTable<object, Dictionary<Type, object>>();

		/// <summary>
		/// The object a member declared on type acts on: the target itself, or, when the member belongs to a driver type
		/// (IExtraTypeInfo, e.g. ウィンドウ部品 for every Control) the target is not an instance of, that target's one driver.
		/// </summary>
		public static object Target(Type type, object target)
		{
			// A part as the value ウィンドウ.作る gives (「ボタン1というボタンを作る」's それ in x_full.exe) is driven as the part itself.
			if (target is IPManagedValue && !type.IsInstanceOfType(target)) target = ((IPManagedValue)target).ManagedObject;
			if (target == null || type.IsInstanceOfType(target) || !typeof(IExtraTypeInfo).IsAssignableFrom(type))
			{
				return target;
			}
			var byType = drivers.GetOrCreateValue(target);
			lock (byType)
			{
				object driver;
				if (!byType.TryGetValue(type, out driver))
				{
					driver = Activator.CreateInstance(type, true);
					((IExtraTypeInfo)driver).SetBaseObject(target);
					byType[type] = driver;
				}
				return driver;
			}
		}

		/// <summary>.NET のイベントに代理を結び付けます。</summary>
		internal override bool BindEvent(ILanderoValue space, IPEvent field, Delegate cmd)
		{
			var eventInfo = field as PEventInfoPlugin;
			if (eventInfo == null)
			{
				return base.BindEvent(space, field, cmd);
			}
			eventInfo.EventInfo.AddEventHandler(Target(eventInfo.EventInfo.DeclaringType, GetManagedObject(space)), cmd);
			return true;
		}

		public override string FullName
		{
			get { return correspondType.FullName; }
		}

		public override bool IsEnum
		{
			get { return correspondType.IsEnum; }
		}

		public override bool IsAbstract
		{
			get { return correspondType.IsAbstract; }
		}

		public override bool IsInterface
		{
			get { return correspondType.IsInterface; }
		}

		public override bool IsStruct
		{
			get { return correspondType.IsValueType && !correspondType.IsEnum; }
		}

		public override bool CanInstancing
		{
			get { return !correspondType.IsAbstract && !correspondType.IsInterface; }
		}

		/// <summary>
		/// .NET の型名が基本的な値の種類の名前（文字列、整数 ...）なら、その種類です。
		/// </summary>
		public override PPrimitiveType PrimitiveType
		{
			get
			{
				PPrimitiveType primitive;
				if (correspondType != null && Enum.TryParse(correspondType.Name, out primitive) && primitive != PPrimitiveType.Struct)
				{
					return primitive;
				}
				return PPrimitiveType.物;
			}
		}

		public override bool IsAssignable(IPType ptype)
		{
			if (ptype == null) return false;
			if (ReferenceEquals(ptype, this)) return true;
			// 基本オブジェクト (its [対応型] is ILanderoValue) and 物 (object) take every value.
			if (IsVariant(this)) return true;
			// A script 種類 (its .NET type is ILanderoValue) is taken where the type it inherits is: its object hands over the base's.
			if (ptype is Landero.Model.Construct) return IsAssignable(((PType)ptype).InheritType);
			var managed = ptype.ManagedType;
			// A plug-in class over a .NET class (ボタン : Button) inherits the type of its .NET base (ウィンドウ部品) though its class does not.
			return managed != null && correspondType.IsAssignableFrom(managed) && !(ptype is Landero.Model.Construct) || base.IsAssignable(ptype);
		}

		public override ILanderoValue CreateInstance(ICreator creator, bool asStatic, params ILanderoValue[] parameters)
		{
			var args = new object[parameters == null ? 0 : parameters.Length];
			// A constructor of that many parameters that takes every script value as it is, or as its .NET value: first one whose
			// parameter types are the values' own .NET types (a text for string), then one that takes them converted (a text for int, a colour name for Color).
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (var constructor in correspondType.GetConstructors())
				{
					var info = constructor.GetParameters();
					if (info.Length != args.Length) continue;
					int i = 0;
					for (; i < args.Length; i++)
					{
						if (info[i].ParameterType.IsInstanceOfType(parameters[i])) args[i] = parameters[i];
						else if (parameters[i] == null || pass == 0 && !info[i].ParameterType.IsAssignableFrom(GetCorrespondType(parameters[i].LanderoType))
							|| (args[i] = PConverter.ConvertTo(parameters[i], info[i].ParameterType)) == null || !info[i].ParameterType.IsInstanceOfType(args[i])) break;
					}
					if (i == args.Length) return PConverter.CreateValue(constructor.Invoke(args));
				}
			}
			return PConverter.CreateValue(Activator.CreateInstance(correspondType, parameters));
		}
	}
}
