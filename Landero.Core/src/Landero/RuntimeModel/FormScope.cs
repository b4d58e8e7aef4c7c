/*
 * Holds the variables of one construct object while its code runs. Declared fields, plus static
 * variables when roadPhase is true, get numbered slots in blj; other fields live in the aop store.
 * Reads, writes, definitions and lookups handle what the construct in blh declares and otherwise
 * fall back to the parent scope aoq, which SetParentScope picks from cTop.coc. Procedure lookup
 * and overload resolution also try the construct first and ask aoq only when that fails or gives
 * less than a full match. The scope also gives the construct and its object to the base class, and
 * it can gather its variables and those of enclosing FormScopes into a list.
 */
using System;
using System.Collections.Generic;

using Landero.Model;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
    /// <summary>
    /// フォーム実行環境を表します。
    /// </summary>
    internal class FormScope : dl
    {
        #region イニシャライザ
        /// <summary>
        /// 新しくフォーム実行環境のインスタンスを初期化します。
        /// </summary>
        internal FormScope(ScriptEngine engine, PObjectConstruct cTop,bool roadPhase)
            : base(engine)
        {
            // Runs before anything else, since every fallback below goes through aoq.
            SetParentScope(engine, cTop.coc);
            bli = cTop;
            blh = cTop.LanderoType as Construct;
            aop=new dm();
            int i = 0;
            // Slot count is the number of fields plus, only when roadPhase is true, the number of
            // static variables. For example, 3 fields and 2 statics give 5 slots with roadPhase,
            // numbered fields 0 to 2 and statics 3 to 4, but only 3 slots without it.
            int fc = (blh.Fields.Count + (roadPhase ? blh.StaticVariables.Count : 0));
            if (fc > 0)
            {
                // Indexes are written into yb on the field variables themselves, in declaration
                // order; when the count is zero, blj is not allocated.
                blj = new ILanderoValue[fc];
                foreach (PFieldVariable fv in blh.Fields)
                    fv.yb = i++;
                if (roadPhase)
                {
                    foreach (PFieldVariable fv in blh.StaticVariables)
                        fv.yb = i++;
                }
            }
        }

        /// <summary>
        /// The parent scope is the object's own cob when it is a PObjectConstruct, else the
        /// engine's avz.cob when avz is set, else null, which stops every fallback.
        /// </summary>
        internal void SetParentScope(ScriptEngine engine, PObject obj)
        {
            if (obj is PObjectConstruct)
            {
                aoq = (obj as PObjectConstruct).cob;
            }
            else if (engine.avz != null)
            {
                aoq = engine.avz.cob;
            }
            else
            {
                aoq = null;
            }
        }
        #endregion


        #region 変数系
        /// <summary>
        /// 指定した変数を取得します。
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="value">値</param>
        /// <returns>値</returns>
        public override bool __naea92132c4cbeb263e6ac2bf(PVariable tok, out ILanderoValue value)
        {
            PFieldVariable scope;

            // Only fields declared on this construct are handled here; everything else goes to the
            // base lookup.
            if (tok.Kind == VariableKind.Field &&
                (scope = tok as PFieldVariable).DeclaringType == blh)
            {
                // A static field read from a non-static object is resolved through the object apk
                // returns for the construct. No object means failure, a different object supplies
                // its own field value, and this same object falls through to the local storage.
                if (scope.IsStatic && !bli.IsStatic)
                {
                    PObject _this = apk(blh);
                    if (_this == null)
                    {
                        value = null; return false;
                    }
                    else if (_this != bli)
                    {
                        value = _this.GetFieldValue(scope);
                        return true;
                    }
                }
                // A yb of -1 marks a field without a slot, whose value lives in aop instead of
                // blj.
                if (scope.yb == -1)
                    value = aop[scope];
                else
                    value = blj[scope.yb];
                return true;
            }
            
            return base.__naea92132c4cbeb263e6ac2bf(tok, out value);
        }

        /// <summary>
        /// 指定したフィールドの値を変更します。
        /// </summary>
        /// <param name="variable">変数</param>
        /// <param name="value">新しい値</param>
        protected override bool __n35135aaa6cc23891b40cb3f3(PVariable tok, ILanderoValue value)
        {
            PFieldVariable scope;

            if (tok.Kind == VariableKind.Field &&
                (scope = tok as PFieldVariable).DeclaringType == blh)
            {
                // Static writes from a non-static object always go through SetFieldValue on the
                // object apk returns, even when it is this object; with no object, the write
                // reports false.
                if (scope.IsStatic && !bli.IsStatic)
                {
                    PObject _this = apk(blh);
                    if (_this != null)
                    {
                        _this.SetFieldValue(scope, value);
                        return true;
                    }
                    return false;
                }
                if (scope.yb == -1)
                    aop[scope] = value;
                else
                {
                    //値が DsReference　または、指すデータが DsReference で、型が一致するならそのまま参照で代入する
                    if (value is ds && dm.aqk(ref value, blj[scope.yb], tok.ValueType))
                        return true;

                    // Reached when value is not a ds or dm.aqk returned false, so the slot is
                    // overwritten.
                    blj[scope.yb] = value;
                }
                return true;
            }

            // Variables this construct does not own are written through the parent's ape; with no
            // parent, the write reports false.
            return aoq != null && aoq.ape(tok, value);
        }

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
            // Definition order: a variable known here is assigned, then one the parent knows is
            // assigned there, then a new non-constant becomes a field of blh; a new constant is
            // reported through apw with code 122.
            if (__n86e50149658661312a9e0b35(name, out p))
            {
                __n35135aaa6cc23891b40cb3f3(p, value);
            }
            else if (aoq != null && aoq.__n86e50149658661312a9e0b35(name, out p))
            {
                aoq.ape(p, value);
            }
            else if (!isConstant)
            {
                // The new field is declared on blh with a null value type and is kept only in aop,
                // not in blj.
                p = new PFieldVariable(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, blh);

                aop.aqe(p, value);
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
            // Lookup order is declared fields, then aop, then static variables; the parent scope
            // is not searched here.
            if (!blh.Fields.TryGetVariable(name, out p))
            {
                if (!aop.aqh(name, out p))
                {
                    if (!blh.StaticVariables.TryGetVariable(name, out p))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 一時的な変数を定義します。返ってきた変数は動的変数スコープに格納されています
        /// </summary>
        /// <param name="name"></param>
        /// <param name="valueType"></param>
        /// <returns></returns>
        public override PVariable __nd4735e3a265e16eee03f5971(string name, PType valueType, bool isConstant)
        {

            // A name already present in aop yields null, and nothing is added.
            if (aop.aqi(name))//代入しようとしたのち、定数だったならエラー
            {
                return null;
            }

            // The temporary is a read-write field declared on cmv, which is blh, and it starts
            // with a null value in aop.
            var wari1v = new PFieldVariable(name, valueType, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, cmv);

            aop.aqe(wari1v, null);

            return wari1v;
        }
        #endregion


        public System.EventHandler CreateEventHandler(Procedure procedure)
        {
            // Both handler kinds are obtained from an fe made with this scope and the procedure.
            return new fe(this, procedure).cao();
        }
        public LanderoEventHandler CreateLanderoEventHandler(Procedure procedure)
        {
            return new fe(this, procedure).cap();
        }

        #region  オーバーロード解決系
        public override bool __n76a50887d8f1c2e930175542(string procName, out Procedure procDecl)
        {
            // Procedures declared on the construct win; otherwise the parent is asked, and with no
            // parent the result is false with null.
            if (blh.Procedures.ahf(procName, out procDecl))
            {
                return true;
            }
            else if (aoq != null)
            {
                return aoq.__n76a50887d8f1c2e930175542(procName, out procDecl);
            }
            procDecl = null;
            return false;
        }

        /// <summary>
        /// 指定したオーバーロード情報から、メソッドを解決します。
        /// </summary>
        /// <param name="overloadInfo">オーバーロード情報</param>
        /// <param name="methodInfo">メソッド情報</param>
        /// <returns>マッチレベル</returns>
        public override MatchLevel __n9f14025af0065b30e47e23eb(IProcedurePrototype over, out PMethodInfo outMeth)
        {
            //保存用
            OverloadCollection sv = new OverloadCollection();

            //解決してみる
            var r = cmv.__n4fc82b26aecb47d2868c4efb(over, sv, false);

            //完全に一致したかを格納：
            bool met = sv.Count == 1;

            //解決できなかったら
            if (r != MatchLevel.Full)
            {
                //標準スコープから探してみる
                MatchLevel ml2;
                // Reached when the construct gave no full match; with no parent, this counts as a
                // mismatch.
                if (aoq != null)
                {
                    ml2 = aoq.__n9f14025af0065b30e47e23eb(over, out outMeth);
                }
                else
                {
                    ml2 = MatchLevel.Mismatch;
                    outMeth = null;
                }

                if (ml2 != MatchLevel.Mismatch)//外部で見つかった。
                {
                    // A full match from the parent replaces every candidate found on the
                    // construct. A partial one is added unless sv.ahm reports it, and in both
                    // cases r takes the parent's level.
                    if (ml2 == MatchLevel.Full)
                    {
                        sv.Clear();
                    }
                    r = ml2;
                    if (!sv.ahm(outMeth))
                        sv.Add(outMeth);
                }
            }

            //対象が1つならそのままだし
            if (sv.Count == 1 || met)
            {
                // One candidate, or a single one from the construct alone (met), is returned. With
                // one partial match on the construct and another from the parent, met keeps the
                // construct's candidate while r carries the parent's level. Two partial matches
                // from the construct and a parent mismatch give two candidates, so the result is
                // null with Mismatch.
                outMeth = sv[0];
            }
            else
            {
                outMeth = null;
                r = MatchLevel.Mismatch;
            }

            return r;
        }
        #endregion

        #region 部門継承
        /// <summary>
        /// These overrides give the base class the construct and its object: cnf and cmv return
        /// blh, cmy its EntryCode, and cmw the object bli.
        /// </summary>
        internal override IDeclarationCode cnf
        {
            get { return blh; }
        }

        internal override Procedure cmy
        {
            get { return blh.EntryCode; }
        }

        public override Construct cmv
        {
            get { return blh; }
        }

        internal override PObjectConstruct cmw
        {
            get { return bli; }
        }
        #endregion



        /// <summary>
        /// Adds declared fields, then static variables, then the entries of cmu.cno, and recurses
        /// only when the parent is another FormScope, so a parent of any other kind contributes
        /// nothing.
        /// </summary>
        internal override void __nf5ca38f748a1d6eaf726b8a4(List<PVariable> container)
        {
            foreach (var f in blh.Fields)
            {
                container.Add(f);
            }

            foreach (var f in blh.StaticVariables)
            {
                container.Add(f);
            }

            foreach (var t in cmu.cno)
            {
                container.Add(t);
            }

            if (aoq is FormScope)
            {
                var g = aoq as FormScope;
                g.__nf5ca38f748a1d6eaf726b8a4(container);
            }
        }
    }
}
