using System;
using System.Reflection;
using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// プラグインのクラス（ILanderoClass を実装した .NET の型）を種類として表します。
	/// 名前は [種類] 属性から、設定項目は [設定項目] 属性の付いたプロパティから取ります。
	/// </summary>
	public class PTypePlugin : PTypeManaged
	{
		readonly PNamespacePlugin plugin;
		bool membersLoaded;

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

		/// <summary>対応する .NET の型を取得します。</summary>
		public Type CorrespondType
		{
			get { return correspondType; }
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
			get { return membersLoaded; }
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

		/// <summary>
		/// 継承元の種類と設定項目を読み込みます。二度目からは何もしません。
		/// </summary>
		public void SetMembers()
		{
			if (membersLoaded) return;
			membersLoaded = true;
			var baseType = correspondType.BaseType;
			if (baseType != null && typeof(ILanderoClass).IsAssignableFrom(baseType))
			{
				inheritType = PluginManager.ConvertType(baseType);
			}
			var props = base.Properties;
			foreach (var property in correspondType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
			{
				var attr = GetCustomAttribute<設定項目Attribute>(property);
				if (attr == null) continue;
				var info = new PPropertyInfoPlugin(property, attr, this);
				if (!props.Contains(info.Name))
				{
					props.Add(info);
				}
			}
		}

		/// <summary>型に付いた属性を取得します。なければ null です。</summary>
		public static T GetAttribute<T>(Type type) where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(type, typeof(T), true);
		}

		/// <summary>メンバに付いた属性を取得します。なければ null です。</summary>
		public static T GetCustomAttribute<T>(MemberInfo member) where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(member, typeof(T), true);
		}
	}
}
