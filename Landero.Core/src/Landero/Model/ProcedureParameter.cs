/*
 * Represents one formal parameter of a script procedure: the particle that introduces it, its
 * local variable, ref/out flags, whether it is required, and the phrases it was written with.
 * Text, ToString and Position are derived from those phrases on each read, so they follow the
 * source wording. ParameterComplement reads Particle and Variable from it to build an argument
 * slot.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model
{
    /// <summary>
    /// 手続きの戻り値の型とパラメーターを格納します。
    /// </summary>
    public class ProcedureParameter : IPhrase, IStatement, ICodeElement, IComplement
    {
        public string Particle;
        public PLocalVariable Variable;
        public bool IsRef = false;
        public bool IsOut = false;

        public readonly IPhrase[] Phrases;

        /// <summary>
        /// Starts true, so a parameter counts as required unless something clears the flag.
        /// </summary>
        public bool IsEssential = true;

        public ProcedureParameter(params IPhrase[] phrases)
        {
            this.Phrases = phrases;
        }


        /// <summary>
        /// 手続きパラメーターのテキスト形式を返します
        /// </summary>
        /// <returns>テキスト形式</returns>
        public override string ToString()
        {
            return PPhrase.ToString(this.Phrases);
        }


        /// <summary>
        /// この仮引数が、レシーバかどうかを取得します
        /// </summary>
        public bool IsReceiver {
            get {
                // A parameter whose variable is named これ or 自分 is the receiver; Variable must be
                // set before this is read.
                return Variable.Name == "これ"
                    || Variable.Name == "自分";
            }
        }

        public string Text
        {
            get
            {
                return PPhrase.ToString(Phrases);
            }
        }

        public CodePosition Position
        {
            get
            {
                return PPhrase.GetCodePosition(Phrases);
            }
        }


        /// <summary>
        /// Read-only view of the Particle field.
        /// </summary>
        public string ParticleText {
            get { return this.Particle; }
        }
    }
}
