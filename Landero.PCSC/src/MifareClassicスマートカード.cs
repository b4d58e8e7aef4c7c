/*
 * Reads and writes Mifare Classic blocks over an open card handle, returning raw bytes, decoded
 * text or an uppercase hex dump. Each block access repeats three exchanges in fixed order: load
 * the six key bytes held in the command into the reader, authenticate the target block, then read
 * or write. Because the first two steps run again on every call, no authentication state is kept
 * between calls. The only public write is the text wrapper 書き込むX; the other write overloads are
 * private.
 */
using System;
using System.Linq;
using System.Text;
using Landero;

namespace Landero.PCSC
{
    /// <summary>
    /// Every block read or write first loads a key into the reader and authenticates the block.
    /// Writes and reads authenticate with key A from key slot 0.
    /// </summary>
    public class MifareClassicスマートカード : スマートカード, IDisposable
    {
        public MifareClassicスマートカード(IntPtr hCard, NFCカードタイプ type) : base(hCard, type){}

        /// <summary>
        /// Uidを得る
        /// </summary>
        /// <returns></returns>
        [自分から]
        [補語("UIDを")]
        [補語("テキストで")]
        [動詞("取得")] 
        public string UIDをテキストで取得する()
        {
            // Sends the same command as the base カードIDをテキストで取得する, so both methods return the same
            // hex string.
            return ReadCardId();
        }

        /// <summary>
        /// Reader/Writerの固有番号を取得する
        /// </summary>
        /// <returns></returns>
        [自分から]
        [補語("シリアル番号を")]
        [補語("テキストで")]
        [動詞("取得")]
        public string シリアル番号をテキストで取得する()
        {
            // Sends the same control request as the FeliCa class, and the reply describes the
            // reader rather than the card.
            return ReadReaderSerialNumber();
        }

        /// <summary>
        /// 指定したブロックの値をテキスト(文字列)で取得する。
        /// </summary>
        /// <param name="blockNo">ブロック番号</param>
        /// <returns></returns>
        [自分から]
        [補語("テキストで")]
        [動詞("取得")]
        public string テキストで取得する([を] int ブロック番号)
        {
            var data = 取得する(ブロック番号);
            if(data == null)
            {
                return null;
            }
            // Decodes the bytes read. With Shift_JIS, any 0x00 bytes come back as '\0' characters
            // and are not trimmed.
            return base.textEncoding.GetString(data);
        }

        /// <summary>
        /// 指定したブロックの値をダンプ(16進文字列)で取得する。
        /// </summary>
        /// <param name="blockNo">ブロック番号</param>
        /// <returns></returns>
        [自分から]
        [補語("ダンプで")]
        [動詞("取得")]
        public string ダンプで取得する([を] int ブロック番号)
        {
            var data = 取得する(ブロック番号);
            if(data == null)
            {
                return null;
            }
            return GetText(data);
        }

        /// <summary>
        /// 指定したブロックの値をテキスト(文字列)で取得する。
        /// </summary>
        /// <param name="blockNo">ブロック番号</param>
        /// <returns></returns>
        [自分から]
        [動詞("取得")]
        public byte[] 取得する([を] int ブロック番号)
        {
            // Each call loads the key and authenticates again before reading.
            return ReadBinary(ブロック番号);
        }

        /// <summary>
        /// 指定したブロックへテキストを書き込む
        /// </summary>
        /// <param name="blockNo"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        [動詞("書き込む")]
        private bool 書き込む([自分連体詞("へ")] int ブロック番号,[を] string 内容)
        {
             // The byte count after encoding goes straight into the one-byte length field of the
             // write command.
             var data = base.textEncoding.GetBytes(内容);
             return 書き込む(ブロック番号,data);
        }

        /// <summary>
        /// 指定したブロックへ書き込む
        /// </summary>
        /// <param name="blockNo"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        [動詞("書き込む")]
        private bool 書き込む([自分連体詞("へ")] int ブロック番号,[を] byte[] データ)
        {
            // The cast keeps only the low eight bits of the block number, so block 260 becomes
            // block 4.
            UpdateBinary((byte)ブロック番号, データ);
            return true;
        }

