using System;
using System.Reflection;
using Converters;
using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// プラグインのクラス（ILanderoClass を実装した .NET の型）を種類として表します。
	/// 名前は [種類] 属性から、設定項目は公開プロパティ（[除外] とインデクサを除きます）から取ります。
	/// </summary>
	public class PTypePlugin : PTypeManaged, ICorrespondType
	{
		readonly PNamespacePlugin plugin;
		readonly System.Collections.Generic.List<IPEvent> events = new System.Collections.Generic.List<IPEvent>();
		bool membersLoaded;
		volatile bool membersReady;

		public PTypePlugin(Type managedType, PNamespacePlugin plugin, bool isGeneric)
			: base(managedType)
		{
			this.plugin = plugin;
			var attr = GetAttribute<種類Attribute>(managedType);
			if (attr != null && attr.Name != null)
			{
				this.name = attr.Name;
			}
		}

		/// <summary>
		/// 対応する .NET の型（[対応型] 属性の型、例えば 文字列 なら string）を取得します。属性が無ければクラスの型です。
		/// </summary>
		public Type CorrespondType
		{
			get
			{
				var attr = GetAttribute<対応型Attribute>(correspondType);
				return attr != null ? attr.ManagedType : correspondType;
			}
		}

		/// <summary>対応する .NET の型の完全名を取得します。</summary>
		public string ManagedTypeName
		{
			get { return correspondType.FullName; }
		}

		/// <summary>手順をメインスレッドで実行しなければならない種類かどうかを取得します。</summary>
		public bool RunsAtMainThread
		{
			get { return correspondType.IsDefined(typeof(メインスレッドAttribute), true); }
		}

		public override IPNamespace Namespace
		{
			get { return plugin; }
		}

		public override bool IsGlobalClass
		{
			get { return typeof(ILanderoGlobalClass).IsAssignableFrom(correspondType); }
		}

		public override bool IsStatic
		{
			get { return typeof(ILanderoStaticClass).IsAssignableFrom(correspondType); }
		}

		public override bool IsComplete
		{
			get
			{
				SetMembers();
				return membersLoaded;
			}
		}

		public override bool IsVisible(VisibilityTarget target)
		{
			return !correspondType.IsDefined(typeof(非表示Attribute), false);
		}

		public override 設定項目Collection Properties
		{
			get
			{
				SetMembers();
				return base.Properties;
			}
		}

		/// <summary>継承元のものも含めた設定項目の一覧を取得します。継承先と同じ名前の継承元の設定項目は除きます。</summary>
		public System.Collections.Generic.List<IPPropertyInfo> GetAllProperties()
		{
			var list = new System.Collections.Generic.List<IPPropertyInfo>();
			var names = new System.Collections.Generic.HashSet<string>();
			for (PType t = this; t != null; t = t.InheritType)
			{
				foreach (var property in t.Properties)
				{
					if (names.Add(property.Name))
					{
						list.Add(property);
					}
				}
			}
			return list;
		}

		public override 手順定義Collection Methods
		{
			get
			{
				SetMembers();
				return base.Methods;
			}
		}

		/// <summary>この種類で宣言された公開イベント（[除外] を除きます）です。継承元のイベントは継承元の種類が持ちます。</summary>
		public override System.Collections.Generic.List<IPEvent> Events
		{
			get
			{
				SetMembers();
				return events;
			}
		}

		/// <summary>
		/// 序数添字は <c>this[int, string]</c> のインデクサです（[除外] でも使います）。この種類に無ければ継承元を探します。
		/// </summary>
		internal override IPOrdinalIndexerInfo GetOrdinalProperty(string measureWord)
		{
			SetMembers();
			foreach (var property in correspondType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
			{
				var parameters = property.GetIndexParameters();
				if (parameters.Length == 2 && parameters[0].ParameterType == typeof(int) && parameters[1].ParameterType == typeof(string))
				{
					return new POrdinalIndexerInfoPlugin(property, this);
				}
			}
			return base.GetOrdinalProperty(measureWord);
		}

		/// <summary>
		/// 継承元の種類と設定項目、手順を読み込みます。二度目からは何もしません。
		/// 手順は [除外] の無い公開メソッド（object のメンバの上書きを除きます）です。[手順]/[動詞] か [手順名] が無ければメソッド名が動詞です。
		/// [手順名] の最後の名前が動詞、その前の名前は形式補語です。
		/// </summary>
		public void SetMembers()
		{
			// Engines running at once (the web server's) wait until the first has loaded all the members (they saw none
			// or some of them); the loading thread itself, asking again on its way, goes on as before.
			if (membersReady) return;
			lock (PluginManager.Namespaces)
			{
				if (membersLoaded) return;
				LoadMembers();
				membersReady = true;
			}
		}

		void LoadMembers()
		{
			membersLoaded = true;
			var baseType = correspondType.BaseType;
			if (baseType != null && typeof(ILanderoClass).IsAssignableFrom(baseType))
			{
				inheritType = PluginManager.ConvertType(baseType);
			}
			else
			{
				// A plug-in class over a .NET class (ボタン : Button) takes the members of the type that stands for its nearest
				// .NET base ([対応型(typeof(Control))] ウィンドウ部品); they are reached through a driver (PTypeManaged.Target).
				for (var type = baseType; type != null && inheritType == null; type = type.BaseType)
				{
					PluginManager.Namespaces.TryGetDirectType(type, out inheritType);
					// A class may stand for its own .NET base ([対応型(typeof(TabPage))] タブページ : TabPage): not its own base.
					if (ReferenceEquals(inheritType, this)) inheritType = null;
				}
			}
			// A named type ([種類("表配列")] sets ClassLoadMode.IncludeNonPublic) also has the non-public members it marks
			// as properties or procedures.
			var typeAttr = GetAttribute<種類Attribute>(correspondType);
			var nonPublic = typeAttr != null && (typeAttr.LoadMode & ClassLoadMode.IncludeNonPublic) != 0 ? BindingFlags.NonPublic : 0;
			var props = base.Properties;
			foreach (var property in Declared(t => t.GetProperties(BindingFlags.Public | nonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)))
			{
				if (property.GetIndexParameters().Length > 0 || property.IsDefined(typeof(除外Attribute), false)) continue;
				var attr = GetCustomAttribute<設定項目Attribute>(property);
				if (attr == null && property.GetAccessors().Length == 0) continue;
				var info = new PPropertyInfoPlugin(property, attr, this);
				if (!props.Contains(info.Name))
				{
					props.Add(info);
				}
			}
			foreach (var eventInfo in Declared(t => t.GetEvents(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)))
			{
				if (eventInfo.IsDefined(typeof(除外Attribute), false)) continue;
				events.Add(new PEventInfoPlugin(eventInfo, this));
			}
			var methods = base.Methods;
			foreach (var method in Declared(t => t.GetMethods(BindingFlags.Public | nonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)))
			{
				// ToString, Equals and GetHashCode (object's own members) are no procedures.
				if (method.IsSpecialName || method.IsDefined(typeof(除外Attribute), false) || method.GetBaseDefinition().DeclaringType == typeof(object)) continue;
				var verbAttr = GetCustomAttribute<動詞Attribute>(method);
				var nameAttr = GetCustomAttribute<手順名Attribute>(method);
				if (!method.IsPublic && verbAttr == null && nameAttr == null) continue;
				IPName verbs;
				string[] complementOrders = null;
				if (nameAttr != null && nameAttr.Names != null && nameAttr.Names.Length > 0)
				{
					verbs = new PName(nameAttr.Names[nameAttr.Names.Length - 1]);
					complementOrders = new string[nameAttr.Names.Length - 1];
					Array.Copy(nameAttr.Names, complementOrders, complementOrders.Length);
				}
				else if (verbAttr != null && verbAttr.Names != null)
				{
					verbs = verbAttr.Names;
				}
				else
				{
					verbs = new PName(method.Name);
				}
				methods.Add(new 外部手順定義(method, this, verbs,
					verbAttr == null ? null : verbAttr.Yomi,
					verbAttr != null && verbAttr.固定, complementOrders));
			}
			// A closed generic base (スタック<ILanderoValue> of スタック, 辞書<,> of 辞書 ...) is no type of the namespace: its procedures are listed here.
			var generic = inheritType as PTypePlugin;
			if (generic != null && baseType.IsGenericType)
			{
				foreach (var m in generic.Methods)
				{
					if (!methods.Contains(m)) methods.Add(m);
				}
			}
		}

		/// <summary>
		/// この種類で宣言されたメンバです。[種類(typeof(パネルベース))] のように ExtraTypeInfo の型があれば、そのメンバも加えます
		/// （継承元の .NET の型が同じ ExtraTypeInfo を持つなら、継承元の種類が持ちます）。そのメンバは ExtraTypeInfo の型の代理が受けます（Target）。
		/// </summary>
		System.Collections.Generic.IEnumerable<T> Declared<T>(Func<Type, T[]> members)
		{
			var extra = GetAttribute<種類Attribute>(correspondType)?.ExtraTypeInfo;
			var inherited = correspondType.BaseType == null ? null : GetAttribute<種類Attribute>(correspondType.BaseType)?.ExtraTypeInfo;
			return extra == null || extra == inherited ? members(correspondType) : System.Linq.Enumerable.Concat(members(correspondType), members(extra));
		}

		/// <summary>型に付いた属性を取得します。なければ null です。</summary>
		public static T GetAttribute<T>(Type type) where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(type, typeof(T), true);
		}

		/// <summary>
		/// 呼び出しが選んだプラグインの手順を実行します。実引数を補語定義の順に作り、受け手の .NET オブジェクトのメソッドを呼び、
		/// 参照渡しの補語へ値を書き戻します。
		/// </summary>
		internal override ILanderoValue CallProcedure(ILanderoValue spaceObject, ProcedureInvocation verb)
		{
			var proc = verb.GetCurrentProcedure() as 外部手順定義;
			if (proc == null)
			{
				// A script's procedure chosen for a value before ： (「箱：8を倍にしたもの」, 箱 a number, 倍にする a global procedure)
				// runs on its own object, as a plain call to it does (base gave nothing, the procedure unrun).
				return verb.GetCurrentProcedure() is Procedure own ? own.DeclaringType.CallProcedure(verb.Scope.FindProcedureOwner(own), verb) : base.CallProcedure(spaceObject, verb);
			}
			object[] args = verb.BuildExternalArguments(proc);
			if (args == null)
			{
				return null;
			}
			object target = null;
			if (!proc.MethodInfo.IsStatic)
			{
				// A .NET object held as it is (SplitterPanel, a 分割小パネル) is the target too: a driver's member acts on it (Target).
				var pobject = spaceObject is Landero.RuntimeModel.PObjectPlugin || spaceObject is Landero.RuntimeModel.PObjectManaged ? (IPManagedValue)spaceObject : null;
				target = pobject != null ? pobject.ManagedObject : PConverter.ToManagedValue(spaceObject, proc.MethodInfo.DeclaringType);
			}
			ILanderoValue result = proc.Call(this, target, args, verb.Scope);
			verb.WriteBackByRefArguments(ref args);
			// A verb in negative form (「数字でない」, 「若くない」) negates the procedure's result, as for a script's own procedure.
			if (verb.動詞字句.IsNegative)
			{
				result = PConverter.Negate(result);
			}
			return result;
		}

		/// <summary>引数に付いた属性を取得します。なければ null です。</summary>
		public static T GetCustomAttribute<T>(ParameterInfo parameter) where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(parameter, typeof(T), true);
		}

		/// <summary>メンバに付いた属性を取得します。なければ null です。</summary>
		public static T GetCustomAttribute<T>(MemberInfo member) where T : Attribute
		{
			// An override may repeat its base's attribute: the nearest one counts.
			var attributes = Attribute.GetCustomAttributes(member, typeof(T), true);
			return attributes.Length == 0 ? null : (T)attributes[0];
		}
	}
}
