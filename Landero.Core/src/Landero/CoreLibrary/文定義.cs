/*
 * Wraps language-model objects so Landero scripts can inspect them. 文定義 exposes a wrapped
 * statement and its text, while プロデル文構造 and 文字列句 only forward their model object and scope to
 * their base classes. 参照リスト owns a reference collection and a plugin manager: plugins are
 * registered into the collection, and types, verbs and particles are then read back from it. Verb
 * lookup returns null for an unknown name, and verb addition reuses an existing verb instead of
 * adding a second one.
 */
using Landero.TypeModel;
using Landero.Model;
namespace Landero.CoreLibrary
{
    /// <summary>
    /// Landero語の「文定義」種類を提供する
    /// </summary>
    [対応型(typeof(IStatement))]
    public class 文定義 : ClassWarpper<Landero.Model.IStatement>
    {
        [非表示]
        public IStatement ステートメント
        {
            get { return this.baseObject; }
        }

        public string 内容
        {
            get  { return this.baseObject.Text;  }
        }
    }

    /// <summary>
    /// Landero語の「プロデル文構造」種類を提供する
    /// </summary>
    [種類(DocUrl = "/core/reflection/defsentence.htm")]
    [非表示]
    public class プロデル文構造 : 文構造定義
    {
        internal プロデル文構造(Landero.Model.Sentence baseObject, IScope parentScope) : base(baseObject, parentScope)
        {
        }
    }

    /// <summary>
    /// Landero語の「文字列句」種類を提供する
    /// </summary>
    public class 文字列句 : 句
    {
        internal 文字列句(Landero.Model.Phrase.IPhrase baseObject, IScope parentScope) : base(baseObject, parentScope)
        {
        }
    }

    /// <summary>
    /// Landero語の「参照リスト」種類
    /// </summary>
    [種類(DocUrl = "/core/reflection/referencelist.htm")]
    public class 参照リスト : Landero.ILanderoClass
    {
        /// <summary>
        /// Used only when a plugin is registered by file name.
        /// </summary>
        private readonly TypeModel.PluginManager manager = new TypeModel.PluginManager();
        private readonly Landero.TypeModel.ReferenceCollection reference = new TypeModel.ReferenceCollection();

        public 参照リスト()
        {
            // Seeds the new list with the base library, so built-in types and verbs resolve
            // without any registration.
            this.reference.Add(TypeModel.PluginManager.LoadBaseLibrary());
        }

        public 参照リスト(Landero.TypeModel.ReferenceCollection reference)
        {
            // Adopts the caller's collection itself, so later registrations are visible to the
            // caller too; the base library is not added here.
            this.reference = reference;
        }

        [自分へ]
        public void 登録([を] string ファイル)
        {
            this.reference.Add(this.manager.Load(ファイル, true));
        }

        [自分へ]
        public void 登録([を] プロデルファイル ファイル)
        {
            this.reference.Add(ファイル.PluginReference);
        }

        [自分から]
        [手順名("助詞一覧を", "取得")]
        public string[] 助詞一覧を取得()
        {
            var dic = new System.Collections.Generic.List<string>();
            // The same list is passed to every verb, so all their particles collect into one array
            // in verb enumeration order.
            foreach (var verb in this.reference.VerbList)
            {
                verb.EnumerateParticles(dic);
            }
            return dic.ToArray();
        }

        [自分から]
        [手順名("型を", "取得")]
        public PType 型を取得([という] string 型名)
        {
            return this.reference.GetLanderoType(型名);
        }

        [自分から]
        [手順名("型一覧を", "取得")]
        public PType[] 型一覧を取得()
        {
            var ret = new System.Collections.Generic.List<PType>();
            // Walks every namespace in the collection and keeps all types except enums.
            foreach (var item in this.reference.Namespaces.Values)
            {
                foreach (var type in item.Types.GetList())
                {
                    if (!type.IsEnum)
                        ret.Add(type);
                }
            }
            return ret.ToArray();
        }

        [自分から]
        [手順名("動詞を", "取得")]
        public 動詞語 動詞を取得([という]string 動詞名)
        {
            動詞語 verb;
            // An unknown name gives null rather than an exception, so callers must check the
            // result.
            if (this.reference.VerbList.TryGetVerb(動詞名, out verb))
            {
                return verb;
            }
            return null;
        }

        [自分から]
        [手順名("動詞一覧を", "取得")]
        public 動詞語[] 動詞一覧を取得()
        {
            var ret = new System.Collections.Generic.List<動詞語>();
            foreach (var item in this.reference.VerbList)
	        {
                ret.Add(item);
	        }
            return ret.ToArray();
        }

        [自分へ]
        [手順名("動詞を", "追加")]
        public TypeModel.動詞語 動詞を追加([という] string 動詞名, [として][省略] string よみがな)
        {
            Landero.TypeModel.動詞語 verb;
            // When the verb already exists it is returned unchanged and the reading passed in is
            // ignored.
            if (this.reference.VerbList.TryGetVerb(動詞名, out verb)) return verb;

            // The reading is null when the caller omits it.
            verb = this.reference.VerbList.AddVerb(動詞名, よみがな);
            return verb;
        }
    }
}
