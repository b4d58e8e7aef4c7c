/*
 * Defines a reserved verb whose particles and formal complement names come as fixed lists at
 * construction, in addition to any found in overloads added to it. HasParticle and
 * HasFormalComplement first ask the base class, which scans the overloads, then fall back to these
 * lists. IsMatch compares the reserved kind, and one flag drives both IsVisible and
 * ShowInCodeAssist.
 */
using System.Collections.Generic;

namespace Landero.TypeModel
{
    /// <summary>
    /// 予約された動詞定義を表わします。
    /// </summary>
    [非表示]
    public class 予約動詞語 : 動詞語
    {
        /// <summary>
        /// 動詞の種類を取得します。
        /// </summary>
        public readonly ReservedVerbs VerbType;

        string[] particles;
        string[] fmNames;
        bool visible = true;

        /// <summary>
        /// The short name is derived from fullName by Conjugation.GetStem, and termination is
        /// passed into the base class's reading (Yomigana) slot.
        /// </summary>
        internal 予約動詞語(ReservedVerbs type, string fullName, string termination, params string[] particles)
            : base(fullName, Conjugation.GetStem(fullName), termination)
        {
            this.VerbType = type;
            this.particles = particles;
            // This constructor takes no formal complement names; an empty array keeps
            // Array.IndexOf in HasFormalComplement from receiving null.
            this.fmNames = new string[0];
        }

        internal 予約動詞語(ReservedVerbs type, string fullName, string termination, string[] cts, string[] fcts)
            : base(fullName, Conjugation.GetStem(fullName), termination)
        {
            this.VerbType = type;
            this.particles = cts;
            this.fmNames = fcts;
        }

        internal override bool HasParticle(string s)
        {
            if (base.HasParticle(s))
            {
                return true;
            }
            return System.Array.IndexOf(this.particles, s) != -1;
        }

        internal override bool HasFormalComplement(string s)
        {
            if (base.HasFormalComplement(s))
            {
                return true;
            }
            return System.Array.IndexOf(this.fmNames, s) != -1;
        }

        internal override bool IsMatch(ReservedVerbs type)
        {
            return this.VerbType == type;
        }

        /// <inheritdoc />
        public override bool IsVisible(VisibilityTarget target)
        {
            // The target is ignored, so a hidden reserved verb is hidden from every target.
            return visible;
        }

        /// <inheritdoc />
        public override void EnumerateParticles(List<string> list)
        {
            base.EnumerateParticles(list);
            // Fixed particles are appended after the overload ones and skipped when already
            // present in list, including entries that were there before the call.
            for (int i = 0; i < this.particles.Length; i++)
            {
                if (!list.Contains(particles[i]))
                {
                    list.Add(particles[i]);
                }
            }
        }

        /// <summary>
        /// この予約動詞が受け取る形式補語の名前を取得します。
        /// </summary>
        /// <returns>形式補語名の文字列配列。</returns>
        public string[] GetFormalComplements()
        {
            // Returns the stored array itself, so a caller that changes it also changes later
            // HasFormalComplement results.
            return this.fmNames;
        }

        /// <summary>
        /// コード補完に使われる場合や手順名一覧を列挙する場合に予約動詞を対象に含むかどうかを取得または設定します。
        /// </summary>
        public bool ShowInCodeAssist
        {
            get { return visible; }
            set { visible = value; }
        }
    }
}
