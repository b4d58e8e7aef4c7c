/*
 * Represents a verb: a named group of procedure overloads, with queries over their complements'
 * particles and name parts, lazily cached views, and properties that build inflected forms of the
 * name. The inflected forms are chosen from FullName's ending and from kana, the difference in
 * length between FullName and ShortName. Each such getter tests endings in a fixed order, falls
 * back to generic rules, and may return null for forms it does not build. Two script-exposed
 * methods list the overloads and the particles.
 */
using System.Collections.Generic;
using System;
using Landero.Model;

namespace Landero.TypeModel {
    /// <summary>
    /// 動詞の定義を表します。
    /// </summary>
    [種類(DocUrl="/core/reflection/defdverb.htm", LoadMode = ClassLoadMode.Explicit)]
    public class 動詞定義 : ILanderoClass {

        private readonly OverloadCollection _Overloads;
        private readonly string _ShortName;
        private readonly string _FullName;
        private string _Yomigana;

        private ParticleView _particleView;
        private NameView _nameView;
        private FormView _formView;
        private ListView _listView;
        private TreeView _treeView;

        /// <summary>
        /// A null or empty short name throws; the full name and reading are stored without checks.
        /// </summary>
        internal 動詞定義(string fullName, string shortName, string readingAid) {
            if (string.IsNullOrEmpty(shortName)) {
                throw new ArgumentNullException("name");
            }
            _Overloads = new OverloadCollection();
            _ShortName = shortName;
            _Yomigana = readingAid;
            _FullName = fullName;
        }

