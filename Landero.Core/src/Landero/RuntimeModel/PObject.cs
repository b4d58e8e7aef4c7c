/*
 * Base class for runtime objects tied to a PType. Derived classes supply casting, invocation,
 * evaluation, field storage and event attachment. This class routes property reads and writes to
 * the type that declares the property, evaluates phrases against the type's properties, fields and
 * methods, and wires event-handler procedures by name. Event wiring runs through
 * AttachEventHandlers, which collects name matches from GetEventHandleProcedures and attaches each
 * one with AddEventHandler. The managed helpers convert values through PConverter in both
 * directions.
 */
using System;
using System.Collections.Generic;

using Landero.Geometry;
using Landero.Model.Document;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Landero.Model;
using Landero.Properties;

namespace Landero.RuntimeModel
{
	/// <summary>
    /// このクラスから派生したクラスが、Landeroの PClass と呼ばれる物です。
    /// PClass と LanderoObject を関連づける際は、LanderoObjectPlugin を使用して下さい。
	/// </summary>
	public abstract class PObject : ILanderoValue
    {
        #region フィールドなど

		/// <summary>
		/// この PObject からアクセスされている PType を取得します。
		/// </summary>
        protected PType landeroType;

        #endregion // フィールドなど

        /// <summary>
        /// landeroType is set once here and is used for every member lookup in this class.
        /// </summary>
        protected PObject(PType landeroType)
        {
            this.landeroType = landeroType;
        }

        #region 変換
        /// <summary>
        /// このオブジェクトに対応したマネージオブジェクトを取得します。
        /// このオブジェクトが LanderoObject から継承していない場合は、類縁する Landero オブジェクトを返します。
        /// </summary>
        public abstract object ManagedObject { get; }

        /// <summary>
        /// Property reads and writes use this to reach a base-type object when a property is
        /// declared on another type.
        /// </summary>
        internal abstract bool TryCastTo(PType type, out PObject landeroObject);

        internal abstract object GetElementValue(int index, string name);

        internal abstract ILanderoValue Invoke(ICallSite callSite, MethodMatch suitableMethod);

        internal abstract ILanderoValue InvokeSimple(PMethodInfo methodInfo, IScopeRnD callerScope, params IPhrase[] parameters);

        internal abstract PObject Evaluate(IPhrase containerWithElement, bool onlyRandomAccess, IScopeRnD callerScope);
        #endregion // 変換

        #region プロパティの値の取得
		/// <summary>
		/// field で表されるフィールドの値を返します。
		/// </summary>
		/// <param name="field">フィールドを識別する情報。</param>
		/// <returns>フィールドの値。</returns>
		public abstract ILanderoValue GetFieldValue(IPField field);

        /// <summary>
		/// field で表されるフィールドに value を格納します。
        /// </summary>
		/// <param name="field">フィールドを識別する情報。</param>
		/// <param name="value">格納する値。</param>
		public abstract void SetFieldValue(IPField field, ILanderoValue value);
        #endregion // プロパティの値の取得

        #region 固有処理
        internal abstract bool AddEventHandler(IPEventInfo eventInfo, Delegate handler);

        internal virtual bool IsSpecialObject
        {
            get { return false; }
        }

