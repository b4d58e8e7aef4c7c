/*
 * Base of the script's type model. Member lookups (events, fields, properties, methods, indexers,
 * operators) check the type's own members first and then recurse or loop up the `inheritType`
 * chain, so the nearest declaration wins. Most instance members are virtual defaults that return
 * empty, null or false for subclasses to override. Methods and Properties are created lazily and
 * kept, while Fields and Events return new empty collections on every call. The static helpers
 * rank how well a value's type fits a parameter, merge two types, test lossless numeric widening
 * and convert indexer arguments through PConverter.
 */
using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.RuntimeModel;
using Converters;

namespace Landero.TypeModel
{
	/// <summary>
	/// スクリプトの種類（型）を表す基本クラスです。
	/// </summary>
	public abstract class PType : IPType
	{
		/// <summary>種類の名前。</summary>
		protected string name;
		/// <summary>継承元の種類。</summary>
		protected PType inheritType;
		/// <summary>手順定義一覧のキャッシュ。</summary>
		protected 手順定義Collection methodList;
		/// <summary>設定項目一覧のキャッシュ。</summary>
		protected 設定項目Collection propList;

		public virtual string Name
		{
			get { return name; }
			// Only the field is set; FullName reads the same field unless a subclass overrides it.
			set { name = value; }
		}

		public virtual string FullName
		{
			get { return name; }
		}

		public virtual string Yomigana
		{
			get { return null; }
		}

		/// <summary>
		/// CanConvertFrom, Match and IsExtendedType compare types through this .NET type.
		/// </summary>
		public abstract Type ManagedType { get; }

		public virtual IPNamespace Namespace
		{
			get { return null; }
		}

		public virtual string GetDescription()
		{
			return string.Empty;
		}

		public virtual bool IsAssignable(IPType ptype)
		{
			// Null, or an IPType that is not a PType, gives false through the null-conditional;
			// otherwise the argument's inheritance chain must reach this very instance.
			return (ptype as PType)?.IsInherit(this) == true;
		}

		/// <summary>
		/// この種類が指定した種類か、指定した種類から派生しているかを判定します。
		/// </summary>
		public virtual bool IsInherit(PType ptype)
		{
			// The walk starts at this, so a type inherits itself; matching is by reference, so two
			// instances with the same name never match.
			for (var t = this; t != null; t = t.inheritType)
			{
				if (ReferenceEquals(t, ptype)) return true;
			}
			return false;
		}

		public virtual ILanderoValue CreateInstance(ICreator creator, bool asStatic, params ILanderoValue[] parameters)
		{
			throw new NotSupportedException(Name);
		}

		internal virtual void CollectEvents(List<IPEvent> list)
		{
			// Own events come first and the base's follow; unlike ListAllMemberInfo, a name
			// declared at two levels appears twice.
			list.AddRange(Events);
			if (inheritType != null)
			{
				inheritType.CollectEvents(list);
			}
		}

		public virtual bool TryGetEvent(string eventName, out IPEvent eventInfo)
		{
			// The first name match in this type wins before the base is asked, so a derived event
			// hides a base event of the same name.
			foreach (var e in Events)
			{
				if (e.Name == eventName)
				{
					eventInfo = e;
					return true;
				}
			}
			if (inheritType != null)
			{
				return inheritType.TryGetEvent(eventName, out eventInfo);
			}
			eventInfo = null;
			return false;
		}

		internal virtual bool BindEvent(ILanderoValue space, IPEvent field, Delegate cmd)
		{
			// False means nothing was bound; subclasses that can attach handlers override this.
			return false;
		}

		public virtual bool TryGetField(string fieldName, out IPField field)
		{
			foreach (var f in Fields)
			{
				if (f.Name == fieldName)
				{
					field = f;
					return true;
				}
			}
			if (inheritType != null)
			{
				return inheritType.TryGetField(fieldName, out field);
			}
			field = null;
			return false;
		}

