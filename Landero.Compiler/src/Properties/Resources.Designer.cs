namespace Landero.Compiler.Properties
{
	/// <summary>
	/// ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラス
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		internal Resources()
		{
		}
		
		/// <summary>
		/// このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new global::System.Resources.ResourceManager("Landero.Compiler.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		/// リソース検索に使用するカルチャ
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		public static global::System.Drawing.Icon cpappli
		{
			get
			{
				return (global::System.Drawing.Icon)ResourceManager.GetObject("cpappli", resourceCulture);
			}
		}
		
		public static global::System.Drawing.Icon pappli
		{
			get
			{
				return (global::System.Drawing.Icon)ResourceManager.GetObject("pappli", resourceCulture);
			}
		}
	}
}
