/*
 * Builds code-model phrases and statements that are inserted into a script, and converts values
 * between Landero and .NET. Instance methods resolve types and verbs through the references of the
 * file given to the constructor, so their results depend on what that file can see; static methods
 * need no file. GetPhrase turns a string-convertible value into a literal phrase and recurses into
 * arrays. NewName gives its phrase an empty range because built phrases have no source position.
 */
using System;
using System.Collections.Generic;
using Landero.CoreLibrary;
using Landero.Model.Statement;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// コードを書き加えるときに使うコード要素 (改行、注釈、ブロックの終わり ...) を作ります。
    /// </summary>
    public class ModelBuilder
    {
        private readonly LanderoFile file;

        /// <summary>
        /// 指定したファイルから見える種類と動詞で句を作る構築器を作ります。
        /// </summary>
        public ModelBuilder(LanderoFile file)
        {
            this.file = file;
        }

        /// <summary>
        /// 種類の名前の字句を作ります。種類はファイルの参照から探します。
        /// </summary>
        public 種類字句 NewTypeName(string name)
        {
            return new 種類字句(name, file.References.GetLanderoType(name));
        }

        /// <summary>
        /// 変数 (部品なら部品の変数) の名前の句を作ります。どちらも書かれる名前そのものです。
        /// </summary>
        public 名前句 NewName(string name, bool isControl)
        {
            return new 名前句(name, CodeRange.Empty);
        }

        /// <summary>
        /// 「の」の字句を作ります。
        /// </summary>
        public 連体詞の字句 NewNounAttributive()
        {
            return new 連体詞の字句();
        }

        /// <summary>
        /// 設定項目の名前の字句を作ります。
        /// </summary>
        public 設定項目名字句 NewPropertyToken(IPPropertyInfo property)
        {
            return new 設定項目名字句(property.Name, property);
        }

        /// <summary>
        /// 動詞の字句を作ります。動詞はファイルの参照から探します。
        /// </summary>
        public 動詞字句 Verb(string text)
        {
            動詞語 verb;
            // Text that is not a known verb still yields a token with that text; the verb it
            // carries is whatever TryGetVerb leaves in the out variable.
            file.References.VerbList.TryGetVerb(text, out verb);
            return new 動詞字句(text, verb);
        }

        /// <summary>
        /// 句に助詞を付けた補語の句を作ります。
        /// </summary>
        public 実補語句 ActualComplement(IPhrase phrase, string particle)
        {
            return new 実補語句(phrase, new 助詞字句(particle));
        }

        /// <summary>
        /// 「それ」の字句を作ります。
        /// </summary>
        public それ代名詞字句 NewIt()
        {
            return new それ代名詞字句();
        }

        /// <summary>
        /// 「これ」の字句を、解析器が作るもの (文脈の種類で決まる「これ」) として作ります。
        /// </summary>
        public これ代名詞字句 NewThis()
        {
            return new ThisPronounContextToken(null);
        }

        /// <summary>
        /// 手順を呼び出す文 (手順の動詞だけの文) を作ります。
        /// </summary>
        public Sentence CreateCallProcedure(Procedure procedure)
        {
            動詞字句 verbToken = Verb(procedure.VerbName);
            // The verb token serves both as the sentence's only phrase and as its verb, and the
            // sentence is owned by the procedure's construct. Because the token comes from Verb,
            // the verb is looked up in this file's references.
            return new Sentence(new IPhrase[] { verbToken }, verbToken, procedure.Construct);
        }

        /// <summary>
        /// .NET の型に当たる種類を取得します。
        /// </summary>
        public PType GetLanderoType(Type type)
        {
            return file.References.GetLanderoType(type);
        }

        /// <summary>
        /// 値を .NET の型の値にします。
        /// </summary>
        public object LanderoTo(Type type, ILanderoValue value)
        {
            return PConverter.ToManagedValue(value, type);
        }

        /// <summary>
        /// .NET の値を Landero の値にします。
        /// </summary>
        public ILanderoValue LanderoFrom(object value)
        {
            return PConverter.ToPValue(value);
        }

        /// <summary>
        /// オブジェクトの設定項目の値を取得します。
        /// </summary>
        public ILanderoValue GetPropertyValue(IPObject target, IPPropertyInfo property)
        {
            return target.LanderoType.GetPropertyValue(target, property, null);
        }

        /// <summary>
        /// 値の内容を「」で囲んだ文字列の句を作ります。配列の値は {…} の配列句 (数値は数値のまま) にします。
        /// </summary>
        public static IPhrase GetPhrase(IPStringConvertable value)
        {
            var array = value as 配列形;
            // A non-array value becomes a 文字列定数句 around its 内容 text.
            if (array == null)
            {
                return new 文字列定数句(new 開き括弧字句(0), value.内容, new 閉じ括弧字句(0));
            }
            // An array property (位置と大きさ, 設計スケール比率) takes an array only: {144,84,100,30}, not 「{144,84,100,30}」.
            var phrases = new List<IPhrase>();
            foreach (ILanderoValue item in array)
            {
                if (phrases.Count > 0)
                {
                    // A comma goes before every item except the first, so {1,2,3} gets two commas.
                    phrases.Add(new カンマ字句(2));
                }
                if (item.LanderoType.IsNumberType)
                {
                    // A numeric item becomes a number token holding its double value and its
                    // PConverter text, so 144 stays 144 rather than being quoted.
                    phrases.Add(new 数値字句<double>((double)PConverter.ToManagedValue(item, typeof(double)), PConverter.ToString(item)));
                }
                else
                {
                    // A non-numeric item recurses, so strings become quoted literals and nested
                    // arrays become nested 配列句; the cast throws if the item is not
                    // IPStringConvertable.
                    phrases.Add(GetPhrase((IPStringConvertable)item));
                }
            }
            return new 配列句(new 開き括弧字句(7), phrases.ToArray(), new 閉じ括弧字句(7));
        }
        /// <summary>
        /// 改行の字句を作ります。
        /// </summary>
        public static 改行字句 NewLine()
        {
            // The break uses the host's Environment.NewLine, not the file's NewLine mode, so
            // inserted breaks can differ from those already in the file.
            return 改行字句.Create(System.Environment.NewLine);
        }

        /// <summary>
        /// 行末の注釈 (「ーー」で始まる注釈) の字句を作ります。
        /// </summary>
        public static InlineRemarkToken InlineRemark(string text)
        {
            return new InlineRemarkToken(null, text);
        }

        /// <summary>
        /// ブロックを閉じる「終わり」の文を作ります。
        /// </summary>
        public static ブロック終了文 BlockEnd(BlockTypes type)
        {
            return BlockEnd(type, null);
        }

        /// <summary>
        /// 指定した文 (手順、設定項目など) のブロックを閉じる「終わり」の文を作ります。
        /// </summary>
        public static ブロック終了文 BlockEnd(BlockTypes type, IStatementContainer container)
        {
            // Every block end is written with the word Words.終わり, and only the block type and the
            // optional container vary; the one-argument overload passes null for the container.
            return new ブロック終了文(Words.終わり, type, container);
        }
    }
}