        /// <summary>
        /// phrase で表される属性、変数、手順をこのオブジェクトから評価します。
        /// </summary>
        internal virtual bool TryEvaluate(IPhrase phrase, out ILanderoValue value, IScopeRnD callerScope)
        {
            // Evaluation has two stages. The first matches by phrase kind: function call, field
            // variable or property name. If nothing is found, the second looks the name up as a
            // property, then a field, then a method. The return value says whether a member
            // matched, and value can still be null when it did.
            bool found = false;
            value = null;

            // A function-style phrase counts as found only when a method of that name exists and
            // the call site picks a suitable overload; otherwise it falls through to the name
            // lookup.
            if (phrase is MathFunctionStylePhrase)
            {
                var function = (MathFunctionStylePhrase)phrase;
                PMethodInfo[] methodInfos;
                if (landeroType.TryGetMethodInfo(function.FunctionName, out methodInfos))
                {
                    var callSite = new DynamicCallSite(Sentence.Create(function.GetElements(), callerScope));
                    var suitableMethod = callSite.FindSuitableMethod(callerScope, this, methodInfos);
                    if (suitableMethod != null)
                    {
                        value = Invoke(callSite, suitableMethod);
                        found = true;
                    }
                }
            }
            else if (phrase is VariableToken)
            {
                // A variable token counts only when its variable is a field variable and
                // landeroType.IsInherit accepts that field's declaring type.
                var fieldVariable = ((VariableToken)phrase).Variable as PFieldVariable;
                if (fieldVariable != null && landeroType.IsInherit(fieldVariable.DeclaringType))
                {
                    value = GetFieldValue(fieldVariable);
                    found = true;
                }
            }
            else if (phrase is IExpressionPhrase)
            {
                // Other expression phrases are left to the name lookup below.
                found = false;
            }
            else if (phrase is PropertyNameToken)
            {
                IPPropertyInfo propInfo;
                if (landeroType.TryGetPropertyInfo(phrase.Text, out propInfo))
                {
                    // Unlike the name lookup below, this path does not call CanAccess before
                    // reading. A failed read is reported to the caller scope and value is set to
                    // null, but found is still set, so the name lookup is skipped.
                    try
                    {
                        value = GetPropertyValue(propInfo, callerScope);
                    }
                    catch (LanderoException ex)
                    {
                        value = null;
                        callerScope.ReportError(ex);
                    }
                    found = true;
                }
            }

            if (!found)
            {
                string name;
                // For a double-quoted phrase the inner phrase's text is used, so the quote marks
                // are not part of the member name.
                if (phrase is DoubleQuotedPhrase)
                    name = ((DoubleQuotedPhrase)phrase).ActualPhrase.Text;
                else
                    name = phrase.Text;

                IPPropertyInfo propInfo;
                IPField field;
                PMethodInfo[] methodInfos;
                // The lookup order is property, then field, then method. A name that matches a
                // property is never tried as a field or method, even when CanAccess denies access.
                if (landeroType.TryGetPropertyInfo(name, out propInfo))
                {
                    if (callerScope.CanAccess(propInfo))
                    {
                        try
                        {
                            value = GetPropertyValue(propInfo, callerScope);
                        }
                        catch (LanderoException ex)
                        {
                            value = null;
                            callerScope.ReportError(ex);
                        }
                        found = true;
                    }
                }
                else if (landeroType.TryGetField(name, out field))
                {
                    if (callerScope.CanAccess(field))
                    {
                        value = GetFieldValue(field);
                        found = true;
                    }
                }
                else if (landeroType.TryGetMethodInfo(name, out methodInfos))
                {
                    // How the call is built depends on the phrase kind. A sentence is used
                    // directly, an object-access phrase is rebuilt as a sentence from its actual
                    // phrases, and a literal invokes the first method of that name with no
                    // arguments. Any other kind throws.
                    if (phrase is Sentence)
                    {
                        var callSite = new DynamicCallSite((Sentence)phrase);
                        var suitableMethod = callSite.FindSuitableMethod(callerScope, this, methodInfos);
                        if (suitableMethod != null)
                        {
                            value = Invoke(callSite, suitableMethod);
                        }
                    }
                    else if (phrase is ObjectAccessPhrase)
                    {
                        var accessPhrase = (ObjectAccessPhrase)phrase;
                        var callSite = new DynamicCallSite(Sentence.Create(accessPhrase.ActualPhrases, callerScope));
                        var suitableMethod = callSite.FindSuitableMethod(callerScope, this, methodInfos);
                        if (suitableMethod != null)
                        {
                            value = Invoke(callSite, suitableMethod);
                        }
                    }
                    else if (phrase is ILiteralPhrase)
                    {
                        value = InvokeSimple(callerScope, phrase.Text);
                    }
                    else
                    {
                        throw new InvalidOperationException("原因不明の値評価エラーです。");
                    }
                    // Found is set as soon as a method name matches, even if no overload was
                    // suitable and value is still null.
                    found = true;
                }
            }
            return found;
        }

        internal virtual bool IsSameObject(PObject target)
        {
            // By default an object is the same only as itself; derived classes may override this.
            return target == this;
        }
        #endregion // 固有処理