		protected virtual void ListAllMemberInfo(List<IPMemberInfo> memberInfo, Dictionary<string, string> nameTable)
		{
			// Order matters for the shared name table: methods, then properties, events and
			// fields, then the base, so a method hides a same-named property and a derived member
			// hides a base one.
			foreach (var m in Methods) AddMember(memberInfo, nameTable, m);
			foreach (var p in Properties) AddMember(memberInfo, nameTable, p);
			foreach (var e in Events) AddMember(memberInfo, nameTable, e);
			foreach (var f in Fields) AddMember(memberInfo, nameTable, f);
			if (inheritType != null)
			{
				inheritType.ListAllMemberInfo(memberInfo, nameTable);
			}
		}

		static void AddMember(List<IPMemberInfo> memberInfo, Dictionary<string, string> nameTable, IPMemberInfo member)
		{
			// Null members are skipped, and the dictionary serves only as a set of names seen so
			// far, so every value stored is null.
			if (member == null || nameTable.ContainsKey(member.Name)) return;
			memberInfo.Add(member);
			nameTable.Add(member.Name, null);
		}

		public virtual IPFieldList Fields
		{
			// A new empty list on each call, so adding to it has no lasting effect; types with
			// fields override this.
			get { return new PFieldList(); }
		}

		public virtual List<IPEvent> Events
		{
			get { return new List<IPEvent>(); }
		}

		public virtual 手順定義Collection Methods
		{
			get
			{
				// Created once and kept, so entries added through this property persist for later
				// lookups.
				if (methodList == null) methodList = new 手順定義Collection();
				return methodList;
			}
		}

		public virtual 設定項目Collection Properties
		{
			get
			{
				if (propList == null) propList = new 設定項目Collection();
				return propList;
			}
		}

		internal virtual ILanderoValue CallProcedure(ILanderoValue spaceObject, ProcedureInvocation verb)
		{
			return null;
		}

		internal virtual ILanderoValue CallMethod(ILanderoValue spaceobj, 手順定義 pro, IScope callScope, params ILanderoValue[] parameters)
		{
			return null;
		}

		internal virtual ILanderoValue GetPropertyValue(ILanderoValue space, IPPropertyInfo pro, IScope scope)
		{
			return null;
		}

		internal virtual void SetPropertyValue(ILanderoValue spaceObj, IPPropertyInfo field, ILanderoValue value, IScope callerScope)
		{
		}

		public virtual ILanderoValue GetFieldValue(ILanderoValue receiver, IPField field)
		{
			return null;
		}

		public virtual void SetFieldValue(ILanderoValue receiver, IPField field, ILanderoValue value)
		{
		}

		internal virtual MatchState MatchProcedure(IProcedurePrototype prototype, List<手順定義> result, bool argCheck)
		{
			return MatchState.Mismatch;
		}

		public virtual bool IsStatic { get { return false; } }
		/// <summary>
		/// Defaults for a type that cannot be instantiated or created as a child and is neither
		/// abstract, interface, struct nor indexed; IsComplete defaults to true.
		/// </summary>
		public virtual bool CanInstancing { get { return false; } }
		public virtual bool IsChildCreatable { get { return false; } }
		public virtual bool IsWarpperType { get { return false; } }
		public virtual bool IsAbstract { get { return false; } }
		public virtual bool IsInterface { get { return false; } }
		public virtual bool IsStruct { get { return false; } }
		public virtual bool IsComplete { get { return true; } }
		public virtual bool HasIndexer { get { return false; } }

		internal virtual bool IsSpecialInherited()
		{
			// False at every level unless some ancestor overrides this to return true; the
			// recursion only forwards the question up the chain.
			return inheritType != null && inheritType.IsSpecialInherited();
		}

		internal virtual bool IsInheritedMarked()
		{
			return inheritType != null && inheritType.IsInheritedMarked();
		}

		/// <summary>継承元の種類を取得します。</summary>
		public PType InheritType
		{
			get { return inheritType; }
		}

