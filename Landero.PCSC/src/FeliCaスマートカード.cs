/*
 * Reads and writes FeliCa blocks over an already open card handle by sending PC/SC commands with
 * class byte 0xFF through NfcApi.Transmit. Results come back as raw bytes, as text decoded with
 * the base class encoding, or as an uppercase hex dump. Every block read and write first sends a
 * select command built from the サービスコード property, so that property must be set before any block
 * access. The reader serial number uses a different path, a reader control request through
 * SCardControl. Transport failures in the block paths surface as plain Exceptions rather than as a
 * false result.
 */
using System;
using System.Linq;
using System.Text;
using Landero;

namespace Landero.PCSC
{
    public class FeliCaスマートカード : スマートカード
    {
        public FeliCaスマートカード(IntPtr hCard, NFCカードタイプ type) : base(hCard, type){}

        /// <summary>
        /// Service code used by the select command. It stays 0 until サービスコード is set, and
        /// GetSelectFileCommand sends it low byte first.
        /// </summary>
        private int serviceCode;

        /// <summary>
        /// IDｍを得る
        /// </summary>
        /// <returns></returns>
        [自分から]
        [補語("IDmを")]
        [補語("テキストで")]
        [動詞("取得")] 
        public string IDmをテキストで取得する()
        {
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
            // Decodes the whole returned block, trailing zero bytes included, with the encoding
            // held in 文字コード (Shift_JIS by default).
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
            // GetText writes two uppercase hex digits per byte with no separator, so bytes 0x0A
            // 0xFF give "0AFF".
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
            // Transmit has already removed the two trailing status bytes from this reply.
            return ReadBinary(ブロック番号);
        }