        #region 実行
        #region デバッグ情報
		/// <summary>
		/// 「内容」設定項目または「内容」フィールドがあればその値を、なければ種類の名前を返します。
		/// </summary>
        protected string GetDebugName()
        {
			// A property named "内容" takes precedence over a field of that name, and the type name
			// is used when neither exists. The property is read with a null scope, so no
			// permission is demanded.
			IPPropertyInfo nameInfo;

			if (landeroType.TryGetPropertyInfo("内容", out nameInfo))
			{
				return GetPropertyValueManaged<string>(nameInfo);
			}
			else
			{
				IPField nameField;
				if (landeroType.TryGetField("内容", out nameField))
				{
					return PConverter.ToString(GetFieldValue(nameField));
				}
			}
			return landeroType.Name;
        }
        #endregion // デバッグ情報

        #region メソッドの呼び出し
        /// <summary>
        /// 引数を持たないメソッドを実行します。
        /// </summary>
        public ILanderoValue InvokeSimple(IScope scope, Procedure procedure)
        {
            // The scope is cast with as, so a scope that is not an IScopeRnD is passed on as null.
            return InvokeSimple(procedure, scope as IScopeRnD);
        }

        /// <summary>
        /// procedureName で表されるメソッドの値を返します。
        /// </summary>
        /// <param name="procedureName">取得したいprocedureName。</param>
        /// <returns>メソッドの値。</returns>
        public ILanderoValue InvokeSimple(IScope scope, string procedureName)
        {
			PMethodInfo[] methodInfos;

			// When several methods share the name, only the first is invoked. An unknown name
			// throws a LanderoException.
			if (landeroType.TryGetMethodInfo(procedureName, out methodInfos))
			{
                return InvokeSimple(methodInfos[0], scope as IScopeRnD);
			}
			else
			{
                throw new LanderoException(1);
			}
        }

        #endregion // メソッドの呼び出し


        #endregion // 実行

        #region プロパティの値の取得
        /// <summary>
        /// propInfo で表されるプロパティの値を、呼び出し側のスコープを考慮して返します。
        /// </summary>
        internal ILanderoValue GetPropertyValue(IPPropertyInfo propInfo, IScopeRnD callerScope)
        {
            // The steps run in this order: readability check, permission demand, resolving the
            // property against this object's type, then dispatch. With a null caller scope no
            // permission is demanded; the managed helpers pass null, so they skip the demand.
            if (!propInfo.CanRead)
            {
                throw new LanderoRuntimeException(307, propInfo.Name);
            }
            if (callerScope != null && propInfo.RequireAction != RequireActions.None)
            {
                callerScope.Demand(propInfo.RequireAction);
            }
            // A property taken from another type is first resolved through
            // landeroType.ResolveProperty, and the resolved property's declaring type decides the
            // dispatch below.
            if (landeroType != propInfo.DeclaringType)
            {
                propInfo = landeroType.ResolveProperty(propInfo);
            }

            var declaringType = propInfo.DeclaringType;
            if (declaringType == landeroType)
            {
                return landeroType.GetPropertyValue(this, propInfo, callerScope);
            }

            PObject baseObject;
            // When the property is declared on a different type, this object is cast to that type
            // and the read goes through that type. If the cast fails, an ArgumentException names
            // both the type and the property.
            if (TryCastTo(declaringType, out baseObject))
            {
                return declaringType.GetPropertyValue(baseObject, propInfo, callerScope);
            }
            throw new ArgumentException("「" + landeroType.Name + "」には、「" + propInfo.Name + "」設定項目はありません。");
        }

        /// <summary>
        /// propInfo で表されるプロパティに value を格納します。
        /// </summary>
        internal void SetPropertyValue(IPPropertyInfo propInfo, ILanderoValue value, IScopeRnD callerScope)
        {
            // Follows the same steps as GetPropertyValue, but a property that cannot be reached
            // ends in InvalidOperationException instead of ArgumentException.
            if (!propInfo.CanWrite)
            {
                throw new LanderoRuntimeException(304, propInfo.Name);
            }
            // Permission is demanded only when a caller scope is given, as for reads.
            if (callerScope != null && propInfo.RequireAction != RequireActions.None)
            {
                callerScope.Demand(propInfo.RequireAction);
            }
            if (landeroType != propInfo.DeclaringType)
            {
                propInfo = landeroType.ResolveProperty(propInfo);
            }

            var declaringType = propInfo.DeclaringType;
            if (declaringType == landeroType)
            {
                landeroType.SetPropertyValue(this, propInfo, value, callerScope);
                return;
            }

            PObject baseObject;
            if (TryCastTo(declaringType, out baseObject))
            {
                declaringType.SetPropertyValue(baseObject, propInfo, value, callerScope);
                return;
            }
            throw new InvalidOperationException("「" + landeroType.Name + "」には、「" + propInfo.Name + "」設定項目はありません。");
        }

