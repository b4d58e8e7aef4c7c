/*
 * Declares the winscard.dll entry points the card classes call, and wraps two of them. Connect
 * opens a shared T1 connection; Transmit sends one command and returns the reply. Declarations
 * marked CharSet.Unicode bind to the wide-character exports, so reader names travel as UTF-16.
 * Transmit looks up the T1 send header on every call, strips the two trailing status bytes, and
 * returns null only when the transmit call itself fails.
 */
using System;
using System.Runtime.InteropServices;

namespace Landero.PCSC
{
    /// <summary>
    /// ライブラリを接続するだけのクラス
    /// </summary>
    internal class NfcApi
    {
        #region SCARD 操作宣言
        // コンテキスト確立
        [DllImport("winscard.dll")]
        public static extern uint SCardEstablishContext(uint dwScope,  IntPtr pvReserved1, IntPtr pvReserved2, out IntPtr phContext);

        // リーダー一覧
        [DllImport("winscard.dll", CharSet=CharSet.Unicode)]
        public static extern uint SCardListReaders(IntPtr hContext, byte[] mszGroups, byte[] mszReaders, ref uint pcchReaders);

        // コンテキスト解放
        [DllImport("winscard.dll")]
        public static extern uint SCardReleaseContext(IntPtr phContext);

        // カードへの接続
        [DllImport ("winscard.dll", CharSet=CharSet.Unicode)]
        public static extern uint SCardConnect(IntPtr hContext, string szReader, uint dwShareMode, uint dwPreferredProtocols, ref IntPtr phCard, ref IntPtr pdwActiveProtocol);

        // カードとの接続を切断する
        [DllImport("winscard.dll", CharSet=CharSet.Unicode)]
        public static extern uint SCardDisconnect(IntPtr hCard, int Disposition);

        // カードへのデータの送受信
        [DllImport("winscard.dll")]
        public static extern uint SCardTransmit(IntPtr hCard, IntPtr pioSendRequest, byte[] SendBuff, int SendBuffLen,
                                                SCARD_IO_REQUEST pioRecvRequest, byte[] RecvBuff, ref int RecvBuffLen);

        // リーダへの制御コマンド送信
        [DllImport("winscard.dll")]
        public static extern uint SCardControl(IntPtr hCard, int controlCode, byte[] inBuffer, int inBufferLen,
                                                byte[] outBuffer, int outBufferLen, ref int bytesReturned);

        // リーダの状態取得
        [DllImport("winscard.dll", CharSet=CharSet.Unicode)]
        public static extern uint SCardGetStatusChange(IntPtr hContext,int dwTimeout,[In, Out] SCARD_READERSTATE[] rgReaderStates,int cReaders);

        /// <summary>
        /// Passed as pioRecvRequest. Being a class, it is marshaled by reference, and Transmit sets
        /// cbPciLength to its size of 8 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class SCARD_IO_REQUEST 
        {
            internal uint dwProtocol;
            internal int cbPciLength;

            public SCARD_IO_REQUEST()
            {
                this.dwProtocol = 0;
            }
        }

