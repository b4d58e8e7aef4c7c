/*
 * Creates script objects of a type that is found in one of three ways: from a type phrase, from a
 * generic argument, or by name among the default construct's references. It raises 305 when no
 * type is found. Every creation path ends in CreateInstanceOfType, which evaluates the argument
 * phrases, builds the object through the Construct or PType overload, registers an IDisposable
 * managed object, and gives the engine to an object that asks for its host.
 * CreateInitializedInstance instead builds with no arguments and then runs ApplyInitializers,
 * which sets the named members in order.
 */
using System;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        public IreHost Host
        {
            get { return Engine; }
        }

        internal ILanderoValue CreateInstance2(IPhrase typePhrase, params IPhrase[] parameters)
        {
            // ResolveType unwraps a double-quoted phrase and takes a type token's type directly,
            // so only other phrases are looked up by their text.
            PType type = ResolveType(typePhrase);
            if (type == null)
            {
                throw new LanderoException(305, typePhrase.Text);
            }

            // Unlike a failed argument, which makes CreateInstanceOfType return null, an abstract
            // or non-instancing type throws 126 to the caller.
            if (type.IsAbstract || !type.CanInstancing)
            {
                throw new LanderoException(126, type.Name);
            }

            return CreateInstanceOfType(type, false, parameters);
        }

        internal ILanderoValue CreateInstanceOf<T>(params IPhrase[] parameters)
        {
            PType type = DefaultConstruct().LanderoFile.References.GetLanderoType(typeof(T));
            if (type == null)
            {
                throw new LanderoException(305, typeof(T).Name);
            }

            return CreateInstanceOfType(type, false, parameters);
        }

        internal ILanderoValue CreateNamedInstance(string typeName, params IPhrase[] parameters)
        {
            PType type = DefaultConstruct().LanderoFile.References.GetLanderoType(typeName);
            if (type == null)
            {
                throw new LanderoException(305, typeName);
            }

            return CreateInstanceOfType(type, false, parameters);
        }

        /// <summary>
        /// Arguments are evaluated left to right. Evaluation stops and null is returned on failure
        /// or when the engine leaves its default state. Managed instances that are IDisposable are
        /// registered with the scope chain.
        /// </summary>
        internal ILanderoValue CreateInstanceOfType(PType type, bool flag, params IPhrase[] parameters)
        {
            ILanderoValue[] arguments;
            if (parameters != null && parameters.Length != 0)
            {
                arguments = new ILanderoValue[parameters.Length];
                for (int index = 0; index < arguments.Length; index++)
                {
                    if (!EvaluateValue(parameters[index], out arguments[index]))
                    {
                        return null;
                    }

                    // Any state other than the default ends creation before the object is built,
                    // so an argument whose error changed the state never gets a half-made object.
                    // Unlike in EvaluateAll, a pause also stops here.
                    if (EngineStatus() != default(EngineState))
                    {
                        return null;
                    }
                }
            }
            else
            {
                // Without parameters the constructors receive null, while
                // CreateInitializedInstance passes an empty array.
                arguments = null;
            }

            ILanderoValue instance;
            // A script-defined construct is built with this scope as well, so its construction
            // runs inside the current scope chain.
            if (type is Construct)
            {
                instance = ((Construct)type).CreateInstance(Engine, flag, this, arguments);
            }
            else
            {
                instance = type.CreateInstance(Engine, flag, arguments);
            }

            if (instance != null)
            {
                object managed = PType.GetManagedObject(instance);
                // The disposable managed object is registered with this scope before SetHost runs;
                // a null instance skips both steps.
                if (managed is IDisposable)
                {
                    RegisterDisposable((IDisposable)managed);
                }
                SetHost(managed);
            }

            return instance;
        }

        /// <summary>An object that asks for its host (ウィンドウ, 通知アイコン, フォルダ操作 ...) gets the engine.</summary>
        private void SetHost(object managed)
        {
            if (managed is Landero.ISetHost)
            {
                ((Landero.ISetHost)managed).SetHost(Engine);
            }
        }

        /// <summary>
        /// The instance is built with no constructor arguments, then initializers run in order.
        /// Commas are skipped, a non-assignment raises 999 and continues, and unknown member names
        /// are ignored.
        /// </summary>
        internal ILanderoValue CreateInitializedInstance(PType type, bool flag, 初期属性値列挙句 initializers)
        {
            ILanderoValue instance;
            // The object is always built without arguments, because the initializer list gives its
            // member values afterwards.
            var arguments = new ILanderoValue[0];
            if (type is Construct)
            {
                instance = ((Construct)type).CreateInstance(Engine, flag, this, arguments);
            }
            else
            {
                instance = type.CreateInstance(Engine, flag, arguments);
            }
            if (instance != null)
            {
                SetHost(PType.GetManagedObject(instance));
            }

            ApplyInitializers(instance, initializers);
            return instance;
        }

        /// <summary>
        /// Sets the properties and fields the initializers name on the value, in order (the same
        /// list outside a creation, 「値(項目=値、…)」, sets them on an existing value).
        /// </summary>
        internal void ApplyInitializers(ILanderoValue instance, 初期属性値列挙句 initializers)
        {
            PType instanceType = instance.LanderoType;
            foreach (IPhrase phrase in initializers.Phrases)
            {
                // Commas only separate the 項目=値 pairs, so they are passed over.
                if (phrase is カンマ字句)
                {
                    continue;
                }

                if (!(phrase is 属性値代入句))
                {
                    // RaiseError is called directly, so the stop, skip and active checks of
                    // ReportErrorAt and ReportErrorWithArgs do not apply, and the remaining
                    // initializers still run.
                    RaiseError(phrase, 999, Resources.StringTable.GetString315() + phrase.ActualText + Resources.StringTable.KL());
                    continue;
                }

                属性値代入句 assignment = (属性値代入句)phrase;
                // A member name the type does not have is skipped without any report.
                if (!instanceType.TryGetAttributeMember(assignment.MemberName.ActualText, out IPMemberInfo member))
                {
                    continue;
                }

                if (member is IPPropertyInfo)
                {
                    IPPropertyInfo property = (IPPropertyInfo)member;
                    // ConvertPhrase lets a bare word become a converter value or an enum value of
                    // the property's managed type. A failed conversion skips only that member.
                    if (!ConvertPhrase(assignment.AssignValue, property.ManagedType, out ILanderoValue propertyValue))
                    {
                        continue;
                    }
                    instanceType.SetPropertyValue(instance, property, propertyValue, this);
                }
                else if (member is フィールド変数定義 && EvaluateAny(assignment.AssignValue, out ILanderoValue fieldValue))
                {
                    // The field value comes from EvaluateAny, so a missing value phrase succeeds
                    // and sets the field to null.
                    instanceType.SetFieldValue(instance, (フィールド変数定義)member, fieldValue);
                }
            }
        }
    }
}
