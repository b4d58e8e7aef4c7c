/*
 * Exposes an actual argument of a user procedure: the name and type name of its variable, its type
 * as a 型情報, and its particle. Reads and writes go to the wrapped UserActualParticleParameter and
 * its Variable. The 型 getter looks its wrapper up through cacheList on each read.
 */
using System;
using Landero.TypeModel;
using Landero.Model;

namespace Landero.CoreLibrary
{
    [種類(LoadMode = ClassLoadMode.Disable)]
    /// <summary>
    /// ユーザ実補語定義のクラスです。
    /// </summary>
    public class ユーザ実補語定義 : ユーザ補語定義
    {
        WarpperCacheCollection cacheList;
        UserActualParticleParameter parameter;

        /// <summary>
        /// 新しくユーザ実補語定義のインスタンスを初期化します。
        /// </summary>
        internal ユーザ実補語定義(UserActualParticleParameter parameter, WarpperCacheCollection cacheList)
            : base(parameter)
        {
            this.parameter = parameter;
            this.cacheList = cacheList;
        }

        /// <summary>
        /// 実引数名を取得/設定します。
        /// </summary>
        /// <value>引数名</value>
        public string 名前
        {
            // With no variable the name reads as an empty string; the setter has no such check and
            // needs Variable to be set.
            get { return parameter.Variable != null ? parameter.Variable.Name : ""; }
            set { parameter.Variable.Name = value; }
        }

        /// <summary>
        /// 型名を取得/設定します。
        /// </summary>
        /// <value>引数名</value>
        public string 型名
        {
            // Unlike 名前, this getter reads Variable without a null check, so it needs a variable
            // to be present.
            get { return parameter.Variable.ValueType.Name; }
        }

        /// <summary>
        /// 実引数の型を取得/設定します。
        /// </summary>
        /// <value>型</value>
        public 型情報 型
        {
            get { return cacheList.bmr(parameter.ValueType); }
            set
            {
                // A null type is passed to ii as null; otherwise the PType held inside the 型情報 is
                // passed.
                if (value != null)
                    parameter.Variable.ii(value.PType);
                else
                    parameter.Variable.ii(null);
            }
        }

        /// <summary>
        /// 実引数に設定されている助詞を取得/設定します。
        /// </summary>
        /// <value>助詞</value>
        public string 助詞
        {
            get { return parameter.Particle.Text; }
            // The setter replaces the particle with one that PParticle.Create builds from the
            // given text.
            set { parameter.Particle = PParticle.Create(value); }
        }
    }
}