        /// <summary>
        /// The field order and the fixed 36-byte rgbAtr follow the native reader-state layout. The
        /// Unicode CharSet marshals szReader as the wide string the W status call expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)] 
        public struct SCARD_READERSTATE 
        { 
            internal string szReader; 
            internal IntPtr pvUserData; 
            internal uint dwCurrentState; 
            internal uint dwEventState; 
            internal uint cbAtr; 
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=36)] 
            internal byte[] rgbAtr; 
        }

        #endregion

        /// <summary>
        /// 特定カードへの接続
        /// </summary>
        /// <param name="hContext"></param>
        /// <param name="readerName"></param>
        /// <returns></returns>
        internal static IntPtr Connect(IntPtr hContext, string readerName)
        {
            IntPtr hCard = new IntPtr();
            IntPtr proto = new IntPtr();
            // Shared mode lets other applications use the reader at the same time. Only T1 is
            // requested, which matches the T1 header that Transmit always sends.
            uint ret = SCardConnect(hContext, readerName, NfcConstant.SCARD_SHARE_SHARED, NfcConstant.SCARD_PROTOCOL_T1, ref hCard, ref proto);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                throw new Exception("カードに接続できません。コード:" + ret);
            }
            return hCard;
        }

        /// <summary>
        /// カードへのトランザクション実行
        /// </summary>
        /// <param name="hCard"></param>
        /// <param name="sendBuffer"></param>
        /// <param name="recvBufferSize"></param>
        /// <returns></returns>
        internal static byte[] Transmit(IntPtr hCard, byte[] sendBuffer, int recvBufferSize)
        {
            // recvBufferSize bounds the reply, status bytes included. SCardTransmit updates
            // cbRecvLength to the number of bytes actually received.
            byte[] recvBuffer = new byte[recvBufferSize];
            SCARD_IO_REQUEST scardPciRaw = new SCARD_IO_REQUEST();
            scardPciRaw.cbPciLength= Marshal.SizeOf(typeof(SCARD_IO_REQUEST));

            int cbRecvLength = recvBuffer.Length;
            int cbSendLength = sendBuffer.Length;
            IntPtr pioSendPci = GetPciT1();//プロトコル毎に違うみたいですが・・・

            uint ret = SCardTransmit(hCard, pioSendPci, sendBuffer, cbSendLength, scardPciRaw, recvBuffer, ref cbRecvLength);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                // Null signals only a failed SCardTransmit. The card's status word is never
                // examined.
                return null;
            }

            // Drops the last two bytes, the status word, so a 10-byte reply becomes 8. The check
            // avoids a negative size, which Array.Resize rejects, so a 0- or 1-byte reply keeps
            // the full requested size.
            if(cbRecvLength > 1)
            {
                Array.Resize(ref recvBuffer, cbRecvLength-2);
            }
            return recvBuffer;
        }

        /// <summary>
        /// Loads Winscard.dll to read the address of its exported g_rgSCardT1Pci header, then
        /// releases that extra load reference. The address is used as pioSendRequest.
        /// </summary>
        private static IntPtr GetPciT1()
        {
            IntPtr hWinScard = LoadLibrary("Winscard.dll");
            IntPtr pioSendPci = GetProcAddress(hWinScard, "g_rgSCardT1Pci");
            FreeLibrary(hWinScard);
            return pioSendPci;
        }

        [DllImport("kernel32", SetLastError=true)]
        public static extern IntPtr LoadLibrary(string lpFileName);
        [DllImport("kernel32")]
        public static extern void FreeLibrary(IntPtr handle);
        [DllImport("kernel32")]
        public static extern IntPtr GetProcAddress(IntPtr handle, string procName);
    }

    /// <summary>
    /// Status codes, flags and type numbers that are compared against or passed to the winscard
    /// calls above.
    /// </summary>
    internal class NfcConstant
    {
        #region SCARD 定数
        // スコープ
        public const uint SCARD_S_SUCCESS = 0x00000000;
        public const uint SCARD_E_NO_SERVICE = 0x8010001D;
        public const uint SCARD_E_TIMEOUT = 0x8010000A;
        public const uint SCARD_SCOPE_USER = 0; 
        public const uint SCARD_SCOPE_TERMINAL = 1; 
        public const uint SCARD_SCOPE_SYSTEM = 2;
 
        // カード状態
        public const int SCARD_STATE_UNAWARE = 0; 
        public const int SCARD_STATE_CHANGED = 2; 
        public const int SCARD_STATE_PRESENT = 32; 
        public const uint SCARD_STATE_EMPTY = 16;
 
        // SCARD_Connect定数 
        public const int SCARD_SHARE_SHARED = 2; 
        public const int SCARD_SHARE_EXCLUSIVE = 1; 
        public const int SCARD_SHARE_DIRECT = 3;
 
        // SCARD_Connect定数 
        public const int SCARD_PROTOCOL_T0 = 0x01; 
        public const int SCARD_PROTOCOL_T1 = 0x02; 
        public const int SCARD_PROTOCOL_RAW = 0x04; 
        public const int SCARD_LEAVE_CARD = 0; 
        public const int SCARD_RESET_CARD = 1; 
        public const int SCARD_UNPOWER_CARD = 2; 
        public const int SCARD_EJECT_CARD = 3;

        public const int CARD_TYPE_UNKNOWN =        0x00;
        public const int CARD_TYPE_ISO14443A =	   0x01;//2byte
        public const int CARD_TYPE_ISO14443B =	   0x02;
        public const int CARD_TYPE_PICOPASSB =	   0x03;//16byte
        public const int CARD_TYPE_FELICA =	   0x04;//8byte
        public const int CARD_TYPE_NFC_TYPE_1 =	   0x05;//1byte
        public const int CARD_TYPE_MIFARE_EC =	   0x06;
        public const int CARD_TYPE_ISO14443A_4A =  0x07;
        public const int CARD_TYPE_ISO14443B_4B =  0x08;
        public const int CARD_TYPE_TYPE_A_NFC_DEP =0x09;
        public const int CARD_TYPE_FELICA_NFC_DEP =0x0A;
        #endregion
    }
}
