using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Landero;
using Landero.CoreLibrary;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero
{
    /// <summary>
    /// Landero.CoreLibrary内の機能をPreduireから扱いやすくします。
    /// 
    /// </summary>
    /// <remarks>
    /// 開発用にSystem.Reflection関係の一部を置き換えます。
    /// 内容は変化する可能性があります。
    /// あと、そんなに効率よくないと思います・・・。
    /// </remarks>
    public partial class RdrCallSite : IreHost, ICreator, IScope, IStaticPObjectService, IPSecurityService
    {
        ReferenceCollection references = new ReferenceCollection();

        //LanderoPlugin とかを読み込むっす。
        PluginManager manager = new PluginManager();

        //とりあえず、staticメソッド呼ぶ時とかに、呼び出されてないインスタンス作って渡しとくようにする。
        Dictionary<PType, ILanderoClass> dic = new Dictionary<PType, ILanderoClass>();

        /// <summary>
        /// コンストラクタです。
        /// 標準のプラグインを読み込んでます。
        /// </summary>
        public RdrCallSite()
        {
            foreach (IPNamespace ns in PluginManager.GetStandards())
            {
                AddReference(ns);
            }
            // The shared dialogs (基本ダイアログ's 色を選択 ...) are the program's shared objects.
            AddService(typeof(IStaticPObjectService), this);
            // The plug-ins ask it whether a write is allowed, as they ask the interpreter.
            AddService(typeof(IPSecurityService), this);
            // The plug-ins make their parts by it (メニュー's 「ファイルという項目を追加する」), as the interpreter's.
            AddService(typeof(ICreatorService), this);
        }

        /// <summary>
        /// Refers to the namespace: its types, and the verbs of their procedures, which Invoke finds
        /// a verb among (as the parser registers them for a script).
        /// </summary>
        void AddReference(IPNamespace ns)
        {
            references.Add(ns);
            // Reading a type's members may load more types into the namespace: a copy is walked.
            foreach (PType type in new List<PType>(ns.Types.Values))
            {
                references.AddVerbs(type);
            }
        }

        /// <summary>
        /// 指定したパスのアセンブリから動詞等情報を読み込みます。
        /// </summary>
        /// <param name="fullpath"></param>
        public void Import(string fullpath)
        {
            AddReference((IPNamespace)manager.Load(fullpath, true));
        }

        /// <summary>
        /// 現在のプロセスから動詞等を読み込みます。
        /// </summary>
        public void ImportSelf()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            AddReference(PluginManager.Load(assembly));
        }

        /// <summary>
        /// verb をコールします。
        /// </summary>
        /// <param name="callerObject"></param>
        /// <param name="verb">動詞名です。</param>
        /// <param name="names"></param>
        /// <param name="particles"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public object Invoke(object callerObject, string verb, string[] names, string[] particles, object[] arguments)
        {
            return Invoke(callerObject, null, verb, names, particles, arguments);
        }

        /// <summary>
        /// verb をコールします。
        /// </summary>
        /// <param name="callerObject"></param>
        /// <param name="targetObject"></param>
        /// <param name="verbName">動詞名です。</param>
        /// <param name="names"></param>
        /// <param name="particles"></param>
        /// <param name="arguments"></param>
        /// <param name="useValue">Whether the call's value is used (null: not known), which picks between procedures of a 種類 that match alike, one giving a value and one giving none.</param>
        /// <returns></returns>
        public object Invoke(object callerObject, object targetObject, string verbName, string[] names, string[] particles, object[] arguments, bool? useValue = null)
        {
            if(targetObject != null && !(targetObject is ILanderoValue)){
                targetObject = PConverter.CreateValue(targetObject);
            }
            //動詞を取得
            動詞語 verb = null;
            // The verb is looked up by its name (the compiled code gives its full name); an unknown
            // name throws before any argument is examined.
            if (!references.VerbList.TryGetVerb(verbName, out verb))
            {
                // A negative word of several verbs (存在しない: 配列形's 存在, 辞書's 存在するか) takes the procedures of them all, as the parser joins them.
                verb = new 動詞語(verbName, verbName, null);
                foreach (手順定義 joined in references.VerbList.Where(v => v.NotTerm == verbName).SelectMany(v => v.Overloads))
                    verb.AddOverload(joined);
                if (verb.Overloads.Count == 0)
                    throw new Exception("動詞「" + verbName + "」が見つかりません。");
            }

            //コール用の型
            Type[] types = new Type[arguments != null? arguments.Length : 0 ];

            // A call without values (arguments null) has no types.
            for (int i = 0; i < types.Length; i++)
            {
                // An ordinal (「行一覧の1番目を」) stands for its element, as the interpreter hands it to a complement; one a
                // procedure takes as its own position (データ行's 「行の2列を取得」, an array's 「Xの1番を消す」) gives the object and the position, one of its type (not 2.5).
                if (arguments[i] is POrdinalReceiver ord && targetObject == null && verb.Overloads.Any(o => o.DeclaringType.ManagedType.IsInstanceOfType((ord.Receiver as IPObject)?.ManagedObject ?? ord.Receiver)
                    && o.Complements.Any(c => c is SelfOrdinalComplement s && s.MeasureParticle == ord.MeasureWord && s.Particle.Contains(particles[i]) && s.ValueType.IsAssignable(ord.Indexer.LanderoType))))
                {
                    targetObject = ord.Receiver;
                    arguments[i] = ord.Indexer;
                }
                if (arguments[i] is POrdinalReceiver)
                    arguments[i] = PConverter.ToPValue((arguments[i] as POrdinalReceiver).GetElement());
                if (arguments[i] is IPObject)
                {
                    PType type = (arguments[i] as IPObject).LanderoType;

                    // For plug-in types, 配列 and 辞書 keep their managed type, primitives use
                    // CorrespondType, and other types use ManagedType. Non-plugin PObjects use the
                    // runtime type of the wrapped object.
                    if (type is PTypePlugin)
                    {
                        if (type.ManagedType == typeof(配列))
                            types[i] = type.ManagedType;
                        else if (type.ManagedType == typeof(辞書))
                            types[i] = type.ManagedType;
                        else if (type.IsPrimitive)
                            types[i] = (type as PTypePlugin).CorrespondType;
                        else
                            types[i] = type.ManagedType;
                    }
                    else
                        types[i] = (arguments[i] as IPObject).ManagedObject.GetType();
                }
                else
                {
                    // A boxed variable is matched by the type of its held value; an unassigned one
                    // (Value null) has no type, as a null argument has none.
                    if (arguments[i] is PVariableNameBox){
                        types[i] = (arguments[i] as PVariableNameBox).Value?.GetType();
                    }else
                        types[i] = arguments[i] == null ? null : arguments[i].GetType();
                }
            }
            //コールするメソッド
            Type calle = callerObject != null ? callerObject.GetType() : null;
            外部手順定義 method = null;

            //マッチングする、オーバーロードを検索
            // The receiver's own 種類 procedures come first, and the first of them that matches is taken, as the
            // interpreter takes it (「袋：1を入れる」 on a がま口 that declares 入れる, not スタック's).
            object receiver = targetObject is IPObject ? (targetObject as IPObject).ManagedObject : targetObject;
            // A noun read on a compiled 種類's object that has a field of that name (要素の個数) is the field, as the interpreter reads its own member first.
            if (particles == null && receiver != null && receiver.GetType().GetField(verbName) != null)
                return GetValue(targetObject, verbName);
            // A value used is also read as the procedures named after the verb's 「…たもの」 (日時形式's 足したもの for 足す), as the parser joins
            // them to the verb (NominalizedVerbRule): a receiver known only when run (「D(k)へ1日足したもの」) took 足す and gave nothing.
            IEnumerable<手順定義> things = useValue == true && verb.ThingName != verb.FullName && references.VerbList.TryGetVerb(verb.ThingName ?? "", out 動詞語 thing) ? thing.Overloads : new 手順定義[0];
            // A part's driver class's come first too (ウィンドウ部品's 表示 on a ボタン, not コンソール's taking it as 内容), as the interpreter takes them.
            Func<手順定義, bool> drives = o => typeof(IExtraTypeInfo).IsAssignableFrom(o.DeclaringType.ManagedType) && (receiver != null ? new[] { receiver.GetType() } : types).Any(t => t != null && o.DeclaringType.IsAssignable(PluginManager.ConvertType(t, true)));
            // A receiver given as a value (「一覧から1を消したもの」) ranks its 種類's first in the same way, so the one taken does not
            // follow the order the types were compiled in (表配列関連操作's 列目を消す took it before 配列's when it came first).
            Func<手順定義, bool> own = o => receiver != null ? o.DeclaringType.ManagedType.IsInstanceOfType(receiver)
                : arguments != null && arguments.Any(a => a != null && o.DeclaringType.ManagedType.IsInstanceOfType(a is IPObject p ? p.ManagedObject : a));
            IList<手順定義> overloads = verb.Overloads.Concat(things).OrderBy(o => !own(o) && !drives(o)).ToList();
            // An exact match is kept, but the scan continues so that a later perfect match can
            // replace it. With two exact matches and no perfect one, the last exact match wins.
            for (int i = 0; i < overloads.Count; i++)
            {
                手順定義 verbInfo = overloads[i];
                // A procedure of an object the call gives none of (辞書's 「…から…を消す」 for 「行一覧の1番目を消す」) is passed over.
                if (targetObject == null && verbInfo is 外部手順定義 && !GivesReceiver(verbInfo, particles, calle))
                    continue;
                // A shared object's (効果音's 再生) gives way to one of the script's that fits (【曲】を再生する手順), as the interpreter takes it.
                if (targetObject == null && calle != null && !verbInfo.DeclaringType.ManagedType.IsAssignableFrom(calle) && verbInfo.DeclaringType.IsGlobalClass && overloads.Any(o =>
                    o.DeclaringType.ManagedType.IsAssignableFrom(calle) && o.IsMatch(names, particles, types, calle) != MatchLevel.Mismatch))
                    continue;
                MatchLevel matchLevel = verbInfo.IsMatch(names, particles, types, calle);

                // One giving a value where none is used, or none where one is, gives way to one of its 種類 that matches as well
                // and fits (配列's 消したもの to 消す), as the interpreter ranks them.
                if (useValue != null && verbInfo.HasReturnValue != useValue && overloads.Any(o => o != verbInfo && o.DeclaringType == verbInfo.DeclaringType
                    && o.HasReturnValue == useValue && o.IsMatch(names, particles, types, calle) == matchLevel))
                    continue;
                // A call with no values (「X：並べ替える」 on an array known only when run) gives way from one that takes a value it may not
                // go without (配列's 比較手順で並べ替える, was #901) to one of the object's 種類 that takes none, as the interpreter takes it.
                Func<手順定義, bool> needsValue = o => o.Complements.Any(c => c is 実補語定義 w && w.IsEssential && !(c is DefaultComplement || c is IReceiverComplement));
                if (particles == null && receiver != null && needsValue(verbInfo) && overloads.Any(o => !needsValue(o) && o.DeclaringType.ManagedType.IsInstanceOfType(receiver)
                    && o.IsMatch(names, particles, types, calle) != MatchLevel.Mismatch))
                    continue;
                if (matchLevel == MatchLevel.Match || matchLevel == MatchLevel.PerfectMatch)
                {
                    method = verbInfo as 外部手順定義;

                    // One of the receiver's 種類 gives way to a perfect one of that 種類 (データ表's 加える with object[] for an array, not Hashtable), as the interpreter ranks it.
                    if (matchLevel == MatchLevel.PerfectMatch || receiver != null && verbInfo.DeclaringType.ManagedType.IsInstanceOfType(receiver)
                        && !overloads.Any(o => o.DeclaringType == verbInfo.DeclaringType && o.IsMatch(names, particles, types, calle) == MatchLevel.PerfectMatch))
                        break;
                }
            }

            // A verb with only one overload is used even if nothing matched, and the complement
            // loop below then has to convert the arguments.
            if (method == null && overloads.Count == 1)
                method = overloads[0] as 外部手順定義;

            if (method == null)
            {
                // As the interpreter reports a call nothing fits (ProcedureInvocation.verbCatchStatementInternal): the procedures whose
                // formal words are those written (all when none is), one #118 with the call written (「警告音を鳴らす」 without 効果音で),
                // several #117 (was #117 listing every one); in a phrase of another statement (its value used: 「もしDへ「a」が存在するなら」) #127.
                var written = verb.Overloads.Where(o => o.Complements.OfType<形式補語定義>().Select(f => f.NamePart).OrderBy(n => n).SequenceEqual((names ?? new string[0]).OrderBy(n => n))).ToList();
                if (written.Count == 1)
                    throw new LanderoException(useValue == true ? 127 : 118, string.Concat(names ?? new string[0]) + verb.DisplayName, written[0].GetDisplayString());
                throw new LanderoException(useValue == true ? 127 : 117, verbName, string.Join("\n", (written.Count == 0 ? verb.Overloads : written).Select(o => o.GetDisplayString())));
            }

            // Complements are filled in declaration order through argsOffset, not by argument
            // index, one value for each parameter of the method: a complement whose particle is
            // absent gets its default, the program's host and scope are this call site.
            object[] complements = new object[method.MethodInfo.GetParameters().Length];
            IComplement[] cs = method.Complements;
            int argsOffset = 0;

            for (int i = 0; i < cs.Length; i++)
            {
                IComplement c = cs[i];

                // If particles is null, no complement receives a value, and the method is called
                // with an array of nulls (but the host) sized to its parameters.
                if (c is IreHostParameter || c is PScopeParameter)
                {
                    complements[argsOffset++] = this;
                }
                else if (c is DefaultComplement && targetObject != null && !method.DeclaringType.ManagedType.IsInstanceOfType(receiver))
                {
                    // 「欄(2)の整数」: the value before の is the [既定] value of a shared object's procedure (基本数学計算's 整数),
                    // a text converted as the interpreter converts it; one that converts to none (a タイマー) does not fit (below).
                    complements[argsOffset++] = PConverter.CastTo(targetObject, (c as DefaultComplement).ManagedValueType)
                        ?? throw new LanderoException(useValue == true ? 127 : 118, verbName, method.GetDisplayString());
                    targetObject = null;
                }
                else if(particles == null)
                {
                    // A noun procedure read after a value of another 種類 that takes no value left out so (「Xのスペース」, X a number; 「Xの
                    // パーセント形式」 without its 桁) is #118, as the interpreter reports it; 127 in a phrase of another statement (its value used),
                    // on a value of its own 種類 too when it is the value before の and the object goes by another particle (「G=Aの日付差」 without its と value).
                    if (receiver != null && (!method.DeclaringType.ManagedType.IsInstanceOfType(receiver) && !(typeof(IExtraTypeInfo).IsAssignableFrom(method.DeclaringType.ManagedType)
                        && method.DeclaringType.IsAssignable(PluginManager.ConvertType(receiver.GetType(), true))) || useValue == true && c is DefaultComplement
                        && method.Complements.OfType<IReceiverComplement>().Any(r => !r.Particle.Contains("の"))) && c is 実補語定義 w && w.IsEssential)
                        throw new LanderoException(useValue == true ? 127 : 118, verbName, method.GetDisplayString());
                }
                else if (c is SelfOrdinalComplement)
                {
                    SelfOrdinalComplement s = c as SelfOrdinalComplement;
                    int given = argsOffset;

                    for(int j=0; j < particles.Length; j++)
                    {
                        PType type = s.ValueType;

                        // An ordinal receiver matches a particle spelled as measure word, then
                        // "目", then the particle text. For example, a measure word "2", a particle
                        // "を" and "目" give "2目を"; the position of an ordinal (above) comes with its particle.
                        if (s.MeasureParticle + "目" + s.Particle.Text != particles[j] && !s.Particle.Contains(particles[j]))
                            continue;

                        object arg = arguments[j];
                        if (arg is ILanderoValue)
                        {
                            arg = PConverter.ToManagedValue(arg, s.ManagedValueType);
                        }
                        complements[argsOffset++] = arg;
                        break;
                    }
                    if (argsOffset == given)
                        complements[argsOffset++] = s.GetDefaultValue();
                }else if(c is IReceiverComplement && !(c is SelfAttributiveIndicatorComplement))
                {
                    IReceiverComplement v = c as IReceiverComplement;

                    for (int j = 0; j < particles.Length; j++)
                    {
                        PType type = v.ValueType;

                        // A receiver complement fills no slot in complements; it only replaces
                        // targetObject, and an IPObject is unwrapped to its managed object. types[j]
                        // is null for a null argument, so IsAssignableFrom returns false and a
                        // null argument never becomes the receiver. A .NET text (an untyped parameter's) is a 文字列 receiver
                        // as its script value (「文から「o」を探したもの」), and bytes (a card block's) a バイナリデータ one (「生からすべて読み取ったもの」).
                        // A part is also one of its driver class (ウィンドウ部品's 隠す on a ボタン), as the interpreter matches it.
                        if (v.Particle.Contains(particles[j]) && (type.ManagedType.IsAssignableFrom(types[j])
                            || typeof(IExtraTypeInfo).IsAssignableFrom(type.ManagedType) && type.IsAssignable(PluginManager.ConvertType(types[j], true))
                            || types[j] == typeof(string) && type.ManagedType == typeof(文字列) || types[j] == typeof(byte[]) && type.ManagedType == typeof(バイナリデータ)))
                        {
                            if (arguments[j] is IPObject)
                                targetObject = (arguments[j] as IPObject).ManagedObject;
                            else
                                targetObject = arguments[j] is string || arguments[j] is byte[] ? PConverter.CreateValue(arguments[j]) : arguments[j];
                            break;
                        }
                    }
                }
                else if(c is 実補語定義)
                {
                    実補語定義 w = c as 実補語定義;
                    int given = argsOffset;

                    for(int j=0; j < particles.Length; j++)
                    {
                        if (!w.Particle.Contains(particles[j]))
                            continue;

                        object arg = arguments[j];

                        // A text or a number goes to an object parameter as its .NET value (a double for 整える's format).
                        if (arg != null && (!w.ManagedValueType.IsAssignableFrom(arg.GetType()) || w.ManagedValueType == typeof(object) && (arg is 文字列 || arg is 数値)))
                        {
                            // A parameter of scope type always receives this call site, whatever
                            // argument was passed.
                            if(typeof(IScope).IsAssignableFrom(w.ManagedValueType))
                            {
                                arg = this;
                            }else if (arg is PVariableNameBox)
                            {
                                arg = (arguments[j] as PVariableNameBox).Value;
                                arg = PConverter.CastTo(arg, w.ManagedValueType);
                            }else
                                arg = PConverter.CastTo(arg, w.ManagedValueType);
                        }

                        complements[argsOffset++] = arg;
                        break;
                    }
                    // One that may not be left out (A of 「【A】と【B】を組む」 called as 「3を組む」) is #118, as the interpreter reports it.
                    if (argsOffset == given && w.IsEssential && !(w is DefaultComplement))
                        throw new LanderoException(118, verbName, method.GetDisplayString());
                    if (argsOffset == given)
                        complements[argsOffset++] = w.GetDefaultValue();
                }
            }

            // The caller becomes the receiver only when no receiver was found and the caller's
            // type fits the declaring type. Otherwise a static declaring type gets one shared
            // instance.
            if (targetObject == null && callerObject != null && method.DeclaringType.ManagedType.IsAssignableFrom(callerObject.GetType()))
            {
                targetObject = callerObject;
            }else if (method.DeclaringType.IsStatic || targetObject == null && method.DeclaringType.IsGlobalClass)
            {
                //スタティックで、呼び出しオブジェクトと違う場合ターゲットを作っておく
                ILanderoClass iClass;
                // One instance is created per declaring type and cached in dic, so later calls
                // reuse the same instance and its state.
                if(!dic.TryGetValue(method.DeclaringType, out iClass))
                {
                    iClass = (method.DeclaringType.CreateInstance(this, true, new ILanderoValue[0]) as IPManagedValue).ManagedObject as ILanderoClass;
                    dic[method.DeclaringType] = iClass;
                }
                targetObject = iClass;
            }

            if (targetObject == null && !method.MethodInfo.IsStatic){
                // A procedure called on nothing (添付を…へ保存する, 添付 an attachment a mail lacks) is #117, as the interpreter reports it.
                throw new LanderoException(117, verbName, string.Join("\n", overloads.Select(o => o.GetDisplayString())));
            }

            // An object wrapped above (PObjectPlugin) is called as the object it holds.
            if (targetObject is IPObject)
                targetObject = (targetObject as IPObject).ManagedObject;
            // One a driver class supplies (テキストベース's 加える on a テキスト) acts on the object's driver, as the interpreter calls it.
            targetObject = PTypeManaged.Target(method.MethodInfo.DeclaringType, targetObject);
            // A procedure is not run on an object of another type (7 handed to 「物:在庫を数える」): error 118, as the
            // interpreter reports a procedure that does not fit; 127 in a phrase of another statement (「もしD：「a」が存在するなら」).
            if (!method.MethodInfo.IsStatic && !method.MethodInfo.DeclaringType.IsInstanceOfType(targetObject))
                throw new LanderoException(useValue == true ? 127 : 118, verbName, method.GetDisplayString());
            // A number a plug-in gives as an object (a 単精度 read back) is the script value the interpreter makes of it, and so is a date
            // (日時形式's 足したもの), which a later call takes as a 日時形式 (「Yを「M/d」へ整えたもの」).
            object result = method.Call(targetObject, complements);
            return method.MethodInfo.ReturnType == typeof(object) || result is DateTime ? PConverter.CreatePrimitiveValue(result) : result;
        }

        /// <summary>
        /// True when the call has an object for the procedure: none is needed (a static type or method, or a shared one taking no object by a particle: 基本数学計算), the caller is one, or a
        /// particle names its receiver (自分を), as Invoke takes the object below.
        /// </summary>
        static bool GivesReceiver(手順定義 method, string[] particles, Type caller)
        {
            if (method.DeclaringType.IsStatic || method.DeclaringType.IsGlobalClass && method.FindReceiverComplement() == null || (method as 外部手順定義).MethodInfo.IsStatic || caller != null && method.DeclaringType.ManagedType.IsAssignableFrom(caller))
                return true;
            foreach (IComplement c in method.Complements)
            {
                if (c is IReceiverComplement && !(c is SelfOrdinalComplement) && particles != null && particles.Any(p => (c as IReceiverComplement).Particle.Contains(p)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// プロパティ値を返します。
        /// </summary>
        /// <param name="target">返すプロパティなどのオブジェクトです。</param>
        /// <param name="memberName">プロパティ名などです。</param>
        /// <returns>target.Property を返します。</returns>
        public object GetValue(object target, string memberName)
        {
            // A non-IPObject target is mapped from its CLR type, so target must not be null.
            PType ptype;
            if (target is IPObject)
                ptype = (target as IPObject).LanderoType;
            else
                ptype = PluginManager.ConvertType(target.GetType());

            IPPropertyInfo propertyInfo;
            // Properties are checked first, then dictionary keys, then fields. A dictionary key
            // with the same name as a property is therefore unreachable here.
            if (ptype.TryGetPropertyInfo(memberName, out propertyInfo))
            {
                PPropertyInfoPlugin pp = propertyInfo as PPropertyInfoPlugin;
                // A .NET object is given as it is (a 表部品's CurrentCell): the property's driver (セル部品) is made over it.
                if(target is IPObject)
                    return pp.GetPropertyValue((target as IPObject).ManagedObject);
                else
                    // A .NET text or number (held in an untyped field) is read through its script value (「甲の名の文字数」).
                    return pp.GetPropertyValue(target as ILanderoClass ?? PConverter.CreateValue(target) as ILanderoClass);
            }
            else if(target is 辞書)
            {
                辞書 辞書 = target as 辞書;

                return 辞書[memberName];
            }
            else
            {
                IPField field = null;
                if (ptype.TryGetField(memberName, out field))
                {
                    // Fields are read only through an IPObject; for other targets a matching field
                    // still returns null.
                    if (target is IPObject)
                        return ptype.GetFieldValue(target as IPObject, field);
                    else
                        return null;
                }
                else
                {
                    // A 種類 of a compiled program is a .NET class: its fields are the class's fields (of the
                    // object a script value holds, as a loop element is).
                    object owner = target is IPObject ? (target as IPObject).ManagedObject : target;
                    FieldInfo managedField = owner.GetType().GetField(memberName);
                    // A .NET property no script type lists (表部品's DataSource) is read, as the interpreter reads it.
                    ILanderoValue property;
                    if (managedField == null && ptype is PTypeManaged && (ptype as PTypeManaged).TryGetMemberValue(PConverter.CreateValue(target), memberName, this, out property))
                        return property;
                    // A part of a plug-in container (a window's B1) is found by its name, as the interpreter looks it up (EvaluateMember).
                    if (managedField == null && owner is IObjectCollection container && container.TryGeyValue(memberName, out ILanderoClass part))
                        return part;
                    // Only an array reads a word it has no member of, as its element by that word, as the interpreter reads it (「数の要素数」:
                    // #123, none such); a text, a number, a plug-in's object or a 種類's has nothing to read (文の重さ, Sの接続状態): error 130.
                    if (managedField == null && PConverter.CreateValue(owner) is 配列形)
                        return GetElement(owner, memberName, false, false);
                    if (managedField == null)
                        throw new LanderoException(130);
                    return managedField == null ? null : managedField.GetValue(owner);
                }
            }
        }

        /// <summary>
        /// プロパティ値を設定します。
        /// </summary>
        /// <param name="target">プロパティを持ったオブジェクトです。</param>
        /// <param name="memberName">プロパティ名などです。</param>
        /// <param name="value">設定する値です。</param>
        /// <returns>target.Property = value となります。</returns>
        public void SetValue(object target, string memberName, object value)
        {
            PType ptype;
            if (target is IPObject)
                ptype = (target as IPObject).LanderoType;
            else
                ptype = PluginManager.ConvertType(target.GetType());

            IPPropertyInfo propertyInfo;
            if (ptype.TryGetPropertyInfo(memberName, out propertyInfo))
            {
                PPropertyInfoPlugin pp = propertyInfo as PPropertyInfoPlugin;
                if(target is IPObject)
                    pp.SetPropertyValue((target as IPObject).ManagedObject, value);
                else
                    pp.SetPropertyValue(target as ILanderoClass, value);
            }
            else if (target is 辞書)
            {
                辞書 辞書 = target as 辞書;

                // Dictionary entries always hold ILanderoValue, so raw values are wrapped before
                // they are stored.
                if (value is ILanderoValue)
                    辞書[memberName] = value as ILanderoValue;
                else
                    辞書[memberName] = PConverter.CreateValue(value);
            }
            else
            {
                IPField field = null;
                if (ptype.TryGetField(memberName, out field))
                {
                    // A script object's field stores an ILanderoValue.
                    if (target is IPObject)
                    {
                        if (value is ILanderoValue)
                            ptype.SetFieldValue(target as IPObject, field, value as ILanderoValue);
                        else
                            ptype.SetFieldValue(target as IPObject, field, PConverter.CreateValue(value));
                    }
                }
                else
                {
                    // A 種類 of a compiled program is a .NET class: its fields are the class's fields (of the
                    // object a script value holds), typed as its procedures assign them (a text a 文字列).
                    object owner = target is IPObject ? (target as IPObject).ManagedObject : target;
                    FieldInfo managedField = owner.GetType().GetField(memberName);
                    if (managedField != null)
                    {
                        // A value the field's type does not take is error 115, as in the interpreter (フィールド変数定義.TryAcceptValue).
                        ILanderoValue accepted = PConverter.CreateValue(value);
                        PType fieldType = PluginManager.ConvertType(managedField.FieldType);
                        if (value != null && !managedField.FieldType.IsInstanceOfType(value) && !PConverter.TryCast(fieldType, ref accepted))
                            throw new LanderoException(115, fieldType.Name, memberName, accepted.LanderoType.Name);
                        managedField.SetValue(owner, value == null || managedField.FieldType.IsInstanceOfType(value) ? value : PConverter.CastTo(value, managedField.FieldType));
                    }
                    // A text or a number has no member to set (文の重さ): an error, as in the interpreter. (A part's
                    // member this runtime lacks is passed over: the first commit's programs set some, 移動順 and 間隔.)
                    else if (PConverter.CreateValue(owner) is IPPrimitiveClass || PConverter.CreateValue(owner) is 数値)
                        throw new MissingMemberException(ptype.ManagedType.FullName, memberName);
                    // A .NET property no script type lists (表部品's DataSource) is set, as the interpreter sets it.
                    else if (ptype is PTypeManaged && PTypeManaged.GetCorrespondType(ptype).GetProperty(memberName) != null)
                        (ptype as PTypeManaged).SetMemberValue(PConverter.CreateValue(target), memberName, PConverter.CreateValue(value));
                    // Another member is an index of its .NET indexer (「行の「名前」を「乙」とする」 on a データ行), as the interpreter sets it.
                    else if (ptype is PTypeManaged && ptype.TryGetIndexerInfo(new PType[] { PTypeManaged.GetInstance(typeof(string)) }, out IPIndexerInfo indexer))
                        PType.SetIndexerValue(PConverter.CreateValue(target), indexer, new ILanderoValue[] { PConverter.CreateValue(memberName) }, PConverter.CreateValue(value));
                    // A 種類 of the program has no other member to set: error 302, as in the interpreter (its window, a part, is passed over as above).
                    else if (owner.GetType().Assembly == Assembly.GetEntryAssembly() && !(owner is System.ComponentModel.IComponent))
                        throw new LanderoException(302, ptype.Name, memberName);
                }
            }
        }

        /// <summary>
        /// マネージオブジェクトを生成します。
        /// </summary>
        /// <param name="managedObject"></param>
        /// <returns></returns>
        public IPObject CreatePObject(object managedObject)
        {
            // A managed object that does not implement ILanderoClass is passed on as null.
            return PObjectPlugin.CreateFrom(this, managedObject as ILanderoClass);
        }

        /// <summary>
        /// プロデュアオブジェクトを生成します。
        /// </summary>
        /// <param name="type"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public PObjectPlugin CreatePObject(Type type, object[] args)
        {
            return PObjectPlugin.CreateFrom(this, CreateInstance(type, args) as ILanderoClass);
        }

        /// <summary>
        /// a と b が一致あるいは同じ内容を持つかどうかを調べます。
        /// (意味的に同一かどうかを調べます。)
        /// </summary>
        /// <remarks>
        /// Landero.PConverter.Compare と似ています。
        /// remarks を参照してください。
        /// </remarks>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool Compare(object a, object b)
        {
            // Two script values use PConverter's perfect comparison, and two plain objects use
            // object.Equals. A mix wraps both sides, so for example an int and a script number can
            // compare equal.
            if (a is ILanderoValue && b is ILanderoValue)
                return PConverter.Compare(a as ILanderoValue, b as ILanderoValue, CompareTypes.PERFECTLY);

            if (!(a is ILanderoValue || b is ILanderoValue))
                return object.Equals(a, b);

            return PConverter.Compare(PConverter.CreateValue(a), PConverter.CreateValue(b), CompareTypes.PERFECTLY);
        }

        public object CreateInstance(Type type, object[] args)
        {
            return Construct(() => Activator.CreateInstance(type, args));
        }


        /// <summary>Actions granted to the program: all when it was compiled with a developer phrase (SetDreamer).</summary>
        Landero.RequireActions grantedActions;

        /// <summary>Grants the program every action.</summary>
        public void SetDreamer()
        {
            grantedActions = Landero.RequireActions.All;
        }

        /// <summary>An action not granted is refused, as the interpreter refuses it.</summary>
        public void Demand(Landero.RequireActions action)
        {
            if ((grantedActions & action) != action)
            {
                throw new System.Security.SecurityException(action.ToString());
            }
        }

        /// <summary>
        /// 動詞のキャラクタークラスのインスタンスを使用する場合に、コンテキストに追加します。
        /// </summary>
        /// <param name="value"></param>
        public void AddGlobalObject(ILanderoClass value)
        {
            // Dictionary.Add throws if an instance of the same type is already registered,
            // including one cached earlier by Invoke.
            dic.Add(this.references.GetLanderoType(value.GetType()) ?? PluginManager.ConvertType(value.GetType(), true), value);
        }

        public T CreateObject<T>(string 名前)
        {
            return Construct(() => Activator.CreateInstance<T>());
        }

        public void Demand(string path, FileAccess access)
        {
            if ((grantedActions & Landero.RequireActions.SystemFileAccess) != Landero.RequireActions.SystemFileAccess)
            {
                throw new System.Security.SecurityException(access + ": " + path);
            }
        }

        public IreHost Host
        {
            get { return this; }
        }

        public override bool IsStoped
        {
            get { return false; }
        }
    }


    public class PVariableNameBox : PVariableName
    {
        object value;

        public PVariableNameBox(string variableName, object value)
            : base(variableName)
        {
            // A nested variable is flattened into its current value, so this box never wraps
            // another variable.
            if (value is PVariableName)
                value = (value as PVariableName).GetValue<object>();
            this.value = value;
        }

        public override T GetValue<T>()
        {
            if (value == null)
                return default(T);

            // A value of a different type is converted with PConverter.CastTo on each read, while
            // the stored value stays unchanged.
            if (typeof(T).IsAssignableFrom(value.GetType()))
                return (T)value;
            else
                return (T)(object)PConverter.CastTo(value, typeof(T));
        }

        public override void SetValue<T>(T value)
        {
            this.value = value;
        }

        public object Value
        {
            get { return value; }
        }
    }
}