        /// <summary>
        /// A procedure already present is ignored. One whose formal complement is a
        /// SelfAttributiveIndicatorComplement goes to the front; others go to the end.
        /// </summary>
        internal void AddProcedure(手順定義 proc) {
            if (_Overloads.Contains(proc)) {
                return;
            }
            if (proc.FormalComplement is SelfAttributiveIndicatorComplement) {
                _Overloads.Insert(0, proc);
            }
            else {
                _Overloads.Add(proc);
            }
        }
        /// <summary>
        /// Only real complements that are not attributive count, and the particle test uses the
        /// particle's Contains.
        /// </summary>
        internal virtual bool HasParticle(string particleName) {
            foreach (手順定義 proc in _Overloads) {
                foreach (IComplement complement in proc.Complements) {
                    if (complement is 実補語定義 && !(complement is IAttributiveComplement) && (complement as 実補語定義).Particle.Contains(particleName)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any formal complement of any overload has exactly this name
        /// part; the breaks end both loops at the first hit.
        /// </summary>
        internal virtual bool HasNamePart(string text) {
            bool result = false;
            foreach (手順定義 proc in _Overloads) {
                foreach (IComplement comp in proc.Complements) {
                    if (comp is 形式補語定義) {
                        result = (comp as 形式補語定義).NamePart == text;
                        if (result) {
                            break;
                        }
                    }
                }
                if (result) {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// この動詞が使用している助詞をすべて取得します。
        /// </summary>
        /// <param name="list">助詞が格納される文字列のリスト。</param>
        public virtual void EnumerateParticles(List<string> list) {
            // Unlike HasParticle, this includes attributive real complements; overloads with null
            // complements are skipped.
            foreach (手順定義 Procedure in _Overloads) {
                IComplement[] cc = Procedure.Complements;
                if (cc != null) {
                    for (int i = 0; i < cc.Length; i++) {
                        IComplement c = cc[i];
                        if (c is 実補語定義) {
                            (c as 実補語定義).Particle.AddNamesTo(list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each view is created on first request, and the same instance is returned afterwards.
        /// </summary>
        internal ParticleView GetParticleView() {
            if (_particleView == null) {
                _particleView = new ParticleView(this);
            }
            return _particleView;
        }
        internal NameView GetNameView() {
            if (_nameView == null) {
                _nameView = new NameView(this);
            }
            return _nameView;
        }

        internal FormView GetFormView() {
            if (_formView == null) {
                _formView = new FormView(this);
            }
            return _formView;
        }
        internal ListView GetListView() {
            if (_listView == null) {
                _listView = new ListView(this);
            }
            return _listView;
        }
        internal TreeView GetTreeView() {
            if (_treeView == null) {
                _treeView = new TreeView(this);
            }
            return _treeView;
        }

        /// <summary>
        /// この動詞が、指定したコンテキストで可視かもしくは選択可能かをbool値で返します。
        /// </summary>
        /// <param name="target">可視判定するコンテキスト</param>
        public virtual bool IsVisible(VisibilityTarget target) {
            return true;
        }


        /// <summary>
        /// この動詞の定義を構成する手順のコレクション。
        /// </summary>
        public OverloadCollection Overloads {
            get { return _Overloads; }
        }
        /// <summary>
        /// 活用変形な動詞部分のみからなる動詞名を表す文字列。
        /// </summary>
        /// <example>
        /// 見る
        /// </example>
        /// <seealso cref="DisplayName"/>
        public string ShortName {
            get { return _ShortName; }
        }
        /// <summary>
        /// この動詞の完全な名前を表す文字列。
        /// </summary>
        public string FullName {
            get { return _FullName; }
        }
        /// <summary>
        /// この動詞の完全な名前を表す文字列。
        /// </summary>
        /// <example>
        /// 見る
        /// 飛行機を見る
        /// </example>
        /// <seealso cref="ShortName"/>
        [設定項目("名前")]
        public string DisplayName {
            get { return _FullName; }
        }
        /// <summary>
        /// この動詞の読み仮名を表す文字列。
        /// </summary>
        public string Yomigana {
            get {
                return _Yomigana;
            }
            set {
                _Yomigana = value;
            }
        }
        /// <summary>
        /// この動詞を連結変形した文字列。not nullであることは正確な連結変形文字列を表していることを表さない。
        /// </summary>
        public string ConnectName {
            // する must be tested before る, since every する name also ends in る. For example, 表示する
            // gives 表示して; 書く with ShortName 書 has kana 1 and ends in く, giving 書いて. A name ending
            // in である gives null.
            get {
                // 予約済み動詞は置いといて
                if (_FullName.EndsWith("である")) return null;
                // kana counts the characters of FullName beyond ShortName.
                int kana = _FullName.Length - _ShortName.Length;

                // 標準パターン
                if (_FullName.EndsWith("する")) {
                    return _FullName.Substring(0, _FullName.Length - 2) + "して";
                }
                else if (_FullName.EndsWith("る")) {
                    if (kana == 1) {
                        return _FullName.Substring(0, _FullName.Length - 1) + "って";
                    }
                    else {
                        return _FullName.Substring(0, _FullName.Length - 1) + "て";
                    }
                }
                else if (_FullName.EndsWith("す")) {
                    return _FullName.Substring(0, _FullName.Length - 1) + "して";
                }

                // 1-5規則
                if (kana == 1) {
                    // Reached only by names not ending in する, る or す, and only when kana is 1; any
                    // other such name gets して after ShortName.
                    if (_FullName.EndsWith("く")) {
                        return _ShortName + "いて";
                    }
                    else if (_FullName.EndsWith("む")) {
                        return _ShortName + "んで";
                    }
                    else {
                        return _ShortName + "って";
                    }
                }

                // 1-5-9規則
                return _ShortName + "して";
            }
        }
        /// <summary>
        /// この動詞定義を否定した、否定形の文字列。
        /// </summary>
        public string NegativeName {
            // Order matters: する and するか come first, then である, じる and げる before the general る/り
            // rule, and できる is reached only when kana is not 1. For example, 書く with ShortName 書
            // falls through to the one-character rule and gives 書けない; 実行中, equal to its ShortName,
            // ends in 中 and gives 実行中でない.
            get {
                // 予約済み動詞は置いといて
                if (_FullName.EndsWith("ない")) return null;
                int kana = _FullName.Length - _ShortName.Length;

                // 標準パターン

                if (_FullName.EndsWith("する")) {
                    return _FullName.Substring(0, _FullName.Length - 2) + "しない";
                }
                else if (_FullName.EndsWith("するか")) {
                    return _FullName.Substring(0, _FullName.Length - 3) + "しない";
                }

                if (_FullName.EndsWith("である")) {
                    return _FullName.Substring(0, _FullName.Length - 2) + "ない";
                }
                if (_FullName.EndsWith("じる")) {
                    return _FullName.Substring(0, _FullName.Length - 2) + "じない";
                }
                if (_FullName.EndsWith("げる")) {
                    return _FullName.Substring(0, _FullName.Length - 2) + "がらない";
                }

                if (_FullName.EndsWith("る") || _FullName.EndsWith("り")) {
                    if (kana == 1) {
                        return _FullName.Substring(0, _FullName.Length - 1) + "れない";
                    }
                    else if (_FullName.EndsWith("できる")) {
                        return _FullName.Substring(0, _FullName.Length - 3) + "できない";
                    }
                    else {
                        return _FullName.Substring(0, _FullName.Length - 1) + "らない";
                    }
                }

                if (_FullName.EndsWith("す")) {
                    return _FullName.Substring(0, _FullName.Length - 1) + "せない";
                }

                if (_FullName.EndsWith("い")) {
                    return _FullName.Substring(0, _FullName.Length - 1) + "くない";
                }




                // 1字動詞規則
                if (_ShortName.Length == 1) {
                    if (_FullName.EndsWith("く") && kana == 1) {
                        return _ShortName + "けない";
                    }
                    if (_FullName.EndsWith("む") && kana == 1) {
                        return _ShortName + "まない";
                    }
                    return _ShortName + "てない";
                }

                // 1-5-3規則
                if (_FullName.EndsWith("中") || kana == 1) {
                    return _FullName + "でない";
                }

                // 1-5-4規則
                if (_FullName.EndsWith("可能")) {
                    return _FullName + "でない";
                }

                // 1-5-9規則
                return _FullName + "しない";
            }
        }
        /// <summary>
        /// この動詞のもしも形。
        /// </summary>
        /// <example>
        /// 見る－見れば
        /// </example>
        public string SuppositionName {
            // Only する, するか, げられる and る/り endings get a form. A name already ending in れば, である, a
            // る/り name with kana 1, and every other ending give null. For example, 表示する gives
            // 表示すれば.
            get {
                // 予約済み動詞は置いといて
                if (_FullName.EndsWith("れば")) return null;
                int kana = _FullName.Length - _ShortName.Length;

                if (_FullName.EndsWith("する")) {
                    return _FullName.Substring(0, _FullName.Length - 1) + "れば";
                }
                else if (_FullName.EndsWith("するか")) {
                    return _FullName.Substring(0, _FullName.Length - 2) + "れば";
                }

                if (_FullName.EndsWith("である")) {
                    return null;
                }

                if (_FullName.EndsWith("げられる")) {
                    return _FullName.Substring(0, _FullName.Length - 1) + "れば";
                }

                if (_FullName.EndsWith("る") || _FullName.EndsWith("り")) {
                    if (kana == 1) {
                        return null;
                    }
                    else {
                        return _FullName.Substring(0, _FullName.Length - 1) + "れば";
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// この動詞のどうでなければ形。
        /// </summary>
        public string NotSuppositionName {
            get {
                // Built from NegativeName by dropping its last character, so 書けない gives 書けなければ;
                // null when NegativeName is null.
                string s = NegativeName;
                if (s == null) return null;
                return s.Substring(0, s.Length - 1) + "ければ";
            }
        }
        /// <summary>
        /// この動詞の連体化した形。
        /// </summary>
        /// <example>
        /// 見る－見たもの
        /// </example>
        public string NominalizedName {
            // Follows ConnectName's rules with たもの or だもの endings: 書く with ShortName 書 gives
            // 書いたもの, and 表示する gives 表示したもの.
            get {
                // 予約済み動詞は置いといて
                if (_FullName.EndsWith("である")) return null;
                int kana = _FullName.Length - _ShortName.Length;

                if (_FullName.EndsWith("する")) {
                    return _FullName.Substring(0, _FullName.Length - 2) + "したもの";
                }
                else if (_FullName.EndsWith("る")) {
                    if (kana == 1) {
                        return _FullName.Substring(0, _FullName.Length - 1) + "ったもの";
                    }
                    else {
                        return _FullName.Substring(0, _FullName.Length - 1) + "たもの";
                    }
                }
                else if (_FullName.EndsWith("す")) {
                    return _FullName.Substring(0, _FullName.Length - 1) + "したもの";
                }

                if (kana == 1) {
                    if (_FullName.EndsWith("く")) {
                        return _ShortName + "いたもの";
                    }
                    else if (_FullName.EndsWith("む")) {
                        return _ShortName + "んだもの";
                    }
                    else {
                        return _ShortName + "ったもの";
                    }
                }

                return _ShortName + "したもの";
            }
        }
        /// <summary>
        /// 文として成り立つ末尾文字列
        /// </summary>
        public string EndName {
            // A name ending in する, or differing from its ShortName, is returned as is; a name
            // equal to its ShortName gets する appended, so 表示 gives 表示する.
            get {
                if (_FullName.EndsWith("する")) {
                    return _FullName;
                }
                if (_FullName == _ShortName) {
                    return _FullName + "する";
                }
                return _FullName;
            }
        }

        #region マクロ

        ///<summary>
        /// この動詞が持つ手順のリストを取得します。
        /// </summary>
        [自分から][手順名("手順一覧を","取得")]
        public 手順定義[] 手順一覧を取得() {
            // Only 外部手順定義 and Procedure overloads are included; any other kind is left out.
            List<手順定義> result = new List<手順定義>();
            foreach (手順定義 item in _Overloads) {
                if (item is 外部手順定義) {
                    result.Add(item as 外部手順定義);
                }
                else if (item is Procedure) {
                    result.Add(item as Procedure);
                }
            }
            return result.ToArray();
        }

        ///<summary>
        /// この動詞が持つ助詞のリストを取得します。
        /// </summary>
        [自分から][手順名("助詞一覧を","取得")]
        public string[] 助詞一覧を取得() {
            List<string> result = new List<string>();
            // Calls the virtual EnumerateParticles, so a built-in verb also lists its fixed
            // particles.
            EnumerateParticles(result);
            return result.ToArray();
        }

        #endregion

        /// <summary>
        /// この動詞の名前を文字列表記する。
        /// </summary>
        /// <returns>動詞の短い名前</returns>
        public override string ToString() {
            // Returns the short name, while DisplayName gives the full name.
            return _ShortName;
        }
    }
}
