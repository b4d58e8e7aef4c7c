/*
 * Wraps a System.Net.Cookie, exposing its name and value, and turns a cookie into the text of a
 * Set-Cookie header through the static GetHeaderString, which reads only the cookie and encoding
 * passed to it, not the wrapped instance.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Web;

namespace Landero.Network
{
    /// <summary>
    /// HTTPのクッキー。ウェブサーバの要求から取得し、応答へ設定する。
    /// </summary>
    public class HTTPクッキー : ILanderoClass
    {
        private readonly Cookie cookie;

        public HTTPクッキー(Cookie cookie)
        {
            this.cookie = cookie;
        }

        /// <summary>包んでいるクッキー</summary>
        public Cookie Cookie
        {
            get
            {
                return cookie;
            }
        }

        /// <summary>クッキーの名前</summary>
        public string 名前 => cookie.Name;

        /// <summary>クッキーの値</summary>
        public string 値 => cookie.Value;

        /// <summary>
        /// set-cookie ヘッダの値を作る。名前と値は指定した文字コードでURLエンコードする（要求側は
        /// URLデコードして読む）。削除の印（Discard）が付いたクッキーは過去の有効期限で送り、
        /// ブラウザに捨てさせる。
        /// </summary>
        public static string GetHeaderString(Cookie cookie, Encoding encoding)
        {
            var header = new StringBuilder();
            // UrlEncode writes a space as '+', so a value "a b" is sent as "a+b".
            header.Append(HttpUtility.UrlEncode(cookie.Name, encoding)).Append('=').Append(HttpUtility.UrlEncode(cookie.Value, encoding));
            if (cookie.Discard)
            {
                header.Append("; expires=").Append(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToString("r", CultureInfo.InvariantCulture));
            }
            else if (cookie.Expires != DateTime.MinValue)
            {
                // The "r" pattern labels its output GMT without converting, hence ToUniversalTime
                // first; an Expires left at DateTime.MinValue adds no expires attribute.
                header.Append("; expires=").Append(cookie.Expires.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture));
            }
            // Path and domain are appended as given, not encoded; null or empty values are left
            // out.
            if (!string.IsNullOrEmpty(cookie.Path))
            {
                header.Append("; path=").Append(cookie.Path);
            }
            if (!string.IsNullOrEmpty(cookie.Domain))
            {
                header.Append("; domain=").Append(cookie.Domain);
            }
            if (cookie.Secure)
            {
                header.Append("; secure");
            }
            if (cookie.HttpOnly)
            {
                header.Append("; HttpOnly");
            }
            return header.ToString();
        }
    }
}
