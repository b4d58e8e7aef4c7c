namespace Landero.Model.Phrase
{
    using Landero;
    using Landero.Model;
    using Landero.Model.Phrase;
    using Landero.TypeModel;
    using System;
    using Resources;

    //     全ての句の基本となる基盤クラス
    public abstract class PhraseBase : IPhrase, IStatement, ICodeElement
    {
        //     句のテキストに含まれるスペースとタブを意味のないものとして消去して、
        //       純粋にテキストを表す文字列を取得します。
        //     テキスト内容が空白文字である場合はString.Empty。
        //     文字が有る場合は有意な句のテキストを含む文字列。
        public virtual string ActualText => Text;

        //     句のテキストで括弧の周囲から余分な空白文字を取り払った文字列を取得します。
        //     余白の処理後の文字列。
        public virtual string DisplayText => Text;

        //     句のテキストの文字列の長さを取得します。
        public int TextLength => Range.Length;

        //     初期化します。
        protected PhraseBase()
        {
        }

        //     本文節の型を取得します。
        //     本文節の型です。
        //     型演算句の節またはメソッド呼出の節の場合は戻り値の型を、
        //     変数配置の節の場合は変数の型を、メソッド本体の節の場合はメソッドの型を取得します。
        public virtual PType GetPType() => null;

        //     このインスタンスの文字列による表記を返します。
        //     String型の値。
        public override string ToString() => string.Format(StringTable.kj(), Text, GetType().Name, Range);

        //     この字句の、元となる文面内のテキスト部分の文字列を取得します。
        //     string型の値。
        public abstract string Text { get; }

        //     この句に対応する、元テキスト上での位置と規模を取得します。
        //     この句に対応する、元テキスト上での位置と規模。
        public abstract CodeRange Range { get; }

        //     この句の種類を取得します。
        //     この句の種類。
        public abstract PhraseTypes PhraseType { get; }
    }
}
