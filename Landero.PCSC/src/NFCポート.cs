/*
 * Waits for a card on any connected PC/SC reader and returns a card object chosen by the type byte
 * the reader reports. 受け付ける sets up the resource-manager context on first use and keeps it in
 * hContext for later calls. It then lists readers, records their initial state and polls until one
 * shows a present card. It connects to that reader, reads the type byte and wraps the handle in a
 * FeliCa, Mifare Classic or plain card object, which the caller disposes to disconnect. Dispose
 * releases the context.
 */
using System;
using System.Text;
using Landero;

namespace Landero.PCSC
{
    public class NFCポート : ILanderoStaticClass, IDisposable
    {
        /// <summary>
        /// Zero until the first 受け付ける call. After that it is reused and is released only by
        /// Dispose.
        /// </summary>
        private IntPtr hContext;

        [自分("で")]
        [動詞("受け付ける")]
        public スマートカード 受け付ける()
        {
            if(hContext == IntPtr.Zero)
            {
                //コンテキストの確立
                hContext = EstablishContext();
            }
            //リーダの一覧の取得
            var readerNames = GetReaders(hContext);
            //リーダの現在の状態の取得
            var readerStateArray = InitializeReaderState(hContext, readerNames);
            //待ち受け
            スマートカード card = null;
            bool needToExit = false;
            // Each round waits up to 1000 ms. On a timeout WaitReaderStatusChange throws
            // TimeoutException, which leaves this method instead of repeating the loop.
            while(!needToExit)
            {
                //リーダの状態の変化
                WaitReaderStatusChange(hContext, readerStateArray, 1000);
                for(int i = 0 ; i < readerStateArray.Length ; i++)
                {
                    // Takes the first reader, in listing order, whose event state has the present
                    // flag (32). Later readers are not examined once one matches.
                    if((readerStateArray[i].dwEventState & NfcConstant.SCARD_STATE_PRESENT) == NfcConstant.SCARD_STATE_PRESENT)
                    {
                        // Connect throws if the card cannot be opened, and that exception leaves
                        // this method.
                        IntPtr hCard = NfcApi.Connect(hContext, readerStateArray[i].szReader);
                        var cardType = GetCardType(hCard);
                        // FeliCa (4) gets the FeliCa class and ISO14443TypeA (1) the Mifare class.
                        // Every other value, including 不明, gets the base class.
                        if(cardType == NFCカードタイプ.FeliCa)
                        {
                            card = new FeliCaスマートカード(hCard, cardType);
                        }
                        else if(cardType == NFCカードタイプ.ISO14443TypeA)
                        {
                            card = new MifareClassicスマートカード(hCard, cardType);
                        }
                        else
                        {
                            card = new スマートカード(hCard, cardType);
                        }

                        needToExit = true;
                        break;
                    }
                }

                // Pauses 100 ms between rounds. It also runs once after a card is found, just
                // before returning.
                System.Threading.Thread.Sleep(100);
            }

            return card;
        }

        /// <summary>
        /// Sends a get-data request with parameter byte F3 and a 60-byte receive buffer, then casts
        /// the first reply byte to NFCカードタイプ. A failed transmit returns null, so idm[0] throws
        /// NullReferenceException. Bytes with no matching enum member pass through as plain
        /// numbers.
        /// </summary>
        protected NFCカードタイプ GetCardType(IntPtr hCard)
        {
            byte len = 60;
            byte[] ugidGet = new byte[] { 0xFF, 0xCA, 0xF3, 0, len };
            var idm = NfcApi.Transmit(hCard, ugidGet, len);

            return (NFCカードタイプ)idm[0];

        }

        /// <summary>
        /// Opens a user-scope context. SCARD_E_NO_SERVICE gets a message saying the service is not
        /// running; any other failure gets a message with the code.
        /// </summary>
        private IntPtr EstablishContext()
        {
            IntPtr hContext = IntPtr.Zero;
            uint ret = NfcApi.SCardEstablishContext(NfcConstant.SCARD_SCOPE_USER, IntPtr.Zero, IntPtr.Zero, out hContext);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                string message;
                if(ret == NfcConstant.SCARD_E_NO_SERVICE)
                {
                    message = "サービスが起動されていません。";
                }
                else
                {
                    message = "PC/SCサービスに接続できません。コード:" + ret;
                }
                throw new Exception(message);
            }
            return hContext;
        }