        /// <summary>
        /// propInfo で表されるプロパティの値を返します。
        /// </summary>
		/// <param name="propInfo">プロパティを識別する情報。</param>
		/// <returns>プロパティ内容</returns>
		public object GetPropertyValueManaged(IPPropertyInfo propInfo)
		{
			// The value is read with a null scope, so no permission is demanded, and is then
			// converted to the property's managed type.
			var value = this.GetPropertyValue(propInfo, null);
			return PConverter.ToObject(propInfo.ManagedType, value);
		}

        public T GetPropertyValueManaged<T>(IPPropertyInfo propInfo)
        {
            var value = this.GetPropertyValue(propInfo, null);
            // The cast to T fails at run time if PConverter returns an object that cannot be cast
            // to T.
            return (T)PConverter.ToObject(typeof(T), value);
        }

		public void SetPropertyValueManaged(IPPropertyInfo propInfo, object value)
		{
            // The value is first converted to a Landero value and then written with a null scope,
            // which skips the permission demand.
            var propValue = PConverter.ToPropertyValue(value);
			this.SetPropertyValue(propInfo, propValue, null);
		}
        #endregion // プロパティの値の取得

        #region 内部的呼び出し
		/// <summary>
        /// phrase で表される値を返します。
        /// container が指定されていない場合は、ステートメント側から変数や属性を検索する。
        /// </summary>
        internal virtual PObject Evaluate(IPhrase phrase, IScopeRnD callerScope)
		{
            // Delegates to the abstract overload with onlyRandomAccess set to false.
            return Evaluate(phrase, false, callerScope);
		}
        #endregion // 内部的呼び出し

        #region フィールドの値の取得

		/// <summary>
		/// field で表されるフィールドの値を返します。
		/// </summary>
		/// <param name="field">フィールドを識別する情報。</param>
		/// <returns>フィールドの値。</returns>
		public object GetFieldValueManaged(Landero.TypeModel.IPField field)
		{
			var nativeValue = GetFieldValue(field);
			return PConverter.ToObject(field.ValueType.ManagedType, nativeValue);
		}

        /// <summary>
		/// field で表されるフィールドに value を格納します。
        /// </summary>
		/// <param name="field">フィールドを識別する情報。</param>
		/// <param name="value">格納する値。</param>
		public void SetFieldValueManaged(IPField field, object value)
		{
			var nativeValue = PConverter.ToPropertyValue(value);
			SetFieldValue(field, nativeValue);
		}
        #endregion // フィールドの値の取得

        #region イベントハンドラ
        internal bool AddEventHandler(string eventName, Procedure procedure, BlockContext landeroBlockContext)
        {
            // Returns false when the type has no event of that name; AttachEventHandlers turns
            // that into an exception.
            IPEventInfo eventInfo;
            if (landeroType.TryGetEventInfo(eventName, out eventInfo))
            {
                Delegate handler;
                // LanderoEventHandler events get an untyped handler. Every other delegate type
                // gets a typed one.
                if (eventInfo.EventHandlerType == typeof(LanderoEventHandler))
                {
                    handler = landeroBlockContext.CreateEventHandler(procedure);
                }
                else
                {
                    handler = landeroBlockContext.CreateTypedEventHandler(procedure);
                }
                return this.AddEventHandler(eventInfo, handler);
            }
            else
            {
			    return false;
            }
        }

        internal void AttachEventHandlers(PObjectConstruct construct, string controlName)
        {
            // In design mode no handlers are attached at all.
            if(construct.Context.Application.IsDesign)
                return;
            // A null list means there were no event-handler procedures or no control name, and
            // nothing is attached in that case.
            var eventPairs = GetEventHandleProcedures(construct, controlName);
            if (eventPairs != null)
            {
                foreach (var pair in eventPairs)
			    {
                    // The first procedure whose event name is not an event of this type stops
                    // attachment with a LanderoException. Handlers added before it stay attached.
                    if (!AddEventHandler(pair.EventName, pair.Procedure, construct.Context))
                    {
                        throw new LanderoException(306, landeroType.Name, pair.EventName);
                    }
			    }
            }
        }

