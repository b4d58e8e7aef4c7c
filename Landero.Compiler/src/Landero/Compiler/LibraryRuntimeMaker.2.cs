using System;
using System.Collections.Generic;
using Landero.Model;

namespace Landero.Compiler
{
	public sealed partial class LibraryRuntimeMaker
	{
		/// <summary>
		/// Declares the method of one script procedure, without body, and records it for the second
		/// pass (BuildProcImplementMethod), whose body returns the runtime's Invoke result.
		/// </summary>
		private void BuildEmptyProcedureMethod(System.Reflection.Emit.TypeBuilder tb,
			Dictionary<Procedure, System.Reflection.Emit.MethodBuilder> methods, Procedure proc)
		{
			var argsType = new Type[proc.Parameters.Length];
			for (int i = 0; i < argsType.Length; i++)
			{
				argsType[i] = _GetPType(((Landero.Model.IPhrase)proc.Parameters[i]).GetPType());
			}
			var mb = tb.DefineMethod(proc.Name,
				System.Reflection.MethodAttributes.Public | System.Reflection.MethodAttributes.HideBySig,
				typeof(object), argsType);
			mb.InitLocals = true;
			// A parameter taken with a particle carries it (助詞), as plug-in methods do: the type
			// model reads a procedure's complements from these attributes.
			for (int i = 0; i < argsType.Length; i++)
			{
				var complement = proc.Parameters[i] as Landero.TypeModel.実補語定義;
				if (complement == null || complement.Particle == null) continue;
				var particles = new List<string>();
				complement.Particle.AddNamesTo(particles);
				mb.DefineParameter(i + 1, System.Reflection.ParameterAttributes.None, null).SetCustomAttribute(
					new System.Reflection.Emit.CustomAttributeBuilder(typeof(助詞Attribute).GetConstructor(new[] { typeof(string[]) }), new object[] { particles.ToArray() }));
			}
			methods[proc] = mb;
		}
	}
}
