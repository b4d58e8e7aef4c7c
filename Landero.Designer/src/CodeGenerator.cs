/*
 * Turns a form open in the designer into Landero statements that rebuild it. GenerateProcedure
 * clears a fixed initialization procedure and fills it with creation statements for the form's
 * parts, their nested children and loose components. A property assignment is written only where
 * the value differs from a freshly made default instance of the same type. Statements go through
 * three builders: the main one into the procedure, one for components spliced in near the top, and
 * a lazy one appended last. generatedItemList and lazyBuilder are reset by GenerateProcedure and
 * shared by the recursive Generate methods beneath it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;
using Landero.Typed;
using Landero.WinControl;
using brirevo;

namespace Landero.Designer
{
    class CodeGenerator
    {
        private ModelBuilder modelBuilder;
        private Landero.Model.Construct construct;
        private PObjectPlugin pOConstruct;
        private ScriptEngine engine;
        private ContainerControl form;
        /// <summary>
        /// One default-built instance per Landero type, made on first need. Property values equal
        /// to this instance's are not written out. Entries are never removed here, so later runs
        /// reuse them.
        /// </summary>
        private readonly Dictionary<Landero.TypeModel.PTypePlugin, Landero.RuntimeModel.PObjectPlugin> instanceCacheList = new Dictionary<Landero.TypeModel.PTypePlugin, Landero.RuntimeModel.PObjectPlugin>();
        /// <summary>
        /// Items that already got a creation statement in the current GenerateProcedure run, so its
        /// component pass does not write them a second time.
        /// </summary>
        private List<object> generatedItemList = new List<object>();
        /// <summary>
        /// Collects statements that must follow every creation statement: references to other
        /// controls and GenerateLast properties. GenerateProcedure replaces it each run and appends
        /// its contents at the very end.
        /// </summary>
        private StatementBuilder lazyBuilder;
        /// <summary>
        /// First source of property values; GetPropertyValueOnForm falls back to the model builder
        /// when this throws.
        /// </summary>
        private ICustomClassMaker customClassMaker;

        /// <summary>
        /// rootForm's managed object must be a ContainerControl, or the cast below throws.
        /// </summary>
        internal CodeGenerator(Construct cons, PObjectPlugin rootForm, ScriptEngine engine, ICustomClassMaker customMaker)
        {
            this.customClassMaker = customMaker;
            this.modelBuilder = new ModelBuilder(cons.LanderoFile);
            this.construct = cons;
            this.pOConstruct = rootForm;
            this.form = (ContainerControl)rootForm.ManagedObject;
            this.engine = engine;
        }

        // 単語単位のフレーズを生成するやつ

        private IPhrase PhraseOfType(object obj)
        {
            // Type phrases use the managed class name as is; for example, an item of class セル部品
            // yields the type name セル部品.
            return this.modelBuilder.NewTypeName(obj.GetType().Name);
        }

        private IPhrase PhraseOfVariable(string name, bool isControl)
        {
            return this.modelBuilder.NewName(name, isControl);
        }

        /// <summary>
        /// Prefers the designer site name, as GenerateAddVariable does when it names the same
        /// control, so references match creation statements.
        /// </summary>
        private IPhrase PhraseOfVariable(global::System.Windows.Forms.Control ctrl)
        {
            if (ctrl.Site != null)
            {
                return this.PhraseOfVariable(ctrl.Site.Name, true);
            }
            else
            {
                return this.PhraseOfVariable(ctrl.Name, true);
            }
        }

        // 単語名リストからフレーズを生成するやつ

        private IPhrase PhraseOfVariable(List<IPhrase> nameList)
        {
            // A single name becomes a plain variable phrase. A longer list, such as owner,
            // attributive and property, becomes one chained access phrase.
            if (nameList.Count == 1)
            {
                return this.PhraseOfVariable(nameList[0].ActualText,false);
            }
            else
            {
                return new ObjectAccessPhrase(nameList.ToArray());
            }
        }

        private IPhrase PhraseOfProperty(IPhrase parent, PPropertyInfoPlugin child)
        {
            return new ObjectAccessPhrase(new[] { parent, this.modelBuilder.NewNounAttributive(), this.modelBuilder.NewPropertyToken(child) });
        }

        private IPhrase PhraseOfVerb(string str)
        {
            return this.modelBuilder.Verb(str);
        }

        /// <summary>
        /// Creates and caches the default instance the first time a type is asked for.
        /// </summary>
        private PObjectPlugin GetInstanceFromType(PTypePlugin type)
        {
            PObjectPlugin @object;
            if (!this.instanceCacheList.TryGetValue(type, out @object))
            {
                @object = this.CreateTypeInstanceCache(type);
            }
            return @object;
        }


        // 生成

        private void GenerateAddVariable(StatementBuilder statementBuilder, object item, List<IPhrase> parentObject)
        {
            string name;
            if (item is global::System.Windows.Forms.Control)
            {
                // Mono's Control.Name does not fall back to the site's name as .NET's does.
                var control = (global::System.Windows.Forms.Control)item;
                name = control.Site != null ? control.Site.Name : control.Name;
            }
            else if (item is IContainerItem)
            {
                name = ((IContainerItem)item).Name;
            }
            else
            {
                return;
            }
            // An empty name returns before the item is registered, so the item, its properties and
            // its children produce nothing.
            if (name.Length == 0)
            {
                return;
            }

            // Top-level items are created on their own. Nested ones also name the owning phrase
            // with へ as the place to create into.
            if (parentObject == null)
            { // 独立しているとき
                statementBuilder.AddStatement(PhraseOfLanderoCode(PhraseOfVariable(name, true), "という"), PhraseOfLanderoCode(PhraseOfType(item), "を"), PhraseOfVerb("作る"));
            }
            else
            {
                statementBuilder.AddStatement(PhraseOfLanderoCode(PhraseOfVariable(name, true), "という"), PhraseOfLanderoCode(PhraseOfType(item), "を"), PhraseOfLanderoCode(PhraseOfVariable(parentObject), "へ"), PhraseOfVerb("作る"));
            }

            // 登録
            this.generatedItemList.Add(item);
            // 生成後初期化
            if(item is global::System.ComponentModel.ISupportInitialize)
            {
                // Order for ISupportInitialize items is: creation, 初期化開始, properties, children,
                // and 初期化終了 last, so all setup sits between the two calls.
                GenerateAfterCreate(statementBuilder, item, name);
            }
            // プロパティ生成
            if (item is ILanderoClass)
            {
                GeneratePropertyOnVariable(statementBuilder, (ILanderoClass)item, name);
            }
            // 子供部品生成
            if (!(item is カスタムウィンドウ部品) || !(item.GetType() != typeof(カスタムウィンドウ部品)))
            {
                // Reached unless the item is a subclass of カスタムウィンドウ部品; the exact type still
                // qualifies. Such subclasses therefore get no child statements here.
                if (item is IObjectContainer)
                {
                    // Child phrases start from this item's variable name, and GenerateChildren
                    // extends the list as it goes deeper.
                    var phrases = new List<IPhrase>();
                    phrases.Add(this.PhraseOfVariable(name,true));
                    GenerateChildren(statementBuilder, item as IObjectContainer, phrases);
                }
            }
            // 初期化
            if (item is global::System.ComponentModel.ISupportInitialize)
            {
                GenerateAfterInit(statementBuilder, item, name);
            }
        }

        /// <summary>
        /// Writes a 初期化開始 call only if the item's Landero type defines that method. A null or empty
        /// name gives the bare verb, which is how GenerateProcedure handles the form itself.
        /// </summary>
        private void GenerateAfterCreate(StatementBuilder statementBuilder, object item, string name)
        {
            global::Landero.TypeModel.手順定義[] t;
            if(this.modelBuilder.GetLanderoType(item.GetType()).TryGetMethodInfo("初期化開始", out t))
            {
                if(string.IsNullOrEmpty(name))
                {
                    statementBuilder.AddStatement(PhraseOfVerb("初期化開始する"));
                }
                else
                {
                    statementBuilder.AddStatement(PhraseOfLanderoCode(PhraseOfVariable(name, true), "を"), PhraseOfVerb("初期化開始する"));
                }
            }
        }

        /// <summary>
        /// Same rule as GenerateAfterCreate, applied to 初期化終了.
        /// </summary>
        private void GenerateAfterInit(StatementBuilder statementBuilder, object item, string name)
        {
            global::Landero.TypeModel.手順定義[] t;
            if(this.modelBuilder.GetLanderoType(item.GetType()).TryGetMethodInfo("初期化終了", out t))
            {
                if (string.IsNullOrEmpty(name))
                {
                    statementBuilder.AddStatement(PhraseOfVerb("初期化終了する"));
                }
                else
                {
                    statementBuilder.AddStatement(PhraseOfLanderoCode(PhraseOfVariable(name, true), "を"), PhraseOfVerb("初期化終了する"));
                }
            }
        }

        private IPhrase PhraseOfLanderoCode(global::Landero.Model.IPhrase obj, string localComplement)
        {
            return this.modelBuilder.ActualComplement(obj,localComplement);
        }


        /// <summary>
        /// Writes creation statements for each child one level deeper, then recurses into children
        /// that are containers. parentPox is shared across the recursion and restored after each
        /// child.
        /// </summary>
        private void GenerateChildren(StatementBuilder statementBuilder, IObjectContainer parentItem, List<IPhrase> parentPox)
        {
            statementBuilder.IncreaseLevel();

            
            IPhrase parentPhraseIP = this.PhraseOfVariable(parentPox);
            foreach (var item in parentItem.子部品一覧)
            {
                var attr = item.GetType().GetCustomAttributes(typeof(コード出力Attribute), true);
                string verb;
                if(attr.Length == 0)
                {
                    verb = "作る";
                }
                else
                {
                    // Only the first コード出力 attribute found, inherited ones included, supplies the
                    // verb.
                    verb = (attr[0] as コード出力Attribute).CreationVerb;
                }
                string name;
                if (item is IContainerItem)
                {
                    var control = (IContainerItem)item;
                    name = control.Name;
                    // Container items take the parent phrase with an empty particle, unlike
                    // Control children, which name the parent with へ.
                    statementBuilder.AddStatement(this.modelBuilder.ActualComplement(this.PhraseOfVariable(name, true), "という"), PhraseOfLanderoCode(this.PhraseOfType(item), "を"), PhraseOfLanderoCode(parentPhraseIP,""), PhraseOfVerb(verb));
                    this.generatedItemList.Add(control);
                }
                else if (item is ILanderoClass)
                {
                    // The stored name comes from Control.Name, while the phrase for the statement
                    // prefers the site name.
                    var ctrl = item as global::System.Windows.Forms.Control;
                    name = ctrl.Name;
                    statementBuilder.AddStatement(PhraseOfLanderoCode(this.PhraseOfVariable(ctrl), "という"), PhraseOfLanderoCode(this.PhraseOfType(item), "を"), PhraseOfLanderoCode(this.PhraseOfVariable(parentItem.Name, false), "へ"), PhraseOfVerb(verb));
                    this.generatedItemList.Add(ctrl);
                }
                else
                {
                    // Children of neither kind are skipped entirely, along with their properties
                    // and nested children.
                    continue;
                }

                // 生成後初期化
                if(item is global::System.ComponentModel.ISupportInitialize)
                {
                    GenerateAfterCreate(statementBuilder, item, name);
                }

                if (item is IContainerItem)
                {
                    IContainerItem builder = (IContainerItem)item;
                    this.GeneratePropertyOnVariable(statementBuilder, (ILanderoClass)builder, name);
                }
                else if (item is ILanderoClass)
                {
                    GeneratePropertyOnVariable(statementBuilder, (ILanderoClass)item, name);
                }
                if (item is IObjectContainer)
                {
                    // For child B of A, the path grows from [A] to [A, attributive, B] for the
                    // recursive call. The two RemoveAt calls restore [A] before the next sibling.
                    parentPox.Add(this.modelBuilder.NewNounAttributive());
                    parentPox.Add(this.PhraseOfVariable(name, false));
                    GenerateChildren(statementBuilder, (IObjectContainer)item, parentPox);
                    parentPox.RemoveAt(parentPox.Count - 1);
                    parentPox.RemoveAt(parentPox.Count - 1);
                }

                // 初期化
                if(item is global::System.ComponentModel.ISupportInitialize)
                {
                    GenerateAfterInit(statementBuilder, item, name);
                }
            }
            // お片付け
            statementBuilder.DecreaseLevel();
        }

        /// <summary>
        /// Writes the property assignments for an item just created, using the it-phrase as
        /// subject. Any exception is shown to the user in a message box naming the type, and
        /// generation goes on with the next item.
        /// </summary>
        private void GeneratePropertyOnVariable(StatementBuilder statementBuilder, ILanderoClass sourceItem, string varName)
        {
            // 型取得
            PObjectPlugin sourceObject = GetPObjectFor(sourceItem);
            if (sourceObject == null)
            {
                return;
            }
            PTypePlugin type = (PTypePlugin)sourceObject.LanderoType;


            try
            {
                // まず位置と大きさ
                var newItPhrase = this.modelBuilder.NewIt();
                GeneratePropertyOnVariable(statementBuilder, newItPhrase, sourceObject, type, varName);
            }
            catch (Exception ex)
            {
                global::System.Windows.Forms.MessageBox.Show("「" + type.Name + "」のプログラムの生成中にエラーが発生しました。\n" + ex.ToString(), "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Writes 位置と大きさ first, then each other property. item is passed by ref into the
        /// per-property method, which may replace it with the variable name for the properties that
        /// follow.
        /// </summary>
        private void GeneratePropertyOnVariable(StatementBuilder statementBuilder,IPhrase item, PObjectPlugin sourceObject, PTypePlugin type, string varName)
        {
            // 規定値の型インスタンス化
            var cacheInstance = this.GetInstanceFromType(type);

            statementBuilder.IncreaseLevel();

            // 位置と大きさ...初期化に限り最初に行えば外観崩れ回避
            IPPropertyInfo loc;
            if (type.Name != "ウィンドウ")
            {
                // ウィンドウの場合、後々自動設定されてしまうため除外
                if (type.TryGetPropertyInfo("位置と大きさ", out loc))
                {
                    var ploc = loc as PPropertyInfoPlugin;
                    // Position and size are written whenever writable, with no comparison against
                    // the default.
                    if (ploc.CanWrite)
                    {
                        var obj = this.GetPropertyValueOnForm(sourceObject, ploc);
                        statementBuilder.AddChangeStatement(PhraseOfProperty(item, ploc), ModelBuilder.GetPhrase(obj as IPStringConvertable));
                    }
                }
            }

            // Shared across all properties of this item, so a property already written as a
            // dependency is not written again.
            var done = new Dictionary<PPropertyInfoPlugin, bool>();
            // 各プロパティ
            foreach (PPropertyInfoPlugin pInfo in type.GetAllProperties())
            {
                GeneratePropertyOnVariable(statementBuilder, ref item, sourceObject, pInfo, varName, cacheInstance, done);
            }

            // おかたづけ
            statementBuilder.DecreaseLevel();
        }

        /// <summary>
        /// Writes at most one assignment for a property, or creation statements for a collection's
        /// items. Any property it depends on is written first.
        /// </summary>
        private void GeneratePropertyOnVariable(StatementBuilder statementBuilder, ref IPhrase item, PObjectPlugin sourceObject, PPropertyInfoPlugin pInfo, string varName, PObjectPlugin cacheInstance, Dictionary<PPropertyInfoPlugin, bool> done)
        {
            // 非表示部分は出さない
            if (!pInfo.IsVisible(VisibilityTarget.Editor))
            {
                return;
            }
            // 重複部分は出さない
            if (done.ContainsKey(pInfo))
            {
                return;
            }
            else
            {
                // Marked before the dependency recursion below, so a cycle such as A to B to A
                // stops when A comes round again.
                done.Add(pInfo, false);
            }

            var vt = pInfo.ValueType;

            // 追加ボタン対策
            var vtType = vt != null ? vt.ManagedType : null;
            // Collection-valued properties are handled here even when read-only; the read-only
            // check below applies only to other value types.
            if (vtType != null && typeof(IObjectCollection).IsAssignableFrom(vtType))
            {
                // コレクションの場合
                var sourceItem = this.GetPropertyObject(sourceObject, pInfo) as IObjectCollection;
                // Only owned containers produce children. A reference collection or a
                // non-container collection falls through to the checks below.
                if (!(sourceItem is IObjectContainerRef) && sourceItem is IObjectContainer)
                {
                    // アイテムを作る
                    var pName = ((global::System.Windows.Forms.Control)sourceObject.ManagedObject).Name;
                    // Children are created into the phrase owner, attributive, property; for owner
                    // X and property P that is X, attributive, P.
                    var nameList = new List<IPhrase>();
                    nameList.Add(this.modelBuilder.NewName(pName,false));
                    nameList.Add(this.modelBuilder.NewNounAttributive());
                    nameList.Add(this.modelBuilder.NewPropertyToken(pInfo));
                    foreach (var childItem in sourceItem.子部品一覧)
                    {
                        GenerateAddVariable(statementBuilder, childItem, nameList);
                    }
                    // Child creation statements now stand between this item's creation and its
                    // remaining properties. The following properties therefore name the variable,
                    // through the ref item, instead of using the phrase passed in.
                    item = this.PhraseOfVariable(varName,false);
                    return;
                }
            }
            else if (!pInfo.PropertyInfo.CanWrite)
            {
                // 読み込み専用のコレクション項目追加ボタン等
                return;
            }

            // 名前と位置と大きさはやらない
            if (pInfo.Name == "名前" || pInfo.Name == "位置と大きさ")
            {
                // 名前 is part of the creation statement and 位置と大きさ was written first, so both are
                // skipped here.
                return;
            }

            // 依存関係
            IPPropertyInfo dependencyPIInfo;
            // The dependency is written first, into the same builder and with the same item
            // phrase.
            if (pInfo.Dependence != null && sourceObject.LanderoType.TryGetPropertyInfo(pInfo.Dependence, out dependencyPIInfo))
            {
                GeneratePropertyOnVariable(statementBuilder, ref item, sourceObject, (PPropertyInfoPlugin)dependencyPIInfo, varName, cacheInstance, done);
            }

            // 遅延生成要求
            if (pInfo.GenerateLast)
            {
                // From here on this call writes into the lazy builder, whose statements are
                // appended after all creation statements.
                statementBuilder = this.lazyBuilder;
            }

            // valueType is null when the value type has no corresponding type.
            // IsAssignableFrom(null) is false, so in that case only the second test can match.
            var valueType = pInfo.ValueType is ICorrespondType ? ((ICorrespondType)pInfo.ValueType).CorrespondType : null;
            if (typeof(global::System.Windows.Forms.Control).IsAssignableFrom(valueType) || typeof(IObjectContainerRef).IsAssignableFrom(pInfo.ValueType.ManagedType))
            {
                // コントロールなので、既存/遅延生成部品群から参照させる
                object sourceItem = this.GetPropertyObject(sourceObject, pInfo);
                // Only a part of the design is named: the panel the design surface shows the window in is none.
                if (sourceItem is global::System.Windows.Forms.Control && ((global::System.Windows.Forms.Control)sourceItem).Container == this.form.Container)
                {
                    IPhrase pronoun;
                    // On a form the subject is the this-phrase; any other owner is named by its
                    // variable.
                    if (sourceObject.ManagedObject is global::System.Windows.Forms.Form)
                    {
                        // フォームだったら「このウィンドウを」を利用
                        pronoun = this.modelBuilder.NewThis();
                    }
                    else
                    {
                        pronoun = this.PhraseOfVariable(varName, false);
                    }
                    // Control references always go to lazyBuilder, whatever GenerateLast says,
                    // because the referenced control may be created after this item. A value
                    // outside the form's container takes this branch too but writes nothing.
                    lazyBuilder.AddChangeStatement(PhraseOfProperty(pronoun, pInfo), PhraseOfVariable(sourceItem as global::System.Windows.Forms.Control));
                    return;
                }
            }
            else if (pInfo.CanRead)
            {
                // 変更されたかの確認
                object sourceItem = this.GetPropertyValueOnForm(sourceObject, pInfo);
                // A null value, including one whose reads both failed, produces no statement.
                if (sourceItem == null)
                {
                    //生成しない
                    return;
                }
                if (sourceItem is IPPrimitiveClass)
                {
                    var src = sourceItem as IPPrimitiveClass;
                    var def = GetDefaultValueOnForm(cacheInstance, pInfo) as IPPrimitiveClass;
                    // A missing default counts as changed, so derived values with no default are
                    // always written.
                    if (def == null || !PConverter.Compare(src, def, CompareTypes.LostInformation))
                    {
                        // 変更があったので追加、もしくはデフォルト値が取得できない派生値
                        // IT生成の場合はややこしい
                        IPhrase pronoun;
                        // Lazy statements come after the other items, so for GenerateLast
                        // properties the variable name replaces the given phrase; otherwise the
                        // given phrase is used.
                        if (item is ThisPronounContextToken)
                        {
                            // 手動生成部品なので、ループする場合は生成されたものを、されない場合はITをつけて参照に行く
                            pronoun = item;
                        }
                        else if (pInfo.GenerateLast)
                        {
                            // 遅延生成なので参照
                            pronoun = this.PhraseOfVariable(varName, false);
                        }
                        else
                        {
                            // 通常生成ならIT
                            pronoun = item;
                        }
                        statementBuilder.AddChangeStatement(PhraseOfProperty(pronoun, pInfo), ModelBuilder.GetPhrase(src));
                    }
                }
                else if (sourceItem is IPStringConvertable)
                {
                    // stringはポインタ判定無理なので
                    var src = sourceItem as IPStringConvertable;
                    var def = GetDefaultValueOnForm(cacheInstance, pInfo) as IPStringConvertable;
                    // Compared by text rather than by reference, so two distinct values holding
                    // the same text count as equal and nothing is written.
                    if (src != def && (src == null || def == null || src.内容 != def.内容))
                    {
                        IPhrase pronoun;
                        if (item is ThisPronounContextToken)
                        {
                            // 手動生成部品なので、ループする場合は生成されたものを、されない場合はITをつけて参照に行く
                            pronoun = item;
                        }
                        else if (pInfo.GenerateLast)
                        {
                            // 遅延生成なので参照
                            pronoun = this.PhraseOfVariable(varName, false);
                        }
                        else
                        {
                            // 通常生成ならIT
                            pronoun = item;
                        }
                        statementBuilder.AddChangeStatement(PhraseOfProperty(pronoun, pInfo), ModelBuilder.GetPhrase(src));
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the initialization procedure from scratch. If the procedure did not exist yet,
        /// it is created, and the entry code is cleared and rewritten to call it, dropping its
        /// earlier statements.
        /// </summary>
        internal void GenerateProcedure()
        {
            Landero.Model.Procedure procedure = this.construct.EntryCode;
            if (procedure == null)
            {
                procedure = this.construct.CreateFixedProcedure(Landero.Model.Procedure.ProcedureKinds.EntryCode);
            }
            Landero.Model.Procedure item;

            if (!this.construct.Procedures.TryGetProcedure(LanderoDesignerLoader.InitializeProcedureName, out item))
            {
                item = this.construct.CreateProcedure(LanderoDesignerLoader.InitializeProcedureName);
                var collection = procedure.Statements;
                collection.Indent = "\t";
                collection.Clear();
                collection.AddLine();
                collection.AddLine(this.modelBuilder.CreateCallProcedure(item));
                collection.AddLine(Landero.Model.ModelBuilder.InlineRemark("貼り付けた部品に対する操作をここに書きます"));
                collection.BlockEnd = Landero.Model.ModelBuilder.BlockEnd(Model.Statement.BlockTypes.EntryCode);
            }
            var col2 = item.Statements;
            col2.Indent = "\t";
            col2.Clear();
            col2.AddLine();
            col2.AddLine(Landero.Model.ModelBuilder.InlineRemark("自動生成された手順です。ここにプログラムを書き加えても消える場合があります"));

            var type = (PTypePlugin)pOConstruct.LanderoType;

            this.generatedItemList.Clear();
            // col2 holds the blank line and the remark here, so newIndex is 2. Component
            // statements are later inserted right after those two lines, ahead of the form's own
            // properties.
            var newIndex = col2.Count;
            var statementCollection = new StatementCollection();
            // Fresh lazy builder for this run. It writes into a separate collection that is
            // appended at the end.
            this.lazyBuilder = new StatementBuilder(statementCollection, this.modelBuilder);
            this.lazyBuilder.IncreaseLevel();
            
            var builder = new StatementBuilder(item.Statements, this.modelBuilder);

            // 0は自分
            var itPhrase = this.modelBuilder.NewThis();

            // The form is the subject through the this-phrase. Its variable name, site name first,
            // is used only where a statement must name it.
            GeneratePropertyOnVariable(builder, itPhrase, pOConstruct, type, form.Site != null ? form.Site.Name : form.Name);

            // 1は独立子供
            builder.IncreaseLevel();

            // 自分の独立子供
            GenerateAfterCreate(builder, form, null);
            // The form's direct children are created as top-level items, each with its own
            // properties and descendants.
            foreach (var item2 in ((IObjectContainer)form).子部品一覧)
            {
                this.GenerateAddVariable(builder, item2, null);
            }

            // 自分のコンポーネント
            GenerateAfterInit(builder, form, null);
            // Registering the form keeps the component pass from creating it.
            this.generatedItemList.Add(form);

            var components = form.Container.Components;
            var componentCollection = new StatementCollection();
            var componentBuilder = new StatementBuilder(componentCollection, this.modelBuilder);
            componentBuilder.IncreaseLevel();

            foreach (var componentIndex in components)
            {
                // Takes components that are not direct controls of the form, were not already
                // created and are Landero classes. Nested controls are excluded because
                // generatedItemList already holds them.
                if (!form.Controls.Contains(componentIndex as global::System.Windows.Forms.Control)
                   && !this.generatedItemList.Contains(componentIndex)
                   && componentIndex is ILanderoClass
                   )
                {
                    this.GenerateAddVariable(componentBuilder, componentIndex, null);
                }
            }

            if (componentCollection.Count != 0)
            {
                // Inserted at newIndex, so components come before the form's properties and
                // children.
                item.Statements.InsertRange(newIndex, componentCollection);
            }
            if (statementCollection.Count != 0)
            {
                // Lazy statements go last, after every item has its creation statement.
                item.Statements.AddRange(statementCollection);
            }
            col2.BlockEnd = ModelBuilder.BlockEnd(Model.Statement.BlockTypes.EntryCode);
        }

        #region Helper

        /// <summary>
        /// Reads the property as a Landero value and converts it to the property's managed type.
        /// The conversion receives null when both reads failed.
        /// </summary>
        public object GetPropertyObject(PObjectPlugin pobject, PPropertyInfoPlugin property)
        {
            ILanderoValue value = GetPropertyValueOnForm(pobject as IPObject,property);
            return this.modelBuilder.LanderoTo(property.ManagedType, value);
        }

        /// <summary>
        /// Tries the custom class maker first and converts its result. Any exception falls through
        /// to the model builder, and a second failure yields null rather than throwing.
        /// </summary>
        private ILanderoValue GetPropertyValueOnForm(IPObject pobject, PPropertyInfoPlugin property)
        {
            try
            {
                var value = this.customClassMaker.GetPropertyValue(pobject, property);
                return this.modelBuilder.LanderoFrom(value);
            }
            catch (Exception)
            {
            }
            // try to get
            try
            {
                return this.modelBuilder.GetPropertyValue(pobject,property);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the property's declared default when it has one; otherwise it reads the same
        /// property from the cached default instance. With no instance the result is null.
        /// </summary>
        private object GetDefaultValueOnForm(IPObject pobject, PPropertyInfoPlugin property)
        {
            var value = property.GetDefaultValue();
            if(value == null)
            {
                // 型からとる
                if (pobject != null)
                {
                    value = GetPropertyValueOnForm(pobject, property);
                }
                else
                {
                    value = null;
                }
            }
            return value;
        }

        /// <summary>
        /// Callers check the cache first because Dictionary.Add throws on a type already present.
        /// createDirectly is switched on only for the duration of CreateInstance.
        /// </summary>
        private PObjectPlugin CreateTypeInstanceCache(PTypePlugin type)
        {
            var loader = this.engine.GetSerivce<LanderoDesignerLoader>();
            loader.createDirectly = true;
            var instance = (PObjectPlugin)type.CreateInstance(this.engine, false);
            loader.createDirectly = false;
            this.instanceCacheList.Add(type, instance);
            return instance;
        }

        /// <summary>
        /// Wraps the control and makes sure its type's default instance is cached before property
        /// generation compares against it.
        /// </summary>
        public PObjectPlugin GetPObjectFor(ILanderoClass control)
        {
            var obj = PObjectPlugin.CreateFrom(this.engine, control);
            var type = (PTypePlugin)obj.LanderoType;
            if (!this.instanceCacheList.ContainsKey(type))
            {
                // ないのであたらしく
                CreateTypeInstanceCache(type);
            }
            return (PObjectPlugin)obj;
        }

        #endregion
    }
}
