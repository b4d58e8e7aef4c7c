/*
 * Translates parsed script procedures into IL on Reflection.Emit builders. DefineProperties runs
 * before any body is emitted: it creates the get_/set_ methods and the PropertyBuilder for each
 * script property, and records them in methodBuilders and the type's MethodContexts for later body
 * generation. EmitStatements walks a statement list and sends each statement either to a
 * registered statement handler or to an expression handler. EmitPhraseAsType is the central
 * coercion routine: it loads a phrase and converts it to a requested CLR type, either as
 * compile-time constants or as runtime conversion calls. The smaller helpers cover boxing, casts,
 * numeric constants and loading the container instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;
using System.Collections;
namespace Landero.Compiler
{
	public sealed partial class ScriptFullCompiler
	{
	    /// <summary>
	    /// Runs once per type, before bodies are generated, because it both defines each accessor
	    /// method and registers a ProcedureEmitter for it. Each MethodBuilder is stored in
	    /// methodBuilders under its Procedure so that GetMethodBuilder can attach it to the
	    /// property at the end of the same iteration.
	    /// </summary>
	    internal void DefineProperties(List<PropertyProcedure> properties, TypeEmitter typeEmitter) {
	        TypeBuilder typeBuilder;
	        List<ProcedureEmitter> methodContexts;
	        
	        typeBuilder = typeEmitter.typeBuilder;
	        methodContexts = typeEmitter.MethodContexts;
	        foreach (var property in properties) {
	            // Public is the default, so the Public modifier and any modifier not listed below
	            // both produce public accessors.
	            var access = MethodAttributes.Public;
	            MethodAttributes attributes;
	            Type valueType;
	            List<Type> parameterTypes;
	            PropertyBuilder propertyBuilder;
	            
	            switch (property.Modifier) {
	                case Landero.Model.AccessModifiers.Private:
	                    access = MethodAttributes.Private;
	                    break;
	                case Landero.Model.AccessModifiers.Internal:
	                    access = MethodAttributes.Assembly;
	                    break;
	                case Landero.Model.AccessModifiers.Protected:
	                    access = MethodAttributes.Family;
	                    break;
	            }
	            attributes = access;
	            valueType = GetType(property.ValueType);
	            // One list serves both accessors: the getter is defined while it is still empty,
	            // then the setter adds the value type to it, so the getter must be defined first.
	            parameterTypes = new List<Type>();
	            if (property.Getter != null) {
	                Procedure getter;
	                ProcedureEmitter getterEmitter;
	                MethodBuilder getMethod;
	                IPPropertyInfo inheritedProperty;
	                
	                getter = property.Getter;
	                // A getter with no declared return type is typed as object, and the property
	                // itself then takes object as its type.
	                if (getter.ReturnValueType == null) {
	                    valueType = WKTypes.Object;
	                }
	                getterEmitter = new ProcedureEmitter(getter, (EmitterBase)typeEmitter);
	                methodContexts.Add(getterEmitter);
	                // Getters are always virtual. Whether they override or start a new vtable slot
	                // is decided below.
	                attributes |= MethodAttributes.Virtual | MethodAttributes.SpecialName;
	                if (getter.Construct.InheritType != null) {
	                    // An override is only possible when the inherited type declares a property
	                    // under the getter's verb name. A matching name with an incompatible value
	                    // type is reported and gets its own slot instead.
	                    if (getter.Construct.InheritType.TryGetPropertyInfo(getter.VerbName, out inheritedProperty)) {
	                        if (inheritedProperty.ValueType == null) {
	                            valueType = GetType(inheritedProperty.ValueType);
	                        } else if (getter.ReturnValueType != null && !inheritedProperty.ValueType.IsAssignable(getter.ReturnValueType)) {
	                            ReportError("設定項目「" + inheritedProperty.Name + "」が継承される手順でも宣言されていますが、値の型が異なります。", typeEmitter, getter.Range);
	                            // VtableLayoutMask has the same bit value as NewSlot, so this
	                            // marks the getter as a new virtual slot rather than an override.
	                            attributes |= MethodAttributes.VtableLayoutMask;
	                        }
	                    } else {
	                        attributes |= MethodAttributes.VtableLayoutMask;
	                    }
	                } else {
	                    attributes |= MethodAttributes.VtableLayoutMask;
	                }
	                // The CLR name uses the procedure's UniqueName, not the property name, and
	                // InitLocals makes the runtime zero the method's locals on entry.
	                getMethod = typeBuilder.DefineMethod("get_" + getter.UniqueName, attributes, valueType, parameterTypes.ToArray());
	                getMethod.InitLocals = true;
	                methodBuilders.Add(getter, getMethod);
	            }
	            if (property.Setter != null) {
	                Procedure setter;
	                ProcedureEmitter setterEmitter;
	                PArgVariable valueArgument;
	                MethodBuilder setMethod;
	                IPPropertyInfo inheritedSetterProperty;
	                
	                setter = property.Setter;
	                // The attributes variable still holds whatever the getter branch added. When
	                // both accessors exist, the setter therefore inherits Virtual and any new-slot
	                // bit the getter set.
	                attributes |= MethodAttributes.SpecialName;
	                setterEmitter = new ProcedureEmitter(setter, (EmitterBase)typeEmitter);
	                methodContexts.Add(setterEmitter);
	                if (setter.Construct.InheritType != null) {
	                    if (!setter.Construct.InheritType.TryGetPropertyInfo(setter.VerbName, out inheritedSetterProperty)) {
	                        attributes |= MethodAttributes.VtableLayoutMask;
	                    }
	                } else {
	                    attributes |= MethodAttributes.VtableLayoutMask;
	                }
	                // The setter's one parameter takes its type from setter.ReturnValueType, which
	                // here represents the assigned value's type.
	                parameterTypes.Add(GetType(setter.ReturnValueType));
	                valueArgument = setter.GetSpecialVariable("設定値", true);
	                // Argument 0 of an instance method is the object itself, so the special value
	                // variable is mapped to argument 1, the setter's single parameter.
	                setterEmitter.argIndices.Add(valueArgument, (short)1);
	                setMethod = typeBuilder.DefineMethod("set_" + setter.UniqueName, attributes, typeof(void), parameterTypes.ToArray());
	                setMethod.InitLocals = true;
	                methodBuilders.Add(setter, setMethod);
	            }
	            IPPropertyInfo baseProperty;
	            if (property.Construct.InheritType != null && property.Construct.InheritType.TryGetPropertyInfo(property.Name, out baseProperty) && baseProperty.ValueType == null) {
	                valueType = GetType(baseProperty.ValueType);
	            }
	            // Type.EmptyTypes makes this a plain, non-indexed property. It is defined after
	            // both accessors so they can be looked up and attached right away.
	            propertyBuilder = typeBuilder.DefineProperty(property.Name, PropertyAttributes.None, valueType, Type.EmptyTypes);
	            if (property.Getter != null) {
	                propertyBuilder.SetGetMethod(GetMethodBuilder(property.Getter));
	            }
	            if (property.Setter != null) {
	                propertyBuilder.SetSetMethod(GetMethodBuilder(property.Setter));
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Resetting IsTerminated at the start allows this method to be called again for nested
	    /// blocks. Once a handler sets the flag, for example after an unconditional exit, the
	    /// remaining statements are not emitted.
	    /// </summary>
	    internal void EmitStatements(ILGenerator il, StatementCollection statements, ProcedureContextBase context) {
	        context.IsTerminated = false;
	        for (var i = 0; (i<statements.Count); i++) {
	            IStatement statement;
	            
	            statement = statements[i];
	            if (context.IsTerminated) {
	                break;
	            }
	            // Whitespace, newlines, 句点字句, block-end statements and annotations produce no code
	            // and are skipped.
	            if (!PPhrase.IsWhiteSpaceNewLine(statement) && !(statement is 句点字句) && !(statement is Landero.Model.Statement.ブロック終了文) && !(statement is Landero.Model.Statement.AnnotationStatement)) {
	                if (statement is Landero.Model.Phrase.変数宣言句) {
	                    EmitVariableDeclaration(il, context, statement);
	                } else {
	                    StatementHandler statementHandler;
	                    
	                    // Statement handlers take priority. Expression handlers are only consulted
	                    // when no statement handler is registered for the PhraseType, and a phrase
	                    // with neither causes an InvalidOperationException carrying its text.
	                    if (statementHandlers.TryGetValue(statement.PhraseType, out statementHandler)) {
	                        statementHandler(il, statement, context);
	                    } else {
	                        EvalPhraseHandler evalHandler;
	                        
	                        if (evalPhraseHandlers.TryGetValue(statement.PhraseType, out evalHandler)) {
	                            var phrase = statement as IPhrase;
	                            
	                            // A true result means the handler left a value on the evaluation
	                            // stack, which must either be kept for later reference or popped
	                            // so the stack stays balanced across statements.
	                            if (evalHandler(il, phrase, context)) {
	                                // When a later phrase refers back to this result, the value is
	                                // boxed, stored in a local taken from the context, and
	                                // registered as a scope action that reloads it on demand.
	                                if ((statement is IItReferedPhrase) && (statement as IItReferedPhrase).IsRefered) {
	                                    var holder = new ReferredValueHolder();
	                                    Type valueType;
	                                    
	                                    valueType = GetType(phrase.GetPType());
	                                    holder.lastVariable = context.Get(il);
	                                    BoxIfValueType(il, valueType);
	                                    il.Emit(OpCodes.Stloc, holder.lastVariable);
	                                    context.SetScope(new CodeEmitAction(holder.EmitLastVariable));
	                                } else {
	                                    il.Emit(OpCodes.Pop);
	                                }
	                            }
	                        } else {
	                            throw new InvalidOperationException("「" + statement.Text + "」の中間コードを生成できません。");
	                        }
	                    }
	                }
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Declarations are emitted in place, so their reset to null runs each time execution
	    /// reaches the declaration, not only once when the method is entered.
	    /// </summary>
	    private void EmitVariableDeclaration(ILGenerator il, ProcedureContextBase context, IStatement statement) {
	        var declaration = statement as Landero.Model.Phrase.変数宣言句;
	        
	        if (declaration.Variable is PLocalVariable) {
	            var local = DeclareLocalVariable(il, declaration, context);
	            
	            // Value-type locals are left untouched. Reference-type locals are set to null
	            // explicitly, so a pass that reaches the declaration again starts from null rather
	            // than from an earlier value.
	            if (!GetType(declaration.Variable.ValueType).IsValueType) {
	                il.Emit(OpCodes.Ldnull);
	                il.Emit(OpCodes.Stloc, local);
	            }
	        } else if (declaration.Variable is フィールド変数定義) {
	            // For fields, collection types get an initialization sequence. Other reference
	            // types are nulled, through Stsfld for static fields or through this plus Stfld
	            // for instance fields.
	            var field = context.FindFieldBuilder(declaration.Variable as フィールド変数定義);
	            
	            if (!GetType(declaration.Variable.ValueType).IsValueType) {
	                var valueType = declaration.Variable.ValueType;
	                
	                if (IsCollectionType(valueType)) {
	                    EmitCollectionInitialization(il, declaration.Variable, valueType, context);
	                } else if (field.IsStatic) {
	                    il.Emit(OpCodes.Ldnull);
	                    il.Emit(OpCodes.Stsfld, field);
	                } else {
	                    il.Emit(OpCodes.Ldarg_0);
	                    il.Emit(OpCodes.Ldnull);
	                    il.Emit(OpCodes.Stfld, field);
	                }
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Returns false for null. Otherwise it is true for any PTypeArray and for types whose
	    /// ManagedType is 配列 or 辞書.
	    /// </summary>
	    private static bool IsCollectionType(PType type) {
	        return (type != null) && ((type is Landero.TypeModel.PTypeArray) || type.ManagedType == WKTypes.配列 || type.ManagedType == WKTypes.辞書);
	    }
	    
	    /// <summary>
	    /// A null PType means no conversion is wanted, so the phrase is only loaded and boxed.
	    /// Otherwise the PType is resolved to a CLR type and coerced.
	    /// </summary>
	    private void EmitPhraseOfType(ILGenerator il, IPhrase phrase, PType type, ProcedureContextBase context) {
	        if (type == null) {
	            EmitPhraseValue(il, phrase, context);
	        } else {
	            var clrType = GetType(type);
	            
	            EmitPhraseAsType(il, phrase, clrType, context);
	        }
	    }
	    /// <summary>
	    /// Branch order matters here: numeric literals and enums are handled before the general
	    /// conversion rules, so constants become direct load instructions instead of runtime
	    /// conversions.
	    /// </summary>
	    private void EmitPhraseAsType(ILGenerator il, IPhrase phrase, Type targetType, ProcedureContextBase context) {
	        if (phrase is 囲い句) {
	            // An enclosing 囲い句 is unwrapped to its inner phrase. If nothing is inside, a null
	            // is loaded.
	            phrase = PPhrase.GetActual(phrase);
	        }
	        if (phrase == null) {
	            EmitNull(il);
	        } else {
	            var pType = phrase.GetPType();
	            var sourceType = GetPhraseClrType(phrase);
	            
	            if (targetType == null) {
	                EmitPhraseValue(il, phrase, context);
	            } else {
	                // needsConversion is true when a value of the phrase's CLR type cannot be
	                // assigned to the target as is. For example, a string source with an int
	                // target gives true.
	                var needsConversion = !(targetType.IsAssignableFrom(sourceType));
	                
	                if (phrase is 数値字句) {
	                    EmitNumericLiteral(il, phrase as 数値字句, targetType, context);
	                } else if (phrase is 符号付き数句) {
	                    EmitPhraseAsValue(il, phrase, targetType, context);
	                } else if (targetType.IsEnum) {
	                    if (phrase is 列挙体名字句) {
	                        var enumType = PConverter.GetEnumType(targetType);
	                        int enumValue;
	                        
	                        try {
	                            // An enum name literal is resolved at compile time. A name the
	                            // enum lacks is reported, and 0 is emitted so that compilation can
	                            // continue.
	                            enumValue = (int)Enum.Parse(enumType, phrase.ActualText);
	                        } catch (ArgumentException ex) {
	                            ReportError(ex.Message, context, phrase.Range);
	                            enumValue = 0;
	                        }
	                        EmitLoadInt(il, enumValue);
	                    } else if (phrase is Landero.Model.Phrase.IExpressionPhrase) {
	                        // Enums marked with 列挙体Attribute are converted from text at run time;
	                        // the result comes back as an object and is unboxed to int.
	                        if (targetType.IsDefined(typeof(列挙体Attribute), false)) {
	                            EmitTypeOf(il, targetType);
	                            EmitPhraseAsType(il, phrase, WKTypes.String, context);
	                            // EnumFromString receives the Type object and the text, in that
	                            // order on the stack, and returns an object that is unboxed to
	                            // int.
	                            il.Emit(OpCodes.Call, enumConverterType.GetMethod("EnumFromString"));
	                            il.Emit(OpCodes.Unbox_Any, WKTypes.Int);
	                        } else {
	                            EmitPhraseAsType(il, phrase, WKTypes.Int, context);
	                        }
	                    } else {
	                        int value;
	                        
	                        try {
	                            // Any other non-expression phrase is treated as constant enum text
	                            // converted at compile time. A LanderoException is reported and 0
	                            // is loaded in its place.
	                            value = (int)PConverter.EnumFromString(targetType, phrase.ActualText);
	                        } catch (LanderoException ex) {
	                            ReportError(ex.Message, context, phrase.Range);
	                            value = 0;
	                        }
	                        il.Emit(OpCodes.Ldc_I4, value);
	                    }
	                } else if (targetType == typeof(IEnumerable)) {
	                    EmitPhraseValue(il, phrase, context);
	                    if (!(targetType.IsAssignableFrom(sourceType))) {
	                        EmitConvertToType(il, targetType);
	                    }
	                } else if (pType is Landero.TypeModel.PTypeArray) {
	                    // An array literal aimed at an object array is built directly, which
	                    // avoids building a script array and converting it afterwards.
	                    if ((phrase is Landero.Model.Phrase.配列句) && targetType == WKTypes.ArrayObject) {
	                        EmitArrayPhrase(il, context, phrase as Landero.Model.Phrase.配列句, false);
	                    } else {
	                        EmitPhrase(il, phrase, context);
	                        if (needsConversion) {
	                            // For a variant target, only constants and expressions go through
	                            // EmitPopValue. Other phrases are left as they were loaded, and an
	                            // object target needs no conversion at all.
	                            if (PType.IsVariant(targetType)) {
	                                if (IsConstantOrExpressionPhrase(phrase)) {
	                                    EmitPopValue(il);
	                                }
	                            } else if (targetType != WKTypes.Object) {
	                                EmitConvertTo(il, targetType);
	                            }
	                        }
	                    }
	                } else if (targetType.IsArray) {
	                    if ((phrase is Landero.Model.Phrase.配列句) && targetType == WKTypes.ArrayObject) {
	                        EmitArrayPhrase(il, context, phrase as Landero.Model.Phrase.配列句, false);
	                    } else {
	                        EmitPhrase(il, phrase, context);
	                        if (sourceType != targetType) {
	                            // Raw CLR values are wrapped first, because EmitConvertTo works on
	                            // ILanderoValue.
	                            if (!(WKTypes.ILanderoValue.IsAssignableFrom(sourceType))) {
	                                EmitPopValue(il);
	                            }
	                            EmitConvertTo(il, targetType);
	                        }
	                    }
	                } else if ((targetType == WKTypes.ILanderoValue) && !(WKTypes.ILanderoValue.IsAssignableFrom(sourceType))) {
	                    // A source that is not already an ILanderoValue is boxed and passed to
	                    // EmitPopValue. A 無字句 is pushed unchanged.
	                    EmitPhraseValue(il, phrase, context);
	                    if (!(phrase is 無字句)) {
	                        EmitPopValue(il);
	                    }
	                } else if (targetType == typeof(IPPrimitiveClass) && !(WKTypes.ILanderoValue.IsAssignableFrom(sourceType))) {
	                    EmitPhraseValue(il, phrase, context);
	                    if (!(phrase is 無字句)) {
	                        EmitPopValue(il);
	                    }
	                } else if (targetType.IsValueType && needsConversion) {
	                    // Value-type targets that the source cannot be assigned to are boxed and
	                    // then converted through the generic conversion method.
	                    EmitPhraseValue(il, phrase, context);
	                    EmitConvertToType(il, targetType);
	                } else if ((targetType == WKTypes.String) || targetType == typeof(PLiteral)) {
	                    var valuePType = phrase.GetPType();
	                    
	                    // A 無字句 is emitted directly. An ILanderoValue source goes through
	                    // EmitConvertTo. Text-typed phrases are loaded as they are, except indexer
	                    // access, which goes through the boxed path.
	                    if (phrase is 無字句) {
	                        EmitPhrase(il, phrase, context);
	                    } else if (sourceType == WKTypes.ILanderoValue) {
	                        EmitPhraseValue(il, phrase, context);
	                        EmitConvertTo(il, targetType);
	                    } else if ((valuePType != null) && IsTextType(valuePType) && !(phrase is IndexerAccessPhrase)) {
	                        EmitPhrase(il, phrase, context);
	                    } else {
	                        EmitPhraseValue(il, phrase, context);
	                        if (targetType != sourceType) {
	                            EmitConvertToType(il, targetType);
	                        }
	                    }
	                } else if (targetType == typeof(PTypeName)) {
	                    // A type name is produced by calling stringFactoryMethod with the
	                    // container instance and a string. The string is a literal when the name
	                    // is known at compile time and an evaluated string expression otherwise.
	                    if (phrase.PhraseType == PhraseTypes.パラメータつき型数式句) {
	                        var typePhrase = phrase as Landero.Model.Phrase.ParameteredTypePhrase;
	                        
	                        if (typePhrase.ParameterPhrase != null) {
	                            EmitParameteredTypeName(il, context, typePhrase.FunctionName, typePhrase.GetElements());
	                        } else {
	                            EmitLoadContextField(il, context);
	                            il.Emit(OpCodes.Ldstr, typePhrase.FunctionName.ActualText);
	                            il.EmitCall(OpCodes.Call, stringFactoryMethod, null);
	                        }
	                    } else if (phrase.PhraseType == PhraseTypes.名前字句) {
	                        EmitLoadContextField(il, context);
	                        il.Emit(OpCodes.Ldstr, phrase.ActualText);
	                        il.EmitCall(OpCodes.Call, stringFactoryMethod, null);
	                    } else {
	                        EmitLoadContextField(il, context);
	                        EmitPhraseAsType(il, phrase, WKTypes.String, context);
	                        il.EmitCall(OpCodes.Call, stringFactoryMethod, null);
	                    }
	                } else if (sourceType != WKTypes.Object && sourceType != WKTypes.ILanderoValue && !targetType.IsAssignableFrom(sourceType) && !PConverter.CanConvertFromString(targetType)) {
	                    ReportError(phrase.GetPType().Name + "から" + targetType.Name + "へ型変換できません。", context, phrase.Range);
	                } else if (phrase is Landero.Model.定数値名字句 || phrase is 種類字句 && !targetType.IsAssignableFrom(sourceType)) {
	                    EmitPhrase(il, phrase, context);
	                    EmitGetValue(il, targetType);
	                } else {
	                    EmitPhrase(il, phrase, context);
	                    if (!(phrase is 無字句)) {
	                        if (targetType.IsValueType && WKTypes.ILanderoValue.IsAssignableFrom(sourceType)) {
	                            EmitConvertTo(il, targetType);
	                        } else {
	                            IPConverter converter;
	                            // An ILanderoValue source uses EmitConvertTo when a plugin
	                            // converter is registered for the target type.
	                            if (WKTypes.ILanderoValue.IsAssignableFrom(sourceType) && Landero.TypeModel.PluginManager.TryGetConverter(targetType, out converter)) {
	                                EmitConvertTo(il, targetType);
	                            } else if (needsConversion && sourceType == WKTypes.String) {
	                                EmitGetValue(il, targetType);
	                            } else if (targetType == WKTypes.Object && sourceType.IsValueType) {
	                                il.Emit(OpCodes.Box, sourceType);
	                            } else if (needsConversion) {
	                                if (sourceType == WKTypes.ILanderoValue) {
	                                    EmitConvertTo(il, targetType);
	                                } else if (sourceType == WKTypes.Object) {
	                                    EmitConvertToType(il, targetType);
	                                } else {
	                                    EmitCastValue(il, targetType, !sourceType.IsValueType);
	                                }
	                            } else if (phrase is Landero.Model.Statement.CreateObjectExpression && (phrase as Landero.Model.Statement.CreateObjectExpression).CallExpr is Landero.Model.DynamicCallExpression) {
	                                EmitConvertToType(il, targetType);
	                            }
	                        }
	                    }
	                }
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Function phrases are typed as object here whatever PType they report.
	    /// </summary>
	    private Type GetPhraseClrType(IPhrase phrase) {
	        if (phrase.PhraseType == PhraseTypes.関数字句) {
	            return WKTypes.Object;
	        }
	        var pType = phrase.GetPType();
	        return GetType(pType);
	    }
	    
	    /// <summary>
	    /// Only constants and expressions are coerced to the operand type. Any other phrase is
	    /// loaded with its own type, and converting it is left to the caller.
	    /// </summary>
	    private void EmitOperand(ILGenerator il, IPhrase phrase, Type targetType, ProcedureContextBase context) {
	        if (IsConstantOrExpressionPhrase(phrase)) {
	            EmitPhraseAsType(il, phrase, targetType, context);
	        } else {
	            EmitPhrase(il, phrase, context);
	        }
	    }
	    
	    /// <summary>
	    /// Outside a closure, ContainerField is read from this. Inside a closure, this is the
	    /// closure object, so its closureField is loaded first and ContainerField is read from
	    /// that.
	    /// </summary>
	    private void EmitLoadContextField(ILGenerator il, TypeContextBase context) {
	        var closure = context.Get<ClosureEmitter>();
	        
	        if (closure == null) {
	            il.Emit(OpCodes.Ldarg_0);
	            il.Emit(OpCodes.Ldfld, context.ContainerField);
	        } else {
	            il.Emit(OpCodes.Ldarg_0);
	            il.Emit(OpCodes.Ldfld, closure.closureField);
	            il.Emit(OpCodes.Ldfld, context.ContainerField);
	        }
	    }
	    
	    private void BoxIfValueType(ILGenerator il, PType type) {
	        BoxIfValueType(il, GetType(type));
	    }
	    private static void BoxIfValueType(ILGenerator il, Type type) {
	        if (type.IsValueType) {
	            il.Emit(OpCodes.Box, type);
	        }
	    }
	    
	    /// <summary>
	    /// No call is needed for object. Any other target calls genericConvertMethod closed over
	    /// that type; an Int target, for example, calls genericConvertMethod&lt;int&gt;.
	    /// </summary>
	    private static void EmitConvertToType(ILGenerator il, Type type) {
	        if (type == WKTypes.Object) {
	            return;
	        }
	        il.EmitCall(OpCodes.Call, MakeConvertMethod(type), null);
	    }
	    private static MethodInfo MakeConvertMethod(Type type) {
	        return genericConvertMethod.MakeGenericMethod(new Type[]{type});
	    }
	    
	    /// <summary>
	    /// Non-primitive plugin types are cast to CorrespondType, or to ManagedType when
	    /// CorrespondType is null. Script arrays are cast to their CLR array type. In both cases
	    /// the unbox flag is ignored.
	    /// </summary>
	    private void EmitCastValue(ILGenerator il, PType type, bool unbox) {
	        if (type is Landero.TypeModel.PTypePlugin && !(type.IsPrimitive)) {
	            var plugin = type as Landero.TypeModel.PTypePlugin;
	            var correspondType = plugin.CorrespondType;
	            
	            if (correspondType == null) {
	                correspondType = plugin.ManagedType;
	            }
	            EmitCastValue(il, correspondType, false);
	        } else if (type is Landero.TypeModel.PTypeArray) {
	            var arrayType = type as Landero.TypeModel.PTypeArray;
	            var arrayClrType = GetArrayClrType(arrayType);
	            
	            EmitCastValue(il, arrayClrType, false);
	        } else {
	            EmitCastValue(il, GetType(type), unbox);
	        }
	    }
	    /// <summary>
	    /// With unbox set, value types are unboxed. Without it, only the listed primitives get a
	    /// numeric conversion. Boolean uses Conv_I4 like Int, and other value types such as decimal
	    /// emit nothing.
	    /// </summary>
	    private static void EmitCastValue(ILGenerator il, Type type, bool unbox) {
	        if (type.IsValueType) {
	            if (unbox) {
	                il.Emit(OpCodes.Unbox_Any, type);
	            } else if (type == WKTypes.Boolean) {
	                il.Emit(OpCodes.Conv_I4);
	            } else if (type == WKTypes.Int) {
	                il.Emit(OpCodes.Conv_I4);
	            } else if (type == WKTypes.Long) {
	                il.Emit(OpCodes.Conv_I8);
	            } else if (type == WKTypes.Short) {
	                il.Emit(OpCodes.Conv_I2);
	            } else if (type == WKTypes.Float) {
	                il.Emit(OpCodes.Conv_R4);
	            } else if (type == WKTypes.Double) {
	                il.Emit(OpCodes.Conv_R8);
	            }
	        } else if (type != WKTypes.Object) {
	            // Reference targets other than object get a Castclass. Object needs no cast.
	            il.Emit(OpCodes.Castclass, type);
	        }
	    }
	    
	    private void EmitNumericLiteral(ILGenerator il, 数値字句 number, Type targetType, ProcedureContextBase context) {
	        if (targetType == WKTypes.Int) {
	            if (number is 数値字句<int>) {
	                EmitLoadInt(il, (number as 数値字句<int>).NumberValue);
	            } else {
	                EmitLoadInt(il, (int)number.ToDouble());
	            }
	        } else if (targetType == WKTypes.Long) {
	            if (number is 数値字句<long>) {
	                il.Emit(OpCodes.Ldc_I8, (number as 数値字句<long>).NumberValue);
	            } else {
	                il.Emit(OpCodes.Ldc_I8, (long)number.ToDouble());
	            }
	        } else if (targetType == WKTypes.Short) {
	            if (number is 数値字句<int>) {
	                // IL has no 16-bit constant load, so a Short target loads a 32-bit constant,
	                // and the value is not narrowed here.
	                il.Emit(OpCodes.Ldc_I4, (number as 数値字句<int>).NumberValue);
	            } else {
	                il.Emit(OpCodes.Ldc_I4, (int)number.ToDouble());
	            }
	        } else if (targetType == WKTypes.Float) {
	            if (number is 数値字句<float>) {
	                il.Emit(OpCodes.Ldc_R4, (number as 数値字句<float>).NumberValue);
	            } else {
	                il.Emit(OpCodes.Ldc_R4, (float)number.ToDouble());
	            }
	        } else if (targetType == WKTypes.Double) {
	            if (number is 数値字句<double>) {
	                il.Emit(OpCodes.Ldc_R8, (number as 数値字句<double>).NumberValue);
	            } else {
	                il.Emit(OpCodes.Ldc_R8, number.ToDouble());
	            }
	        } else if (targetType == WKTypes.Boolean) {
	            // A Boolean target loads the truncated integer part, so 0.5 yields 0 and 2 yields
	            // 2.
	            il.Emit(OpCodes.Ldc_I4, (int)number.ToDouble());
	        } else if (targetType == WKTypes.Decimal) {
	            // A double literal goes through EmitDecimalLiteral. Other literals are converted
	            // to decimal from their double value.
	            if (number is 数値字句<double>) {
	                EmitDecimalLiteral(il, number, context);
	            } else {
	                EmitDecimalConstant(il, new decimal(number.ToDouble()));
	            }
	        } else {
	            // Targets without a constant form are loaded as a boxed value and then converted,
	            // unless the target is object.
	            EmitPhraseValue(il, number, context);
	            if (targetType != WKTypes.Object) {
	                EmitConvertToType(il, targetType);
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Covers the same targets as EmitNumericLiteral, starting from a double that has already
	    /// been computed. For any other target it emits nothing and returns false, so the caller
	    /// can fall back.
	    /// </summary>
	    private bool TryEmitNumericConstant(ILGenerator il, Type targetType, double value) {
	        if (targetType == WKTypes.Int) {
	            il.Emit(OpCodes.Ldc_I4, (int)value);
	            return true;
	        }
	        if (targetType == WKTypes.Long) {
	            il.Emit(OpCodes.Ldc_I8, (long)value);
	            return true;
	        }
	        if (targetType == WKTypes.Short) {
	            il.Emit(OpCodes.Ldc_I4, (int)value);
	            return true;
	        }
	        if (targetType == WKTypes.Float) {
	            il.Emit(OpCodes.Ldc_R4, (float)value);
	            return true;
	        }
	        if (targetType == WKTypes.Double) {
	            il.Emit(OpCodes.Ldc_R8, (double)value);
	            return true;
	        }
	        if (targetType == WKTypes.Boolean) {
	            il.Emit(OpCodes.Ldc_I4, (int)value);
	            return true;
	        }
	        if (targetType == WKTypes.Decimal) {
	            EmitDecimalConstant(il, new decimal(value));
	            return true;
	        }
	        return false;
	    }
	    
	    /// <summary>
	    /// Loads a phrase as an object reference. ParameteredTypePhrase results are returned
	    /// unboxed, and a 種類字句 is never boxed even if its CLR type is a value type.
	    /// </summary>
	    private void EmitPhraseValue(ILGenerator il, IPhrase phrase, ProcedureContextBase context) {
	        EmitPhrase(il, phrase, context);
	        if (phrase is Landero.Model.Phrase.ParameteredTypePhrase) {
	            return;
	        }
	        var clrType = GetPhraseClrType(phrase);
	        if (clrType.IsValueType && !(phrase is 種類字句)) {
	            il.Emit(OpCodes.Box, clrType);
	        }
	    }
	}
}