        /// <summary>
        /// 指定したブロックへテキストを書き込む
        /// </summary>
        /// <param name="blockNo"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        [動詞("書き込む")]
        public bool 書き込む([自分連体詞("へ")] int ブロック番号,[を] string 内容)
        {
             // Encodes with 文字コード, so the number of bytes written depends on the encoding: under
             // Shift_JIS an ASCII character takes one byte and a kanji two.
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
        public bool 書き込む([自分連体詞("へ")] int ブロック番号,[を] byte[] データ)
        {
            // Failures surface as exceptions, so true is the only return value.
            UpdateBinary(ブロック番号, データ);
            return true;
        }

        /// <summary>
        /// 指定したブロックへデータを書き込む
        /// </summary>
        /// <param name="blockNo">ブロック番号</param>
        /// <param name="data">書き込むデータの配列</param>
        private byte[] UpdateBinary(int ブロック番号, byte[] data)
        {
            // ファイル(サービス)選択
            byte[] selectFileCommand = GetSelectFileCommand();
            // A null reply means SCardTransmit itself failed, and the write command is then never
            // sent.
            byte[] response = NfcApi.Transmit(hCard, selectFileCommand, 20);
            if(response == null)
            {
                throw new Exception("SelectFile error");
            }

            //データ長
            byte len = (byte)data.Length;

            //書き込みコマンドを作る
            var ms = new System.IO.MemoryStream();
            var bw = new System.IO.BinaryWriter(ms);
            // Layout for block 5 with 16 data bytes: FF D6 80 01 13 00 05 00, then the 16 bytes,
            // then 10. The length byte 0x13 = 3 + 16 counts the 00, the two block-number bytes and
            // the data, and the final byte repeats the data length.
            bw.Write((byte)0xFF);
            bw.Write((byte)0xD6);
            bw.Write((byte)0x80);	// コントロールバイト
            bw.Write((byte)01);		// ブロック数
            // Both this byte and len keep only the low eight bits, so data longer than 252 bytes
            // wraps here.
            bw.Write((byte)(0x03 + data.Length));
            bw.Write((byte)0x00);
            // The block number goes low byte first, so block 0x0102 is written as 02 then 01.
            bw.Write((byte)(ブロック番号 & 0xFF));	// ブロック番号 下位byte
            bw.Write((byte)((ブロック番号 >> 8) & 0xFF)); //ブロック番号 上位byte
            for(int i=0;i<data.Length;i++)
            {
                bw.Write(data[i]);
            }
            bw.Write(len);	// データ長
            byte[] sendBuffer = ms.ToArray();

            //選択したファイル(サービス)に対して書き込みコマンド送信
            byte[] recvBuffer = NfcApi.Transmit(hCard, sendBuffer, 20);
            // Only a transport failure is detected here. Transmit strips the status bytes without
            // checking them.
            if(recvBuffer == null)
            {
                throw new Exception("UpdateBinary error");
            }
            return recvBuffer;
        }

        /// <summary>
        /// Service code 0x1234 gives FF A4 00 01 02 34 12, with the low byte first.
        /// </summary>
        private byte[] GetSelectFileCommand()
        {
            return new byte[]
                { 0xFF
                , 0xA4
                , 0x00
                , 0x01
                , 0x02
                , (byte)(serviceCode & 0xFF)
                , (byte)((serviceCode >> 8) & 0xFF)
                };
        }

        /// <summary>
        /// Forwards unchanged to the public text write. This separate method carries a different
        /// set of Landero attributes.
        /// </summary>
        [自分("で")]
        [動詞("書き込む")]
        public bool 書き込むX([へ] int ブロック番号,[を] string 内容)
        {
            return 書き込む(ブロック番号,内容);
        }

        /// <summary>
        /// Byte-array counterpart of the wrapper above; it forwards unchanged.
        /// </summary>
        [自分("で")]
        [動詞("書き込む")]
        public bool 書き込むX([へ] int ブロック番号,[を] byte[] データ)
        {
            return 書き込む(ブロック番号,データ);
        }

        /// <summary>
        /// 選択するサービスコード
        /// </summary>
        public int サービスコード
        {
            get{
                return serviceCode;
            }
            // No range check is made, and only the low 16 bits ever reach the card.
            set{
                serviceCode = value;
            }
        }

        /// <summary>
        /// Reader/Writerの固有番号を得る
        /// </summary>
        /// <returns></returns>
        private string ReadReaderSerialNumber()
        {
            // The control code and the two request bytes go to SCardControl as they are, and the
            // reply is written into a 64-byte buffer.
            const int FELICA_READER_GET_ID = 0x3136B0;
            byte[] sendBuffer = new byte[] {0xC0, 0x08};
            byte[] recvBuffer = new byte[64];
            int outBytes = SendControl(hCard, FELICA_READER_GET_ID, sendBuffer, recvBuffer);
            // Decodes all but the last returned byte as ASCII. A zero-byte reply makes the count
            // -1, and GetString then throws ArgumentOutOfRangeException.
            return new ASCIIEncoding().GetString(recvBuffer, 0, outBytes-1);
        }

        /// <summary>
        /// 指定したブロックのデータを読み込む
        /// </summary>
        /// <param name="blockNo">ブロック番号</param>
        /// <returns>取得データ</returns>
        private byte[] ReadBinary(int blockNo)
        {
            // The service is selected again before every read, so each read costs two round trips
            // to the card.
            byte[] selectFileCommand = GetSelectFileCommand();
            byte[] response = NfcApi.Transmit(hCard, selectFileCommand, 20);
            if(response == null)
            {
                throw new Exception("SelectFile error");
            }

            // For block 0x0102 the command is FF B0 00 02 01: the low byte sits in the parameter
            // slot and the high byte follows it.
            byte[] readBinaryCommand = new byte[] {	
                  0xFF
                , 0xB0
                , 0x00
                , (byte)(blockNo & 0xFF)
                , (byte)((blockNo >> 8) & 0xFF)
            };
            // Uses a 20-byte receive buffer. Transmit trims the last two bytes, so an 18-byte
            // reply yields 16 data bytes.
            var result = NfcApi.Transmit(hCard, readBinaryCommand, 20);
            if(result == null)
            {
                throw new Exception("ReadBinary error");
            }

            return result;
        }


        #region privateメソッド(プロジェクトに含める)


        /// <summary>
        /// 特定カードへの接続
        /// </summary>
        /// <param name="hContext"></param>
        /// <param name="readerName"></param>
        /// <returns></returns>
        private IntPtr Connect(IntPtr hContext, string readerName)
        {
            // Opens a shared connection that asks for protocol T1. Any non-success code becomes an
            // ApplicationException carrying that code.
            IntPtr hCard = new IntPtr();
            IntPtr proto = new IntPtr();
            uint ret = NfcApi.SCardConnect(hContext, readerName, NfcConstant.SCARD_SHARE_SHARED, NfcConstant.SCARD_PROTOCOL_T1, ref hCard, ref proto);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                throw new ApplicationException("カードに接続できません。コード:" + ret);
            }
            return hCard;
        }


        /// <summary>
        /// Sends a reader control code through SCardControl and returns how many bytes the reader
        /// wrote into recvBuffer. Any non-success code throws ApplicationException.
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