        /// <summary>
        /// Calls SCardListReaders twice: first with no buffer to learn the length, then to fill a
        /// buffer of that size. Either failure returns an empty list.
        /// </summary>
        private string[] GetReaders(IntPtr hContext)
        {
            uint len = 0;
            uint ret = NfcApi.SCardListReaders(hContext, null, null, ref len);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                //読み取り機で１回も接続したことなし
                return new string[0];
            }
            // The wide-character export is bound, so len counts UTF-16 characters and each one
            // needs two bytes.
            byte[] readers = new byte[len * 2];	// UTF-16
            ret = NfcApi.SCardListReaders(hContext, null, readers, ref len);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                return new string[0];
            }
            var str = new UnicodeEncoding().GetString(readers);
            // new char[1] holds a single '\0', the separator in the list. Empty entries left by
            // the terminators are dropped, so "R1\0R2\0\0" gives R1 and R2.
            return str.Split(new char[1], StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Marks each reader UNAWARE so the status call reports its current state in dwEventState.
        /// It waits at most 100 ms and throws on any non-success result, a timeout included.
        /// </summary>
        private NfcApi.SCARD_READERSTATE[] InitializeReaderState(IntPtr hContext, string[] readerNames)
        {
            NfcApi.SCARD_READERSTATE[] readerStateArray = new NfcApi.SCARD_READERSTATE[readerNames.Length];
            int index = 0;
            foreach (string readerName in readerNames)
            {
                readerStateArray[index].dwCurrentState = NfcConstant.SCARD_STATE_UNAWARE;
                readerStateArray[index].szReader = readerName;
                index++;
            }
            uint ret = NfcApi.SCardGetStatusChange(hContext, 100, readerStateArray, readerStateArray.Length);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                throw new Exception("リーダの初期状態の取得に失敗しました。コード:" + ret);
            }
            return readerStateArray;
        }

        /// <summary>
        /// Updates dwEventState in place in the array passed in. SCARD_E_TIMEOUT becomes
        /// TimeoutException so callers can tell it apart from other failures.
        /// </summary>
        private void WaitReaderStatusChange(IntPtr hContext, NfcApi.SCARD_READERSTATE[] readerStateArray, int timeoutMillis)
        {
            uint ret = NfcApi.SCardGetStatusChange(hContext, timeoutMillis, readerStateArray, readerStateArray.Length);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                if(ret == NfcConstant.SCARD_E_TIMEOUT)
                {
                    throw new TimeoutException();
                }
                else
                {
                    throw new Exception("リーダの状態の取得に失敗しました。コード:" + ret);
                }
            }
        }

        /// <summary>
        /// ポートを使い終わって、リソースが不要になった時にリソースを開放する
        /// </summary>
        public void Dispose()
        {
            if(hContext != IntPtr.Zero)
            {
                NfcApi.SCardReleaseContext(hContext);
            }
        }

        /// <summary>
        /// カードのIDを取得する
        /// </summary>
        /// <param name="hCard"></param>
        /// <returns></returns>
        private string ReadCardId(IntPtr hCard)
        {
            // Same request as スマートカード.ReadCardId: a 66-byte receive buffer, the result as
            // uppercase hex with no separators, and null on transport failure.
            byte len = 0x42;
            byte[] ugidGet = new byte[] { 0xFF, 0xCA, 0x00, 0x00, len };
            var idm = NfcApi.Transmit(hCard, ugidGet, len);
            if(idm == null)
            {
                return null;
            }
            else
            {
                return BitConverter.ToString(idm).Replace("-", "");
            }
        }
    }

    /// <summary>
    /// NFCカードタイプ
    /// </summary>
    [列挙体]
    public enum NFCカードタイプ
    {
        /// <summary>
        /// The numbers match the type byte GetCardType reads. ISO14443TypeB and ISO14443TypeB_4B
        /// both have the value 8, so they compare equal.
        /// </summary>
        不明 = 0,
        ISO14443TypeA = 1,
        ISO14443TypeB = 8,
        PICOPASSB = 3,
        FeliCa = 4,
        NFCType1 = 5,
        Mifare = 6,
        ISO14443TypeA_4A = 7,
        ISO14443TypeB_4B = 8,
        TypeANDEF = 9,
        FeliCaNDEF = 10
    }


}
