/*
 * Presents an event declared inside a construct, built from the declaring sentence and its owning
 * construct. Name is read from that sentence on each access, Yomigana reuses it, and both
 * Construct and DeclaringType return the same construct.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 種類で宣言されたイベントを表します。
    /// </summary>
    public class ConstructEvent : IPEvent
    {
        private readonly Sentence sentence;
        private readonly Construct construct;

        /// <summary>
        /// Both values are stored as given, and Name is derived from the sentence on every read
        /// rather than cached here.
        /// </summary>
        public ConstructEvent(Sentence sentence, Construct construct)
        {
            this.sentence = sentence;
            this.construct = construct;
        }

        /// <summary>
        /// イベントの名前を取得します。
        /// </summary>
        public string Name
        {
            get
            {
                IPhrase phrase;
                // The declaring sentence names the event under the を particle.
                if (sentence.TryGetPhrase(PParticle.を, out phrase))
                {
                    return phrase.ActualText;
                }
                // Without a を phrase, the whole sentence text becomes the name.
                return sentence.ActualText;
            }
        }

        /// <summary>
        /// 宣言した種類を取得します。
        /// </summary>
        public Construct Construct
        {
            get { return construct; }
        }

        public string Yomigana
        {
            // The reading is the name itself, so any change to Name's fallback also changes
            // Yomigana.
            get { return Name; }
        }

        /// <summary>
        /// 種類で宣言されたイベントは公開されています。
        /// </summary>
        public AccessModifiers Modifier
        {
            get { return AccessModifiers.Public; }
        }

        public PType DeclaringType
        {
            // This is the same object that Construct returns, exposed through its PType base.
            get { return construct; }
        }

        /// <summary>
        /// 種類のイベントの処理手順は <see cref="LanderoConstructEventHandler"/> で呼ばれます。
        /// </summary>
        public System.Type EventHandlerType
        {
            get { return typeof(LanderoConstructEventHandler); }
        }
    }
}
