/*
 * Describes a built-in verb. Besides the procedures held by the base verb, it carries a fixed
 * particle list, used by HasParticle and EnumerateParticles, and a separate display list, used by
 * HasNamePart and GetFormalComplements. A flag alone decides its visibility.
 */
using System.Collections.Generic;
using System;

namespace Landero.TypeModel {
    /// <summary>
    /// 組み込み動詞を表します。
    /// </summary>
    [非表示]
    public class 予約済み動詞定義 : 動詞定義 {
        public readonly ReservedVerbs VerbType;

        private readonly string[] _formalComplements;
        private readonly string[] _formalComplements_Disp;
        private bool _showInCodeAssist = true;

        /// <summary>
        /// This form has an empty display list, so HasNamePart relies on the base check and
        /// GetFormalComplements returns an empty array.
        /// </summary>
        internal 予約済み動詞定義(ReservedVerbs verbType, string name, string par, params string[] ct)
            : base(name, VerbNameHelper.GetShortName(name), par) {
            VerbType = verbType;
            _formalComplements = ct;
            _formalComplements_Disp = new string[0];
        }

        internal 予約済み動詞定義(ReservedVerbs verbType, string name, string par, string[] ct, string[] ct_dis)
            : base(name, VerbNameHelper.GetShortName(name), par) {
            VerbType = verbType;
            _formalComplements = ct;
            _formalComplements_Disp = ct_dis;
        }

        internal override bool HasParticle(string particleName) {
            return base.HasParticle(particleName) || Array.IndexOf<string>(_formalComplements, particleName) != -1;
        }
        internal override bool HasNamePart(string text) {
            return base.HasNamePart(text) || Array.IndexOf<string>(_formalComplements_Disp, text) != -1;
        }

        /// <summary>
        /// The target is ignored; visibility depends only on the ShowInCodeAssist flag, which is
        /// true by default.
        /// </summary>
        public override bool IsVisible(VisibilityTarget target) {
            return _showInCodeAssist;
        }

        /// <summary>
        /// Fixed particles are appended after the base ones, skipping any already in the list.
        /// </summary>
        public override void EnumerateParticles(List<string> list) {
            base.EnumerateParticles(list);
            // 固有助詞の追加
            for (int i = 0; i < _formalComplements.Length; i++) {
                if (!list.Contains(_formalComplements[i])) {
                    list.Add(_formalComplements[i]);
                }				
			}
		}

        /// <summary>
        /// Returns the display list array itself rather than a copy.
        /// </summary>
        public string[] GetFormalComplements() {
            return _formalComplements_Disp;
        }

        /// <summary>
        /// この動詞をコードアシスト時に表示するか示す値を取得または設定します。
        /// </summary>
        public bool ShowInCodeAssist {
            get { return _showInCodeAssist; }
            set { _showInCodeAssist = value; }
        }
    }
}
