using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using App.Text;
using CodeGen;
using CodeGen.Scopes;
using Landero.Model;
using Landero.TypeModel;

namespace Landero.Compiler
{
	/// <summary>
	/// The types of the script's constructs, in the stages Compile runs them: DefineConstruct (the
	/// type, its events and constructors), DefineProcedures (one method per procedure),
	/// DeclareConstructType (fields, base type, procedures and properties). Ported from 030's
	/// DefineConstructType, BuildTypeMembers and DefineProperties onto 005's contexts.
	/// </summary>
	public sealed partial class ScriptFullCompiler
	{
		/// <summary>
		/// Defines the type of a construct once (a base construct first, which becomes the parent
		/// context), with its events and its constructors: one per constructor procedure, or a
		/// parameterless one (used by the entry code when there is one).
		/// </summary>
		private TypeContext DefineConstruct(Construct construct, ModuleBuilder module, EmitContext defaultParent, string namespaceName)
		{
			TypeContext context;
			if (constructBuilders.TryGetValue(construct, out context))
			{
				return context;
			}
			EmitContext parent = defaultParent;
			if (construct.InheritType is Construct)
			{
				parent = DefineConstruct((Construct)construct.InheritType, module, defaultParent, namespaceName);
			}
			TypeAttributes attributes = construct.Modifier == AccessModifiers.Public || construct.Modifier == AccessModifiers.None
				? TypeAttributes.Public : TypeAttributes.NotPublic;
			if (construct.IsInterface)
			{
				attributes |= TypeAttributes.Interface | TypeAttributes.Abstract;
			}
			else if (construct.IsAbstract)
			{
				attributes |= TypeAttributes.Abstract;
			}
			TypeBuilder typeBuilder = module.DefineType(namespaceName + "." + construct.Name, attributes);
			context = new TypeContext(construct, parent, typeBuilder);
			constructBuilders.Add(construct, context);
			pendingTypes.Add(context);
			if (construct.Implements != null)
			{
				foreach (PType implementType in construct.Implements)
				{
					if (implementType is Construct)
					{
						typeBuilder.AddInterfaceImplementation(DefineConstruct((Construct)implementType, module, defaultParent, namespaceName).typeBuilder);
					}
				}
			}
			if (construct.IsInterface)
			{
				return context;
			}
			foreach (IPEvent constructEvent in construct.Events)
			{
				var eventField = typeBuilder.DefineField(constructEvent.Name, constructEvent.EventHandlerType, FieldAttributes.Private);
				if (constructEvent is ConstructEvent)
				{
					eventFields[(ConstructEvent)constructEvent] = eventField;
				}
			}
			bool hasConstructor = false;
			foreach (ICodeElement element in construct.CodeList)
			{
				var procedure = element as FixedProcedure;
				if (procedure == null || procedure.Kind != Procedure.ProcedureKinds.Constructor)
				{
					continue;
				}
				var parameterTypes = new List<Type>();
				foreach (IUserParameter parameter in procedure.Parameters)
				{
					if (parameter is UserSingleParameter)
					{
						parameterTypes.Add(GetManagedType(((PVariable)((UserSingleParameter)parameter).Variable).ValueType));
					}
				}
				var constructor = typeBuilder.DefineConstructor(procedure.Modifier == AccessModifiers.Protected ? MethodAttributes.Family : MethodAttributes.Public,
					CallingConventions.Standard, parameterTypes.ToArray());
				constructor.InitLocals = true;
				fixedProcedureConstructors.Add(procedure, constructor);
				if (parameterTypes.Count == 0)
				{
					constructConstructors[construct] = constructor;
				}
				hasConstructor = true;
			}
			if (!hasConstructor)
			{
				var constructor = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes);
				constructor.InitLocals = true;
				constructConstructors[construct] = constructor;
				if (construct.EntryCode != null)
				{
					fixedProcedureConstructors[construct.EntryCode] = constructor;
				}
			}
			return context;
		}

