/*
 * Binds a call's prototype, the parsed shape of the call, to the procedure chosen for it. Create
 * asks the lookup to match the prototype and, by the match state, builds a static call with one
 * procedure, a dynamic call with candidate overloads, or a ParticalCallExpression when one
 * complement is missing; any other state gives null. Subclasses supply MethodInfo, from which
 * GetPType takes the return type, while the phrases, and through them the text and range, come
 * from the prototype.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 呼び出しの形 (<see cref="IPrototypeExpression"/>) に、解析時に選んだ手順を結び付けた手順呼び出し式です。
    /// 手順が一つに決まれば <see cref="StaticCallExpression"/>、実行時まで決まらなければ <see cref="DynamicCallExpression"/> です。
    /// </summary>
    public abstract class ProcedureCallExpression : PhraseContainer, IItReferedPhrase, IExpressionPhrase
    {
        /// <summary>
        /// 呼び出しの形です。
        /// </summary>
        protected readonly IPrototypeExpression protoExpr;

        private bool isRefered;

        protected ProcedureCallExpression(IPrototypeExpression expression)
        {
            protoExpr = expression;
        }

        /// <summary>
        /// 呼び出しの形を元に、呼び出す手順を選んで手順呼び出し式を作ります。
        /// 手順が一つに決まれば静的呼び出し、候補が残れば動的呼び出し、補語が一つ足りなければ続き呼出式です。
        /// どの手順にも合わなければ null を返します。
        /// </summary>
        internal static ProcedureCallExpression Create(IPrototypeExpression prototype, App.Delegates.IProcedureLookup lookup)
        {
            手順定義 procedure;
            // procedure is set only when the lookup settled on one, and it can be null even for
            // PerfectMatch.
            MatchState state = lookup.MatchProcedure(prototype, out procedure);
            switch (state)
            {
                case MatchState.PerfectMatch:
                    if (procedure != null)
                    {
                        return new StaticCallExpression(prototype, procedure);
                    }
                    // With a perfect match but no single procedure, every overload of the verb
                    // that matches the prototype becomes a candidate.
                    return new DynamicCallExpression(prototype, prototype.PVerb.Overloads.Matches(prototype));

                case MatchState.Match:
                    // The argument types are not known well enough here; the procedure is chosen
                    // again at run time among the candidates.
                    OverloadCollection candidates = new OverloadCollection();
                    // A procedure found by the lookup becomes the only candidate; otherwise all
                    // matching overloads are used.
                    if (procedure != null)
                    {
                        candidates.Add(procedure);
                    }
                    else
                    {
                        candidates.AddRange(prototype.PVerb.Overloads.Matches(prototype));
                    }
                    return new DynamicCallExpression(prototype, candidates);

                case MatchState.MissingOne:
                    return new ParticalCallExpression(prototype, prototype.PVerb.Overloads.Matches(prototype));

                // Any other state means no procedure fits, and the caller receives null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// 呼び出しの形を取得します。
        /// </summary>
        public IPrototypeExpression Expression
        {
            get { return protoExpr; }
        }

        /// <summary>
        /// 呼び出す手順を取得します。実行時まで決まらないときは null です。
        /// </summary>
        public abstract 手順定義 MethodInfo { get; }

        /// <summary>
        /// 呼び出しの形を構成する句を取得します。
        /// </summary>
        public override IPhrase[] Phrases
        {
            get
            {
                // A container prototype lends its own array, so replacing a phrase here edits the
                // prototype's phrases. Any other prototype is wrapped in a new one-element array
                // on each get.
                if (protoExpr is IPhraseContainer)
                {
                    return (protoExpr as IPhraseContainer).Phrases;
                }
                return new IPhrase[] { protoExpr };
            }
        }

        /// <summary>
        /// 手順の戻り値の型を返します。手順が決まらなければ null です。
        /// </summary>
        public override PType GetPType()
        {
            手順定義 method = MethodInfo;
            // A call resolved only at run time therefore has no type when it is parsed.
            if (method == null)
            {
                return null;
            }
            return method.ReturnValueType;
        }

        #region IItReferedPhrase

        public bool IsRefered
        {
            get { return isRefered; }
        }

        public void SetRefered()
        {
            // Once set, the flag stays true; nothing here clears it.
            isRefered = true;
        }

        #endregion

        public override string ToString()
        {
            return string.Format("{0} [{1}]", Text, GetType().Name);
        }
    }
}
