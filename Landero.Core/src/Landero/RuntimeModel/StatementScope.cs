/*
 * Scope for running a block of statements. It keeps its own constants in aop and passes everything
 * else to the enclosing scope aoq. Non-constant definitions and temporary variables are delegated
 * outward, while constants defined here become local variables of the current procedure. The
 * construct, procedure, object, form scope and cnb properties all read through aoq.
 */
using System.Collections.Generic;
using Landero.Model;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
    /// <summary>
    /// 文実行環境を表し、ステートメントの実行に必要な情報を管理します。
    /// </summary>
    internal class StatementScope : ff
    {
        #region イニシャライザ
        /// <summary>
        /// 新しく文実行環境のインスタンスを初期化します。
        /// </summary>
        /// <param name="engine">スクリプトの実行を担当するエンジン</param>
        internal StatementScope(ScriptEngine engine, dl a, dl b): base(engine,b)
        {
            // aoq is the scope used for delegation, while b goes to the base and supplies aos. aov
            // is one more than b's cnk, for example 3 under a scope whose cnk is 2.
            aoq = a;
            aop = new dm();
            aos = b.aos;
            aov = b.cnk + 1;
        }

        internal ILanderoValue Run(Phrase.CodePhrase code)
        {
            aox(code.Statements);
            return caq;
        }
        #endregion


        #region 変数系

        /// <summary>
        /// 指定したスコープに、変数または定数を定義します。
        /// </summary>
        /// <param name="tok">トークン</param>
        /// <param name="value">値</param>
        /// <param name="isConstant">定数かどうか</param>
        /// <returns>定義した変数</returns>
        internal override PVariable __n59e19706d51d39f66711c265(string name, ILanderoValue value, bool isConstant)
        {
            PVariable p;
            // A variable found here is reassigned. A new non-constant is defined through aoq.ape,
            // so it lands in the enclosing scope rather than in this one, and a new constant is
            // reported through apw with code 122.
            if (__n86e50149658661312a9e0b35(name, out p))
            {
                __n35135aaa6cc23891b40cb3f3(p, value);
            }
            else if (!isConstant)
            {
                p = aoq.ape(name, value, isConstant);
            }
            else
            {
                apw(122, new object[] { name });
            }
            return p;
        }

        /// <summary>
        /// 識別子名から、変数、定数を探します。
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>変数・定数が存在すれば true, それ以外で false</returns>
        public override bool __n86e50149658661312a9e0b35(string name, out PVariable p)
        {
            // Only this block's aop is searched, so variables of outer scopes are not found here.
            return aop.aqh(name, out p);
        }

        /// <summary>
        /// 一時的な変数を定義します。返ってきた変数は動的変数スコープに格納されています
        /// </summary>
        /// <param name="name"></param>
        /// <param name="valueType"></param>
        /// <returns></returns>
        public override PVariable __nd4735e3a265e16eee03f5971(string name, PType valueType, bool isConstant)
        {
            PVariable result;
            // Non-constant temporaries go to the enclosing scope. A constant becomes a
            // PLocalVariable of cmy held in aop, and a name already there yields null.
            if (!isConstant)
            {
                result = aoq.__nd4735e3a265e16eee03f5971(name, valueType, isConstant);
            }
            else if (!aop.aqi(name))//代入しようとしたのち、定数だったならエラー
            {
                result = new PLocalVariable(name, valueType, cmy);

                aop.aqe(result, null);

                //ローカル変数定義の場合は
                cnj.cla.agl(new w(result),result.Name);
            }
            else return null;
            return result;
        }
        #endregion

        internal override void __nf5ca38f748a1d6eaf726b8a4(List<PVariable> container)
        {
            foreach (var t in aop.cno)
            {
                container.Add(t);
            }
            // This block's entries are added first, then the enclosing scopes' entries, so inner
            // names come before outer ones in the list.
            if (aoq != null)
                aoq.__nf5ca38f748a1d6eaf726b8a4(container);
        }

        #region 部門継承
        /// <summary>
        /// Every property below forwards to aoq, so these values match the enclosing scope, and
        /// writes to cnb go there too.
        /// </summary>
        internal override Procedure cmy
        {
            get { return aoq.cmy; }
        }

        public override Construct cmv
        {
            get { return aoq.cmv; }
        }

        internal override PObjectConstruct cmw
        {
            get { return aoq.cmw; }
        }

        internal override FormScope cmx
        {
            get { return aoq.cmx; }
        }

        public override bool cnb
        {
            get { return aoq.cnb; }
            set { aoq.cnb = value; }
        }
        internal override IDeclarationCode cnf
        {
            get { return aoq.cnf; }
        }
        #endregion
    }
}
