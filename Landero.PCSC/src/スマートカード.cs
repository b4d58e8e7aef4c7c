/*
 * Base card object holding the connection handle and card type supplied by NFCポート.受け付ける. It also
 * holds the text encoding that subclasses use for block text, plus the shared card-ID read and hex
 * formatting. Disposing it disconnects while leaving the card in place, and throws if winscard
 * reports an error.
 */
using System;
using System.Linq;
using System.Text;
using Landero;

namespace Landero.PCSC
{
    public class スマートカード : ILanderoClass, IDisposable
    {
        private NFCカードタイプ cardType;

        /// <summary>
        /// カードへの接続情報へのハンドル
        /// </summary>
        protected IntPtr hCard = IntPtr.Zero;
        /// <summary>
        /// Shift_JIS by default. Setting 文字コード changes it for all later text reads and writes on
        /// this card.
        /// </summary>
        protected Encoding textEncoding = Encoding.GetEncoding("Shift_JIS");

        public スマートカード(IntPtr hCard, NFCカードタイプ type)
        {
            this.hCard = hCard;
            this.cardType = type;
        }

        /// <summary>
        /// カードのIDを取得する
        /// </summary>
        /// <returns></returns>
        [自分から]
        [補語("カードIDを")]
        [補語("テキストで")]
        [動詞("取得")] 
        public string カードIDをテキストで取得する()
        {
            return ReadCardId();
        }

        /// <summary>
        /// カードタイプ
        /// </summary>
        /// <returns></returns>
        public NFCカードタイプ カードタイプ
        {
            get{
                return cardType;
            }
        }

        /// <summary>
        /// カードハンドル
        /// </summary>
        public IntPtr ハンドル
        {
            get{
                return hCard;
            }
        }

        /// <summary>
        /// 文字列の文字コード
        /// </summary>
        public Encoding 文字コード
        {
            get{
                return textEncoding;
            }
            set{
                textEncoding = value;
            }
        }

        /// <summary>
        /// IDmを得る
        /// </summary>
        /// <returns></returns>
        protected string ReadCardId()
        {
            // Uses a 66-byte receive buffer. Transmit drops the two status bytes, so a 10-byte
            // reply gives an 8-byte ID printed as 16 hex digits.
            byte len=0x42;
            byte[] getIDm = new byte[]{0xFF , 0xCA , 0x00 , 0x00 , len};
            var idm = NfcApi.Transmit(hCard, getIDm, len);
            if(idm == null)
            {
                return null;
            }

            // BitConverter yields "01-2E-4C", and removing the dashes gives "012E4C", the same
            // format GetText produces.
            return BitConverter.ToString(idm).Replace("-","");
        }

        /// <summary>
        /// スマートカードを使い終わって、リソースが不要になった時にリソースを開放する
        /// </summary>
        public void Dispose()
        {
            Disconnect(hCard);
        }

        #region 共通の処理


        /// <summary>
        /// カードとの接続を切断する
        /// </summary>
        /// <param name="hCard"></param>
        private void Disconnect(IntPtr hCard)
        {
            // Disposition 0 disconnects while leaving the card as it is.
            uint ret = NfcApi.SCardDisconnect(hCard, /*Leave*/ 0);
            if(ret != NfcConstant.SCARD_S_SUCCESS)
            {
                throw new ApplicationException("カードとの接続を切断できません。code = " + ret);
            }
        }

        
        #endregion

        /// <summary>
        /// Two uppercase hex digits per byte with no separator. An empty array gives an empty
        /// string.
        /// </summary>
        protected static string GetText(byte[] data)
        {
            var sb = new StringBuilder();
            for(int loop = 0 ; loop < data.Length ; loop++)
            {
                sb.Append(data[loop].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
