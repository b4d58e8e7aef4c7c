/*
 * Describes a public method of a .NET type as a script procedure. Its verb is the method name and
 * its complements are the method's parameters, one per parameter in declared order. It has no
 * default particle, is never a noun form, and always reports public access.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Landero.RuntimeModel;

namespace Landero.TypeModel
{
	#region PMethodInfoManaged

	[種類("ドットネット手順定義")]
	public class PMethodInfoManaged : 手順定義
	{
		#region Fields
		public readonly MethodInfo MethodInfo;
		private readonly PTypeManaged declaringType;
		/// <summary>
		/// One PTypeManagedParameter per method parameter, each keeping that parameter's position.
		/// </summary>
		private readonly IComplement[] complements;

		private DynamicMethod dynamicMethod;
		private IPName verbs;
		#endregion


		#region Constructor
		internal PMethodInfoManaged(MethodInfo methodInfo, PTypeManaged typeInfo)
		{
			this.declaringType = typeInfo;
			this.MethodInfo = methodInfo;
			this.verbs = new PName(methodInfo.Name);
			var prairy = new List<IComplement>();
			var pparam = methodInfo.GetParameters();
			for (int i = 0; i < pparam.Length; i++) {
				var item = this.MakeComplements(pparam[i]);
				prairy.Add(item);
			}
			this.complements = prairy.ToArray();
		}

		private IComplement MakeComplements(ParameterInfo parameterInfo)
		{
			return new PTypeManagedParameter(parameterInfo, parameterInfo.Position);
		}

		#endregion


		#region Property
		public override string Verb
		{
			get { return this.MethodInfo.Name; }
		}

		public override IPName Verbs
		{
			get { return this.verbs; }
		}

		public override IPParticle DefaultParticle
		{
			get { return null; }
		}

		public override bool IsNounForm
		{
			get { return false; }
		}

		public override bool MustUseReturnValue
		{
			get { return false; }
		}

		public override IComplement[] Complements
		{
			get { return this.complements; }
		}


		public override Landero.TypeModel.PType DeclaringType
		{
			get { return this.declaringType; }
		}


		public override bool HasReturnValue
		{
			get { return MethodInfo.ReturnType != typeof(void); }
		}


		public override PType ReturnValueType
		{
			// Converted from the reflected return type; void methods are also passed through here,
			// so HasReturnValue is what tells callers whether a value exists.
			get { return PluginManager.ConvertType(MethodInfo.ReturnType, true); }
		}


		/// <summary>
		/// Set-once: the first non-null value is kept and any later assignment is ignored.
		/// </summary>
		internal DynamicMethod DynamicMethod
		{
			get
			{
				return this.dynamicMethod;
			}
			set
			{
				if (this.dynamicMethod == null) this.dynamicMethod = value;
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

		public override string ToString()
		{
			return string.Format("{0}@{1}", this.MethodInfo.Name, this.declaringType.Name);
		}
	}
	#endregion

}
