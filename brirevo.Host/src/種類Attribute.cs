/*
 * Marks a class, struct or interface for publication as a 種類, carrying an optional name, a
 * ClassLoadMode, an extra Type, a よみ reading and a documentation URL.
 */
using System;

namespace Landero {
	/// <summary>
	/// 種類として公開することを宣言する属性です。
	/// </summary>

	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Interface)]
	public class 種類Attribute : Attribute {
		public readonly string Name;
		private string doc;
		private string よみWork;
		public readonly Type ExtraTypeInfo;
		private ClassLoadMode   loadMode;

		public 種類Attribute(string name, ClassLoadMode loadMode) {
			this.Name = name;
			this.LoadMode = loadMode;
		}
		/// <summary>
		/// A non-null name selects IncludeNonPublic | Explicit loading; a null name leaves loadMode
		/// at its default value.
		/// </summary>
		public 種類Attribute(string name) {
			this.Name = name;
			if(this.Name != null)
				this.LoadMode = ClassLoadMode.IncludeNonPublic | ClassLoadMode.Explicit;
		}
		public 種類Attribute(ClassLoadMode loadMode) {
			this.LoadMode = loadMode;
		}
		public 種類Attribute(string name, Type inheritanceType) : this(name) {
			this.ExtraTypeInfo = inheritanceType;
		}
		/// <summary>
		/// Goes through the name constructor with null, so the load mode keeps its default value.
		/// </summary>
		public 種類Attribute(Type inheritanceType) : this(null, inheritanceType) { }

		/// <summary>
		/// The parameterless form selects Public loading with no name.
		/// </summary>
		public 種類Attribute() {
			this.Name  = null;
			this.LoadMode = ClassLoadMode.Public;
		}

		public ClassLoadMode  LoadMode {
			get { return this.loadMode; }
			set { this.loadMode = value; }
		}
		public string よみ {
			get { return よみWork; }
			set { よみWork = value; }
		}
		public string DocUrl {
			get { return doc; }
			set { doc = value; }
		}
	}
}
