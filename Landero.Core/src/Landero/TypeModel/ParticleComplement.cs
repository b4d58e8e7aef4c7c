using System;
using System.Text;
using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.TypeModel
{
    /// <summary>
    /// プラグイン実装された実行時の助詞補語定義を表します。
    /// </summary>
    [種類("プラグイン実補語定義")]
    public abstract class 実補語定義 : IParticleComplement, 実補語定義型, IComplementMatch
    {
        bool essential;
        IPParticle particleInfo;

        /// <summary>
        /// この補語の既定値を保持します。
        /// </summary>
        public object DefaultValue;

        protected 実補語定義(IPParticle particleInfo)
        {
            this.particleInfo = particleInfo;
        }

        /// <summary>
        /// この補語の属する手順内での名前を取得します。
        /// </summary>
        public abstract string ParameterName { get; }

        /// <summary>
        /// この補語を受け取る手順内で用いられる型を取得します。
        /// </summary>
        public abstract PType ValueType { get; }

        /// <summary>
        /// この補語の型を取得します（<see cref="ValueType"/> と同じです）。
        /// </summary>
        public PType ParamType
        {
            get { return ValueType; }
        }

        /// <summary>
        /// 手順の表示で補語の型名を示すかどうかを取得します。型が無いか不定の型なら示しません。
        /// </summary>
        public bool IsDisplayValueType
        {
            get { return ValueType != null && !PType.IsVariant(ValueType); }
        }

        /// <summary>
        /// この補語が参照渡しで値を書き戻すかどうかを取得します。
        /// </summary>
        public virtual bool IsByRef
        {
            get { return false; }
        }

        /// <summary>
        /// 省略されたときに渡す既定値を取得します。
        /// </summary>
        public object GetDefaultValue()
        {
            return DefaultValue;
        }

        internal bool TargetIsOrContains(string s)
        {
            // The result is true when the parameter name equals or contains s, and false for a null s.
            return s != null && ParameterName.Contains(s);
        }

        /// <inheritdoc />
        public virtual bool IsEssential
        {
            get { return essential; }
            set { essential = value; }
        }

        /// <summary>
        /// 対象補語が列挙型かどうか調べます。
        /// </summary>
        public bool IsEnum
        {
            // This is false whenever the managed type cannot be resolved.
            get { return ManagedValueType != null && ManagedValueType.IsEnum; }
        }

        /// <summary>
        /// 対象補語がリテラルのみを受け付けるかどうか調べます。
        /// </summary>
        public virtual bool IsLiteral
        {
            get { return false; }
        }

        /// <summary>
        /// この補語が受け取る助詞を表現するオブジェクトを取得または設定します。
        /// </summary>
        public IPParticle Particle
        {
            get { return this.particleInfo; }
            set { this.particleInfo = value; }
        }

        /// <inheritdoc />
        public virtual Type ManagedValueType
        {
            get
            {
                // Plugin types report their CLR type through CorrespondType; other types fall back
                // to ManagedType. Null is returned when there is no value type.
                object ot = ValueType;
                if (ot is PTypePlugin)
                {
                    return (ot as PTypePlugin).CorrespondType;
                }
                else if (ValueType != null)
                {
                    return ValueType.ManagedType;
                }
                return null;
            }
        }

        /// <inheritdoc />
        public virtual bool IsStaticTyping
        {
            get { return true; }
        }

        /// <summary>
        /// この補語を文字列へとキャストして取得します。
        /// </summary>
        /// <returns>
        /// この補語の現在の値を表現した結果。
        /// </returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Optional complements are wrapped in "〈" and "〉" brackets.
            if (!IsEssential)
            {
                sb.Append("〈");
            }

            if (ValueType != null && ValueType.Name != null)
            {
                sb.Append(ValueType.Name + "である");
            }

            sb.Append("【" + ParameterName + "】");
            sb.Append(Particle.ToString());
            if (!IsEssential)
            {
                sb.Append("〉");
            }

            return sb.ToString();
        }

        /// <summary>
        /// この実行時の助詞補語が要求するプロダイア実装上の助詞情報を
        /// 文字列で取得または設定します。
        /// </summary>
        [設定項目]
        public string 助詞
        {
            get { return this.Particle.Text; }
            set { this.Particle = PParticle.Create(value); }
        }

        /// <summary>
        /// プロダイアにおいて、このプラグイン補語が受け取る型を取得します。
        /// </summary>
        [設定項目]
        public virtual PType 型
        {
            get { return this.ValueType; }
            // The setter ignores the value, because the type comes from ValueType.
            set { }
        }

        /// <summary>
        /// プロダイアにおいて、このプラグイン補語が受け取る型の名前を取得します。
        /// </summary>
        [設定項目]
        public string 型名
        {
            // This throws if ValueType is null.
            get { return this.ValueType.Name; }
        }

        internal bool HasSpecificForCheckingType(IProcedurePrototype prototype)
        {
            // Only PVariableName parameters are restricted. When the prototype supplies no phrase,
            // the check passes; otherwise the phrase must be a literal, a math-function phrase, an
            // object access, an ordinal (「Lの2番目を3だけ減らす」) or a double-quoted phrase.
            if (this.ManagedValueType == typeof(PVariableName))
            {
                IPhrase p;
                if (!prototype.TryGetPhrase(this, out p))
                {
                    return true;
                }
                if (!(p is ILiteralPhrase)
                    && !(p is MathFunctionStylePhrase)
                    && !(p is ObjectAccessPhrase)
                    && !(p is 主序数詞句)
                    && !(p is DoubleQuotedPhrase))
                {
                    return false;
                }
            }
            return true;
        }

        /// <inheritdoc />
        public virtual PassedResult PassedAt(
            IProcedurePrototype prototype, PType receiverType, bool dontSayLazy, ref int rank)
        {
            bool exactlyPerfect = true;

            // An absent complement is missing only when it is essential; an optional one passes
            // without changing the rank.
            if (!prototype.Contains(this))
            {
                if (this.IsEssential)
                {
                    return PassedResult.Missing;
                }
                return PassedResult.Passed;
            }

            if (this.IsLiteral)
            {
                if (HasSpecificForCheckingType(prototype))
                {
                    exactlyPerfect = false;
                }
                else
                {
                    return PassedResult.Mismatch;
                }
            }
            else if (dontSayLazy && !this.IsEnum)
            {
                PType myValueType = this.ValueType;
                PType prototypeType = prototype.GetParameterType(this);

                if ((myValueType == null || ManagedValueType == typeof(byte[])) && prototypeType is PTypeArray && ManagedValueType != null && ManagedValueType.IsArray)
                {
                    // A script array goes to a .NET array parameter (object[] ..., and byte[] though its type is バイナリデータ): the arrays'
                    // ToManagedValue converts it element by element. It ranks as assignable where
                    // its elements fit the parameter's element type (any do for object[]). An array
                    // whose elements are not known before it runs (「{…}」) ranks so too, and as the
                    // same type for object[]: before a string, and object[] before データ行[].
                    Type elementType = ManagedValueType.GetElementType();
                    PType parameterElement = PluginManager.ConvertType(elementType);
                    PType argumentElement = PTypeArray.GetElementType(prototypeType);
                    // An array a .NET array was made into (「表の行一覧」, a データ行[]) holds the elements of the type written,
                    // and ranks as the same type for an array of them.
                    IPhrase written;
                    if (argumentElement == null && prototype.TryGetPhrase(this, out written) && written.GetPType() is PTypeManaged
                        && written.GetPType().ManagedType.IsArray)
                    {
                        argumentElement = PluginManager.ConvertType(written.GetPType().ManagedType.GetElementType());
                    }
                    if (argumentElement == null)
                    {
                        rank += elementType == typeof(object) ? 2 : 1;
                    }
                    else if (elementType == typeof(object) || parameterElement != null && parameterElement.IsAssignable(argumentElement))
                    {
                        rank += ReferenceEquals(parameterElement, argumentElement) ? 2 : 1;
                    }
                    else
                    {
                        exactlyPerfect = false;
                    }
                }
                else if (myValueType == null && prototypeType != null && PConverter.CanConvert(prototypeType.ManagedType, ManagedValueType))
                {
                    // A .NET parameter the argument's converter makes (a 辞書 a Hashtable) ranks as assignable, before
                    // one the argument does not fit (object[]).
                    rank++;
                }
                else if (prototypeType == null || myValueType == null)
                {
                    exactlyPerfect = false;
                }
                else if (myValueType.IsAssignable(prototypeType))
                {
                    // An assignable type adds 1 to the rank, and an identical type instance adds 2
                    // in total, so closer overloads rank higher.
                    rank++;
                    if (ReferenceEquals(myValueType, prototypeType))
                    {
                        rank++;
                    }
                }
                else if (myValueType.IsSuperClassOf(prototypeType)
                    || typeof(PTarget).IsAssignableFrom(myValueType.ManagedType)
                    || myValueType.IsPrimitive && prototypeType.IsPrimitive
                    || (myValueType is PTypeArray) && typeof(Landero.CoreLibrary.配列形).IsAssignableFrom(prototypeType.ManagedType)
                    || myValueType.CanConvertFrom(prototypeType)
                    || ManagedValueType == typeof(string) && typeof(IPStringConvertable).IsAssignableFrom(prototypeType.ManagedType)
                        && !typeof(ILanderoValue).IsAssignableFrom(prototypeType.ManagedType))
                {
                    // These looser conversions (a plug-in class that is text by its 内容, ファイル情報, for a text) still match but rule out a perfect count.
                    exactlyPerfect = false;
                }
                else
                {
                    return PassedResult.Mismatch;
                }
            }

            if (exactlyPerfect)
            {
                return PassedResult.CountPerfect;
            }
            return PassedResult.CountMatched;
        }
        /// <summary>
        /// 補語が呼び出しの原型に合うかどうかを判定します。<see cref="PassedAt"/> の結果を照合レベルにします：
        /// 同じ型（rank 2）または型を問わない照合は Perfect、代入できる型（rank 1）は Matched、緩い変換で通るものは Positive です。
        /// </summary>
        public MatchLevels Match(IProcedurePrototype prototype, PType receiverType, bool dontSayLazy)
        {
            int rank = 0;
            switch (PassedAt(prototype, receiverType, dontSayLazy, ref rank))
            {
                case PassedResult.Passed:
                    return MatchLevels.Passed;
                case PassedResult.CountPerfect:
                    return rank == 1 ? MatchLevels.Matched : MatchLevels.Perfect;
                case PassedResult.CountMatched:
                    return MatchLevels.Positive;
                case PassedResult.Missing:
                    return MatchLevels.Missing;
                default:
                    return MatchLevels.Mismatched;
            }
        }

        /// <summary>
        /// 定数（リテラル）を受け取る補語に、呼び出しの句が渡せるかどうかを判定します。
        /// </summary>
        internal MatchLevels MatchLiteralType(IProcedurePrototype prototype)
        {
            return HasSpecificForCheckingType(prototype) ? MatchLevels.Matched : MatchLevels.Mismatched;
        }

        internal MatchLevel CompatibilityWith(PType ptype)
        {
            // An untyped complement matches any type.
            if (ValueType == null)
            {
                return MatchLevel.Match;
            }
            if (!ptype.IsAssignable(ValueType))
            {
                return MatchLevel.Mismatch;
            }
            return MatchLevel.Match;
        }
    }
}