		/// <summary>
		/// The members of a construct's type: its scope field, fields and static variables, the base
		/// type (or ILanderoClass), then its procedures and properties. False when a procedure could
		/// not be declared.
		/// </summary>
		private bool DeclareConstructType(Construct construct)
		{
			TypeContext context = constructBuilders[construct];
			TypeBuilder typeBuilder = context.typeBuilder;
			if (!construct.IsInterface)
			{
				context.SetThisField(typeBuilder.DefineField(StringTable.CachedString126(), constructScopeType, FieldAttributes.Private));
				foreach (IPField field in construct.Fields)
				{
					var variable = (フィールド変数定義)field;
					context.FieldMap[variable] = typeBuilder.DefineField(((PVariable)variable).Name, GetManagedType(((PVariable)variable).ValueType), GetFieldAttributes(variable.Modifier));
				}
				foreach (フィールド変数定義 variable in construct.StaticVariables)
				{
					context.OwnFieldMap[variable] = typeBuilder.DefineField(((PVariable)variable).Name, GetManagedType(((PVariable)variable).ValueType), GetFieldAttributes(variable.Modifier) | FieldAttributes.Static);
				}
			}
			if (construct.InheritType is Construct)
			{
				typeBuilder.SetParent(constructBuilders[(Construct)construct.InheritType].typeBuilder);
			}
			else if (construct.InheritType is PTypePlugin)
			{
				typeBuilder.SetParent(construct.InheritType.ManagedType);
			}
			else
			{
				typeBuilder.AddInterfaceImplementation(WKTypes.ILanderoClass);
			}
			// The 種類's object reads as the 種類's name, as in the Launcher (was the .NET name, x_full.点).
			if (!construct.IsInterface && !(construct.InheritType is PTypePlugin))
			{
				var toString = typeBuilder.DefineMethod("ToString", MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig, WKTypes.String, Type.EmptyTypes);
				ILGenerator il = toString.GetILGenerator();
				il.Emit(OpCodes.Ldstr, construct.Name);
				il.Emit(OpCodes.Ret);
			}
			bool succeeded = true;
			Procedure[] procedures = construct.GetProcedures();
			if (procedures.Length != 0 && !DefineProcedures(procedures, context))
			{
				succeeded = false;
			}
			foreach (PropertyProcedure property in construct.PropertyProcedures)
			{
				DefineProperty(property, context);
			}
			return succeeded;
		}

		/// <summary>
		/// One method per procedure, its parameters the procedure's variable parameters, single and particle ones (by reference
		/// when the variable is), plus the two trailing values a noun-form procedure takes. Each gets
		/// its context, with the argument index of each parameter variable, for EmitMethodBodies.
		/// </summary>
		private bool DefineProcedures(Procedure[] procedures, TypeContext context)
		{
			bool succeeded = true;
			foreach (Procedure procedure in procedures)
			{
				if (procedureBuilders.ContainsKey(procedure) || procedure.Kind == Procedure.ProcedureKinds.Constructor)
				{
					continue;
				}
				var definition = (手順定義)procedure;
				var procedureContext = new ProcedureContext(procedure, context);
				var parameterTypes = new List<Type>();
				short index = (short)(definition.IsStatic ? 0 : 1);
				var particles = new Dictionary<int, List<string>>();
				var formalNames = new List<string>();
				foreach (IUserParameter parameter in procedure.Parameters)
				{
					if (parameter is 形式補語定義)
					{
						formalNames.Add(((形式補語定義)parameter).NamePart);
					}
					var single = parameter as IVariableParameter;
					if (single == null)
					{
						continue;
					}
					var type = GetManagedType(((PVariable)single.Variable).ValueType);
					parameterTypes.Add(single.Variable.IsByRef ? type.MakeByRefType() : type);
					procedureContext.ArgIndices.Add(single.Variable, index++);
					if (parameter is 実補語定義 && ((実補語定義)parameter).Particle != null)
					{
						particles[parameterTypes.Count] = new List<string>();
						((実補語定義)parameter).Particle.AddNamesTo(particles[parameterTypes.Count]);
					}
				}
				if (procedure.Kind == Procedure.ProcedureKinds.Nominal)
				{
					parameterTypes.Add(WKTypes.Object);
					parameterTypes.Add(WKTypes.Object);
				}
				// An event procedure is the handler the compiled programs 001 and 002 show,
				// 「ボタン1がクリックされた時(object 発生元, EventArgs この時)」: the object's scope binds it to
				// the event by that name (ConstructScopeIL). Its special variables are these arguments:
				// 発生元 the first, イベント and この時 the second.
				string methodName = procedure.UniqueName;
				if (procedure.Kind == Procedure.ProcedureKinds.EventHandle)
				{
					parameterTypes.Add(WKTypes.Object);
					parameterTypes.Add(typeof(EventArgs));
					procedureContext.ArgIndices.Add(procedure.GetSpecialVariable("発生元", true), index++);
					procedureContext.ArgIndices.Add(procedure.GetSpecialVariable("イベント", true), index);
					procedureContext.ArgIndices.Add(procedure.GetSpecialVariable("この時", true), index);
					methodName += "時";
				}
				var attributes = GetMethodAttributes(procedure.Modifier) | MethodAttributes.HideBySig;
				string prefix = "";
				if (definition.IsStatic)
				{
					attributes |= MethodAttributes.Static;
				}
				// A procedure an inheriting 種類 declares again is run for its objects, as the Launcher picks it by the object's type.
				else if ((attributes & MethodAttributes.MemberAccessMask) != MethodAttributes.Private)
				{
					attributes |= MethodAttributes.Virtual;
					// One of an inherited verb with other particles (「【名】に預ける」 under 「【額】を預ける」) is another procedure, not the inherited one
					// declared again, as the Launcher takes it (TryGetOverridingMethod, IsEqualSignature): it goes by its 種類's name (子・預ける),
					// and one declared again (in 孫) by the name of the first it declares again, so it overrides that one alone.
					Construct owner = null;
					bool clash = false;
					for (var type = context.Construct.InheritType as Construct; type != null; type = type.InheritType as Construct)
					{
						var inherited = type.GetProcedures(procedure.VerbName);
						if (inherited != null && Array.Exists(inherited, p => procedure.IsEqualSignature(p)))
						{
							owner = type;
							clash = false;
						}
						else if (inherited != null)
						{
							clash = true;
						}
					}
					if (clash)
					{
						prefix = (owner ?? context.Construct).Name + "・";
						methodName = prefix + methodName;
					}
				}
				if (context.Construct.IsInterface)
				{
					attributes |= MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.NewSlot;
				}
				var builder = context.typeBuilder.DefineMethod(methodName, attributes, GetReturnType(procedure), parameterTypes.ToArray());
				if (builder == null)
				{
					succeeded = false;
					continue;
				}
				procedureBuilders.Add(procedure, builder);
				// A parameter taken with a particle carries it (助詞), as a plug-in method's does: a call
				// the binder resolves at run time (RdrCallSite.Invoke) is matched by these.
				foreach (KeyValuePair<int, List<string>> particle in particles)
				{
					builder.DefineParameter(particle.Key, ParameterAttributes.None, null).SetCustomAttribute(
						new CustomAttributeBuilder(typeof(助詞Attribute).GetConstructor(StringArrayParams), new object[] { particle.Value.ToArray() }));
				}
				// A procedure named noun and verb (明細を出す) goes by its verb after its nouns (手順名), as such a call gives them; so does one named after its 種類.
				if (formalNames.Count > 0 || prefix.Length > 0)
				{
					formalNames.Add(procedure.Verbs.Text);
					builder.SetCustomAttribute(new CustomAttributeBuilder(procedureNameAttributeConstructor, new object[] { formalNames.ToArray() }));
				}
				if (!context.Construct.IsInterface)
				{
					builder.InitLocals = true;
					context.GetProcedures().Add(procedureContext);
				}
			}
			return succeeded;
		}