		/// <summary>
		/// 条件 制御名+"が[イベント名]で起動する時は、"を満たすProcedureのリストを取得します。
		/// 条件 制御名+"のときは、"を満たしているかはわからないのでこちらも加えておく。
        /// Landero1のやり方
		/// </summary>
        public List<EventProcedurePair> GetEventHandleProcedures(PObjectConstruct construct, string controlName)
        {
			// Returns null rather than an empty list when there are no event-handler procedures or
			// controlName is null.
			var procedures = construct.BaseConstruct.GetProcedures(Procedure.ProcedureKinds.EventHandle);
			
			if(procedures.Length == 0 ||
			   controlName == null)
			{
				return null;
			}
                
			var eventSettings = new List<EventProcedurePair>();
            // 有名詞の場合                                               
            for(int i = 0; i < procedures.Length; ++i)
            {                        
                string name = procedures[i].Name;
				// With an empty control name, each procedure is attached here under its full name.
				// The return value of AddEventHandler is ignored and nothing is added to the list,
				// so the caller receives an empty list.
				if(controlName.Length == 0)
				{
					this.AddEventHandler(name, procedures[i], construct.Context);
				}
				else
				{
                    // Names without 'が' are skipped. Matching tries the text before the first 'が',
                    // then the text before the last 'が', then the control name followed by 'の'.
                    // Example: with name XがYがZ and control XがY, the first prefix X fails, the last
                    // prefix XがY matches, and the event is Z.
                    int indexSeparation = name.IndexOf('が');
                    if(indexSeparation != -1)
                    {
						int lastSeparation = name.LastIndexOf('が');
						string eventName;
						if(NamingComparer.Default.Equals(name.Substring(0, indexSeparation), controlName)) // 通常
						{
							eventName = name.Substring(indexSeparation + 1, name.Length - indexSeparation - 1);
						}
						else if(NamingComparer.Default.Equals(name.Substring(0, lastSeparation), controlName)) // 特殊 
						{
							eventName = name.Substring(lastSeparation + 1, name.Length - lastSeparation - 1);
						}
						else
						{
							// ゆうめいしは、「の」は非推奨。
							string weakPerson = controlName + "の";
							// Example: with control X and name XのYがZ, the prefix Xの matches and
							// the event is YがZ, everything after the 'の'. The length check keeps
							// this from matching a name that is only the prefix itself.
							if(name.Length > weakPerson.Length && NamingComparer.Default.Equals(name.Substring(0, weakPerson.Length), weakPerson))
							{
	                            indexSeparation = controlName.Length + 1;
    	                        eventName = name.Substring(indexSeparation, name.Length - indexSeparation);
							}
                            else
                            {
                                eventName = null;
                            }
                        }
						if(eventName != null)
						{
			                // Only procedures with a matched event name are returned. Whether the
			                // event exists is not checked here; AttachEventHandlers finds that out
			                // later.
			                eventSettings.Add(new EventProcedurePair(eventName, procedures[i]));
						}
					}
				}
            }
			return eventSettings;
        }
		#endregion // イベントハンドラ

        #region ToManagedValue
		public virtual object ToManagedValue(Type managedType)
		{
			return PConverter.ToManagedObject(managedType, this);
		}
		#endregion // ToManagedValue

		#region プロパティ
        /// <summary>
        /// この製箱オブジェクトの PType を取得します。
        /// </summary>
		public PType LanderoType
		{
			get
			{
				return landeroType;
			}
		}

		/// <summary>
		/// Object形式で文字列を返し
		/// </summary>
		public override string ToString()
		{
			// The hash code is appended so objects of the same type can be told apart in debug
			// output, but it is not guaranteed to be unique.
			return landeroType.Name + "@" + GetHashCode();
		}
		#endregion // プロパティ

		#region 生成
		internal static PObject Get(ILanderoClass instance)
		{
			// The plugin type is looked up from the instance's runtime type. If the result is null
			// or not a PTypePlugin, an InvalidOperationException is thrown.
			var ptype = PluginManager.TryGetFromCapsuleType(instance.GetType()) as PTypePlugin;
			if (ptype == null)
			{
				throw new InvalidOperationException("PTypePluginが取得できませんでした。");
			}

			var pop = PObjectPluginEx.Create(null, ptype, instance);
			return pop;
		}
		#endregion //　生成
	}
}
