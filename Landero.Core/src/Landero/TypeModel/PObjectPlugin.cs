/*
 * Presents a managed ILanderoClass instance, or the object itself for subclasses, as a script
 * object. Its script type is looked up from the managed object's .NET type through PluginManager
 * the first time it is needed. When the managed object is a Windows Forms Control, removal, child
 * listing, child lookup and the debug name use that control; for any other object they give false,
 * null or the type name. CreateFrom reuses an instance that is already a PObjectPlugin rather than
 * wrapping it again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// プラグインの種類のオブジェクトを表します。管理オブジェクト（ILanderoClass の実装）を包みます。
	/// 自分自身が管理オブジェクトになる派生クラスもあります。
	/// </summary>
	public class PObjectPlugin : IPObject
	{
		/// <summary>包んでいる管理オブジェクト。</summary>
		protected object baseObject;
		/// <summary>
		/// May be null until LanderoType is first read, which fills it in.
		/// </summary>
		protected PType landeroType;

		/// <summary>自分自身を管理オブジェクトとするオブジェクトを作成します。</summary>
		protected PObjectPlugin()
		{
			this.baseObject = this;
		}

		/// <summary>自分自身を管理オブジェクトとし、種類を指定して作成します。</summary>
		protected PObjectPlugin(PType landeroType)
		{
			this.baseObject = this;
			this.landeroType = landeroType;
		}

		/// <summary>管理オブジェクトを包むオブジェクトを作成します。</summary>
		public PObjectPlugin(PType landeroType, ILanderoClass instance)
		{
			this.baseObject = instance;
			this.landeroType = landeroType;
		}

		/// <summary>管理オブジェクトを包むオブジェクトを作ります。null なら null です。</summary>
		public static PObjectPlugin CreateFrom(ILanderoClass instance)
		{
			if (instance == null) return null;
			var self = instance as PObjectPlugin;
			// An instance that is already a PObjectPlugin is returned as it is, so a wrapper is
			// never wrapped again.
			if (self != null) return self;
			return new PObjectPlugin(TypeModel.PluginManager.GetLanderoType(instance.GetType()), instance);
		}

		/// <summary>管理オブジェクトを包むオブジェクトを作ります。</summary>
		public static PObjectPlugin CreateFrom(ICreator creator, ILanderoClass instance)
		{
			return CreateFrom(instance);
		}

		/// <summary>このオブジェクトの種類を取得します。</summary>
		public PType LanderoType
		{
			get
			{
				if (landeroType == null)
				{
					// Cached after the first lookup; the managed object's type is not checked
					// again.
					landeroType = TypeModel.PluginManager.GetLanderoType(baseObject.GetType());
				}
				return landeroType;
			}
		}

		/// <summary>包んでいる管理オブジェクトを取得します。</summary>
		public object ManagedObject
		{
			get { return baseObject; }
		}

		public bool IsRemoved
		{
			get
			{
				var control = baseObject as Control;
				// Only a control can count as removed, and only once it has been disposed.
				return control != null && control.IsDisposed;
			}
		}

		/// <summary>
		/// 管理オブジェクトが部品（コントロール）なら、その中の部品のオブジェクトの一覧を返します。そうでなければ null です。
		/// </summary>
		public PObjectPlugin[] GetChildren()
		{
			var control = baseObject as Control;
			if (control == null) return null;
			var children = new List<PObjectPlugin>();
			// Only direct child controls are listed; those that are not ILanderoClass are left
			// out, and each call makes new wrappers for children that are not PObjectPlugin
			// themselves.
			foreach (Control child in control.Controls)
			{
				var item = child as ILanderoClass;
				if (item != null)
				{
					children.Add(CreateFrom(item));
				}
			}
			return children.ToArray();
		}

		public bool EqualReference(IPObject pobject)
		{
			// Compares managed objects, so two separate wrappers around the same instance count as
			// the same reference.
			return pobject != null && ReferenceEquals(baseObject, pobject.ManagedObject);
		}

		public bool SelectPObject(PType searchType, out IPObject result)
		{
			if (searchType == null || searchType.IsAssignable(LanderoType))
			{
				result = this;
				return true;
			}
			result = null;
			return false;
		}

		public string GetDebugName()
		{
			var control = baseObject as Control;
			return control != null && !string.IsNullOrEmpty(control.Name) ? control.Name : LanderoType.Name;
		}

		/// <summary>
		/// 管理オブジェクトが部品なら、句の文字列を名前に持つ中の部品を探します。
		/// </summary>
		public IPObject GetChild(Landero.Model.IPhrase phrase, bool recursive, IScope scope)
		{
			var control = baseObject as Control;
			if (control == null) return null;
			// Controls.Find matches control names against the phrase's Text and also searches
			// nested controls when recursive is true; the first match that is an ILanderoClass is
			// returned.
			foreach (var found in control.Controls.Find(phrase.Text, recursive))
			{
				var item = found as ILanderoClass;
				if (item != null)
				{
					return CreateFrom(item);
				}
			}
			return null;
		}

		public virtual bool ToManagedValue(Type managedType, out object result)
		{
			// The managed object is tried before the wrapper, so a type both satisfy yields the
			// managed object.
			if (managedType.IsInstanceOfType(baseObject))
			{
				result = baseObject;
				return true;
			}
			if (managedType.IsInstanceOfType(this))
			{
				result = this;
				return true;
			}
			result = null;
			return false;
		}

		public override string ToString()
		{
			// A self-managed subclass shows its type name; a wrapper shows the managed object's
			// own text.
			return ReferenceEquals(baseObject, this) ? LanderoType.Name : baseObject.ToString();
		}
	}
}
