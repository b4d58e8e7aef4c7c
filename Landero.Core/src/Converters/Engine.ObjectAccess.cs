/*
 * Writes and reads members, elements and variables for the interpreter. Assignments enter through
 * ExecuteAssign or AssignPhrase. TryAssignPhrase first tries the property and field forms the
 * parser resolved, then an indexer, a member looked up on the receiver's type, or a function-style
 * element, and finally BindPhraseValue. BindPhraseValue writes variables, declares new ones and
 * fills elements through AssignIndexedElement and AssignIndexer, creating an array or 辞書 in an
 * empty variable. Reads go through EvaluateObjectAccess, EvaluateOrdinal and
 * EvaluateFunctionStyle, which pass unresolved members to EvaluateMember and EvaluateIndexer;
 * object creation, initializers and the shared objects of types follow.
 */
using System;
using System.ComponentModel;
using Landero;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>
        /// Sets the member that target names. For an access phrase the receiver is evaluated, and
        /// the member is the one the parser resolved or else the one found by name on the
        /// receiver's type. For a bare name the receiver is the running object. A property value is
        /// shaped by ConvertPhrase to the property's managed type; a field value is evaluated as it
        /// is.
        /// </summary>
        internal void AssignPhrase(IPhrase target, IPhrase valuePhrase)
        {
            ILanderoValue receiver;
            IPMemberInfo member;
            if (target is ObjectAccessPhrase)
            {
                ObjectAccessPhrase access = (ObjectAccessPhrase)target;
                if (!EvaluatePhrase(access.ReceiverPhrase, out receiver))
                {
                    ReportErrorNumber(119, access.ReceiverPhrase.Text);
                }
                if (receiver == null)
                {
                    ReportErrorNumber(119, access.ReceiverPhrase.Text);
                    return;
                }
                if (target is 設定項目アクセス句)
                {
                    member = ((設定項目アクセス句)target).PropertyInfo;
                    // A resolved member is kept only when its declaring type accepts the
                    // receiver's run-time type; otherwise it is dropped and looked up again by
                    // name below.
                    if (!member.DeclaringType.IsAssignable(receiver.LanderoType))
                    {
                        member = null;
                    }
                }
                else if (target is フィールドアクセス句)
                {
                    member = ((フィールドアクセス句)target).FieldVariable;
                    if (!member.DeclaringType.IsAssignable(receiver.LanderoType))
                    {
                        member = null;
                    }
                }
                else
                {
                    member = null;
                }
                if (member == null)
                {
                    string memberName = access.MemberPhrase.ActualText;
                    // Error 302 names the receiver's type and the member text when the type has no
                    // member of that name.
                    if (!receiver.LanderoType.TryGetAttributeMember(memberName, out member))
                    {
                        ReportErrorNumber(302, receiver.LanderoType.Name, memberName);
                        return;
                    }
                }
            }
            else
            {
                string memberName = target.Text;
                receiver = CurrentObject();
                if (!receiver.LanderoType.TryGetAttributeMember(memberName, out member))
                {
                    ReportErrorNumber(302, receiver.LanderoType.Name, memberName);
                    return;
                }
            }

            if (member is IPPropertyInfo)
            {
                IPPropertyInfo property = (IPPropertyInfo)member;
                // When ConvertPhrase cannot produce a value, the property is left unchanged.
                if (ConvertPhrase(valuePhrase, property.ManagedType, out ILanderoValue propertyValue))
                {
                    SetPropertyValue(receiver, property, propertyValue);
                }
            }
            else if (EvaluateValue(valuePhrase, out ILanderoValue fieldValue))
            {
                receiver.LanderoType.SetFieldValue(receiver, member as フィールド変数定義, fieldValue);
            }
        }

        /// <summary>
        /// A plug-in property of a plug-in object is first passed to the designer site, when one is
        /// registered. A localizable property then stops there and is not set on the object. Every
        /// other case sets the value through the receiver's type.
        /// </summary>
        private void SetPropertyValue(ILanderoValue receiver, IPPropertyInfo property, ILanderoValue value)
        {
            if (receiver is IPObject && property is PPropertyInfoPlugin)
            {
                IPDesignerSite designerSite = Engine.GetSerivce<IPDesignerSite>();
                if (designerSite != null)
                {
                    PPropertyInfoPlugin pluginProperty = (PPropertyInfoPlugin)property;
                    designerSite.NotifySetPropertyValue((IPObject)receiver, pluginProperty, value);
                    if (pluginProperty.IsLocalizable)
                    {
                        return;
                    }
                }
            }
            receiver.LanderoType.SetPropertyValue(receiver, property, value, this);
        }

        /// <summary>
        /// Names the component's site, if it has one, and a control (its 名前), before binding the
        /// variable and registering the name on the current object.
        /// </summary>
        internal void BindName(PVariableName name, IPObject target)
        {
            // Naming order: the host environment names the .NET object, its component site takes
            // the same name, the variable gets the object, the running object records it as a
            // child under that name, and event procedures named after it are bound last.
            Engine.GetSerivce<IAppEnvironment>().SetName(target.ManagedObject, name);
            if (target.ManagedObject is IComponent)
            {
                IComponent component = (IComponent)target.ManagedObject;
                if (component.Site != null)
                {
                    // A component without a site skips this step; the other steps still apply.
                    component.Site.Name = (string)name;
                }
            }
            name.SetValue<IPObject>(target);
            CurrentObject().AddChild(target, (string)name);
            BindNamedEvents((string)name, target);
        }

        /// <summary>
        /// Tries each way of assigning valuePhrase to target and says whether one succeeded. The
        /// resolved forms (設定項目アクセス句, フィールドアクセス句, 設定項目名字句) go first. When they decline, the shape
        /// of the target picks one of the routes below. With updateCurrent, the assigned value
        /// becomes それ.
        /// </summary>
        internal bool TryAssignPhrase(IPhrase target, IPhrase valuePhrase, bool updateCurrent)
        {
            ILanderoValue value;
            bool assigned = false;
            // A 設定項目名字句 on its own is a property of the construct object the code runs on.
            switch (target.PhraseType)
            {
                case PhraseTypes.設定項目アクセス句:
                    if (AssignPropertyAccess((設定項目アクセス句)target, valuePhrase, out value))
                    {
                        assigned = true;
                    }
                    break;
                case PhraseTypes.フィールドアクセス句:
                    if (AssignFieldAccess((フィールドアクセス句)target, valuePhrase, out value))
                    {
                        assigned = true;
                    }
                    break;
                case PhraseTypes.設定項目名字句:
                    if (AssignProperty(ObjectConstruct(), ((設定項目名字句)target).PropertyInfo, valuePhrase, out value))
                    {
                        assigned = true;
                    }
                    break;
                default:
                    value = null;
                    break;
            }

            // Declining is not always a failure: AssignProperty and AssignField return false when
            // the resolved member's declaring type does not take the receiver, and the name is
            // then tried again by the routes below.
            if (!assigned)
            {
                // Indexer access phrases evaluate the value first and let BindPhraseValue pick the
                // element.
                if (target is インデクサアクセス句 || target is 零インデクサアクセス句)
                {
                    if (EvaluateValue(valuePhrase, out value))
                    {
                        assigned = BindPhraseValue(target, value);
                    }
                }
                else if (target is ObjectAccessPhrase)
                {
                    ObjectAccessPhrase access = (ObjectAccessPhrase)target;
                    ILanderoValue receiver;
                    IPhrase receiverPhrase = PPhrase.GetActual(access.ReceiverPhrase);
                    // A variable receiver that cannot be read or holds nothing has no member to
                    // set yet. A member-name phrase is then error 312, and anything else is bound
                    // through BindPhraseValue, which can create a container in the variable (see
                    // AssignIndexedElement).
                    if (receiverPhrase is 変数字句)
                    {
                        変数字句 variablePhrase = (変数字句)receiverPhrase;
                        if (!ReadVariable(variablePhrase.Variable, out receiver) || receiver == null)
                        {
                            IPhrase memberPhrase = access.MemberPhrase;
                            if (memberPhrase is 種類メンバ名字句 || memberPhrase is メンバ名字句)
                            {
                                ReportErrorWithArgs(access, 312, access.ReceiverPhrase, memberPhrase);
                                return false;
                            }
                            if (!EvaluateValue(valuePhrase, out value))
                            {
                                return false;
                            }
                            BindPhraseValue(access, value);
                            assigned = true;
                        }
                    }
                    else if (!EvaluatePhrase(receiverPhrase, out receiver))
                    {
                        ReportErrorWithArgs(access.ReceiverPhrase, 119, access.ReceiverPhrase.Text);
                        return false;
                    }

                    if (!assigned)
                    {
                        // The order matters: an indexer takes precedence (on a managed type a variable
                        // or a bracket after の holds the key, as when it is read: 「記録のK」, 「予算の(分類)」, and so
                        // does a text with a bracket in it, 「行の「[列名]」」),
                        // then a managed type sets the member by name, and only then is a script member
                        // resolved with an access check.
                        PType receiverType = receiver.LanderoType;
                        if (receiverType.HasIndexer || receiverType is PTypeManaged && (access.MemberPhrase is 変数字句 || access.MemberPhrase is Landero.Model.囲い句 || access.MemberPhrase is 連結文字列句))
                        {
                            if (!EvaluateValue(valuePhrase, out value))
                            {
                                return false;
                            }
                            BindPhraseValue(access, value);
                            assigned = true;
                        }
                        else if (receiverType is PTypeManaged)
                        {
                            PTypeManaged managedType = (PTypeManaged)receiverType;
                            if (!EvaluateValue(valuePhrase, out value))
                            {
                                return false;
                            }
                            managedType.SetMemberValue(receiver, access.MemberPhrase.ActualText, value);
                            assigned = true;
                        }
                        else
                        {
                            // A script type without the member throws error 302 instead of
                            // reporting it; ExecuteStatements catches the LanderoException and
                            // reports it at the statement.
                            if (!receiverType.TryGetAttributeMember(access.MemberPhrase.ActualText, out IPMemberInfo member))
                            {
                                throw new LanderoException(302, receiverType.Name, access.MemberPhrase.Text);
                            }
                            // CheckAccess reports its own refusal.
                            if (!CheckAccess(member))
                            {
                                return false;
                            }
                            if (member is IPPropertyInfo)
                            {
                                IPPropertyInfo property = (IPPropertyInfo)member;
                                // A property value is shaped by ConvertPhrase, so a word or a type
                                // name can stand for an enum member, a converter's value or a
                                // type.
                                if (!ConvertPhrase(valuePhrase, property.ManagedType, out value))
                                {
                                    return false;
                                }
                                SetPropertyValue(receiver, property, value);
                            }
                            else
                            {
                                フィールド変数定義 field = member as フィールド変数定義;
                                if (!EvaluateValue(valuePhrase, out value))
                                {
                                    return false;
                                }
                                // TryAcceptValue may convert the value in place to the field's
                                // type; a value it rejects is error 115, naming the field's type,
                                // the field's name and the value's type.
                                if (!field.TryAcceptValue(ref value))
                                {
                                    ReportErrorNumber(115, field.ValueType.Name, field.Name, value.LanderoType.Name);
                                    return false;
                                }
                                receiverType.SetFieldValue(receiver, field, value);
                            }
                            assigned = true;
                        }
                    }
                }
                else if (target is FunctionStyleBasePhrase)
                {
                    // A function-style target 「A(…)」 whose name is a variable that cannot be read
                    // is bound whole through BindPhraseValue. Otherwise the value of the name
                    // decides: an indexer takes the element, a property name the construct does
                    // not list is bound as a new name, and a plain name, or a value whose type
                    // answers a one-index indexer probe (its index type is null), also goes to
                    // BindPhraseValue.
                    FunctionStyleBasePhrase function = (FunctionStyleBasePhrase)target;
                    ILanderoValue functionValue;
                    IPhrase functionName = PPhrase.GetActual(function.FunctionName);
                    if (functionName is 変数字句)
                    {
                        変数字句 variablePhrase = (変数字句)functionName;
                        if (!ReadVariable(variablePhrase.Variable, out functionValue))
                        {
                            if (!EvaluateValue(valuePhrase, out value))
                            {
                                return false;
                            }
                            BindPhraseValue(function, value);
                            assigned = true;
                        }
                    }
                    else if (!EvaluatePhrase(function.FunctionName, out functionValue))
                    {
                        ReportErrorWithArgs(function.FunctionName, 119, function.FunctionName.Text);
                        return false;
                    }

                    if (!assigned)
                    {
                        if (functionValue != null && functionValue.LanderoType.HasIndexer)
                        {
                            if (!EvaluateValue(valuePhrase, out value))
                            {
                                return false;
                            }
                            // AssignIndexer evaluates the parameters as indexes and casts the
                            // value to an array's element type before setting it.
                            assigned = AssignIndexer(functionValue, function, function.FunctionName, function.ParameterPhrase, value, false);
                        }
                        else if (function.FunctionName is 設定項目名字句)
                        {
                            string propertyName = function.FunctionName.Text;
                            if (!DefaultConstruct().TryGetAttributeMember(propertyName, out IPMemberInfo existing))
                            {
                                if (!EvaluateValue(valuePhrase, out value))
                                {
                                    return false;
                                }
                                BindPhraseValue(target, value);
                                assigned = true;
                            }
                            else
                            {
                                ReportErrorAt(function.FunctionName, new LanderoException(124));
                                return false;
                            }
                        }
                        else if (!(function.FunctionName is IExpressionPhrase) || functionValue != null && functionValue.LanderoType.TryGetIndexerInfo(new PType[1], out _))
                        {
                            if (!EvaluateValue(valuePhrase, out value))
                            {
                                return false;
                            }
                            BindPhraseValue(target, value);
                            assigned = true;
                        }
                        else
                        {
                            ReportErrorNumber(124, function.FunctionName);
                            return false;
                        }
                    }
                }
                else
                {
                    if (!EvaluateValue(valuePhrase, out value))
                    {
                        return false;
                    }
                    BindPhraseValue(target, value);
                    assigned = true;
                }
            }

            // それ changes only after a successful assignment, and only when the caller asks for it
            // (ExecuteAssign asks for targets それ can refer to).
            if (assigned & updateCurrent)
            {
                SetCurrentValue(value);
            }
            return assigned;
        }

        /// <summary>
        /// Evaluates the index phrases, several for a comma list, and casts the value to an array
        /// type's element type for that many indexes. The value is then set through an indexer
        /// matching the index types, or for a 配列形 without one through its own indices; only that
        /// last route uses zeroBased.
        /// </summary>
        private bool AssignIndexer(ILanderoValue receiver, IPhrase phrase, IPhrase receiverPhrase, IPhrase indexPhrase, ILanderoValue value, bool zeroBased)
        {
            PType receiverType = receiver.LanderoType;
            IPhrase[] indexPhrases;
            if (indexPhrase is カンマ列挙句)
            {
                indexPhrases = ((カンマ列挙句)indexPhrase).GetElements();
            }
            else
            {
                indexPhrases = new[] { indexPhrase };
            }

            // EvaluateAll has either reported the failing index or stopped because the engine left
            // its default state.
            if (!EvaluateAll(indexPhrases, out ILanderoValue[] indexes))
            {
                return false;
            }

            if (indexes == null)
            {
                ReportErrorNumber(130, Resources.StringTable.KB());
                return false;
            }

            if (receiverType is PTypeArray && value != null)
            {
                var elementType = ((PTypeArray)receiverType).GetElementPType(indexes.Length);
                // A value that does not cast to the element type is error 131, naming the element
                // type, the phrase and the value's type; a null value skips the cast.
                if (!PConverter.TryCast(elementType, ref value))
                {
                    ReportErrorWithArgs(phrase, 131, elementType.Name, phrase.ActualText, value.LanderoType.Name);
                    return false;
                }
            }

            PType[] indexTypes = PType.GetValueTypes(indexes);
            if (receiver.LanderoType.TryGetIndexerInfo(indexTypes, out IPIndexerInfo indexer))
            {
                try
                {
                    PType.SetIndexerValue(receiver, indexer, indexes, value);
                }
                catch (LanderoException exception)
                {
                    // An indexer's own LanderoException is reported here, and the assignment
                    // counts as failed.
                    ReportError(exception);
                    return false;
                }
                return true;
            }

            if (!(receiver is 配列形))
            {
                ReportErrorNumber(130);
                return false;
            }

            ((配列形)receiver).SetPItem(PTypeArray.GetIndices(indexes, zeroBased), value);
            return true;
        }

        /// <summary>
        /// A null type or a null value always passes. Otherwise the value's type must be
        /// assignable, or convertible and actually cast by PConverter.TryCast. Because value is
        /// passed by ref, a successful conversion replaces the caller's value.
        /// </summary>
        protected bool CanAssignValue(ref ILanderoValue value, PType type)
        {
            if (type == null)
            {
                return true;
            }

            if (value == null)
            {
                return true;
            }

            PType valueType = value.LanderoType;
            return type.IsAssignable(valueType) || type.CanConvertFrom(valueType) && PConverter.TryCast(type, ref value);
        }

        /// <summary>
        /// A receiver that fails to evaluate is reported as error 119 and counts as handled (true),
        /// so TryAssignPhrase tries no other route; a false from AssignField means the field does
        /// not belong to the receiver's type.
        /// </summary>
        private bool AssignFieldAccess(フィールドアクセス句 access, IPhrase valuePhrase, out ILanderoValue value)
        {
            ILanderoValue receiver;
            if (!EvaluatePhrase(access.ReceiverPhrase, out receiver))
            {
                ReportErrorWithArgs(access.ReceiverPhrase, 119, access.ReceiverPhrase.Text);
                value = null;
                return true;
            }

            フィールド変数定義 field = access.FieldVariable;
            return AssignField(receiver, field, valuePhrase, out value);
        }

        /// <summary>
        /// As in AssignFieldAccess; a receiver that gives nothing is also reported and counts as
        /// handled.
        /// </summary>
        private bool AssignPropertyAccess(設定項目アクセス句 access, IPhrase valuePhrase, out ILanderoValue value)
        {
            ILanderoValue receiver;
            if (!EvaluatePhrase(access.ReceiverPhrase, out receiver) || receiver == null)
            {
                ReportErrorAt(access.ReceiverPhrase, new LanderoException(119, access.ReceiverPhrase.Text));
                value = null;
                return true;
            }
            IPPropertyInfo property = access.PropertyInfo;
            return AssignProperty(receiver, property, valuePhrase, out value);
        }

        /// <summary>
        /// A field the access check refuses still returns true with a null value: CheckAccess has
        /// reported the refusal, and no other route takes the assignment.
        /// </summary>
        private bool AssignField(ILanderoValue receiver, IPField field, IPhrase valuePhrase, out ILanderoValue value)
        {
            if (!field.DeclaringType.IsAssignable(receiver.LanderoType))
            {
                value = null;
                return false;
            }

            if (CheckAccess(field))
            {
                if (!EvaluateValue(valuePhrase, out value))
                {
                    return false;
                }

                receiver.LanderoType.SetFieldValue(receiver, field, value);
                return true;
            }
            else
            {
                value = null;
            }
            return true;
        }

        private bool AssignProperty(ILanderoValue receiver, IPPropertyInfo property, IPhrase valuePhrase, out ILanderoValue value)
        {
            // A property the receiver's type holds through a driver (ウィンドウ部品's 内容 of a window 種類) is its own too.
            if (!((IPMemberInfo)property).DeclaringType.IsAssignable(receiver.LanderoType)
                && !(receiver.LanderoType.TryGetPropertyInfo(property.Name, out IPPropertyInfo own) && ReferenceEquals(own, property)))
            {
                value = null;
                return false;
            }

            // A type name where a Type is expected is the type (「列のデータ型を真偽値とする」), as ConvertPhrase makes it for
            // the other forms of setting a property, not a value of its name (バイナリファイル's 書き込み型.真偽値).
            if (CheckAccess((IPMemberInfo)property) && ((valuePhrase is IPTypeToken || valuePhrase is 名詞手順名字句) && property.ManagedType == WKTypes.Type
                ? ConvertPhrase(valuePhrase, WKTypes.Type, out value) : EvaluateValue(valuePhrase, out value)))
            {
                SetPropertyValue(receiver, property, value);
                return true;
            }
            // Reached on a refused access, where the value is never evaluated, or on a failed
            // evaluation; either way the caller sees false and may try another route.
            value = null;
            return false;
        }

        /// <summary>Event procedures already bound, per object, so that a second assignment binds nothing twice.</summary>
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IPObject, System.Collections.Generic.List<Procedure>> boundEvents = new System.Runtime.CompilerServices.ConditionalWeakTable<IPObject, System.Collections.Generic.List<Procedure>>();

        /// <summary>
        /// The event procedures of the running object named after a variable (「ボタン1がクリックされた時の手順」: the
        /// variable, が, the event) are bound to the object the variable now holds.
        /// </summary>
        internal void BindNamedEvents(string name, ILanderoValue value)
        {
            // Binding needs an IPObject value, a running construct object whose type is a
            // Construct, and a non-empty name; in any other case nothing is bound.
            IPObject target = value as IPObject;
            PObjectConstruct owner = ObjectConstruct();
            if (target == null || owner == null || string.IsNullOrEmpty(name) || !(owner.LanderoType is Construct))
            {
                return;
            }
            // The ConditionalWeakTable keeps the list only as long as the target object lives, so
            // assigning the same object again binds nothing twice, and the list goes with the
            // object.
            System.Collections.Generic.List<Procedure> bound = boundEvents.GetOrCreateValue(target);
            foreach (Procedure procedure in ((Construct)owner.LanderoType).GetProcedures(Procedure.ProcedureKinds.EventHandle))
            {
                string text = procedure.Name;
                // 「の」 names the variable too (「欄の内容が変化した時の手順」), as PObject.GetEventHandleProcedures takes it.
                if (text == null || !(text.StartsWith(name + "が") || text.StartsWith(name + "の")) || bound.Contains(procedure))
                {
                    continue;
                }
                // The event name is the text after the variable name and its one-character
                // particle, with trailing 時 removed: for the name ボタン1 and the procedure
                // ボタン1がクリックされた時, Substring(5) gives クリックされた時 and TrimEnd gives クリックされた.
                string eventName = text.Substring(name.Length + 1).TrimEnd('時');
                // Only a binding the scope accepted is remembered, so an event not found now can
                // still be bound by a later assignment.
                if (target.LanderoType.TryGetEvent(eventName, out IPEvent targetEvent) && owner.GetScope().BindEvent(target, targetEvent, procedure))
                {
                    bound.Add(procedure);
                }
            }
        }

        /// <summary>
        /// Writes an evaluated value to the place the target names. That place can be a declared or
        /// existing variable (with type and access checks), an ordinal or indexed element, or a
        /// member of an evaluated receiver. A target of any other shape is declared as a new
        /// variable under its text, strictly when the file requires declarations.
        /// </summary>
        internal bool BindPhraseValue(IPhrase target, ILanderoValue value)
        {
            // A structure's value (日時形式) goes in as a copy of its own, so that 「返却日へ14日足す」 after 「返却日=貸出日」
            // changes 返却日 only (the boxed value was shared and changed in place).
            if (value is ValueType) value = (ILanderoValue)System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value);
            // Constants cannot be assigned (error 121), except type tokens, which go on to the
            // branches below.
            if (target is IConstantPhrase && !(target is IPTypeToken))
            {
                ReportErrorNumber(121);
                return false;
            }

            // A bracketed target is unwrapped, so the checks below see the phrase it holds.
            if (target is Landero.Model.囲い句)
            {
                target = PPhrase.GetActual(target);
            }
            if (target is 変数宣言句)
            {
                PVariable variable = ((変数宣言句)target).Variable;
                ILanderoValue original = value;
                // original keeps the value as given, for the message, since TryAcceptValue takes
                // value by ref and may replace it.
                if (!variable.TryAcceptValue(ref value))
                {
                    ReportErrorNumber(115, variable.ValueType.Name, variable.Name, original.LanderoType.Name);
                    return false;
                }
                // When SetVariable reports false, StoreVariable keeps the value in this scope or
                // declares it.
                if (!SetVariable(variable, value))
                {
                    StoreVariable(variable, value);
                }
                // Event procedures named after the variable are bound to the object it now holds.
                BindNamedEvents(variable.Name, value);
                return variable != null;
            }
            if (target is 変数字句)
            {
                PVariable variable = ((変数字句)target).Variable;
                if (!variable.TryAcceptValue(ref value))
                {
                    string typeName = value != null ? value.LanderoType.Name : Resources.StringTable.fl();
                    ReportErrorNumber(115, variable.ValueType.Name, variable.Name, typeName);
                    return false;
                }
                // A variable that is also a member goes through the private and protected access
                // check before it is written.
                if (variable is IPMemberInfo)
                {
                    if (!CheckAccess((IPMemberInfo)variable))
                    {
                        return false;
                    }
                }

                if (!SetVariable(variable, value))
                {
                    StoreVariable(variable, value);
                }
                BindNamedEvents(variable.Name, value);
                return variable != null;
            }

            if (target is 主序数詞句)
            {
                主序数詞句 ordinal = (主序数詞句)target;
                ILanderoValue receiver;
                if (!EvaluatePhrase(ordinal.ReceiverPhrase, out receiver))
                {
                    ReportErrorWithArgs(ordinal.ReceiverPhrase, 127, ordinal.ReceiverPhrase.ActualText);
                    return false;
                }

                PType indexType = ordinal.Index.GetPType();
                // An ordinal of a variable holding nothing first gets an array of the variable's
                // array type, when the measure word matches a fixed resource text and the index is
                // numeric, so the element has somewhere to go.
                if (receiver == null && ordinal.ReceiverPhrase is 変数字句 && ordinal.MeasureWord == Resources.StringTable.Kb() && indexType != null && indexType.IsNumberType)
                {
                    変数字句 variablePhrase = (変数字句)ordinal.ReceiverPhrase;
                    receiver = 配列形.CreateFrom(variablePhrase.Variable.ValueType as PTypeArray, null);
                    SetVariable(variablePhrase.Variable, receiver);
                }
                // Only a receiver with an indexer takes the element; anything else is error 124.
                if (receiver != null && receiver.LanderoType.HasIndexer)
                {
                    AssignIndexer(receiver, ordinal, ordinal.ReceiverPhrase, ordinal.Index, value, false);
                }
                else
                {
                    ReportErrorWithArgs(ordinal.ReceiverPhrase, 124);
                }
                return false;
            }

            if (target is IExpressionPhrase)
            {
                // Bracket indexers write through AssignIndexedElement, which can create a
                // container in an empty variable; a 零インデクサアクセス句 counts from 0.
                if (target is IndexerAccessPhrase)
                {
                    IndexerAccessPhrase indexerAccess = (IndexerAccessPhrase)target;
                    bool zeroBased = target is 零インデクサアクセス句;
                    return AssignIndexedElement(indexerAccess.ReceiverPhrase, indexerAccess.MemberPhrase, value, zeroBased);
                }

                if (target is ObjectAccessPhrase)
                {
                    ObjectAccessPhrase access = (ObjectAccessPhrase)target;
                    if (!EvaluatePhrase(access.ReceiverPhrase, out ILanderoValue receiver))
                    {
                        ReportErrorWithArgs(access.ReceiverPhrase, 119, access.ReceiverPhrase.ActualText);
                        return false;
                    }

                    // A receiver that gives nothing is filled as a container, the same way as an
                    // indexer target.
                    if (receiver == null)
                    {
                        return AssignIndexedElement(access.ReceiverPhrase, access.MemberPhrase, value, false);
                    }
                    // With an indexer on the receiver's type, the member phrase is an index and
                    // not a member name.
                    if (receiver.LanderoType.HasIndexer)
                    {
                        AssignIndexer(receiver, access, access.ReceiverPhrase, access.MemberPhrase, value, target is 零インデクサアクセス句);
                    }
                    else
                    {
                        string memberName = access.MemberPhrase.ActualText;
                        if (!receiver.LanderoType.TryGetAttributeMember(memberName, out IPMemberInfo member))
                        {
                            // A .NET object's member the type does not list is an index of its .NET indexer
                            // (「行の「名前」を「乙」とする」 on a データ行, a DataRow).
                            if (receiver.LanderoType is PTypeManaged)
                            {
                                return AssignIndexer(receiver, access, access.ReceiverPhrase, access.MemberPhrase, value, false);
                            }
                            // Otherwise this is reached only when a member that the parser resolved is
                            // missing at run time.
                            throw new InvalidOperationException();
                        }

                        if (!CheckAccess(member))
                        {
                            return false;
                        }

                        // A resolved property is written without ConvertPhrase, since the value is
                        // already evaluated; a field still checks and converts the value with
                        // TryAcceptValue.
                        if (member is IPPropertyInfo)
                        {
                            SetPropertyValue(receiver, (IPPropertyInfo)member, value);
                        }
                        else if (member is フィールド変数定義)
                        {
                            フィールド変数定義 field = (フィールド変数定義)member;
                            if (!field.TryAcceptValue(ref value))
                            {
                                ReportErrorNumber(115, field.ValueType.Name, field.Name, value.LanderoType.Name);
                                return false;
                            }
                            receiver.LanderoType.SetFieldValue(receiver, field, value);
                        }
                    }
                }
                else if (target is FunctionStyleBasePhrase)
                {
                    FunctionStyleBasePhrase function = (FunctionStyleBasePhrase)target;
                    IPhrase functionName = function.FunctionName;
                    if (!EvaluatePhrase(functionName, out ILanderoValue functionValue))
                    {
                        ReportErrorWithArgs(functionName, 127);
                        return false;
                    }

                    // A 表配列 (an IPIndexer) takes a row and a column through its two-index indexer.
                    if (functionValue != null && (functionValue.LanderoType.HasIndexer || functionValue is IPIndexer && function.ParameterPhrase is カンマ列挙句))
                    {
                        AssignIndexer(functionValue, function, functionName, function.ParameterPhrase, value, false);
                    }
                    else
                    {
                        // A 辞書 or a データ行 held by an element (「棚(1)(「色」)を「赤」とする」) takes its key there too.
                        if (!(functionName is IExpressionPhrase) || functionValue != null && functionValue.LanderoType.TryGetIndexerInfo(new PType[1], out _))
                        {
                            return AssignIndexedElement(functionName, function.ParameterPhrase, value, false);
                        }

                        ReportErrorWithArgs(functionName, 124, functionName.ActualText);
                        return false;
                    }
                }
                else if (target is ProcedureCallExpression)
                {
                    // A procedure call cannot be assigned to (error 128).
                    ReportErrorWithArgs(target, 128);
                    return false;
                }
                else
                {
                    // Any other expression target is a new variable named by its text; success
                    // means DeclareVariable gave a variable.
                    return DeclareVariable(target.Text, value, DefaultConstruct().LanderoFile.StrictDeclaration) != null;
                }
                return true;
            }

            return DeclareVariable(target.Text, value, DefaultConstruct().LanderoFile.StrictDeclaration) != null;
        }

        /// <summary>
        /// A local goes straight into this scope's store, even when a parent scope holds it too;
        /// any other kind is declared by name through DeclareVariable.
        /// </summary>
        internal void StoreVariable(PVariable variable, ILanderoValue value)
        {
            if (variable is PLocalVariable)
            {
                Locals[variable] = value;
                return;
            }

            DeclareVariable(variable.Name, value, DefaultConstruct().LanderoFile.StrictDeclaration);
        }

        /// <summary>
        /// A statically typed variable gets the value cast to its declared type first, except a
        /// by-reference argument; when PConverter.TryCast fails, the value goes on as it was.
        /// </summary>
        internal bool AssignVariable(PVariable variable, ILanderoValue value)
        {
            if (variable.GetTypingMode() == TypingMode.Static)
            {
                if (!(variable.Kind == VariableKind.Argument && ((PArgVariable)variable).IsByRef))
                {
                    if (variable.ValueType != null)
                    {
                        PConverter.TryCast(variable.ValueType, ref value);
                    }
                }
            }
            return SetVariable(variable, value);
        }

        /// <summary>
        /// Walks up the parent chain to the scope whose store already holds the variable and writes
        /// there; a variable no scope holds throws an ArgumentException at the root.
        /// </summary>
        protected virtual bool SetVariable(PVariable variable, ILanderoValue value)
        {
            if (Locals.ContainsVariable(variable))
            {
                Locals[variable] = value;
            }
            else if (ParentScope != null)
            {
                return ParentScope.SetVariable(variable, value);
            }
            else
            {
                throw new ArgumentException(Resources.StringTable.KC() + variable.Name);
            }
            return true;
        }

        /// <summary>
        /// Sets one element of the container a phrase names. The container comes from a variable,
        /// found by phrase, else by name, else declared, or from evaluating an expression. A comma
        /// list of indexes sets an element of a multi-index array; a number sets a position in a
        /// 配列形, a row of a 表配列 or an indexer's element; any other key goes to a 辞書 or an indexer. A
        /// variable holding nothing is given a new 配列 or 辞書, written back at the end.
        /// </summary>
        private bool AssignIndexedElement(IPhrase receiverPhrase, IPhrase indexPhrase, ILanderoValue value, bool zeroBased)
        {
            IPhrase actual = PPhrase.GetActual(receiverPhrase);
            PVariable variable;
            ILanderoValue container;
            if (actual is 変数字句)
            {
                variable = ((変数字句)actual).Variable;
            }
            else if (actual is IExpressionPhrase)
            {
                variable = null;
            }
            else
            {
                // A plain word names a variable; one not found is declared with no value, so the
                // container is created below.
                string name = receiverPhrase.ActualText;
                if (!TryGetVariable3(name, out variable))
                {
                    variable = DeclareVariable(name, null, DefaultConstruct().LanderoFile.StrictDeclaration);
                }
            }

            if (variable != null)
            {
                // A statically typed variable whose type has no indexer cannot be indexed or
                // turned into a container; a 辞書 takes its keys below.
                if (variable.GetTypingMode() == TypingMode.Static && variable.ValueType != null && !variable.ValueType.HasIndexer
                    && !typeof(辞書).IsAssignableFrom(variable.ValueType.ManagedType))
                {
                    ReportMessage(Resources.StringTable.Kc(), Resources.StringTable.KD());
                    return false;
                }
                // Only the value matters: a variable with nothing in it leaves container null, and
                // the branches below then create one.
                ReadVariable(variable, out container);
            }
            else if (!EvaluateValue(actual, out container))
            {
                return false;
            }
            else if (container == null)
            {
                // An expression that gives nothing has no variable to hold a new container.
                ReportErrorWithArgs(receiverPhrase, 124, receiverPhrase.ActualText);
                return false;
            }

            bool created = false;

            if (indexPhrase is カンマ列挙句)
            {
                カンマ列挙句 list = (カンマ列挙句)indexPhrase;
                // When the container is not a 配列形, a new 配列 takes its place.
                配列形 array = container as 配列形;
                if (array == null)
                {
                    array = new 配列();
                    container = array;
                    created = true;
                }

                if (array == null)
                {
                    ReportMessage(Resources.StringTable.Kd(), Resources.StringTable.KE());
                    return false;
                }

                if (!EvaluateAll(list.GetElements(), out ILanderoValue[] indexes))
                {
                    return false;
                }

                if (indexes == null)
                {
                    ReportErrorNumber(130, Resources.StringTable.KB());
                    return false;
                }

                array.SetPItem(PTypeArray.GetIndices(indexes, zeroBased), value);
            }
            else
            {
                if (!EvaluateValue(indexPhrase, out ILanderoValue index))
                {
                    return false;
                }

                if (index == null)
                {
                    ReportErrorMessage(indexPhrase, Resources.StringTable.Ke(), Resources.StringTable.KF());
                    return false;
                }

                // A numeric key is a position counted from 1; a zero-based phrase adds 1 first, so
                // index 0 sets position 1.
                if (index is 数値)
                {
                    int position = ((数値)index).ToInt();
                    if (zeroBased)
                    {
                        position++;
                    }

                    if (container == null)
                    {
                        // Only a variable's receiver is empty here; an empty expression was reported above.
                        container = 配列形.CreateFrom(variable.ValueType, null);
                        created = true;
                    }
                    if (container is 配列形)
                    {
                        ((配列形)container).SetPItem(position, value);
                    }
                    else if (container is 表配列)
                    {
                        表配列 table = (表配列)container;
                        // A 表配列 takes a whole row, so only a 配列 is accepted; anything else is
                        // reported, and the method still returns true.
                        if (value is 配列)
                        {
                            table[position] = (配列)value;
                        }
                        else
                        {
                            ReportError(new LanderoException(receiverPhrase.ActualText + Resources.StringTable.Kf()));
                        }
                    }
                    else if (container is 辞書)
                    {
                        // A 辞書 given a numeric key is reported with a message naming the receiver,
                        // and nothing is set.
                        ReportErrorMessage(indexPhrase, Resources.StringTable.KG(), receiverPhrase.ActualText + Resources.StringTable.Kg());
                    }
                    else if (container.LanderoType.TryGetIndexerInfo(PType.GetValueTypes(new[] { index }), out IPIndexerInfo numberIndexer))
                    {
                        // A データ行 takes a number by its own indexer, from 0 as it is read (「R(0)を…とする」).
                        PType.SetIndexerValue(container, numberIndexer, new[] { index }, value);
                    }
                    else
                    {
                        ReportMessage(Resources.StringTable.KH(), receiverPhrase.ActualText + Resources.StringTable.Kh());
                    }
                }
                else if (container is 辞書 || container == null)
                {
                    // Any key that is not a number goes into a 辞書; an empty container becomes a
                    // new 辞書 for the variable.
                    辞書 dictionary;
                    if (container == null)
                    {
                        dictionary = new 辞書();
                        container = dictionary;
                        created = true;
                    }
                    else
                    {
                        dictionary = (辞書)container;
                    }
                    dictionary[index] = value;
                }
                else
                {
                    // Any other container needs an indexer for the key's type; a LanderoException
                    // from it is reported without failing the assignment.
                    ILanderoValue[] indexes = { index };
                    PType[] indexTypes = PType.GetValueTypes(indexes);
                    if (!container.LanderoType.TryGetIndexerInfo(indexTypes, out IPIndexerInfo indexer))
                    {
                        ReportErrorMessage(indexPhrase, Resources.StringTable.KI(), Resources.StringTable.Ki());
                        return false;
                    }

                    try
                    {
                        PType.SetIndexerValue(container, indexer, indexes, value);
                    }
                    catch (LanderoException exception)
                    {
                        ReportError(exception);
                    }
                }
            }

            // A container is created only for a variable, never for an expression's receiver.
            if (created)
            {
                SetVariable(variable, container);
            }
            return true;
        }

        /// <summary>
        /// An assignment: the value goes to the variable, member or element the target names; an
        /// assignment without a value assigns the current value (それ). As the parser binds それ, the
        /// assignment makes its target それ only when the target is a phrase それ can refer to
        /// (「それの位置を…に変える」 leaves それ as it was).
        /// </summary>
        internal void ExecuteAssign(IPhrase target, IPhrase valuePhrase)
        {
            if (valuePhrase == null)
            {
                // The current value is bound as it is, and それ stays unchanged.
                BindPhraseValue(target, CurrentValue());
                return;
            }
            TryAssignPhrase(target, valuePhrase, target is IItReferedPhrase);
        }

        /// <summary>
        /// Reads a member of an object: a property or a field the parser resolved, an element of
        /// an indexer, or a member found by its name on the value's type.
        /// </summary>
        internal bool EvaluateObjectAccess(ObjectAccessPhrase access, out ILanderoValue value)
        {
            value = null;
            // A receiver that fails or gives nothing is error 119.
            if (!EvaluatePhrase(access.ReceiverPhrase, out ILanderoValue receiver) || receiver == null)
            {
                ReportErrorWithArgs(access.ReceiverPhrase, 119, access.ReceiverPhrase.ActualText);
                return false;
            }
            // Bracket indexers never look at members; they go to EvaluateMember, counting from 0
            // for a 零インデクサアクセス句.
            if (access is インデクサアクセス句 || access is 零インデクサアクセス句)
            {
                return EvaluateMember(receiver, access, access is 零インデクサアクセス句, out value);
            }
            IPMemberInfo member = null;
            if (access is 設定項目アクセス句)
            {
                member = ((設定項目アクセス句)access).PropertyInfo as IPMemberInfo;
            }
            else if (access is フィールドアクセス句)
            {
                member = ((フィールドアクセス句)access).FieldVariable;
            }
            // The parser's member is dropped when its declaring type does not accept the
            // receiver's run-time type; the name is then looked up on that type.
            if (member != null && !member.DeclaringType.IsAssignable(receiver.LanderoType))
            {
                member = null;
            }
            // A name the type does not list goes to EvaluateMember, which tries child objects,
            // properties, .NET members, noun procedures and container parts before indexes.
            if (member == null && !receiver.LanderoType.TryGetAttributeMember(access.MemberPhrase.ActualText, out member))
            {
                return EvaluateMember(receiver, access, false, out value);
            }
            if (!CheckAccess(member))
            {
                return false;
            }
            if (member is IPPropertyInfo)
            {
                value = receiver.LanderoType.GetPropertyValue(receiver, (IPPropertyInfo)member, this);
            }
            else
            {
                // Any member that is not a property is read as a field.
                value = receiver.LanderoType.GetFieldValue(receiver, member as IPField);
            }
            return true;
        }

        /// <summary>「AのN番目」: the element at the ordinal position (counted from 1); a text's character.</summary>
        internal bool EvaluateOrdinal(主序数詞句 ordinal, out ILanderoValue value)
        {
            value = null;
            if (!EvaluateValue(ordinal.ReceiverPhrase, out ILanderoValue receiver) || receiver == null)
            {
                ReportErrorWithArgs(ordinal.ReceiverPhrase, 119, ordinal.ReceiverPhrase.ActualText);
                return false;
            }
            if (!EvaluateValue(ordinal.Index, out ILanderoValue index))
            {
                return false;
            }
            // A text's is its character, read by its own 番目 indexer (an error past its end), as a verb's complement reads it; a 表配列's is its row (「Tの2番」「Tの2行」).
            if (receiver is 文字列 || receiver is 表配列)
            {
                value = PConverter.CreateValue(((IOrdinalObject)receiver)[PConverter.ConvertTo<int>(index), ordinal.MeasureWord]);
                return true;
            }
            // Other receivers that are not arrays get the index wrapped with its measure word, so
            // EvaluateIndexer can turn a 番 ordinal into a 番目 index.
            if (!(receiver is 配列形)) index = new POrdinal(index, ordinal.MeasureWord);
            // An array receiver keeps the plain number, read from 1 (zeroBased is false).
            return EvaluateIndexer(receiver, ordinal, new[] { index }, false, out value);
        }

        /// <summary>
        /// 「A(1)」 written after a value: an element of the value's indexer or array;
        /// 「A(項目=値、…)」 sets those members of the value and gives the value.
        /// </summary>
        internal bool EvaluateFunctionStyle(FunctionStyleBasePhrase function, out ILanderoValue value)
        {
            value = null;
            if (!EvaluatePhrase(function.FunctionName, out ILanderoValue receiver) || receiver == null)
            {
                ReportErrorWithArgs(function.FunctionName, 127, function.FunctionName.ActualText);
                return false;
            }
            // An initializer list sets members of the receiver and gives the receiver itself, not
            // an element.
            if (function.ParameterPhrase is 初期属性値列挙句)
            {
                ApplyInitializers(receiver, (初期属性値列挙句)function.ParameterPhrase);
                value = receiver;
                return true;
            }
            // Every parameter is evaluated as an index; the name phrase is where an indexer error
            // is reported.
            if (!EvaluateAll(function.GetElements(), out ILanderoValue[] indexes))
            {
                return false;
            }
            return EvaluateIndexer(receiver, function.FunctionName, indexes, false, out value);
        }

        /// <summary>
        /// 「XをYとして作る」: a new object of the type, named when a name is written; the new
        /// object becomes the current value. A creation the parser bound to a procedure runs as
        /// that call.
        /// </summary>
        internal bool EvaluateCreateObject(CreateObjectExpression creation, out ILanderoValue value)
        {
            PType type = creation.GetPType();
            // A creation bound to a procedure runs that call, with its value wanted. Otherwise a
            // type that did not resolve is error 305, naming the type phrase, or the whole text
            // when there is none.
            if (type == null || creation.CallExpr != null)
            {
                if (creation.CallExpr != null)
                {
                    return EvaluateCall(creation.CallExpr, out value, true);
                }
                IPhrase typePhrase = creation.CreateTypePhrase;
                ReportErrorNumber(305, typePhrase != null ? typePhrase.ActualText : creation.Text);
                value = null;
                return false;
            }
            // Abstract types and types that cannot be instantiated are refused with error 126.
            if (type.IsAbstract || !type.CanInstancing)
            {
                ReportErrorNumber(126, type.Name);
                value = null;
                return false;
            }
            IPhrase[] parameters = null;
            IPhrase createPhrase = creation.CreateTypePhrase;
            // A bracketed type 「種類(…)」 passes its elements to the constructor; without brackets,
            // parameters stays null.
            if (createPhrase is FunctionStyleBasePhrase)
            {
                parameters = ((FunctionStyleBasePhrase)createPhrase).GetElements();
            }
            value = CreateInstanceOfType(type, false, parameters);
            if (value == null)
            {
                return false;
            }
            // Only an IPObject can be named; the name phrase becomes a PhraseVariable bound in
            // this scope.
            if (creation.NamePhrase != null && value is IPObject)
            {
                BindName(new PhraseVariable(this, creation.NamePhrase), (IPObject)value);
            }
            SetCurrentValue(value);
            return true;
        }

        /// <summary>
        /// 「種類(項目=値、…)」 or 「項目=値 の 種類」: a new object of the type with those members
        /// set.
        /// </summary>
        internal bool EvaluateAttributedCreation(AttributedTypeNamePhrase creation, out ILanderoValue value)
        {
            PType type = creation.GetPType();
            if (type.IsAbstract || !type.CanInstancing)
            {
                ReportErrorNumber(126, type.Name);
                value = null;
                return false;
            }
            // CreateInitializedInstance builds the object and applies the member assignments; a
            // null result fails with no further report here.
            value = CreateInitializedInstance(type, false, creation.Assigns);
            return value != null;
        }

        /// <summary>
        /// 「項目=値、…」 standing alone: sets those members of the current value (それ) and gives
        /// it.
        /// </summary>
        internal bool EvaluateInitializers(初期属性値列挙句 initializers, out ILanderoValue value)
        {
            // The receiver is それ; when there is none, error 119 quotes the initializer text.
            value = CurrentValue();
            if (value == null)
            {
                ReportErrorWithArgs(initializers, 119, initializers.ActualText);
                return false;
            }
            ApplyInitializers(value, initializers);
            return true;
        }

        /// <summary>
        /// 「X!」: for a type, the shared object of the type (made on first use; its static
        /// members live in it); for a variable, its value (the parser bound it to the global or
        /// static variable).
        /// </summary>
        internal bool EvaluateStatic(静的変数式 phrase, out ILanderoValue value)
        {
            IPTypeToken typeToken = phrase.Inner as IPTypeToken;
            if (typeToken == null)
            {
                // An inner phrase that is not a type is evaluated as an ordinary phrase.
                return EvaluateAny(phrase.Inner, out value);
            }
            PType type = typeToken.LanderoType;
            // The shared object is created on first use and stored by type on the engine's root
            // scope, where GetSingletonValue also looks; a stored null is replaced.
            if (!Engine.RootScope.a.TryGetValue(type, out value) || value == null)
            {
                value = CreateInstanceOfType(type, true);
                Engine.RootScope.a[type] = value;
            }
            return value != null;
        }

        /// <summary>
        /// A property written after its receiver (the older postfix form): the property the
        /// parser found, else the one of that name on the receiver's type.
        /// </summary>
        internal bool EvaluatePostfixAccess(過去後置アクセス句 access, out ILanderoValue value)
        {
            value = null;
            if (!EvaluatePhrase(access.ReceiverPhrase, out ILanderoValue receiver) || receiver == null)
            {
                ReportErrorWithArgs(access.ReceiverPhrase, 119, access.ReceiverPhrase.ActualText);
                return false;
            }
            // The parser's property is used only when its declaring type accepts the receiver;
            // otherwise the receiver's type is asked by name, which may leave property null.
            IPPropertyInfo property = access.MemberPhrase is 設定項目名字句 ? ((設定項目名字句)access.MemberPhrase).PropertyInfo : null;
            if (property == null || !property.DeclaringType.IsAssignable(receiver.LanderoType))
            {
                receiver.LanderoType.TryGetPropertyInfo(access.MemberPhrase.ActualText, out property);
            }
            if (property == null)
            {
                // No property of that name is error 127.
                ReportErrorWithArgs(access.MemberPhrase, 127, access.MemberPhrase.ActualText);
                return false;
            }
            if (!CheckAccess(property))
            {
                return false;
            }
            value = receiver.LanderoType.GetPropertyValue(receiver, property, this);
            return true;
        }
    }
}
