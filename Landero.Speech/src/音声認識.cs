/*
 * Runs dictation recognition on the default microphone and re-raises each recognised phrase as a
 * 認識した event carrying the text and its words. The engine and its ready flag are static, so they
 * are shared across instances. Constructing any instance replaces the engine and clears the flag.
 * Initialisation runs on a worker thread, and starting initialises first when needed. Recognition
 * then continues until 終了する is called.
 */
using System;

namespace Landero.Speech
{
    public class 音声認識 : ILanderoClass
    {
        /// <summary>
        /// Static, so every instance drives whichever engine the most recent constructor created.
        /// Only that newest instance's handler is attached to it.
        /// </summary>
        static System.Speech.Recognition.SpeechRecognitionEngine engine;
        static bool preparedEngine;
        public event EventHandler 認識した;
        public 音声認識()
        {
            engine = new System.Speech.Recognition.SpeechRecognitionEngine();
            preparedEngine = false;
            engine.SpeechRecognized += engine_SpeechRecognized;
        }
        [自分("を")]
        public void 初期化する()
        {
            // Grammar loading and audio input setup run on a separate thread while the caller
            // spins until the flag is set; if that thread throws, the error is passed back and
            // raised on the caller.
            Exception error = null;
            var threadEngine = new System.Threading.Thread(() =>
            {
                try
                {
                    engine.LoadGrammar(new System.Speech.Recognition.DictationGrammar());
                    engine.SetInputToDefaultAudioDevice();
                    // Set only after both the grammar and the audio input succeed, so a failure
                    // leaves the flag false.
                    preparedEngine = true;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            threadEngine.Start();
            // Exits either when setup succeeds or when the worker ends after an error. Sleep(0)
            // yields the processor on each spin.
            while (preparedEngine == false && threadEngine.IsAlive)
            {
                System.Threading.Thread.Sleep(0);
            }
            if (error != null)
            {
                // Keeps the original exception as the inner exception.
                throw new InvalidOperationException(error.Message, error);
            }
        }
        [自分("を")]
        public void 開始する()
        {
            // Lets scripts call start without an explicit initialise; the flag is reset whenever
            // a new engine is created.
            if (preparedEngine == false)
            {
                this.初期化する();
            }
            // Multiple mode keeps listening after each phrase and raises SpeechRecognized for
            // every phrase until it is stopped.
            engine.RecognizeAsync(System.Speech.Recognition.RecognizeMode.Multiple);
        }
        [自分("を")]
        public void 終了する()
        {
            // RecognizeAsyncStop lets the current phrase finish before recognition ends.
            engine.RecognizeAsyncStop();
        }
        public System.Speech.Recognition.SpeechRecognitionEngine 元実体
        {
            get
            {
                return engine;
            }
        }
        void engine_SpeechRecognized(object sender, System.Speech.Recognition.SpeechRecognizedEventArgs e)
        {
            if (this.認識した != null)
            {
                this.認識した(this, new 認識したEventArgs(e));
            }
        }
    }
    [非表示]
    public class 認識したEventArgs : LanderoEventArgs, ILanderoClass
    {
        System.Speech.Recognition.SpeechRecognizedEventArgs e;
        public 認識したEventArgs(System.Speech.Recognition.SpeechRecognizedEventArgs e)
        {
            this.e = e;
        }
        public string 内容
        {
            get
            {
                return e.Result.Text;
            }
        }
        public string[] 単語
        {
            get
            {
                // Words are copied in the order the result lists them, one array entry each.
                var result = new string[e.Result.Words.Count];
                var i = 0;
                foreach (var word in e.Result.Words)
                {
                    result[i] = word.Text;
                    i++;
                }
                return result;
            }
        }
    }
}
