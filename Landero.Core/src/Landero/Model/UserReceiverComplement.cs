/*
 * Defines a user-written receiver complement: a particle parameter whose name can be changed after
 * construction and whose value type is the declaring type it was given.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
    [種類("ユーザ主補語定義")]
    public class ユーザ主補語定義 : UserParticleParameter, IReceiverComplement
    {
        string parameterName;
        PType declType;

        /// <summary>
        /// 初期化します。
        /// </summary>
        public ユーザ主補語定義(
            string parameterName, PType declaringType, IPParticle particle, IPhrase[] phrases)
            : base(particle, phrases)
        {
            this.parameterName = parameterName;
            this.declType = declaringType;
        }

        /// <inheritdoc />
        public override PassedResult PassedAt(
            IProcedurePrototype prototype, PType receiverType, bool dontSayLazy, ref int rank)
        {
            // Matching is handed to PluginReceiverComplement.PassedAt with the declaring type as
            // the expected receiver type and this instance as the complement.
            return PluginReceiverComplement.PassedAt(declType, this, receiverType, prototype, dontSayLazy, ref rank);
        }

        /// <inheritdoc />
        public override string ParameterName
        {
            get
            {
                return parameterName;
            }
        }

        /// <summary>
        /// プロダイアにおいて、このユーザ主補語の名前を設定します。
        /// </summary>
        public void SetParameterName(string value)
        {
            // Replaces the value that ParameterName returns; the 名前 setter writes through here as
            // well.
            this.parameterName = value;
        }

        /// <inheritdoc />
        public override PType ValueType
        {
            get { return declType; }
        }

        /// <inheritdoc />
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.UserReceiverComplement; }
        }

        /// <summary>
        /// プロダイアにおいて、このユーザ主補語の名前を取得または設定します。
        /// </summary>
        [設定項目]
        public string 名前
        {
            // The settings-window name reads and writes the same field as ParameterName and
            // SetParameterName, so the two views never differ.
            get { return this.ParameterName; }
            set { this.SetParameterName(value); }
        }
    }
}