		/// <summary>
		/// 基本的な値の種類を取得します。値の種類でなければ 物 です。
		/// </summary>
		public virtual PPrimitiveType PrimitiveType
		{
			get { return PPrimitiveType.物; }
		}

		/// <summary>数値の種類かどうかを取得します。</summary>
		public bool IsNumberType
		{
			get
			{
				switch (PrimitiveType)
				{
					// The general 数値 counts as numeric alongside the concrete kinds; 物, Struct and
					// every other primitive kind do not.
					case PPrimitiveType.整数:
					case PPrimitiveType.長整数:
					case PPrimitiveType.短整数:
					case PPrimitiveType.倍浮動小数:
					case PPrimitiveType.浮動小数:
					case PPrimitiveType.固定小数:
					case PPrimitiveType.数値:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>基本的な値の種類かどうかを取得します。</summary>
		public bool IsPrimitive
		{
			// Struct is excluded along with 物, so a struct type is not primitive even though it
			// reports a primitive kind.
			get { return PrimitiveType != PPrimitiveType.物 && PrimitiveType != PPrimitiveType.Struct; }
		}

		/// <summary>手順を種類名なしで呼べる（広域の）種類かどうかを取得します。</summary>
		public virtual bool IsGlobalClass
		{
			get { return false; }
		}

		/// <summary>列挙型かどうかを取得します。</summary>
		public virtual bool IsEnum
		{
			get { return false; }
		}

		/// <summary>手順を派生した種類で置き換えられるかどうかを取得します。</summary>
		public virtual bool IsVirtual
		{
			// Follows IsStatic, so by default every non-static type is virtual.
			get { return !IsStatic; }
		}

		/// <summary>まだ定義が読み込まれていない仮の種類かどうかを取得します。</summary>
		public virtual bool IsTemporary
		{
			get { return false; }
		}

		/// <summary>指定した場面でこの種類を見せるかどうかを判定します。</summary>
		public virtual bool IsVisible(VisibilityTarget target)
		{
			return true;
		}

		/// <summary>指定した種類が、この種類の派生した種類かどうかを判定します。</summary>
		public bool IsSuperClassOf(PType ptype)
		{
			// Strict: a type is not its own superclass, and null gives false.
			return ptype != null && !ReferenceEquals(ptype, this) && ptype.IsInherit(this);
		}

		/// <summary>
		/// 指定した種類からこの種類まで何段継承しているかを返します。継承していなければ -1 です。
		/// </summary>
		public int GetInheritLevel(PType baseType)
		{
			// Example: with C inheriting B and B inheriting A, C.GetInheritLevel(A) fails at C (0)
			// and B (1) and returns 2 at A; C.GetInheritLevel(C) is 0, and an unrelated type gives
			// -1.
			int level = 0;
			for (var t = this; t != null; t = t.inheritType)
			{
				if (ReferenceEquals(t, baseType)) return level;
				level++;
			}
			return -1;
		}

		/// <summary>指定した種類の値からこの種類へ変換できるかどうかを判定します。</summary>
		public virtual bool CanConvertFrom(PType ptype)
		{
			// Decided entirely on the two .NET types by PConverter; a null source gives false.
			return ptype != null && PConverter.CanConvert(ptype.ManagedType, ManagedType);
		}

		/// <summary>指定した種類の値を、拡張した扱いでこの種類として受け取れるかを判定します。</summary>
		public bool IsExtendedType(PType ptype)
		{
			// && binds tighter than ||, so this is assignability or both types being numeric; an
			// 整数 target thus accepts a 倍浮動小数 here even though IsNumberAssignable rejects it.
			return IsAssignable(ptype) || IsNumberType && ptype != null && ptype.IsNumberType;
		}

		/// <summary>すべてのメンバを継承元も含めて集めます。同じ名前は先のものだけです。</summary>
		public void CollectMembers(List<IPMemberInfo> members)
		{
			// A new name table per call, so names seen in an earlier collection do not hide
			// members now.
			ListAllMemberInfo(members, new Dictionary<string, string>());
		}

		/// <summary>すべてのイベント名を取得します。</summary>
		public string[] GetEventNames()
		{
			// Names come from CollectEvents, so a name declared both here and in a base appears
			// more than once.
			var list = new List<IPEvent>();
			CollectEvents(list);
			var names = new string[list.Count];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = list[i].Name;
			}
			return names;
		}

		/// <summary>名前から設定項目を探します。継承元も探します。</summary>
		public virtual bool TryGetPropertyInfo(string name, out IPPropertyInfo propertyInfo)
		{
			// Order: an exact key in this type, then an alias in this type, then the base; an
			// alias on a derived type thus beats an exact name on its base.
			if (Properties.Contains(name))
			{
				propertyInfo = Properties[name];
				return true;
			}
			// A property is also found by its other names ([設定項目("文字色", "色")]).
			foreach (var property in Properties.Values)
			{
				if (property.Names != null && property.Names.Contains(name))
				{
					propertyInfo = property;
					return true;
				}
			}
			if (inheritType != null)
			{
				return inheritType.TryGetPropertyInfo(name, out propertyInfo);
			}
			propertyInfo = null;
			return false;
		}

		/// <summary>名前から設定項目、フィールド、イベントの順にメンバを探します。</summary>
		public bool TryGetAttributeMember(string name, out IPMemberInfo member)
		{
			// Each step searches the whole chain, so a base property beats a field or event of the
			// same name declared on a derived type.
			if (TryGetPropertyInfo(name, out IPPropertyInfo property))
			{
				member = property;
				return true;
			}
			if (TryGetField(name, out IPField field))
			{
				member = field;
				return true;
			}
			if (TryGetEvent(name, out IPEvent e))
			{
				member = e;
				return true;
			}
			member = null;
			return false;
		}

		/// <summary>指定した添字の種類を受け取るインデクサを探します。</summary>
		public virtual bool TryGetIndexerInfo(PType[] indexTypes, out IPIndexerInfo indexer)
		{
			if (inheritType != null)
			{
				return inheritType.TryGetIndexerInfo(indexTypes, out indexer);
			}
			indexer = null;
			return false;
		}

		/// <summary>
		/// 名前から、設定項目・フィールド・イベント、または手順を探します。継承元も探します。
		/// </summary>
		internal bool TryGetMemberInfo(string name, out IPMemberInfo member)
		{
			if (TryGetAttributeMember(name, out member))
			{
				return true;
			}
			// Methods are matched by Name and only after the attribute search over the whole chain
			// failed, so any property, field or event anywhere in the chain hides a same-named
			// method.
			for (var t = this; t != null; t = t.inheritType)
			{
				foreach (var m in t.Methods)
				{
					if (m.Name == name)
					{
						member = m;
						return true;
					}
				}
			}
			member = null;
			return false;
		}

		/// <summary>メンバ（継承元のものも含む）を一つでも持つかどうかを判定します。</summary>
		internal bool HasMembers()
		{
			// Builds the full deduplicated list only to test whether it is empty.
			var members = new List<IPMemberInfo>();
			CollectMembers(members);
			return members.Count > 0;
		}

		/// <summary>
		/// 指定した名前（.NET の形で呼ぶときの名前）の手順を、継承元も含めて集めます。一つもなければ false です。
		/// </summary>
		public bool TryGetMethodInfo(string name, out 手順定義[] overloads)
		{
			// Matches Verb rather than Name and gathers every level without removing duplicates,
			// derived first, so an overriding method and the one it overrides both appear.
			var list = new List<手順定義>();
			for (var t = this; t != null; t = t.inheritType)
			{
				foreach (var m in t.Methods)
				{
					if (m.Verb == name)
					{
						list.Add(m);
					}
				}
			}
			overloads = list.ToArray();
			return overloads.Length > 0;
		}

		/// <summary>
		/// 演算子に当たる特殊手順（[特殊手順] の Addition など）のうち、右の値の種類を受け取るものを探します。継承元も探します。
		/// </summary>
		internal bool TyrGetOperator(OperatorTypes operatorType, PType right, out 手順定義 procedure)
		{
			SpecialMethods special;
			switch (operatorType)
			{
				// Only these three operators map to special methods; any other operator returns
				// false without searching.
				case OperatorTypes.Plus: special = SpecialMethods.Addition; break;
				case OperatorTypes.Minus: special = SpecialMethods.Subtraction; break;
				case OperatorTypes.Multiply: special = SpecialMethods.Multiply; break;
				default: procedure = null; return false;
			}
			for (var t = this; t != null; t = t.inheritType)
			{
				foreach (var m in t.Methods)
				{
					// Only 外部手順定義 entries can act as operators; the first whose operand complement
					// fits right wins, searched derived type first.
					外部手順定義 method = m as 外部手順定義;
					if (method != null && method.SpecialType == special && AcceptsOperand(method, right))
					{
						procedure = method;
						return true;
					}
				}
			}
			procedure = null;
			return false;
		}

		/// <summary>右の値を受け取る補語（受け手でない最初の実補語）がその値の種類に合うかどうかを判定します。</summary>
		static bool AcceptsOperand(手順定義 method, PType operand)
		{
			foreach (IComplement c in method.Complements)
			{
				// The operand is the first real complement that is not the receiver; Positive and
				// Matched both count as fitting, and a method with no such complement never
				// matches.
				if (c is 実補語定義 && !(c is IReceiverComplement))
				{
					return MatchTypes((c as 実補語定義).ParamType, operand) != MatchLevels.Mismatched;
				}
			}
			return false;
		}

		/// <summary>
		/// 序数添字（「3番目」のように助数詞で指す添字）を探します。無ければ継承元を探し、どこにも無ければ null です。
		/// </summary>
		internal virtual IPOrdinalIndexerInfo GetOrdinalProperty(string measureWord)
		{
			// Types with ordinal indexers override this; the default just forwards up the chain.
			return inheritType != null ? inheritType.GetOrdinalProperty(measureWord) : null;
		}

		/// <summary>
		/// 受け手の実際の種類で、指定した手順を置き換えている手順を探します。
		/// 見つからなければ元の手順を返します。
		/// </summary>
		public bool TryGetOverridingMethod(PType receiverType, 手順定義 method, out 手順定義 overriding)
		{
			// The walk goes from the receiver's type up to but not including this, so the method's
			// own declaring type is never reported as overriding it; abstract candidates are
			// skipped because they cannot run.
			for (var t = receiverType; t != null && !ReferenceEquals(t, this); t = t.inheritType)
			{
				foreach (var m in t.Methods)
				{
					if (!m.IsAbstract && m.IsEqualSignature(method))
					{
						overriding = m;
						return true;
					}
				}
			}
			// On failure the original method comes back with false, so callers can use the out
			// value either way.
			overriding = method;
			return false;
		}

		/// <summary>値それぞれの種類を返します。null の値は未定（null）です。</summary>
		internal static PType[] GetValueTypes(ILanderoValue[] values)
		{
			var types = new PType[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				// A null value has no type, which the matching helpers treat as unknown
				// (MatchTypes ranks it Positive).
				types[i] = values[i] == null ? null : values[i].LanderoType;
			}
			return types;
		}

		/// <summary>インデクサで値を読みます。添字はインデクサの引数の型に変換します。</summary>
		internal static ILanderoValue GetIndexerValue(ILanderoValue receiver, IPIndexerInfo indexer, ILanderoValue[] indexes)
		{
			// The raw result of the indexer is wrapped back into a script value by PConverter.
			return PConverter.CreateValue(indexer.GetIndexerValue(receiver, ToIndexerArguments(indexer, indexes)));
		}

		/// <summary>インデクサで値を書きます。添字と値はインデクサの型に変換します。</summary>
		internal static void SetIndexerValue(ILanderoValue receiver, IPIndexerInfo indexer, ILanderoValue[] indexes, ILanderoValue value)
		{
			// Both the indexes and the stored value are converted before the indexer sees them.
			indexer.SetIndexerValue(receiver, ToIndexerArguments(indexer, indexes), PConverter.ConvertTo(value, indexer.PropertyType));
		}

		static object[] ToIndexerArguments(IPIndexerInfo indexer, ILanderoValue[] indexes)
		{
			var parameters = indexer.Parameters;
			// Index i is converted to the type of parameter i, so the array has one entry per
			// index given.
			var arguments = new object[indexes.Length];
			for (int i = 0; i < indexes.Length; i++)
			{
				arguments[i] = PConverter.ConvertTo(indexes[i], parameters[i].ParameterType);
			}
			return arguments;
		}

		/// <summary>値が包んでいる .NET のオブジェクトを返します。包んでいなければ値そのものです。</summary>
		internal static object GetManagedObject(ILanderoValue value)
		{
			IPManagedValue managed = value as IPManagedValue;
			// Values that wrap no .NET object are handed back as they are.
			return managed != null ? managed.ManagedObject : value;
		}

		/// <summary>配列の種類かどうかを取得します。</summary>
		public bool IsArray
		{
			get { return this is PTypeArray; }
		}

		/// <summary>種類が指定した基本の種類かどうかを判定します。未定なら偽です。</summary>
		public static bool IsTypeOf(PType ptype, PPrimitiveType primitive)
		{
			return ptype != null && ptype.PrimitiveType == primitive;
		}

		/// <summary>
		/// source の数値を、値を失わずに target の数値の種類に入れられるかどうかを判定します
		/// （短整数・整数・長整数・浮動小数・倍浮動小数の順に広く、固定小数は整数の仲間を受け取ります）。
		/// </summary>
		public static bool IsNumberAssignable(PType target, PType source)
		{
			// Null or non-numeric types on either side give false before any ranking.
			if (target == null || source == null || !target.IsNumberType || !source.IsNumberType) return false;
			// Example: a 固定小数 target accepts 固定小数 or a rank at most 3 (短整数, 整数, 長整数), but not 浮動小数
			// at rank 4.
			if (target.PrimitiveType == PPrimitiveType.固定小数)
			{
				return source.PrimitiveType == PPrimitiveType.固定小数 || NumberRank(source.PrimitiveType) <= NumberRank(PPrimitiveType.長整数);
			}
			// A 固定小数 source fits no other numeric type. Example: 整数 (rank 2) into 浮動小数 (rank 4) is
			// true; 倍浮動小数 (rank 5) into 浮動小数 is false.
			return source.PrimitiveType != PPrimitiveType.固定小数 && NumberRank(source.PrimitiveType) <= NumberRank(target.PrimitiveType);
		}

		static int NumberRank(PPrimitiveType primitive)
		{
			switch (primitive)
			{
				case PPrimitiveType.短整数: return 1;
				case PPrimitiveType.整数: return 2;
				case PPrimitiveType.長整数: return 3;
				case PPrimitiveType.浮動小数: return 4;
				// Every other kind, including 倍浮動小数 and 数値, ranks 5, so those two accept each
				// other.
				default: return 5;
			}
		}

		/// <summary>種類が未定かどうかを判定します。</summary>
		public static bool IsUnknown(PType ptype)
		{
			return ptype == null;
		}

		/// <summary>何でも入る種類（物）か未定かどうかを判定します。</summary>
		public static bool IsVariant(PType ptype)
		{
			// Unknown counts as variant; otherwise only a PTypeManaged whose corresponding .NET
			// type is ILanderoValue or object qualifies.
			if (ptype == null) return true;
			var managed = PTypeManaged.GetCorrespondType(ptype);
			return ptype is PTypeManaged && (managed == typeof(ILanderoValue) || managed == typeof(object));
		}

		/// <summary>種類がはっきりしない（未定か物）かどうかを判定します。</summary>
		public static bool IsIndefinite(PType ptype)
		{
			return IsVariant(ptype);
		}

		/// <summary>数値の種類かどうかを判定します。</summary>
		public static bool IsNumber(PType ptype)
		{
			return ptype != null && ptype.IsNumberType;
		}

		/// <summary>
		/// 宣言した種類のメンバを、指定した種類から使えるかどうかを判定します。
		/// </summary>
		public static bool IsFamily(PType declaringType, PType accessType)
		{
			// A member with no declaring type is usable from anywhere; otherwise a null accessing
			// type is refused.
			return declaringType == null || accessType != null && declaringType.IsAssignable(accessType);
		}

		/// <summary>
		/// 二つの種類をまとめた種類を返します。どちらかが未定なら未定です。
		/// </summary>
		public static PType MergeType(PType a, PType b)
		{
			if (a == null || b == null) return null;
			// The wider of the two is kept when one accepts the other, a taking priority when each
			// accepts the other.
			if (ReferenceEquals(a, b) || a.IsAssignable(b)) return a;
			if (b.IsAssignable(a)) return b;
			if (a.IsNumberType && b.IsNumberType)
			{
				// Example: 整数 and 倍浮動小数 accept neither each other, so both merge to the 数値 type.
				return PluginManager.GetLanderoType(typeof(Landero.CoreLibrary.数値));
			}
			// Only a's ancestors are tried; the first that accepts b is the merged type, and with
			// no common ancestor the result is unknown (null).
			for (var t = a.inheritType; t != null; t = t.inheritType)
			{
				if (t.IsAssignable(b)) return t;
			}
			return null;
		}

		/// <summary>引数の種類と値の種類の合い具合を返します。</summary>
		public static MatchLevels MatchTypes(PType paramType, PType valueType)
		{
			// Ranking, best first: Perfect for the same instance, Matched for an assignable value
			// or a variant parameter, Positive for an unknown value or a convertible one, else
			// Mismatched.
			if (IsVariant(paramType)) return MatchLevels.Matched;
			if (valueType == null) return MatchLevels.Positive;
			if (ReferenceEquals(paramType, valueType)) return MatchLevels.Perfect;
			if (paramType.IsAssignable(valueType)) return MatchLevels.Matched;
			if (paramType.CanConvertFrom(valueType)) return MatchLevels.Positive;
			return MatchLevels.Mismatched;
		}

		/// <summary>
		/// 受け手の種類の合い具合を返します。変換は考えません。
		/// </summary>
		public static MatchLevels CoerceMatchType(PType paramType, PType valueType)
		{
			// Unlike MatchTypes there is no conversion step and no variant or unknown case, so a
			// merely convertible type is Mismatched.
			if (ReferenceEquals(paramType, valueType)) return MatchLevels.Perfect;
			if (paramType.IsAssignable(valueType)) return MatchLevels.Matched;
			return MatchLevels.Mismatched;
		}

		/// <summary>.NET の引数の型と値の種類の合い具合を返します。</summary>
		public static MatchLevels Match(Type parameterType, PType ptype)
		{
			// Compared through the value's .NET type; a type whose ManagedType is null can only
			// reach Mismatched.
			if (ptype == null) return MatchLevels.Positive;
			var managed = ptype.ManagedType;
			if (managed == parameterType) return MatchLevels.Perfect;
			if (managed != null && parameterType.IsAssignableFrom(managed)) return MatchLevels.Matched;
			if (managed != null && PConverter.CanConvert(managed, parameterType)) return MatchLevels.Positive;
			return MatchLevels.Mismatched;
		}

		public override string ToString()
		{
			// Shows the type's name, which for arrays is the element name followed by 配列.
			return Name;
		}
	}
}
