/*
 * Parses a script's expressions and verb calls inside a partial ScriptParser class. Operators are
 * read by a chain of methods, one per precedence level: range, shift, additive operand,
 * multiplicative, power, unary, static access, then postfix. Each level calls the next one down
 * for its operands and returns early at a statement end or a pending verb phrase. The instance
 * field ampersandMinLevel decides which sign, concatenation, multiplication and power operators
 * each level accepts. A receiver call of the form 「受け手：…」 sets receiverPhrases,
 * receiverInComplement and receiverWord around its verb parse and restores them afterwards;
 * TakesFormalComplement reads them while MatchVerbPhrases decides how many stacked complements the
 * verb consumes.
 */
namespace Landero.Parser
{
    using App.Delegates;
    using KeywordRules;
    using Landero.Model;
    using Landero.Model.Phrase;
    using Landero.Model.Statement;
    using Landero.TypeModel;
    using Resources;
    using Rules;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 構文解析を行うパーサです。
    /// </summary>
    public sealed partial class ScriptParser
    {
        /// <summary>
        /// 変数名を受け取る補語に指定された句を変数に置き換えます。
        /// </summary>
        /// <param name="callExpression">メソッド呼び出し式句。</param>
        /// <param name="context">解析コンテキスト。</param>
        private void ReplaceVariableNameArguments(IPrototypeExpression callExpression, OverloadCollection overloads, IVariableStore context)
        {
            // Used as a set of particles. A particle is added when any overload's complement at
            // that particle takes a PVariableName, and a particle is added only once however many
            // overloads declare it; the bool value is never read.
            var variables = new Dictionary<IPParticle, bool>();
            // Holds the call's phrase at the first PTypeName complement found, in overload and
            // complement order. Once it is set, later overloads cannot replace it.
            IPhrase typePhrase = null;
            foreach (var overload in overloads)
            {
                foreach (var c in overload.Complements)
                {
                    if (c is 実補語定義)
                    {
                        var ic = c as 実補語定義;
                        // A particle already recorded as a variable name falls through to the
                        // PTypeName test below, so the else-if is reached for both new and
                        // repeated particles.
                        if (typeof(PVariableName).IsAssignableFrom(ic.ManagedValueType)
                            && !variables.ContainsKey(ic.Particle))
                        {
                            variables[ic.Particle] = true;
                        }
                        // The part a container makes (「帳へ表紙というタブページを作る」) types the variable it is named by.
                        else if (typeof(PTypeName).IsAssignableFrom(ic.ManagedValueType) && typePhrase == null)
                        {
                            // TryGetPhrase leaves typePhrase null when the call has no phrase at
                            // that particle, so a later overload's PTypeName complement can still
                            // supply it.
                            callExpression.TryGetPhrase(ic.Particle, out typePhrase);
                        }
                    }
                }
            }

            // Runs only after every overload has been scanned, so typePhrase is final before any
            // variable is created and each variable is typed the same way.
            foreach (var v in variables)
            {
                IPhrase phrase;
                // Only literal phrases that are not already variable tokens are rewritten; a
                // phrase already bound to a variable, or a phrase missing from the call, is
                // skipped.
                if (callExpression.TryGetPhrase(v.Key, out phrase)
                    && phrase is ILiteralPhrase && !(phrase is IVariableToken))
                {
                    IPhrase newPhrase;
                    // typePhrase, when found, gives the new variable its type. newPhrase is the
                    // phrase that stands for the variable in the sentence from now on.
                    var variable = this.ParseWriteReceiver(phrase, typePhrase, false, out newPhrase, context);
                    if (variable != null)
                    {
                        // A call without a base sentence still binds its unknown token below, but
                        // its sentence text keeps the old phrase.
                        var sentence = callExpression.BaseSentence;
                        if (sentence != null)
                        {
                            // Swaps the literal for newPhrase in the sentence, so later passes
                            // over the sentence see a variable instead of the literal.
                            sentence.Replace(phrase, newPhrase);
                        }

                        // An unknown token is also linked to the variable itself, so code that
                        // holds the token directly resolves to the same variable.
                        if (phrase is IUnknownToken)
                        {
                            (phrase as IUnknownToken).SetActualVariable(variable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 過去後置アクセスの処理を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">直前の変数式。</param>
        /// <returns>過去後置アクセスの処理後の式句。</returns>
        private IPhrase WrapPropertyAccess(ParseCursor scanner, IPhrase phrase)
        {
            // The token after the variable expression is only examined here. It is consumed only
            // when the access is wrapped below; otherwise the scanner stays on it for the caller.
            var token = scanner.CurrentToken();
            var ptype = phrase.GetPType();
            IPPropertyInfo p = null;
            if (ptype != null)
            {
                // A 設定項目名字句 token already carries a property, but that property is kept only when
                // the phrase's type inherits the property's declaring type. Otherwise the name is
                // looked up on the phrase's own type.
                var s = scanner.CurrentToken() as 設定項目名字句;
                if (s != null)
                {
                    p = s.PropertyInfo;
                    if (!ptype.IsInherit(p.DeclaringType))
                    {
                        p = null;
                    }
                }
                if (p == null)
                {
                    // Looks the property up on the phrase's own type by the token's actual text.
                    // It stays null when the type has no such property.
                    ptype.TryGetPropertyInfo(token.ActualText, out p);
                }
            }

            // Two fixed token texts also make an access even when no property was found or the
            // phrase has no type.
            if (p != null || token.Text == StringTable.Fv() || token.Text == StringTable.FW())
            {
                phrase = new 過去後置アクセス句(phrase, token);
                // The scanner is advanced only in the wrapping case, so a phrase that is returned
                // unwrapped leaves the token unread.
                scanner.TryAdvance(); // アクセス演算子を飛ばす
            }
            return phrase;
        }

        /// <summary>
        /// 式句に含まれる文にフラグを設定します。
        /// </summary>
        /// <param name="phrase">対象の式句。</param>
        /// <param name="useParenthesisExpression">設定するフラグ。</param>
        private void ApplySentenceFlag(IPhrase phrase, bool useParenthesisExpression)
        {
            // Unwraps at most one 複文句 and then one ProcedureCallExpression, in that order. A call
            // inside a clause therefore reaches its sentence, while deeper nesting is left as it
            // is.
            if (phrase is 複文句)
            {
                phrase = (phrase as 複文句).Expression;
            }
            if (phrase is ProcedureCallExpression)
            {
                phrase = (phrase as ProcedureCallExpression).Expression;
            }
            var sentence = phrase as Sentence;
            if (sentence != null)
            {
                // Whether the sentence's value is used follows the flag. A phrase that is not a
                // Sentence after unwrapping is left unchanged.
                sentence.SetUseReturnValue(useParenthesisExpression);
            }
        }

        /// <summary>
        /// 指定した補語句が、動詞の補語を満たすか検査します。
        /// </summary>
        /// <param name="phrases">検証する補語句の一覧。</param>
        /// <param name="verb">検証する補語句を受ける動詞。</param>
        /// <param name="context">解析コンテキスト。</param>
        /// <param name="used">判定に利用した補語数。</param>
        /// <returns>補語を満たす場合は真、そうでない場合は偽。</returns>
        private bool MatchVerbPhrases(PhraseStack phrases, 動詞語 verb, IVariableStore context, out int used, bool valued)
        {
            // Index 0 is the top of the stack, the phrase read last: ParseReceiverPhrase pops
            // stacked[0] first. The loop therefore walks outward from the phrase nearest the verb,
            // and used counts how many of these the verb takes.
            var ph = phrases.ToArray();
            // Stays true when the loop merely stops at a phrase an outer verb can take. It turns
            // false only for a formal complement, quoted phrase or ordinal the verb cannot take.
            var succeeded = true;
            used = 0;
            // Particle texts the verb has taken so far. ParticleMarker2 particles are kept out, so
            // they may repeat.
            var takenParticles = new HashSet<string>();
            // Formal complement texts taken so far. Each later particle is then accepted only by
            // an overload that also declares these formal complements.
            var takenFormals = new List<string>();
            var takenOrdinals = new List<Landero.Model.主序数詞句>();

            for (int i = 0; i < ph.Length; i++)
            {
                var p = ph[i];
                if (p is 実補語句)
                {
                    var t = p as 実補語句;
                    // A particle the verb does not know ends the match without failing it, leaving
                    // the phrase for an outer verb. A ParticleMarker2 particle is still accepted
                    // once at least one phrase has been taken.
                    if (!verb.HasParticle(t.Particle.Text) && !verb.HasFormalComplement(t.Text) && (used <= 0 || !(t.Particle is ParticleMarker2)))
                    {
                        break;
                    }
                    // A particle the verb has already taken belongs to an outer verb
                    // (「コンソールへ文から…を…へ置換したものを表示する」).
                    if (!(t.Particle is ParticleMarker2) && !takenParticles.Add(t.Particle.Text))
                    {
                        break;
                    }
                    // The ordinal is recorded only when some overload's SelfOrdinalComplement
                    // matches it. Later particles then need an overload that matches the ordinal
                    // too.
                    if (t.Expression is Landero.Model.主序数詞句 ordinal && verb.Overloads.Exists(o => System.Linq.Enumerable.Any(o.Complements, c => (c as Landero.TypeModel.SelfOrdinalComplement)?.Match(ordinal) == true)))
                    {
                        takenOrdinals.Add(ordinal);
                    }
                    // So does one that no single overload takes with the others
                    // (「コンソールへSを5桁に整えたものを表示する」: 整える takes を with 桁に or with へ),
                    // where 「…したもの」 counts no plug-in's overload that gives nothing (「コンソールへ表の1行を取得したものを…」;
                    // a script's procedure is known to give a value only once its body is read),
                    // and one that the overloads having the formal complements taken do not take
                    // (「コンソールへ「甲」というフォルダが存在したもの…」: ディレクトリが存在 takes という with へ)
                    // or the overloads taking an ordinal with its receiver (「応答として行の1列を取得したものを送る」: データ行's 列取得 takes no として).
                    if (verb.Overloads.Exists(o => o.ContainsParticle(t.Particle.Text)) && !verb.Overloads.Exists(o => (!valued || o.HasReturnValue || o is Procedure) && System.Linq.Enumerable.All(takenParticles,
                        s => o.ContainsParticle(s) || !verb.Overloads.Exists(other => other.ContainsParticle(s)))
                        && takenFormals.TrueForAll(f => System.Linq.Enumerable.Any(o.Complements, c => (c as 形式補語定義)?.NamePart == f))
                        && takenOrdinals.TrueForAll(r => System.Linq.Enumerable.Any(o.Complements, c => (c as Landero.TypeModel.SelfOrdinalComplement)?.Match(r) == true))))
                    {
                        break;
                    }
                    // used grows only for accepted phrases, so a stop leaves the remaining phrases
                    // uncounted for the caller.
                    used++;
                }
                else if (p is 形式補語字句)
                {
                    var t = p as 形式補語字句;
                    // Unlike an unknown particle, a formal complement the verb does not take fails
                    // the whole match.
                    if (!TakesFormalComplement(verb, t.Text, phrases, context))
                    {
                        succeeded = false;
                        break;
                    }
                    // Recorded after the check, so the check for this complement does not need
                    // itself.
                    takenFormals.Add(t.Text);
                    used++;
                }
                else if (p is DoubleQuotedPhrase)
                {
                    var t = p as DoubleQuotedPhrase;
                    // A quoted phrase passes when it holds a verb token or names one of the verb's
                    // formal complements; anything else fails the match.
                    if (!(t.ActualPhrase is 動詞字句) && !verb.HasFormalComplement(t.ActualText))
                    {
                        succeeded = false;
                        break;
                    }
                    used++;
                }
                else if (p is 序数詞句)
                {
                    var t = p as 序数詞句;
                    // An ordinal phrase's measure word must be one of the verb's particles.
                    if (!verb.HasParticle(t.MeasureWord))
                    {
                        succeeded = false;
                        break;
                    }
                    used++;
                }
                else if (p is 複文句)
                {
                    // A clause is taken and ends the match, so nothing beyond a clause is counted
                    // for this verb.
                    used++;
                    break;
                }
                else if (p is WhileSuffixPhrase && verb.IsMatch(ReservedVerbs.繰り返す))
                {
                    used++;
                }
            }
            // A noun-form verb needs at least one complement; with none taken the match fails even
            // though succeeded is still true.
            if (verb.Overloads.IsNounForm && used == 0)
            {
                return false;
            }
            return succeeded;
        }

        /// <summary>
        /// The verb takes the formal complement unless only overloads of another 種類 than the nearest receiver's known one
        /// (or the word before the colon's) have it (「一覧へ行を加える」 with 一覧 an 配列 is not データ表's 行を加える: 行 is read again as a variable).
        /// A receiver whose 種類 is not known (a procedure's 【帳】, or one after the complement) takes it unless its word before the particle is a variable in scope.
        /// </summary>
        private bool TakesFormalComplement(動詞語 verb, string text, PhraseStack phrases, IVariableStore context)
        {
            var stacked = phrases.ToArray();
            // The word before the colon is used only when the stack being checked is the receiver
            // stack that ParseReceiverPhrase installed.
            var colon = phrases == this.receiverPhrases ? this.receiverWord : null;
            // Overloads that declare the text as a formal complement by NamePart. If none do,
            // HasFormalComplement alone decides the result.
            var having = verb.Overloads.FindAll(o => System.Linq.Enumerable.Any(o.Complements, c => (c as 形式補語定義)?.NamePart == text));
            return verb.HasFormalComplement(text) && (having.Count == 0 || having.Exists(o =>
            {
                // The overload's receiver complement, when it is a plug-in receiver. Without one,
                // the receiver type comes from no stacked phrase.
                var self = o.FindReceiverComplement() as PluginReceiverComplement;
                // The first stacked 実補語句, nearest the verb, whose particle is one of the receiver
                // complement's particles.
                var receiver = self == null ? null : Array.Find(stacked, s => s is 実補語句 && self.Particle.Contains((s as 実補語句).Particle.Text)) as 実補語句;
                // With both a plug-in receiver and a colon word, the colon word's type is used.
                // Otherwise the found receiver's type is used, and with no receiver found it is
                // null.
                PType type = self != null && colon != null ? colon.GetPType() : receiver?.Expression.GetPType();
                // For a variant type the overload is rejected only if the text splits into a
                // prefix that is a variable in scope and a suffix that is one of the verb's
                // particles. For a 3-character text, n runs 1 and 2, testing prefixes of length 1
                // and 2; a 1-character text yields no split. A known type must be assignable to or
                // from the overload's declaring type.
                return PType.IsVariant(type) ? self == null || !System.Linq.Enumerable.Any(System.Linq.Enumerable.Range(1, text.Length - 1),
                    n => verb.HasParticle(text.Substring(n)) && context.TryGetVariable3(text.Substring(0, n), out PVariable _)) : o.DeclaringType.IsAssignable(type) || type.IsAssignable(o.DeclaringType);
            }));
        }

        /// <summary>
        /// レシーバに続く呼び出し句を解析します。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="asStatement">呼び出しが文として書かれ、文の終わりで終わるなら、その値は使われない。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseReceiverPhrase(ParseCursor scanner, PhraseStack phrases, out IPhrase phrase, bool useFollower, IVariableStore parentContext, bool asStatement)
        {
            // Collects every phrase of the call: the receiver word, the colon, trivia and the
            // call. It becomes the combined result or an error phrase.
            var fragments = this.NewPhraseCollection();
            // 「3を倍にして、機械：それを二乗する」: the receiver is the word before the colon, and the clause before it
            // stands first in the call after the colon, so it runs first and its value is それ there.
            var ph = this.NewPhraseStack();
            // A snapshot taken before any pop, so the tests below read the stack as the caller
            // left it.
            IPhrase[] stacked = phrases.ToArray();
            // Stack top is the receiver word, under it a comma and then a clause. The clause and
            // comma move to ph with the comma on top, and the receiver word goes back onto
            // phrases.
            if (stacked.Length >= 3 && stacked[1].PhraseType == PhraseTypes.カンマ字句 && stacked[2] is 複文句)
            {
                IPhrase receiver = phrases.Pop();
                IPhrase comma = phrases.Pop();
                ph.Push(phrases.Pop());
                ph.Push(comma);
                phrases.Push(receiver);
            }
            // 「コンソールへ機械：…」: the complement before the word waits for the verb after the call.
            bool inComplement = stacked.Length >= 2 && stacked[1] is 実補語句;
            // In the complement case the word is popped directly and recorded in fragments here;
            // otherwise TakeNonWhitespacePhrase supplies it.
            var first = inComplement ? phrases.Pop() : this.TakeNonWhitespacePhrase(phrases, fragments);
            if (inComplement)
                fragments.Add(first);
            // With no receiver word, false and a null phrase are returned before the colon is
            // consumed.
            if (first == null)
            {
                phrase = null;
                return false;
            }
            var colon = scanner.CurrentToken() as ColonToken;
            // The colon and the trivia after it are consumed and kept in fragments, so they appear
            // in whatever phrase is returned.
            fragments.Add(colon);
            scanner.TryAdvance();
            this.CollectLeadingTrivia(scanner, fragments);

            // A colon that ends the statement gives only the receiver word and the colon combined,
            // with no call and no それ update.
            if (IsStatementEnd(scanner))
            {
                phrase = fragments.GetCombinedPhrase();
                return true;
            }
            IPhrase pr;
            // Saves the receiver fields and installs this call's stack and word, so
            // TakesFormalComplement checks against this receiver during the verb parse. The outer
            // values are put back right after, so a nested receiver call restores its caller's
            // state.
            PhraseStack outerReceiverPhrases = this.receiverPhrases;
            bool outerInComplement = this.receiverInComplement;
            this.receiverPhrases = ph;
            this.receiverInComplement = inComplement;
            IPhrase outerReceiverWord = this.receiverWord;
            this.receiverWord = first;
            // The call after the colon is read into ph, which may already hold the moved clause
            // and comma.
            bool parsed = this.ParseVerbPhrase(scanner, ph, out pr, parentContext, useFollower, asStatement, false);
            this.receiverPhrases = outerReceiverPhrases;
            this.receiverInComplement = outerInComplement;
            this.receiverWord = outerReceiverWord;
            // 「機械：6を二乗して、それが30より大きい」: the call after the colon ends at its clause in て.
            複文句 clause = pr as 複文句;
            // A clause in て is unwrapped to its call; the clause is kept so it can be rebuilt
            // around the receiver call at the end.
            if (clause != null)
            {
                pr = clause.Expression;
            }
            // A failed parse, or phrases left in ph that the verb did not consume, gives an error
            // phrase over everything read. True is still returned, so the caller continues after
            // it.
            if (!parsed || ph.Count != 0)
            {
                fragments.AddRange(ph.ToPhraseArray());
                if (pr != null)
                {
                    fragments.Add(pr);
                }
                phrase = this.CreateParseErrorPhrase(StringTable.Fw(), StringTable.Fu(), parentContext, fragments.ToArray());
                return true;
            }
            // Reduces each accepted form of the parsed call to one prototype expression, which the
            // receiver call wraps.
            IPrototypeExpression procExp;
            if (pr is ProcedureCallExpression)
            {
                procExp = (pr as ProcedureCallExpression).Expression;
            }
            else if (pr is 動詞字句)
            {
                // A bare verb with nothing after the colon becomes a call with no arguments.
                procExp = new NoArgsPrototypePhrase(pr as 動詞字句, parentContext.DefaultConstruct());
            }
            else if (pr is FunctionStyleBasePhrase)
            {
                // phrase.Name に動名詞字句を受け入れる
                var fp = pr as FunctionStyleBasePhrase;
                var name = fp.FunctionName;
                動詞字句 verb;
                if (name is 動詞字句)
                {
                    // A name that is already a verb token is used directly. Otherwise it is looked
                    // up as a verb in the context by its actual text.
                    verb = name as 動詞字句;
                }
                else
                {
                    動詞語 vr;
                    if (parentContext.TryGetVerb(name.ActualText, out vr))
                    {
                        verb = new 動詞字句(name, vr); ;
                    }
                    else
                    {
                        verb = null;
                    }
                }
                if (verb != null)
                {
                    // A copy of the function's phrases has its name swapped for the verb token, so
                    // the function call's fragments name the resolved verb.
                    var pseudoPhrases = new PhraseCollection(fp.Phrases);
                    pseudoPhrases.Replace2(fp.FunctionName, verb);
                    procExp = new FunctionCallPhrase(verb, fp.ParameterPhrase, pseudoPhrases.ToArray(), parentContext.DefaultConstruct());
                }
                else
                {
                    // Without a verb, a receiver of a managed type becomes a .NET style call with
                    // its overload chosen; any other receiver becomes a typical receiver function
                    // call. Neither path sets それ.
                    fragments.AddRange(fp.Phrases);
                    if (first.GetPType() is PTypeManaged)
                    {
                        phrase = this.CreateDotNetClassicPhrase(first, fp.FunctionName, fp.ParameterPhrase, fragments.ToArray());
                    }
                    else
                    {
                        phrase = new TypicalReceiverFunctionStylePhrase(first, fp.FunctionName, fp.ParameterPhrase, fragments.ToArray());
                    }
                    return true;
                }
            }
            else if (pr is IPrototypeExpression)
            {
                procExp = pr as IPrototypeExpression;
            }
            else if (pr is SpecialStatement)
            {
                // A special statement contributes its sentence as the prototype.
                procExp = (pr as SpecialStatement).Sentence;
            }
            else
            {
                procExp = null;
            }
            // A result of any other kind becomes an error phrase that replaces all fragments.
            if (procExp == null)
            {
                fragments.Add(pr);
                var np = this.CreateParseErrorPhrase(StringTable.FX(), StringTable.Fu(), parentContext, fragments.ToArray());
                fragments.ReplaceWith(np);
                phrase = fragments.GetCombinedPhrase();
                return true;
            }
            fragments.Add((IPhrase)procExp);
            // The receiver call joins the receiver word with the prototype. Create below picks an
            // overload for it and gives null when none matches.
            var methodCall = new レシーバ呼出句(first, procExp, fragments.ToArray(), parentContext.DefaultConstruct());
            var exp = ProcedureCallExpression.Create(methodCall, parentContext);
            if (exp != null)
            {
                // On a match the chosen method's array-return verbs are registered and the
                // receiver call and the sentence point to the resolved expression. それ then names
                // its value.
                RegisterArrayReturnVerbs(exp.MethodInfo, parentContext);
                methodCall.Argument = exp;
                var sentence = pr as Sentence;
                if (sentence != null)
                {
                    sentence.CallExpression = exp;
                }

                this.SetItReference(parentContext, exp);
                phrase = exp;
            }
            else
            {
                // With no match the unresolved receiver call is returned.
                phrase = methodCall;
                // それ after it is the value the call gives when it runs (as after a loop's element).
                this.SetItReference(parentContext, null);
            }
            // The receiver's clause then stands first in the phrase that follows, and its value is それ there.
            if (clause != null)
            {
                phrases.Push(new 複文句(phrase, clause.動詞字句, new IPhrase[] { phrase }));
                return this.ParseColonPhrase(scanner, phrases, out phrase, parentContext, useFollower, asStatement, true);
            }
            // The call ended at its 「…したもの」 before a particle: it is the value of a comparison or of a complement.
            if (this.TryMatchFollowingComparisonCondition(scanner, phrase, null, out IPhrase condition, parentContext, asStatement))
            {
                phrase = condition;
            }
            else if (this.ParseParticlePhrase(scanner, phrases, phrase, parentContext))
            {
                return this.ParseColonPhrase(scanner, phrases, out phrase, parentContext, useFollower, asStatement, true);
            }

            return true;
        }

        /// <summary>
        /// .NET 形式の関数呼び出し句を作成し、一致する手順定義を選択します。
        /// </summary>
        /// <param name="right">レシーバの式句。</param>
        /// <param name="op">関数名の式句。</param>
        /// <param name="parameter">引数。</param>
        /// <param name="fragments">構成する式句。</param>
        /// <returns>作成した式句。</returns>
        private IPhrase CreateDotNetClassicPhrase(IPhrase right, IPhrase op, IPhrase parameter, IPhrase[] fragments)
        {
            bool hasConstructor = false;
            PType ptype;
            // A static variable expression around a type token names the type itself, and only
            // then may a constructor be chosen.
            if (right is 静的変数式 && (right as 静的変数式).Inner is IPTypeToken)
            {
                ptype = ((right as 静的変数式).Inner as IPTypeToken).LanderoType;
                hasConstructor = true;
            }
            else
            {
                ptype = right.GetPType();
            }
            var d = new DotNetClassicStylePhrase(right, op, parameter, fragments);
            手順定義[] overloads;
            // Selected is set only when the type has methods with that name. The simple overload
            // match then runs on the phrase's parameters, and its bool result is not checked.
            if (ptype.TryGetMethodInfo(op.ActualText, out overloads))
            {
                手順定義 selected;
                OverloadCollection.TryGetMethodInfoSimple(overloads, d.Parameters, hasConstructor, out selected);
                d.Selected = selected;
            }

            return d;
        }

        /// <summary>
        /// 反復後置句を含む場合に反復句を作成します。
        /// </summary>
        /// <param name="pce">手順呼び出し式。</param>
        private IPhrase WrapIterativePhrase(ProcedureCallExpression pce)
        {
            反復後置句 repetition = null;
            // The first complement whose expression is a 反復後置句 wins; later ones are ignored.
            foreach (var p in pce.Phrases)
            {
                if (p is 実補語句)
                {
                    var c = p as 実補語句;
                    if (c.Expression is 反復後置句)
                    {
                        repetition = c.Expression as 反復後置句;
                        break;
                    }
                }
            }

            if (repetition == null)
            {
                return pce;
            }

            // The whole call, not just the complement, is wrapped, so the repetition applies to
            // the call as a whole.
            return new 反復句(pce, repetition);
        }

        /// <summary>
        /// キャスト句を読み取ります。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="fragments">式句の一覧。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        internal void ParseCastPhrase(ParseCursor scanner, PhraseCollection fragments, IVariableStore parentContext)
        {
            // The arrow is consumed first; trivia after it is appended to fragments, which already
            // hold the left phrase.
            var cast = scanner.CurrentToken() as ArrowToken;
            scanner.TryAdvance();
            this.CollectLeadingTrivia(scanner, fragments);

            if (IsStatementEnd(scanner))
            {
                // An arrow at the statement end stays a bare token in fragments, and no cast
                // phrase is made.
                fragments.Add(cast);
                return;
            }
            // The left side is built from fragments, so trivia read after the arrow is part of it.
            var first = Landero.Model.PPhrase.CreateActualPhrase(fragments);

            IPhrase target;
            if (IsStatementEnd(scanner))
            {
                target = null;
            }
            else
            {
                // The target type is read as a noun phrase; a failure leaves whatever target
                // ParseNounPhrase produced.
                this.ParseNounPhrase(scanner, out target, parentContext, false);
            }
            // Fragments are replaced by the single cast phrase, which the caller combines in place
            // of the left phrase.
            fragments.Clear();
            fragments.Add(new キャスト句(first, cast, target));
        }

        /// <summary>
        /// 式句の解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseExpression(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition)
        {
            // Literal and Block secondary kinds are sent to the block and variable declaration
            // readers before any operator parsing.
            if (scanner.IsSecondaryKind(NodeKind.Literal))
            {
                return ParseBlockPhrase(scanner, out phrase, parentContext);
            }
            else if (scanner.IsSecondaryKind(NodeKind.Block))
            {
                return this.ParseVariableDeclaration(scanner, out phrase, parentContext, false);
            }
            else if (!scanner.IsKeyword(Keywords.は助詞))
            {
                if (scanner.IsToken<IKeywordToken>() || scanner.IsPhraseType(PhraseTypes.カンマ字句) || scanner.IsToken<閉じ括弧字句>())
                {
                    phrase = scanner.CurrentToken();
                    scanner.TryAdvance();
                    return true;
                }
            }
            return this.ParseSuffixedPhrase(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
        }

        /// <summary>
        /// 範囲演算子が使用可能な演算子解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseRangeExpression(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition)
        {
            // The range level is the top of the operator chain: both sides are shift expressions.
            var ret = this.ParseShiftExpression(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
            // Each level returns unchanged on failure, at a statement end, or when a verb phrase
            // is pending. This keeps operators from joining a verb's complements.
            if (!ret || IsStatementEnd(scanner.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase))
            {
                return ret;
            }
            // Only one range is read. For example, 1, a wave symbol and 10 becomes a 範囲句 of 1 and
            // 10.
            if (scanner.CurrentCursor().IsToken<WaveSymbolToken>())
            {
                var l = phrase;
                var rangeOp = scanner.CurrentToken() as WaveSymbolToken;
                phrase = null;
                IPhrase r;
                // The right side gets a fresh stack and both flags false, so it cannot take
                // complements from the left side.
                if (scanner.TryAdvance()
                    && this.ParseShiftExpression(scanner, out r, this.NewPhraseStack(), parentContext, useFollower, false, false))
                {
                    phrase = new 範囲句(l, rangeOp, r);
                }
                if (phrase == null)
                {
                    // A missing right side gives an error phrase over the left side and the
                    // operator, yet ret stays true from the left side.
                    phrase = this.CreateParseErrorPhrase(StringTable.Fx(), StringTable.FY(), parentContext, l, rangeOp);
                }
            }
            return ret;
        }

        /// <summary>
        /// シフト演算子の解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseShiftExpression(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition)
        {
            var ret = this.ParseAdditiveOperand(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
            if (!ret || IsStatementEnd(scanner.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase))
            {
                return ret;
            }
            // Both tests below use this one cursor captured before any chain runs. One test is for
            // shift operator tokens and the other for shift operator phrases.
            ParseCursor current = scanner.CurrentCursor();
            if (current.IsPhraseType(PhraseTypes.左シフト演算子) || current.IsPhraseType(PhraseTypes.右シフト演算子))
            {
                this.ParseBinaryChain<シフト演算子字句>(scanner, ref phrase, parentContext, this.ParseAdditiveOperand);
            }
            if (current.IsPhraseType(PhraseTypes.左シフト演算子句) || current.IsPhraseType(PhraseTypes.右シフト演算子句))
            {
                this.ParseBinaryChain<シフト演算子句>(scanner, ref phrase, parentContext, this.ParseAdditiveOperand);
            }
            return ret;
        }

        /// <summary>
        /// 符号付きの加減演算子の解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <param name="nextParser">次の演算順位の式句を読み取るデリゲート。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseAdditiveExpression(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition, PhraseParseHandler nextParser)
        {
            var ret = true;
            if (scanner.IsToken<加減演算子字句>())
            {
                var ope = scanner.CurrentToken() as 加減演算子字句;
                // The position at the sign, so an error phrase can cover the text from the sign to
                // the next boundary when nothing follows it.
                var pos = scanner.Clone();
                if (scanner.TryAdvance())
                {
                    var frag = this.NewPhraseCollection();
                    frag.Add(ope);
                    if (scanner.IsWhiteSpace())
                    {
                        this.CollectLeadingTrivia(scanner, frag);
                    }
                    // The operand gets a fresh stack and both flags false, so a signed operand
                    // does not reach back into earlier complements.
                    if (nextParser(scanner, out phrase, this.NewPhraseStack(), parentContext, useFollower, false, false))
                    {
                        frag.Add(phrase); // 後置助詞も
                        if (phrase is 数値字句)
                        {
                            // A number literal absorbs the sign: "-" then "5" gives one literal
                            // built from the text "-5", with any whitespace between them kept in
                            // that text.
                            phrase = 数値字句.CreateSigned(phrase as 数値字句, frag.ToString());
                        }
                        else
                        {
                            phrase = new 符号付き句(ope, phrase, frag.ToArray());
                        }
                    }
                    else
                    {
                        // A failed operand leaves the sign and trivia as a combined phrase while
                        // ret stays true.
                        phrase = frag.GetCombinedPhrase();
                    }
                }
                else
                {
                    phrase = this.CreateErrorPhraseUntilBoundary(scanner, pos, StringTable.Fy(), StringTable.FZ(), parentContext);
                }
            }
            else
            {
                ret = nextParser(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
            }

            // After the operand, further plus and minus operators chain to the left with
            // multiplicative operands.
            if (!ret || IsStatementEnd(scanner.CurrentCursor()))
            {
                return ret;
            }
            if (scanner.CurrentCursor().IsToken<加減演算子字句>())
            {
                this.ParseBinaryChain<加減演算子字句>(scanner, ref phrase, parentContext, this.ParseMultiplicativeExpression);
            }
            return ret;
        }

        /// <summary>
        /// 加減算系の解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseAdditiveOperand(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition)
        {
            bool ret;
            // Below 1335 the leading sign is read here; from 1335 up ParseUnaryExpression reads
            // it. Any value takes exactly one path: 1334 comes here, 1335 goes down.
            if (ampersandMinLevel < 1335 && scanner.IsToken<加減演算子字句>())
            {
                ret = this.ParseAdditiveExpression(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition, this.ParseMultiplicativeExpression);
            }
            else
            {
                ret = this.ParseMultiplicativeExpression(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
            }

            if (!ret || IsStatementEnd(scanner.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase))
            {
                return ret;
            }
            // Either a plus/minus chain or, below 1337, an ampersand concatenation is read, never
            // both in one call. An ampersand after a plus chain is not joined here.
            if (scanner.CurrentCursor().IsToken<加減演算子字句>())
            {
                this.ParseBinaryChain<加減演算子字句>(scanner, ref phrase, parentContext, this.ParseMultiplicativeExpression);
            }
            else if (ampersandMinLevel < 1337 && scanner.CurrentCursor().IsPhraseType(PhraseTypes.アンパサンド字句))
            {
                ret = this.ParseConcatenation(scanner, ref phrase, parentContext, useFollower, this.ParseMultiplicativeExpression);
            }
            return ret;
        }

        /// <summary>
        /// 文字列連結演算子の解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <param name="nextParser">次の演算順位の式句を読み取るデリゲート。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseConcatenation(ParseCursor scanner, ref IPhrase phrase, IVariableStore parentContext, bool useFollower, PhraseParseHandler nextParser)
        {
            var ret = true;
            // A bare nominalized verb on the left becomes its call first, so 「「X:」&量ったもの」
            // concatenates the call's value.
            this.ResolveNominalizedOperand(ref phrase, parentContext);
            var frag = this.CreatePhraseCollection(phrase);
            IPhrase andpr;

            // Each ampersand adds one operand. Phrases the operand reader leaves on its stack are
            // turned into error phrases and placed in frag ahead of it.
            while (this.TryConsumeToken<アンパサンド字句>(scanner, frag, out andpr))
            {
                var pc = this.NewPhraseStack();
                IPhrase r;
                ret = nextParser(scanner, out r, pc, parentContext, useFollower, false, false);
                if (pc.Count > 0)
                {
                    this.AddErrorPhrase(frag, pc, parentContext);
                }
                // A failed operand ends the loop. The phrase is still built from what was
                // gathered, and false is returned.
                if (!ret)
                {
                    break;
                }
                this.ResolveNominalizedOperand(ref r, parentContext);
                frag.Add(r);
            }
            // All operands land in one flat phrase rather than nested pairs: a&b&c gives one
            // 連結文字列句 over a, &, b, &, c and any trivia.
            phrase = new 連結文字列句(frag);
            return ret;
        }

        /// <summary>
        /// 左結合の二項演算子句を作ります。
        /// </summary>
        /// <typeparam name="TToken">演算子字句の型。</typeparam>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">式句。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="nextParser">次の式句を読み取るパーサ。</param>
        /// <returns>読み取り成功なら真。</returns>
        private bool ParseBinaryChain<TToken>(ParseCursor scanner, ref IPhrase phrase, IVariableStore parentContext, PhraseParseHandler nextParser) where TToken : Landero.Model.IToken
        {
            this.ResolveNominalizedOperand(ref phrase, parentContext);
            var frag = this.CreatePhraseCollection(phrase);
            // Only conjunction token types collect commas and trivia around the operator, and they
            // pass useAndDefinition as true to their operands.
            bool trackSpace = typeof(接続詞字句).IsAssignableFrom(typeof(TToken));
            bool ret = true;

            if (trackSpace)
            {
                this.CollectCommaOrTrivia(scanner, frag);
            }

            IPhrase ope;
            // Each operator is consumed with the line breaks after it. When input ends right after
            // those breaks, TryConsumeToken returns false and the loop stops.
            while (this.TryConsumeToken<TToken>(scanner, frag, out ope))
            {
                if (trackSpace)
                {
                    this.CollectCommaOrTrivia(scanner, frag);
                }

                var pc = this.NewPhraseStack();
                IPhrase r;
                // Operands always get useFollower true and a fresh stack, so a right operand never
                // takes complements stacked before the chain.
                ret = nextParser(scanner, out r, pc, parentContext, true, false, trackSpace);
                // A failed right operand ends the chain. phrase keeps the pairs built so far and
                // false is returned.
                if (!ret)
                {
                    break;
                }

                this.ResolveNominalizedOperand(ref r, parentContext);
                var isConditionSentence = false;

                {
                    frag.Add(r); // 後置助詞も
                    if (!isConditionSentence)
                    {
                        if (trackSpace)
                        {
                            this.CollectCommaOrTrivia(scanner, frag);
                            this.CollectPhrases(scanner, frag);
                        }
                    }
                    // Left-associative: for 1-2-3, the first pass makes (1-2) and resets frag to
                    // it, and the second makes ((1-2)-3).
                    phrase = new 二項演算式(phrase, ope, r, frag.ToArray());
                    if (isConditionSentence)
                    {
                        phrase = new 判断冒頭句(phrase);
                        break;
                    }
                    else
                    {
                        frag.Clear();
                        frag.Add(phrase);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// A 「…したもの」 with no complement taken by an operator (「1+量ったもの」, 「「X:」&量ったもの」) is the call of its
        /// procedure, as the whole value 「W=量ったもの」 is.
        /// </summary>
        private void ResolveNominalizedOperand(ref IPhrase phrase, IVariableStore parentContext)
        {
            // Only a nominalized verb token is converted. When no overload matches,
            // CreateProcedureCall returns the prototype, which is not a ProcedureCallExpression,
            // and the phrase stays as it was.
            if (phrase is 動詞名詞化字句 && this.CreateProcedureCall(new NoArgsPrototypePhrase(phrase as 動詞字句, parentContext.DefaultConstruct()), parentContext) is ProcedureCallExpression call)
            {
                phrase = call;
            }
        }

        /// <summary>
        /// 手順呼び出し式を作成し、一致しなければ元の式を返します。
        /// </summary>
        /// <param name="procExp">手順の仮想式。</param>
        /// <param name="context">解析コンテキスト。</param>
        /// <returns>処理済み式。</returns>
        private IPhrase CreateProcedureCall(IPrototypeExpression procExp, IVariableStore context)
        {
            // Create gives null when nothing matches, and the prototype itself is then returned.
            // On a match the array-return verbs are registered and それ points at the call.
            var result = ProcedureCallExpression.Create(procExp, context);
            if (result != null)
            {
                RegisterArrayReturnVerbs(result.MethodInfo, context);
                this.SetItReference(context, result);
                return result;
            }
            return procExp;
        }

        /// <summary>
        /// 指定した型の演算子字句を読み取ります。
        /// </summary>
        /// <typeparam name="TToken">演算子字句の型。</typeparam>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="fragment">式句。</param>
        /// <param name="ope">演算子字句。</param>
        /// <returns>演算子字句が見つかったら真。</returns>
        private bool TryConsumeToken<TToken>(ParseCursor scanner, Landero.Model.Phrase.PhraseCollection fragment, out IPhrase ope) where TToken : Landero.Model.IToken
        {
            // At a statement end nothing is consumed, so a chain ends there even if an operator
            // would follow.
            if (IsStatementEnd(scanner.CurrentCursor()))
            {
                ope = null;
                return false;
            }
            else if (scanner.CurrentCursor().IsToken<TToken>())
            {
                // Whitespace before the operator is kept in the fragment, so the built phrase
                // keeps its source text.
                if (scanner.IsWhiteSpace())
                {
                    this.CollectLeadingTrivia(scanner, fragment);
                }
                ope = scanner.CurrentToken();
                fragment.Add(ope);
                scanner.TryAdvance();

                // The result reports whether input continues after the line breaks that follow the
                // operator.
                return this.CollectPhrases(scanner, fragment);
            }
            ope = null;
            return false;
        }

        /// <summary>
        /// 改行字句を式句の一覧に集めます。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrases">式句の一覧。</param>
        /// <returns>続きを読み取れるなら真、終端に達したら偽。</returns>
        private bool CollectPhrases(ParseCursor scanner, Landero.Model.Phrase.PhraseCollection phrases)
        {
            // Trivia is collected before and after each line break; false means the input ended
            // right after a break.
            this.CollectLeadingTrivia(scanner, phrases);
            while (scanner.IsLineBreak())
            {
                phrases.Add(scanner.CurrentToken());
                if (!scanner.TryAdvance())
                {
                    return false;
                }
                this.CollectLeadingTrivia(scanner, phrases);
            }
            return true;
        }

        /// <summary>
        /// 改行字句をスタックに積みます。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrases">式句のスタック。</param>
        /// <returns>続きを読み取れるなら真、終端に達したら偽。</returns>
        private bool PushPhrases(ParseCursor scanner, PhraseStack phrases)
        {
            // Does the same as CollectPhrases but pushes onto a stack, for callers that keep a
            // phrase stack.
            this.PushLeadingTrivia(scanner, phrases);
            while (scanner.IsLineBreak())
            {
                phrases.Push(scanner.CurrentToken() as IPhrase);
                if (!scanner.TryAdvance())
                {
                    return false;
                }
                this.PushLeadingTrivia(scanner, phrases);
            }
            return true;
        }

        /// <summary>
        /// カンマを読み飛ばした位置に指定した型の字句があるか調べます。
        /// </summary>
        /// <typeparam name="TToken">探索する型。</typeparam>
        /// <param name="scanner">スキャナ。</param>
        /// <returns>字句があれば真。</returns>
        private bool PeekToken<TToken>(ParseCursor scanner) where TToken : Landero.Model.IToken
        {
            if (IsStatementEnd(scanner.CurrentCursor()))
            {
                return false;
            }
            // The lookahead runs on a clone only when a comma comes first, so the scanner itself
            // never moves. Without a leading comma the current token is tested directly.
            var p = scanner;
            if (p.CurrentCursor().IsPhraseType(PhraseTypes.カンマ字句))
            {
                p = scanner.Clone();
                // The do-while steps past the comma at least once and then past any further commas
                // and trivia.
                do
                {
                    p.TryAdvance();
                } while (IsCommaOrTrivia(p));
            }
            return p.CurrentCursor().IsToken<TToken>();
        }

        /// <summary>
        /// 乗算系解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseMultiplicativeExpression(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition)
        {
            var ret = ParsePowerExpression(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
            if (!ret || IsStatementEnd(scanner.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase))
            {
                return ret;
            }
            // Above 1332 the multiplicative level uses the IMultiDivideOperator set; otherwise it
            // uses IMultiDivideRemainOperator. ParsePowerExpression switches its set at the same
            // threshold.
            if (ampersandMinLevel > 1332)
            {
                if (scanner.CurrentCursor().IsToken<Landero.Model.IMultiDivideOperator>())
                {
                    ret = this.ParseBinaryChain<Landero.Model.IMultiDivideOperator>(scanner, ref phrase, parentContext, ParsePowerExpression);
                }
            }
            else if (scanner.CurrentCursor().IsToken<Landero.Model.IMultiDivideRemainOperator>())
            {
                ret = this.ParseBinaryChain<Landero.Model.IMultiDivideRemainOperator>(scanner, ref phrase, parentContext, ParsePowerExpression);
            }
            return ret;
        }

        /// <summary>
        /// 累乗系解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParsePowerExpression(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition)
        {
            var ret = this.ParseUnaryExpression(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
            if (!ret || IsStatementEnd(scanner.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase))
            {
                return ret;
            }
            // Above 1332 only 冪乗算演算子 chains here; otherwise the IRemainPowerOperator set does.
            if (ampersandMinLevel > 1332)
            {
                if (scanner.CurrentCursor().IsToken<Landero.Model.冪乗算演算子>())
                {
                    this.ParseBinaryChain<Landero.Model.冪乗算演算子>(scanner, ref phrase, parentContext, this.ParseUnaryExpression);
                }
            }
            else if (scanner.CurrentCursor().IsToken<Landero.Model.IRemainPowerOperator>())
            {
                this.ParseBinaryChain<Landero.Model.IRemainPowerOperator>(scanner, ref phrase, parentContext, this.ParseUnaryExpression);
            }
            return ret;
        }

        /// <summary>
        /// 符号系解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseUnaryExpression(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition)
        {
            bool ret = true;
            // From 1335 up a leading sign is read at this level, below the multiplicative and
            // power levels, so it binds tighter than 「の」 access.
            if (ampersandMinLevel >= 1335 && scanner.IsToken<加減演算子字句>())
            {
                // A sign right before a number literal makes one negative literal token, so
                // 「-7の絶対値」 is the absolute value of -7, as 「(-7)の絶対値」.
                var next = scanner.Clone();
                // The lookahead uses a clone. Only a number directly after the sign turns the
                // current token into one signed literal, its text being the sign's followed by the
                // number's: "-" and "7" give "-7".
                if (next.TryAdvance() && next.IsToken<数値字句>())
                {
                    scanner.SetCurrentToken(数値字句.CreateSigned(next.CurrentToken() as 数値字句, scanner.CurrentToken().Text + next.CurrentToken().Text));
                }
                // The rest goes through ParseAdditiveExpression with ParseStaticAccess as the
                // operand reader, so a sign before a non-number becomes a 符号付き句.
                ret = this.ParseAdditiveExpression(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition, this.ParseStaticAccess);
            }
            else if (scanner.IsPhraseType(PhraseTypes.否定論理演算子) || scanner.IsPhraseType(PhraseTypes.波字句))
            {
                // One negation or wave token is consumed, and the operand after it is wrapped
                // whether or not it parsed.
                var ope = scanner.CurrentToken();
                scanner.TryAdvance();
                ret = this.ParseStaticAccess(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
                phrase = new Landero.Model.符号付き句(ope, phrase, ope, phrase);
            }
            else
            {
                ret = this.ParseStaticAccess(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
            }
            return ret;
        }

        /// <summary>
        /// 静的アクセスとキャストの解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParseStaticAccess(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition)
        {
            var ret = this.ParsePostfixExpression(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
            if (!ret || IsStatementEnd(scanner.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase))
            {
                return ret;
            }
            // A trailing exclamation first resolves the phrase to a global variable or a type and
            // then wraps it as a static variable expression, consuming the exclamation.
            if (scanner.IsToken<ExclamationToken>())
            {
                this.ResolveIdentifier(ref phrase, parentContext);
                phrase = new 静的変数式(phrase, scanner.CurrentToken() as ExclamationToken);
                scanner.TryAdvance();
            }
            else if (scanner.IsPhraseType(PhraseTypes.矢印字句) && (int)((scanner.CurrentToken() as ArrowToken).GetDirection()) == 0)
            {
                var fragment = this.CreatePhraseCollection(phrase);
                this.ParseCastPhrase(scanner, fragment, parentContext);
                phrase = fragment.GetCombinedPhrase();
            }
            return ret;
        }

        /// <summary>
        /// 識別子を大域変数または種類として解決します。
        /// </summary>
        /// <param name="phrase">式句。</param>
        /// <param name="parentContext">親のコンテキスト。</param>
        private void ResolveIdentifier(ref IPhrase phrase, IVariableStore parentContext)
        {
            PVariable v;
            // A global variable of the current file takes precedence over a type of the same name.
            if (parentContext.CurrentFile().Global.TryGetVariable(phrase.ActualText, out v))
            {
                phrase = new 変数字句(v, phrase.ActualText, phrase.Range);
            }
            else if (!(phrase is IPTypeToken))
            {
                // Only phrases that are not already type tokens are looked up among the file's
                // referenced types. An unresolved name is left unchanged.
                var ptype = parentContext.CurrentFile().References.GetLanderoType(phrase.ActualText);
                if (ptype != null)
                {
                    phrase = new 種類字句(phrase.Text, phrase.Range, ptype);
                }
            }
        }

        /// <summary>
        /// 後置要素（すべて、連体詞、添字）の解析を行います。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="phrase">解析結果の式句が格納されます。</param>
        /// <param name="phrases">解析済みの式句のスタック。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="useFollower">後続補語処理を行うか。</param>
        /// <returns>読み取り成功なら真、違うなら偽。</returns>
        private bool ParsePostfixExpression(ParseCursor scanner, out IPhrase phrase, PhraseStack phrases, IVariableStore parentContext, bool useFollower, bool useStringToSymbol, bool useAndDefinition)
        {
            var ret = this.ParseOperand(scanner, out phrase, phrases, parentContext, useFollower, useStringToSymbol, useAndDefinition);
            if (!ret || IsStatementEnd(scanner.CurrentCursor()))
            {
                return ret;
            }

            // A clause is returned as it is; postfix elements do not attach to a clause.
            if (phrase is 複文句)
            {
                return ret;
            }

            // While a verb phrase is pending, すべて and adnominal tokens are not read, so they stay
            // for the verb. Subscripts are always read.
            var followParsed = this.IsPendingVerbPhrase(phrases, phrase);
            var isNoun = phrase is 名詞手順名字句;
            var phrases2 = this.CreatePhraseCollection(phrase);
            // The restore point for each pass. It is saved after すべて is consumed, so a failed
            // element rewinds only to just after すべて.
            var old_Pos = scanner.Clone();
            反復後置句 訪結 = null;
            while (!IsStatementEnd(scanner.CurrentCursor()))
            {
                if (!followParsed && scanner.CurrentCursor().ConsumeKeyword(Keywords.すべて))
                {
                    // Marker complements still on the stack are first merged with the current
                    // phrase, so すべて covers them all.
                    if (phrases.Count > 0)
                    {
                        this.RestoreMultiplexParticles(phrases, phrases2, parentContext);
                    }
                    // The iteration suffix wraps everything read so far. If the loop ends before
                    // another element, phrase stays this bare 反復後置句 and no 反復句 is made.
                    phrase = new 反復後置句(Landero.Model.PPhrase.CreateActualPhrase(phrases2), scanner.CurrentToken() as KeywordToken);
                    phrases2.ReplaceWith(phrase);
                    訪結 = phrase as 反復後置句;
                    scanner.TryAdvance();
                }
                old_Pos.CopyStateFrom(scanner);
                // Stops before the start of an adnominal clause and leaves it for the caller.
                if (IsAdnominalStart(scanner))
                {
                    break;
                }
                else if (!followParsed && scanner.CurrentCursor().IsPhraseType(PhraseTypes.連体詞の字句))
                {
                    var firstPhrase = Landero.Model.PPhrase.CreateActualPhrase(phrases2);
                    // The left phrase and its type are taken before the adnominal token is added,
                    // so member lookup runs on the owner alone.
                    var parentPType = phrases2.ResolvePType();
                    if (scanner.IsWhiteSpace())
                    {
                        this.CollectLeadingTrivia(scanner, phrases2);
                    }
                    var tkn = scanner.CurrentToken() as 連体詞の字句;
                    phrases2.Add(tkn);
                    var tknPos连 = scanner.Clone();
                    // Member access is tried only for a known type. A variant type, or a failed
                    // member lookup, falls back to object access.
                    if (PType.IsVariant(parentPType) || !this.TryParseMemberAccess(scanner, parentPType, firstPhrase, phrases2, tknPos连, parentContext))
                    {
                        IPhrase exps;
                        if (this.ParseObjectAccess(scanner, phrases, parentContext, phrases2, firstPhrase, out exps) && exps != null)
                        {
                            phrases2.ReplaceWith(exps);
                        }
                        else
                        {
                            // On failure the scanner rewinds to before the token. The token
                            // already added to phrases2 is dropped, because phrase was set before
                            // it was added.
                            scanner.CopyStateFrom(old_Pos);
                            break;
                        }
                    }
                }
                else if ((isNoun || !followParsed) && scanner.CurrentCursor().IsSecondaryKind(NodeKind.Group))
                {
                    this.ParseTypeMemberPhrase(scanner, parentContext, phrases2);
                }
                else if (scanner.CurrentCursor().IsPhraseType(PhraseTypes.シャープ字句))
                {
                    this.ParseSubscriptList(scanner, parentContext, phrases2);
                }
                else
                {
                    scanner.CopyStateFrom(old_Pos);
                    break;
                }

                // The accumulated phrases are rebuilt after each element, so the next postfix
                // applies to the whole result so far.
                phrase = Landero.Model.PPhrase.CreateActualPhrase(phrases2);

                if (訪結 != null)
                {
                    // The iteration from すべて wraps the first element that follows it, and is then
                    // cleared so it applies only once.
                    phrase = new 反復句(phrase, 訪結);
                    phrases2.ReplaceWith(phrase);
                    訪結 = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// 添字の一覧を読み取ります。
        /// </summary>
        /// <param name="scanner">スキャナ。</param>
        /// <param name="parentContext">親の解析コンテキスト。</param>
        /// <param name="phrases">式句。</param>
        private void ParseSubscriptList(ParseCursor scanner, IVariableStore parentContext, Landero.Model.Phrase.PhraseCollection phrases)
        {
            // The indexed target is taken before the sharp token is added, so the indexer gets the
            // target alone.
            var frag = Landero.Model.PPhrase.CreateActualPhrase(phrases);
            if (scanner.IsWhiteSpace())
            {
                this.CollectLeadingTrivia(scanner, phrases);
            }

            phrases.Add(scanner.CurrentToken());
            scanner.TryAdvance();

            Landero.Model.Phrase.PhraseCollection ph = this.NewPhraseCollection();
            var old_Pos = scanner.Clone();
            var delemiter = false;

            while (!IsStatementEnd(scanner))
            {
                old_Pos.CopyStateFrom(scanner);

                var pc = new PhraseStack();
                IPhrase t;
                bool parsed;
                // At 1332 and below each subscript may carry the prefix operators that
                // ParseUnaryExpression reads; above 1332 only a plain operand is read.
                if (ampersandMinLevel <= 1332)
                {
                    parsed = this.ParseUnaryExpression(scanner, out t, pc, parentContext, true, false, false);
                }
                else
                {
                    parsed = this.ParseOperand(scanner, out t, pc, parentContext, true, false, false);
                }
                if (parsed)
                {
                    // Phrases the subscript reader leaves on its stack are turned into error
                    // phrases ahead of the subscript.
                    if (pc.Count > 0)
                    {
                        this.AddErrorPhrase(ph, pc, parentContext);
                    }

                    ph.Add(t);
                    if (scanner.IsPhraseType(PhraseTypes.カンマ字句))
                    {
                        ph.Add(scanner.CurrentToken());
                        scanner.TryAdvance();
                        // A comma followed by the end of input gets an error phrase that runs up
                        // to the comma type.
                        if (!this.CollectPhrases(scanner, ph))
                        {
                            this.AddErrorPhraseUntilType(scanner, old_Pos, ph, parentContext, null, null, PhraseTypes.カンマ字句, false);
                        }
                        // Any comma makes the result a comma list: 「表#1,2」 indexes with a list of
                        // 1, the comma and 2, while 「表#1」 indexes with 1 alone.
                        delemiter = true;
                    }
                    else if (IsDelimiter(scanner))
                    {
                        break;
                    }
                }
            }

            // If the loop ends on anything but a delimiter or a statement end, no indexer is made.
            // phrases keeps the sharp token without a subscript.
            if (!IsDelimiter(scanner) && !IsStatementEnd(scanner))
            {
                return;
            }

            IPhrase result;
            if (delemiter)
            {
                var v = new カンマ列挙句(ph.ToArray());
                result = v;
            }
            else
            {
                result = ph.GetCombinedPhrase();
            }

            phrases.Add(result);
            // The target, sharp token and subscripts are replaced by one zero-based indexer phrase
            // built over all of them.
            phrases.ReplaceWith(new 零インデクサアクセス句(frag, result, phrases.ToArray()));
        }

        /// <summary>
        /// スタックに残った複数の補語句を、後続の式句とまとめた多重補語句に置き換えます。
        /// </summary>
        /// <param name="p">式句のスタック。</param>
        /// <param name="q">後続の式句。</param>
        /// <param name="context">解析コンテキスト。</param>
        private void RestoreMultiplexParticles(PhraseStack p, Landero.Model.Phrase.PhraseCollection q, IVariableStore context)
        {
            PhraseCollection firstFragment = new PhraseCollection();
            PhraseCollection firstPhrases = new PhraseCollection();
            int parsedParticles = 0;

            // Pops from the top while the phrases are ParticleMarker2 complements or commas.
            // Insert(0) keeps the source order, because the stack yields the last-read phrase
            // first.
            while (p.Count > 0)
            {
                var f = p.Peek();
                if (f is 実補語句)
                {
                    var t = f as 実補語句;
                    if (!(t.Particle is ParticleMarker2))
                    {
                        // A complement with any other particle stops the scan and stays on the
                        // stack.
                        break;
                    }
                    firstFragment.Insert(0, p.Pop());
                    firstPhrases.Insert(0, t.Expression);
                    parsedParticles++;
                }
                else if (f is カンマ字句)
                {
                    firstFragment.Insert(0, p.Pop());
                }
                else
                {
                    break;
                }
            }

            // With stack top X (marker), a comma, then Y (marker), the elements become Y's
            // expression, X's expression, then the trailing phrase. These replace q as one
            // multiplex phrase.
            if (parsedParticles > 0)
            {
                firstFragment.AddRange(q);
                firstPhrases.Add(Landero.Model.PPhrase.CreateActualPhrase(q));
                var mp = new MultiplexParticleDummyPhrase(firstFragment.ToArray());
                mp.Elements.AddRange(firstPhrases);
                q.ReplaceWith(mp);
                return;
            }

            // With no marker complement found, only commas were popped. Pushing them back in their
            // stored order restores the stack as it was.
            foreach (var e in firstFragment)
            {
                p.Push(e);
            }
        }
    }
}
