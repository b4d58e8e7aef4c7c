/*
 * Chooses the single procedure overload that a parsed call statement refers to. SelectProcedure
 * merges the statement's prototype with the execution scope and asks ResolveMethodInfo for a
 * unique overload. It then reports the first essential particle the call leaves out, binds the
 * call to the overload and returns the merged match. Any failure yields null after reporting
 * through the scope.
 */
namespace Landero.Model
{
    using TypeModel;

    internal sealed class ProcedureSelector : CallSiteBase
    {
        internal ProcedureSelector(IPrototypeExpression parsedStatement) : base(parsedStatement)
        {
        }

        internal SentenceMatch SelectProcedure(RuntimeModel.ExecutionScope cache)
        {
            // A null merge result means there are no candidates, and nothing further is tried.
            SentenceMatch merged = SentenceMatch.Merge(this.Prototype, cache);

            if (merged == null)
            {
                return null;
            }

            var methodInfo = ResolveMethodInfo(merged, cache);

            if (methodInfo != null)
            {
                // 必須の実補語が単一まで絞り込めている場合に省略可能な必須格表記が抜けているのではないか、と
                // エラーメッセージを出す。
                foreach (var item in methodInfo.Complements)
                {
                    if (item is 実補語定義)
                    {
                        var c = item as 実補語定義;
                        if (!this.Prototype.Contains(c))
                        {
                            if (c.IsEssential)
                            {
                                merged.ReportMissingParticle(c.Particle, cache.Reporter);
                                // Only the first missing essential particle is reported; the break
                                // stops any further reports for this call.
                                break;
                            }
                        }
                    }
                }

                // If binding fails the method falls through and returns null even though an
                // overload was found.
                if (merged.TryBind(methodInfo))
                {
                    ResolvePhraseType(methodInfo);
                    return merged;
                }
            }
            else
            {
                // エラーがあった場合は一つにマージしておく
                ParCombine(cache);
            }

            return null;
        }


        Landero.TypeModel.手順定義 ResolveMethodInfo(SentenceMatch statement,
            Landero.RuntimeModel.ExecutionScope cache)
        {
            var method = statement.Overloads;

            // FindMatches returns indexes into the overload collection, not the overloads
            // themselves.
            var matchedOverloads = method.FindMatches(statement, cache.MatchContext);
            int resultIndex = -1;

            // 一致するメソッドがただ一つ存在する場合はそれを選ぶ。

            TypeModel.手順定義 result = null;
            // Exactly one match selects it. Two or more are ambiguous and reported as error 117
            // with the candidates listed, which leaves resultIndex at -1 so null is returned.
            if (matchedOverloads.Count == 1)
            {
                resultIndex = matchedOverloads[0];
            }
            else if (matchedOverloads.Count > 1)
            {
                var text = CallSiteBase.FormatOverloads(matchedOverloads, method);
                cache.ReportError(117, statement.動詞字句.ActualText, text);
            }
            else
            {
                var pp = CallSiteBase.GetPrototypeTexts(method);
                if (matchedOverloads.Count > 1 && pp.Count != 0)
                {
                    var text = CallSiteBase.FormatOverloads(matchedOverloads, method);
                    cache.ReportError(117, statement.動詞字句.ActualText, text);
                }
                else
                {
                    // With no match, every overload whose verb alone matches is listed in error
                    // 118, so the message shows the forms the user may have meant. For example,
                    // three overloads of which two share the verb list those two.
                    for (int i = 0; i < method.Count; ++i)
                    {
                        if (method[i].MatchesVerb(statement))
                        {
                            if (!matchedOverloads.Contains(i))
                            {
                                matchedOverloads.Add(i);
                            }
                        }
                    }


                    var text = CallSiteBase.FormatOverloads(matchedOverloads, method);
                    cache.ReportError(118, statement.動詞字句.ActualText, text);
                }
                return null;
            }

            if (resultIndex == -1)
            {
                return null;
            }
            result = method[resultIndex];
            return result;
        }
    }
}
