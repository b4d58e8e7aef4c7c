using System.Collections.Generic;
using System.Linq;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Statement;
using Xunit;

namespace Landero.Tests.Core
{
    [Collection("Core")]
    public class ParseTests
    {
        [Fact]
        public void ParseFrom_ReadsEveryStatementKindIntoTheFile()
        {
            var errors = new List<BreakPoint>();
            LanderoFile file = CoreScripts.Parse("statements.rdr", errors);

            Assert.Empty(errors.Select(e => e.LineNo + ":" + e.Row));
            IStatement[] main = file.Global.EntryCode.Statements.ToArray();
            // Arrays on both sides: xunit under Mono reads an enum array as Int32 and a query as the enum.
            Assert.Equal(new[] { PhraseTypes.変える文, PhraseTypes.もし文, PhraseTypes.繰り返し文, PhraseTypes.繰り返し文, PhraseTypes.繰り返し文,
                PhraseTypes.繰り返し文, PhraseTypes.分岐文, PhraseTypes.TryCatchStatement }, main.Take(8).Select(s => s.PhraseType).ToArray());
            もし文 ifStatement = (もし文)main[1];
            Assert.Equal(2, ifStatement.CaseList.Count);
            Assert.NotNull(ifStatement.ElseCase);
            Assert.Equal(new[] { 繰り返し文.ForTypes.Count, 繰り返し文.ForTypes.ToNumber, 繰り返し文.ForTypes.While, 繰り返し文.ForTypes.Infinity },
                main.OfType<繰り返し文>().Select(l => l.ForLoopType).ToArray());
            var calls = new[] { PhraseTypes.StaticCall, PhraseTypes.DynamicCall, PhraseTypes.ParticalCallExpression, PhraseTypes.Sentence, PhraseTypes.NoArgsProcedureCall, PhraseTypes.レシーバ呼出句 };
            Assert.Contains(main[8].PhraseType, calls);
            Assert.Contains(main[9].PhraseType, calls);

            Procedure twice = file.Global.Procedures.Single(p => p.VerbName == "倍にする");
            Assert.IsType<返す文>(Assert.Single(twice.Statements));
            Construct dog = file.GetConstruct("犬");
            Assert.Contains(dog.Procedures, p => p.VerbName == "吠える");
        }

        [Fact]
        public void ParseFrom_ReportsASyntaxErrorWithItsPlaceAndGoesOn()
        {
            var errors = new List<BreakPoint>();
            LanderoFile file = CoreScripts.Parse("syntax_error.rdr", errors);

            BreakPoint error = Assert.Single(errors);
            Assert.Equal(new[] { 2, 1 }, new[] { error.LineNo, error.Row });
            IStatement[] main = file.Global.EntryCode.Statements.ToArray();
            Assert.Equal(new[] { 1, 2, 3 }, main.Select(s => s.Range.Start.LineNo));
            Assert.Equal(PhraseTypes.変える文, main[0].PhraseType);
            Assert.DoesNotContain(main[2].PhraseType, new[] { PhraseTypes.ParseError, PhraseTypes.IncompleteStatement });
        }

        [Fact]
        public void ParseFrom_ReportsAnOperatorWhereAMemberOfのShouldStand()
        {
            // の of 「…したもの」 reads as the adnominal, and + stands where its member should: the access gave no phrase,
            // and a NullReferenceException stopped the parse (the Launcher crashed).
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "landero-operator-after-no.rdr");
            System.IO.File.WriteAllText(path, "Aは、「12」を整数にしたもの+1\nコンソールへ「続き」を表示して改行する\n");
            var errors = new List<BreakPoint>();
            LanderoFile file = CoreScripts.Parse(path, errors);

            Assert.Equal(1, errors.First().LineNo);
            Assert.Equal(2, file.Global.EntryCode.Statements.ToArray().Last().Range.Start.LineNo);
        }

        [Fact]
        public void ParseFrom_ReportsAColonAfterAnUnknownWord()
        {
            // 「Aに:」 made no phrase, and null was pushed as the receiver: a NullReferenceException ended the Launcher.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "landero-colon-after-unknown.rdr");
            System.IO.File.WriteAllText(path, "コンソールへ「前」を表示して改行する\nAに: 通った\nコンソールへ「後」を表示して改行する\n");
            var errors = new List<BreakPoint>();
            LanderoFile file = CoreScripts.Parse(path, errors);

            Assert.Equal(2, errors.First().LineNo);
            Assert.Equal(3, file.Global.EntryCode.Statements.ToArray().Last().Range.Start.LineNo);
        }

        [Fact]
        public void ParseFrom_ReportsAVariableTypeThatIsNoTypeNorName()
        {
            // 「【A：+】」: + after ： is neither a type nor a name, which is the declaration's type error; the type
            // token was read from null and a NullReferenceException ended the parse (the Launcher crashed).
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "landero-colon-no-type.rdr");
            System.IO.File.WriteAllText(path, "【A：+】\nコンソールへ「後」を表示して改行する\n");
            var errors = new List<BreakPoint>();
            LanderoFile file = CoreScripts.Parse(path, errors);

            Assert.Equal(1, errors.First().LineNo);
            Assert.Equal(PhraseTypes.ParseError, file.Global.EntryCode.Statements.First().PhraseType);
        }

        [Fact]
        public void ParseFrom_ReportsATypeNameThatOnlyBeginsWithAnArrayKeyword()
        {
            // 「整数の配列形式」: 配列形式 is the script's own type, not the keyword 配列形; the boundary was looked for
            // after the whole name, and A was declared an array of 整数 without an error.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "landero-array-keyword-in-name.rdr");
            System.IO.File.WriteAllText(path, "【A：整数の配列形式】\n配列形式とは\n  +名前\n終わり\n");
            var errors = new List<BreakPoint>();
            CoreScripts.Parse(path, errors);

            Assert.Equal(1, errors.First().LineNo);
        }
    }
}
