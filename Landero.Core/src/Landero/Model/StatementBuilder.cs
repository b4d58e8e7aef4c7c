using System.Collections.Generic;

namespace Landero.Model
{
    /// <summary>
    /// 文の一覧に、字下げした文を一行ずつ書き加えます (デザイナが部品を作る文や設定項目を変える文を書き出すときに使います)。
    /// 字下げは段の数だけのタブです。
    /// </summary>
    public class StatementBuilder
    {
        private readonly StatementCollection statements;
        private readonly ModelBuilder modelBuilder;
        private int level;

        /// <summary>
        /// 指定した文の一覧に書き加える構築器を作ります。段は 0 から始まります。
        /// </summary>
        public StatementBuilder(StatementCollection statements, ModelBuilder modelBuilder)
        {
            this.statements = statements;
            this.modelBuilder = modelBuilder;
        }

        /// <summary>
        /// 字下げを一段深くします。
        /// </summary>
        public void IncreaseLevel()
        {
            level++;
        }

        /// <summary>
        /// 字下げを一段浅くします。0 より浅くはなりません。
        /// </summary>
        public void DecreaseLevel()
        {
            if (level > 0)
            {
                level--;
            }
        }

        /// <summary>
        /// 句 (補語と、最後に動詞) を並べた文を、今の段の字下げと改行を付けて加えます。
        /// </summary>
        public void AddStatement(params IPhrase[] phrases)
        {
            Sentence sentence = Sentence.Create(new List<IPhrase>(phrases), null);
            if (sentence == null)
            {
                return;
            }
            // The indent is one tab per level, kept as indentation white space after the line
            // break (as the parser keeps it), as the in-project designer wrote it with "\t".
            if (level > 0)
            {
                statements.Add(new インデント空白(new 空白字句(new string('\t', level))));
            }
            statements.Add(sentence);
            statements.Add(ModelBuilder.NewLine());
        }

        /// <summary>
        /// 「(対象)を(値)に変える」の文を加えます。
        /// </summary>
        public void AddChangeStatement(IPhrase target, IPhrase value)
        {
            // The spelling is the one the in-project designer (Designer/ScriptDesigner.cs) writes:
            // target, "を", value, "に", "変える".
            AddStatement(
                modelBuilder.ActualComplement(target, "を"),
                modelBuilder.ActualComplement(value, "に"),
                modelBuilder.Verb("変える"));
        }
    }
}
