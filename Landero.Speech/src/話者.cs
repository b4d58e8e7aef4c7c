/*
 * Wraps one System.Speech synthesizer per instance as a speaker that scripts can drive. The
 * speaking methods pass text to that synthesizer either blocking or queued, and the pause, stop
 * and resume steps act on whatever it is currently playing. The voice, volume and rate properties
 * read and write the same synthesizer, so a setting persists for every later utterance.
 * Synthesizer events are subscribed once in the constructor and re-raised as this object's own
 * events, with progress data wrapped in 発声しているEventArgs.
 */
using System;

namespace Landero.Speech
{
    public class 話者 : ILanderoClass
    {
        /// <summary>
        /// The single synthesizer every member of this instance reads or drives.
        /// </summary>
        System.Speech.Synthesis.SpeechSynthesizer speech = new System.Speech.Synthesis.SpeechSynthesizer();
        public 話者()
        {
            // Subscribed at construction so events are forwarded for the object's whole lifetime,
            // including speech queued before any handler is attached.
            speech.SpeakStarted += speech_SpeakStarted;
            speech.SpeakProgress += speech_SpeakProgress;
            speech.SpeakCompleted += speech_SpeakCompleted;
        }
        [自分("が"),動詞("話す","しゃべる")]
        public void 話す([を]string メッセージ)
        {
            // Speak blocks the caller until the whole message has been spoken.
            speech.Speak(メッセージ);
        }
        [自分("が"), 動詞("話す", "しゃべる")]
        public void と話す([と]string メッセージ)
        {
            // Delegates so both particle forms share one behaviour.
            this.話す(メッセージ);
        }
        [自分("が"), 補語("非同期で"), 動詞("話す", "しゃべる")]
        public void 非同期で話す([を]string メッセージ)
        {
            // SpeakAsync queues the message and returns at once, so several calls play one after
            // another in call order.
            speech.SpeakAsync(メッセージ);
        }
        [自分("が"), 補語("非同期で"), 動詞("話す", "しゃべる")]
        public void と非同期で話す([と]string メッセージ)
        {
            this.非同期で話す(メッセージ);
        }
        [自分("を"), 手順("一時停止")]
        public void 一時停止()
        {
            speech.Pause();
        }
        [自分("を"), 手順("停止")]
        public void 停止()
        {
            // SpeakAsyncCancelAll cancels queued asynchronous speech, so it affects what 非同期で話す
            // started.
            speech.SpeakAsyncCancelAll();
        }
        [自分("を"), 手順("再開")]
        public void 再開()
        {
            speech.Resume();
        }
        public string 名前
        {
            get
            {
                return speech.Voice.Name;
            }
            set
            {
                // The name must match an installed voice, such as an entry from 音声合成.話者一覧, or
                // SelectVoice throws.
                speech.SelectVoice(value);
            }
        }
        public System.Speech.Synthesis.VoiceGender 性別
        {
            get
            {
                return speech.Voice.Gender;
            }
            set
            {
                // Choosing by hint picks a matching installed voice, so 名前 and 国籍 may change as a
                // side effect.
                speech.SelectVoiceByHints(value);
            }
        }
        public System.Speech.Synthesis.VoiceAge 年齢
        {
            get
            {
                return speech.Voice.Age;
            }
            set
            {
                // Passes the current gender along so a prior gender choice is kept; setting 性別
                // afterwards passes gender alone and may drop the age.
                speech.SelectVoiceByHints(this.性別,value);
            }
        }
        public string 国籍
        {
            get
            {
                return speech.Voice.Culture.Name;
            }
        }
        public int 音量
        {
            get
            {
                return speech.Volume;
            }
            set
            {
                // The synthesizer accepts 0 to 100 here and -10 to 10 for Rate, and rejects values
                // outside those ranges.
                speech.Volume = value;
            }
        }
        public int 速度
        {
            get
            {
                return speech.Rate;
            }
            set
            {
                speech.Rate = value;
            }
        }
        public System.Speech.Synthesis.SynthesizerState 状態
        {
            get
            {
                return speech.State;
            }
        }
        public System.Speech.Synthesis.SpeechSynthesizer 元実体
        {
            get
            {
                return speech;
            }
        }
        public event EventHandler 話し始めた;
        /// <summary>
        /// Forwards the synthesizer's own arguments unchanged, unlike progress, which is wrapped.
        /// </summary>
        void speech_SpeakStarted(object sender, System.Speech.Synthesis.SpeakStartedEventArgs e)
        {
            if (this.話し始めた != null )
            {
                this.話し始めた(this, e);
            }
        }
        public event LanderoEventHandler 発声している;
        void speech_SpeakProgress(object sender, System.Speech.Synthesis.SpeakProgressEventArgs e)
        {
            if (this.発声している != null)
            {
                this.発声している(this, new 発声しているEventArgs(e));
            }
        }
        public event EventHandler 話し終わった;
        void speech_SpeakCompleted(object sender, System.Speech.Synthesis.SpeakCompletedEventArgs e)
        {
            if (this.話し終わった != null)
            {
                this.話し終わった(this, e);
            }
        }
    }
    /// <summary>
    /// Read-only view of one progress step, exposing only text and position values.
    /// </summary>
    [非表示]
    public class 発声しているEventArgs : LanderoEventArgs, ILanderoClass
    {
        System.Speech.Synthesis.SpeakProgressEventArgs e;
        public 発声しているEventArgs(System.Speech.Synthesis.SpeakProgressEventArgs e)
        {
            this.e = e;
        }
        public string 内容
        {
            get
            {
                return e.Text;
            }
        }
        public TimeSpan 再生位置
        {
            get
            {
                return e.AudioPosition;
            }
        }
        public int 文字数
        {
            get
            {
                return e.CharacterCount;
            }
        }
        public int 文字位置
        {
            get
            {
                // Offset into the spoken text: for "hello world", reaching "world" gives position
                // 6 and count 5.
                return e.CharacterPosition;
            }
        }
    }
}
