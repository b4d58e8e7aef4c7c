/*
 * Defines the parameter that a script procedure's heading receives through a particle. Its name,
 * value type and by-reference flag are all read from the argument variable it holds. Create picks
 * the ordinal subclass when the particle is an OrdinalParticle.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// スクリプトの手順の、助詞で値を受け取る仮引数 (例: 「【名前】を」) です。値は引数の変数に入ります。
    /// </summary>
    public class ユーザ実補語定義 : UserParticleParameter, IVariableParameter
    {
        private PArgVariable variable;

        public ユーザ実補語定義(PArgVariable variable, IPParticle particle, IPhrase[] phrases)
            : base(particle, phrases)
        {
            this.variable = variable;
        }

        /// <summary>
        /// 助詞に合った仮引数を作ります。序数詞の助詞 (「番目を」など) なら序数詞の仮引数です。
        /// </summary>
        public static ユーザ実補語定義 Create(PArgVariable variable, IPParticle particle, IPhrase[] phrases)
        {
            // An ordinal particle needs the ordinal subclass. The `as` cast cannot give null here
            // because the type test has just passed.
            if (particle is OrdinalParticle)
            {
                return new ユーザ序数詞実補語定義(variable, particle as OrdinalParticle, phrases);
            }
            return new ユーザ実補語定義(variable, particle, phrases);
        }

        /// <summary>
        /// 値を受け取る引数の変数を取得または設定します。
        /// </summary>
        public PArgVariable Variable
        {
            get { return variable; }
            // Replacing the variable also changes ParameterName, ValueType and IsByRef, since each
            // of them reads the variable on demand.
            set { variable = value; }
        }

        public override string ParameterName
        {
            get { return variable.Name; }
        }

        public override PType ValueType
        {
            get { return variable.ValueType; }
        }

        /// <summary>
        /// 引数の変数が参照渡しなら、呼び出し元へ値を書き戻します。
        /// </summary>
        public override bool IsByRef
        {
            get { return variable.IsByRef; }
        }
    }
}
