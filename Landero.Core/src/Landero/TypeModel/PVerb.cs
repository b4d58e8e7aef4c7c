using System;
using System.Collections.Generic;
using Landero.Model;

namespace Landero.TypeModel
{
    /// <summary>
    /// 動詞の定義を表します。
    /// </summary>
    [種類("動詞定義")]
    public class 動詞語 : ILanderoClass
    {
        readonly OverloadCollection methods;
        readonly string shortName;
        readonly string fullName;
        string yomigana;

        /// <param name="name">動詞の基本形。</param>
        /// <exception cref="ArgumentNullException">引数<paramref name="name"/>が<see langword="null"/>です。</exception>
        internal 動詞語(string fullName, string name, string yomigana)
        {
            // Empty names are rejected as well as null, because the conjugation properties slice
            // fullName by the length of this stem and need a non-empty base form.
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            this.methods = new OverloadCollection();
            this.shortName = name;
            this.yomigana = yomigana;
            this.fullName = fullName;
        }

        /// <summary>
        /// Adding is idempotent: the same method info is kept only once, so repeated registration
        /// does not create duplicate overloads.
        /// </summary>
        internal void AddOverload(手順定義 overload)
        {
            if (methods.Contains(overload)) return;
            methods.Add(overload);
        }

        internal virtual bool HasParticle(string s)
        {
            foreach (手順定義 mi in methods)
            {
                foreach (IComplement comple in mi.Complements)
                {
                    // Particle complements that also implement IAttributiveComplement are skipped, so
                    // a particle that only a default complement supplies does not count as one the
                    // verb accepts.
                    if (comple is 実補語定義 && !(comple is IAttributiveComplement))
                    {
                        実補語定義 pc = comple as 実補語定義;
                        if (pc.Particle.Contains(s))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any overload has a formal complement whose name equals s
        /// exactly; the flag stops both loops at the first match.
        /// </summary>
        internal virtual bool HasFormalComplement(string s)
        {
            bool exitFlag = false;
            foreach (手順定義 mi in methods)
            {
                foreach (IComplement comple in mi.Complements)
                {
                    if (comple is 形式補語定義)
                    {
                        形式補語定義 fc = comple as 形式補語定義;
                        exitFlag = (fc.NamePart == s);
                        if (exitFlag)
                        {
                            break;
                        }
                    }
                }
                if (exitFlag)
                {
                    break;
                }
            }

            return exitFlag;
        }

        /// <summary>
        /// Only a reserved verb of the given kind matches; an ordinary verb never does.
        /// </summary>
        internal virtual bool IsMatch(ReservedVerbs type)
        {
            return false;
        }

        /// <summary>
        /// 属する<see cref="Overloads"/>プロパティ内の全ての手順定義の助詞補語の助詞を、
        /// <paramref name="list"/>に追加します。
        /// </summary>
        /// <param name="list">助詞補語の格納先。</param>
        public virtual void EnumerateParticles(List<string> list)
        {
            foreach (手順定義 js in methods)
            {
                IComplement[] cjarray = js.Complements;
                // Complements may be null for some method infos, so overloads without a complement
                // array contribute nothing.
                if (cjarray != null)
                {
                    for (int i = 0; i < cjarray.Length; i++)
                    {
                        IComplement c = cjarray[i];
                        if (c is 実補語定義)
                        {
                            実補語定義 ic = c as 実補語定義;
                            // Names are appended as AddNamesTo produces them; this base method
                            // does no duplicate check of its own.
                            ic.Particle.AddNamesTo(list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 自分自身を参照する全ての<see cref="手順定義"/>オブジェクトを取得します。
        /// </summary>
        /// <returns>
        /// <see cref="手順定義"/>コレクション。
        /// </returns>
        public IList<手順定義> GetMethodInfos()
        {
            // The live collection is returned, not a copy, so callers see later AddOverload calls
            // and can change it.
            return methods;
        }

        /// <summary>
        /// このメンバーが条件に一致して見えるか確認します。
        /// </summary>
        /// <param name="target">最大公約数となる範囲。</param>
        /// <returns><see langword="true"/>なら条件に一致します。<see langword="false"/>ならマッチしません。</returns>
        public virtual bool IsVisible(VisibilityTarget target)
        {
            // The base verb is visible to every target; subclasses narrow this.
            return true;
        }

        /// <summary>
        /// 動詞が持つ<see cref="手順定義"/>オブジェクトのコレクションを取得します。
        /// </summary>
        /// <value>
        /// 動詞定義が定義している手順定義。
        /// </value>
        public OverloadCollection Overloads
        {
            get { return methods; }
        }

        /// <summary>
        /// 文章内で使用される省略名を取得します。
        /// </summary>
        /// <remarks>
        /// 活用をしていない基本名称のみが示されているので、
        /// 和文として出力する場合はそのまま使用しない方が安全です。
        /// 完全名は<see cref="FullName"/>プロパティで取得します。
        /// また、この値はオーバーロードとして並立している他の動詞定義と一致することがあります。
        /// このプロパティはコード補完の識別用として使用してください。
        /// メンバー名等の識別用としては使用しないでください。
        /// </remarks>
        /// <value>
        /// 動詞の基本名称。
        /// </value>
        public string ShortName
        {
            get { return shortName; }
        }

        /// <summary>
        /// ドキュメント上で表わされている名称を取得します。
        /// </summary>
        /// <remarks>
        /// また、この値はオーバーロードとして並立している他の動詞定義と一致することがあります。
        /// このプロパティはコード補完の識別用として使用してください。
        /// メンバー名等の識別用としては使用しないでください。
        /// </remarks>
        public string FullName
        {
            get { return fullName; }
        }

        /// <summary>
        /// プロパティウィンドウに表示される表し名を取得します。
        /// </summary>
        [設定項目("名前")]
        public string DisplayName
        {
            get { return fullName; }
        }

        /// <summary>
        /// 漢字の読み仮名を取得します。基本形を対象とします。
        /// </summary>
        public string Yomigana
        {
            get { return yomigana; }
            set { yomigana = value; }
        }

        /// <summary>
        /// The characters fullName adds to shortName; a 一段 verb of one kanji (得る, read える) shows no okurigana
        /// before る, so its reading tells it from 取る: its te-form and past are 得て, 得た.
        /// </summary>
        int Offset
        {
            get { return yomigana != null && yomigana.Length > 1 && yomigana.EndsWith("る") && fullName.Length - shortName.Length == 1 && "いきしちにひみりぎじびぴえけせてねへめれげぜでべぺ".IndexOf(yomigana[yomigana.Length - 2]) >= 0 ? 2 : fullName.Length - shortName.Length; }
        }

        /// <summary>
        /// Builds the te-form from fullName. The offset is the number of characters fullName adds
        /// to shortName, so an offset of 1 means a single kana ending on the stem. For example,
        /// with fullName "取る" and shortName "取", the offset is 1, giving "取って"; with "食べる" and
        /// "食", the offset is 2, giving "食べて".
        /// </summary>
        internal string TermName
        {
            get
            {
                // Copula forms ending in "である" have no te-form here, so null is returned and
                // callers must handle it.
                if (fullName.EndsWith("である")) return null;
                int offset = Offset;
                // "する" is checked before the plain "る" rule, so "実行する" becomes "実行して" rather than
                // falling into the "る" branches.
                if (fullName.EndsWith("する"))
                {
                    return fullName.Substring(0, fullName.Length - 2) + "して";
                }
                if (fullName.EndsWith("る"))
                {
                    if (offset == 1)
                    {
                        return fullName.Substring(0, fullName.Length - 1) + "って";
                    }
                    return fullName.Substring(0, fullName.Length - 1) + "て";
                }
                // A name in the continuative form of a す verb (繰り返し) goes on as that verb: 繰り返して.
                if (fullName.EndsWith("し") && offset == 1)
                {
                    return fullName + "て";
                }
                if (fullName.EndsWith("す"))
                {
                    return fullName.Substring(0, fullName.Length - 1) + "して";
                }
                if (offset == 1)
                {
                    if (fullName.EndsWith("く"))
                    {
                        return shortName + "いて";
                    }
                    if (fullName.EndsWith("む"))
                    {
                        return shortName + "んで";
                    }
                    return shortName + "って";
                }
                // Any other ending with a longer offset is treated like a suru-noun stem.
                return shortName + "して";
            }
        }

        /// <summary>
        /// Builds the negative form. Null is returned when fullName is already negative (it ends in
        /// "ない"). The order of the checks matters, because the longer endings must be tested before
        /// "る".
        /// </summary>
        internal string NotTerm
        {
            get
            {
                if (fullName.EndsWith("ない")) return null;
                int offset = fullName.Length - shortName.Length;
                if (fullName.EndsWith("する"))
                {
                    return fullName.Substring(0, fullName.Length - 2) + "しない";
                }
                // This branch is reached only for names ending in "するか", since plain "する" was
                // handled above. For example, "存在するか" becomes "存在しない".
                if (fullName.EndsWith("するか"))
                {
                    return fullName.Substring(0, fullName.Length - 3) + "しない";
                }
                if (fullName.EndsWith("である"))
                {
                    return fullName.Substring(0, fullName.Length - 2) + "ない";
                }
                // "げる" is tested before the general "る" rule, so "上げる" becomes "上がらない".
                if (fullName.EndsWith("げる"))
                {
                    return fullName.Substring(0, fullName.Length - 2) + "がらない";
                }
                if (fullName.EndsWith("る") || fullName.EndsWith("り"))
                {
                    if (offset == 1)
                    {
                        return fullName.Substring(0, fullName.Length - 1) + "れない";
                    }
                    else
                    {
                        // With an offset other than 1, "できる" names become "できない" instead of
                        // getting "らない".
                        if (fullName.EndsWith("できる"))
                        {
                            return fullName.Substring(0, fullName.Length - 3) + "できない";
                        }
                        return fullName.Substring(0, fullName.Length - 1) + "らない";
                    }
                }
                if (fullName.EndsWith("す"))
                {
                    return fullName.Substring(0, fullName.Length - 1) + "せない";
                }
                // Names ending in "い" are conjugated like adjectives. For example, "大きい" becomes
                // "大きくない".
                if (fullName.EndsWith("い"))
                {
                    return fullName.Substring(0, fullName.Length - 1) + "くない";
                }
                // One-character stems are handled separately. For example, "書く" with stem "書"
                // becomes "書けない".
                if (shortName.Length == 1)
                {
                    if (fullName.EndsWith("く") && offset == 1)
                    {
                        return shortName + "けない";
                    }
                    if (fullName.EndsWith("む") && offset == 1)
                    {
                        return shortName + "まない";
                    }
                    return shortName + "てない";
                }
                else
                {
                    // For multi-character stems, names ending in "中" or with an offset of 1 get
                    // "でない" appended to the whole name.
                    if (fullName.EndsWith("中") || offset == 1)
                    {
                        return fullName + "でない";
                    }
                    if (fullName.EndsWith("可能"))
                    {
                        return fullName + "でない";
                    }
                    return fullName + "しない";
                }
            }
        }

        /// <summary>
        /// 文として成り立つ末尾の形です。送りがなの無い名前（「表示」）には「する」を付けます。
        /// </summary>
        internal string EndName
        {
            get { return fullName == shortName ? fullName + Words.する : fullName; }
        }

        /// <summary>
        /// Builds the past form followed by "もの". The branch order mirrors TermName, and copula
        /// names again return null.
        /// </summary>
        internal string ThingName
        {
            get
            {
                if (fullName.EndsWith("である")) return null;
                // A name in the past form (割った) or in this form already (引いたもの) needs no ending of its own.
                if (fullName.EndsWith("もの")) return fullName;
                if (fullName.EndsWith("た")) return fullName + "もの";
                int offset = Offset;
                if (fullName.EndsWith("する"))
                {
                    return fullName.Substring(0, fullName.Length - 2) + "したもの";
                }
                if (fullName.EndsWith("る"))
                {
                    if (offset == 1)
                    {
                        return fullName.Substring(0, fullName.Length - 1) + "ったもの";
                    }
                    return fullName.Substring(0, fullName.Length - 1) + "たもの";
                }
                // A name in the continuative form of a す verb (繰り返し) goes on as that verb: 繰り返したもの.
                if (fullName.EndsWith("し") && offset == 1)
                {
                    return fullName + "たもの";
                }
                if (fullName.EndsWith("す"))
                {
                    return fullName.Substring(0, fullName.Length - 1) + "したもの";
                }
                if (offset == 1)
                {
                    if (fullName.EndsWith("く"))
                    {
                        return shortName + "いたもの";
                    }
                    if (fullName.EndsWith("ぐ"))
                    {
                        return shortName + "いだもの";
                    }
                    if (fullName.EndsWith("む") || fullName.EndsWith("ぶ") || fullName.EndsWith("ぬ"))
                    {
                        return shortName + "んだもの";
                    }
                    return shortName + "ったもの";
                }
                return shortName + "したもの";
            }
        }

        /// <summary>
        /// 自分自身を参照する全ての手順情報メタオブジェクトを取得します。
        /// </summary>
        /// <returns>
        /// 参照手順情報コレクション。
        /// </returns>
        [手順名("手順一覧を", "取得"), 自分("から")]
        public 手順定義[] 手順一覧を取得()
        {
            List<手順定義> list = new List<手順定義>();
            foreach (手順定義 mi in methods)
            {
                // Only plugin methods and Procedure instances are listed; other 手順定義 kinds
                // are left out of the result.
                if (mi is 外部手順定義)
                {
                    list.Add((mi as 外部手順定義));
                }
                else if (mi is Landero.Model.Procedure)
                {
                    list.Add((mi as Landero.Model.Procedure));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 動詞に使われている全ての助詞の基本形を列挙します。
        /// </summary>
        /// <returns>
        /// 助詞の基本形。
        /// </returns>
        [手順名("助詞一覧を", "取得"), 自分("から")]
        public string[] 助詞一覧を取得()
        {
            List<string> list = new List<string>();
            // Subclasses that override EnumerateParticles add their own particles to this list.
            EnumerateParticles(list);
            return list.ToArray();
        }

        /// <returns>動詞の名前。</returns>
        public override string ToString()
        {
            return this.shortName;
        }
    }
}
