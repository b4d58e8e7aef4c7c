/*
 * Exposes the receiver complement of a user procedure, with a read-write name and particle and a
 * read-only type name. Every read and write goes straight to the wrapped UserReceiverComplement,
 * so a change is seen by anything else holding that complement.
 */
using System;
using Landero.TypeModel;
using Landero.Model;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// 補語定義のクラスです。
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Disable)]
    public class ユーザ主補語定義 : ユーザ補語定義
    {
        UserReceiverComplement parameter;

        /// <summary>
        /// 新しく補語定義のインスタンスを初期化します。
        /// </summary>
        internal ユーザ主補語定義(UserReceiverComplement parameter)
            : base(parameter)
        {
            this.parameter = parameter;
        }

        /// <summary>
        /// 助詞名を取得/設定します。
        /// </summary>
        /// <value>助詞名</value>
        public string 名前
        {
            get { return parameter.ParameterName; }
            // Renaming goes through SetParameterName rather than by assigning ParameterName.
            set { parameter.SetParameterName(value); }
        }

        /// <summary>
        /// 型名を取得/設定します。
        /// </summary>
        /// <value>型名</value>
        public string 型
        {
            get { return parameter.ValueType.Name; }
        }

        /// <summary>
        /// 助詞を取得/設定します。
        /// </summary>
        /// <value>助詞</value>
        public string 助詞
        {
            get { return parameter.Particle.Text; }
            // The setter replaces the particle with a new one that PParticle.Create builds from
            // the text.
            set { parameter.Particle = PParticle.Create(value); }
        }
    }
}