		/// <summary>
		/// A script property: get_ and set_ methods named after the getter's and setter's unique
		/// names (the setter's value, 設定値, is argument 1) and the property joining them (030
		/// DefineProperties).
		/// </summary>
		private void DefineProperty(PropertyProcedure property, TypeContext context)
		{
			var attributes = GetMethodAttributes(property.Modifier) | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
			var valueType = WKTypes.Object;
			var propertyBuilder = (PropertyBuilder)null;
			if (property.Getter != null)
			{
				valueType = GetManagedType(((手順定義)property.Getter).ReturnValueType);
				var getter = context.typeBuilder.DefineMethod(StringTable.CachedString17() + property.Getter.UniqueName, attributes, valueType, Type.EmptyTypes);
				getter.InitLocals = true;
				procedureBuilders.Add(property.Getter, getter);
				context.GetProcedures().Add(new ProcedureContext(property.Getter, context));
				propertyBuilder = context.typeBuilder.DefineProperty(property.Name, PropertyAttributes.None, valueType, Type.EmptyTypes);
				propertyBuilder.SetGetMethod(getter);
			}
			if (property.Setter != null)
			{
				var setterContext = new ProcedureContext(property.Setter, context);
				setterContext.ArgIndices.Add(property.Setter.GetSpecialVariable(StringTable.CachedString19(), true), 1);
				var setterType = GetManagedType(((手順定義)property.Setter).ReturnValueType);
				var setter = context.typeBuilder.DefineMethod(StringTable.CachedString18() + property.Setter.UniqueName, attributes, WKTypes.Void, new Type[] { setterType });
				setter.InitLocals = true;
				procedureBuilders.Add(property.Setter, setter);
				context.GetProcedures().Add(setterContext);
				if (propertyBuilder == null)
				{
					propertyBuilder = context.typeBuilder.DefineProperty(property.Name, PropertyAttributes.None, setterType, Type.EmptyTypes);
				}
				propertyBuilder.SetSetMethod(setter);
			}
		}

		/// <summary>
		/// A procedure's methods return a value when it has one and for the procedure and function
		/// kinds, whose bodies end with a value (EmitMethodBodies); others return nothing.
		/// </summary>
		private Type GetReturnType(Procedure procedure)
		{
			var definition = (手順定義)procedure;
			if (procedure.Kind == Procedure.ProcedureKinds.Procedure || procedure.Kind == Procedure.ProcedureKinds.Function || definition.HasReturnValue)
			{
				return GetManagedType(definition.ReturnValueType);
			}
			return WKTypes.Void;
		}

		private static MethodAttributes GetMethodAttributes(AccessModifiers modifier)
		{
			switch (modifier)
			{
				case AccessModifiers.Private: return MethodAttributes.Private;
				case AccessModifiers.Internal: return MethodAttributes.Assembly;
				case AccessModifiers.Protected: return MethodAttributes.Family;
			}
			return MethodAttributes.Public;
		}

		private static FieldAttributes GetFieldAttributes(AccessModifiers modifier)
		{
			switch (modifier)
			{
				case AccessModifiers.Private: return FieldAttributes.Private;
				case AccessModifiers.Internal: return FieldAttributes.Assembly;
				case AccessModifiers.Protected: return FieldAttributes.Family;
			}
			return FieldAttributes.Public;
		}
	}
}