        /// <summary>
        /// 指定したブロックへデータを書き込む
        /// </summary>
        /// <param name="blockNo">ブロック番号</param>
        /// <param name="data">書き込むデータの配列</param>
        private byte[] UpdateBinary(int blockNo, byte[] data)
        {
            /////キーを指定してセクタへのアクセスを設定する/////
            {
                // Five header bytes followed by the six key bytes that the reader stores in key
                // slot 0.
                byte[] command = new byte[] {0xFF, 0x82, 0x00, 0x00, 0x06, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF};
                byte[] response = NfcApi.Transmit(hCard, command, 20);
                if(response == null)
                {
                    throw new Exception("SelectFile error");
                }
            }

            /////認証を行う/////
            byte[] authResponse;
            {
                // The data part is 01, 00, the block number, key type 0x60 and key slot 00. The
                // block number is a single byte, so only blocks 0 to 255 can be addressed.
                byte[] command = new byte[] {0xFF, 0x86, 0x00, 0x00, 0x05, 0x01, 0x00, (byte)(blockNo & 0xFF), 0x60, 0x00};//A鍵で認証
                authResponse = NfcApi.Transmit(hCard, command, 20);
                if(authResponse == null)
                {
                    throw new Exception("SelectFile error");
                }
            }


            /////対象ブロックに書き込む/////
 
            //書き込みコマンドを作る
            var ms = new System.IO.MemoryStream();
            var bw = new System.IO.BinaryWriter(ms);
            // For block 4 with 16 bytes the command is FF D6 00 04 10 followed by the 16 data
            // bytes. Unlike the FeliCa write, no length byte follows the data.
            bw.Write((byte)0xFF);
            bw.Write((byte)0xD6);
            bw.Write((byte)0x00);
            bw.Write((byte)(blockNo & 0xFF));
            // Data of 256 bytes or more wraps in this one-byte field.
            bw.Write((byte)data.Length);
            for(int i=0;i<data.Length;i++)
            {
                bw.Write(data[i]);
            }
            byte[] sendBuffer = ms.ToArray();

            //選択したファイル(サービス)に対して書き込みコマンド送信
            byte[] recvBuffer = NfcApi.Transmit(hCard, sendBuffer, 20);
            if(recvBuffer == null)
            {
                throw new Exception("UpdateBinary error");
            }
            return authResponse;
        }

        /// <summary>
        /// This is the only public write entry. It forwards to the private text overload, which
        /// encodes, loads the key, authenticates and writes.
        /// </summary>
        [自分("で")]
        [動詞("書き込む")]
        public bool 書き込むX([へ] int ブロック番号,[を] string 内容)
        {
            return 書き込む(ブロック番号,内容);
        }

        /// <summary>
        /// Reader/Writerの固有番号を得る
        /// </summary>
        /// <returns></returns>
        private string ReadReaderSerialNumber()
        {
            // Same control code and request bytes as the FeliCa class. A zero-byte reply makes the
            // GetString count -1, and GetString throws.
            int FELICA_READER_GET_ID = 0x3136B0;
            byte[] sendBuffer = new byte[] {0xC0, 0x08};
            byte[] recvBuffer = new byte[64];
            int outBytes = SendControl(hCard, FELICA_READER_GET_ID, sendBuffer, recvBuffer);
            return new ASCIIEncoding().GetString(recvBuffer, 0, outBytes-1);
        }

        /// <summary>
        /// 指定したブロックのデータを読み込む
        /// </summary>
        /// <param name="blockNo">ブロック番号</param>
        /// <returns>取得データ</returns>
        private byte[] ReadBinary(int blockNo)
        {
            /////キーを指定してセクタへのアクセスを設定する/////
            {
                // The key is loaded again on every read as well as every write.
                byte[] command = new byte[] {0xFF, 0x82, 0x00, 0x00, 0x06, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF};
                byte[] response = NfcApi.Transmit(hCard, command, 20);
                if(response == null)
                {
                    throw new Exception("SelectFile error");
                }
            }

            /////認証を行う/////
            {
                // Key type 0x60 is key A. Key number 00 is the slot just loaded.
                byte[] command = new byte[] {0xFF, 0x86, 0x00, 0x00, 0x05, 0x01, 0x00, (byte)(blockNo & 0xFF), 0x60, 0x00};//A鍵で認証
                byte[] response = NfcApi.Transmit(hCard, command, 20);
                if(response == null)
                {
                    throw new Exception("SelectFile error");
                }
            }

            /////対象ブロックを読み込む/////

            byte[] readBinaryCommand = new byte[] {	
                  0xFF
                , 0xB0
                , 0x00
                , (byte)(blockNo & 0xFF)
                , (byte) 16
            };
            // The read asks for 16 bytes. The 20-byte buffer holds them plus two status bytes,
            // which Transmit removes.
            var result = NfcApi.Transmit(hCard, readBinaryCommand, 20);
            if(result == null)
            {
                throw new Exception("ReadBinary error");
            }

            return result;
        }


        #region privateメソッド(プロジェクトに含める)

        /// <summary>
        /// Returns the byte count the reader wrote. A failure throws ApplicationException carrying
        /// the PC/SC code.
        /// </summary>
        private int SendControl(IntPtr hCard, int controlCode, byte[] sendBuffer, byte[] recvBuffer)
        {
            int bytesReturned = 0;
            uint ret = NfcApi.SCardControl(hCard, controlCode, sendBuffer, sendBuffer.Length, recvBuffer, recvBuffer.Length, ref bytesReturned);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                throw new ApplicationException("カードへの制御命令送信に失敗しました。code = " + ret);
            }
            return bytesReturned;
        }

        #endregion

    }
}
