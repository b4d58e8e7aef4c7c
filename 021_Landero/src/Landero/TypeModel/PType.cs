using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.RuntimeModel;
using Converters;

namespace Landero.TypeModel
{
	/// <summary>
	/// プロデルの種類（型）を表す基本クラスです。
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
			return IsInherit(ptype as PType);
		}

		/// <summary>
		/// 指定した種類がこの種類か、この種類から派生しているかを判定します。
		/// </summary>
		public virtual bool IsInherit(PType ptype)
		{
			for (var t = ptype; t != null; t = t.inheritType)
			{
				if (ReferenceEquals(t, this)) return true;
			}
			return false;
		}

		public virtual ILanderoValue CreateInstance(ICreator creator, bool asStatic, params ILanderoValue[] parameters)
		{
			throw new NotSupportedException(Name);
		}

		internal virtual void CollectEvents(List<IPEvent> list)
		{
			list.AddRange(Events);
			if (inheritType != null)
			{
				inheritType.CollectEvents(list);
			}
		}

		public virtual bool TryGetEvent(string eventName, out IPEvent eventInfo)
		{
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
			foreach (var m in Methods) AddMember(memberInfo, nameTable, m);
			foreach (var p in Properties.Values) AddMember(memberInfo, nameTable, p);
			foreach (var e in Events) AddMember(memberInfo, nameTable, e);
			foreach (var f in Fields) AddMember(memberInfo, nameTable, f);
			if (inheritType != null)
			{
				inheritType.ListAllMemberInfo(memberInfo, nameTable);
			}
		}

		static void AddMember(List<IPMemberInfo> memberInfo, Dictionary<string, string> nameTable, IPMemberInfo member)
		{
			if (member == null || nameTable.ContainsKey(member.Name)) return;
			memberInfo.Add(member);
			nameTable.Add(member.Name, null);
		}

		public virtual IPFieldList Fields
		{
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
			return inheritType != null && inheritType.IsSpecialInherited();
		}

		internal virtual bool IsInheritedMarked()
		{
			return inheritType != null && inheritType.IsInheritedMarked();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
