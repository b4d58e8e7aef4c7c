using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using Landero.Network;

namespace Landero.WebServer
{
	/// <summary>
	/// Webページ応答オブジェクトの基本クラス
	/// </summary>
	public abstract class ページ応答 : ILanderoClass
	{
		protected SessionData session;

		/// <summary>
		/// 指定したバイト列を送信する
		/// </summary>
		protected abstract void Send(byte[] data);

		/// <summary>
		/// 指定した文字列を送信する
		/// </summary>
		protected abstract void Send(string content);

		/// <summary>
		/// 指定したアドレスにリダイレクトする
		/// </summary>
		[自分("として"), 動詞("リダイレクトする")]
		public abstract void リダイレクトする([へ]string アドレス);

		/// <summary>
		/// クッキーを設定する
		/// </summary>
		[自分("として"), 動詞("設定")]
		public abstract void クッキーへ設定([を]HTTPクッキー cookie);

		/// <summary>
		/// クッキーを設定する
		/// </summary>
		[自分("として"), 手順名("クッキーへ", "設定")]
		public abstract HTTPクッキー クッキーへ設定([という]string クッキー名, [を]string 値);

		/// <summary>
		/// クッキーを削除する
		/// </summary>
		[自分("として"), 手順名("クッキーを", "削除")]
		public abstract void クッキーを削除([という]string クッキー名);

		/// <summary>
		/// セッション項目に値を設定する
		/// </summary>
		[自分("として"), 補語("セッション項目へ"), 動詞("設定")]
		public void セッション項目へ設定([という]string 項目名, [を]object 値)
		{
			// session is set by PSession.SetSession before the script starts; without it this
			// throws NullReferenceException.
			session.Set(項目名, 値);
		}

		/// <summary>
		/// セッション項目をクリアする
		/// </summary>
		[自分("として"), 補語("セッション項目を"), 動詞("クリア", "すべて消す")]
		public void クリア()
		{
			// Removes the items but keeps the session and its id.
			session.Data.Clear();
		}

		/// <summary>
		/// ヘッダを設定する
		/// </summary>
		[自分("として"), 手順名("ヘッダへ", "設定")]
		public abstract void ヘッダへ設定([という]string ヘッダ名, [を]string 値);

		/// <summary>
		/// ファイルを出力内容として、応答オブジェクトを完了する。
		/// </summary>
		[自分("として"), 手順名("ファイルを", "送る")]
		public void ファイルを送る([という]string ファイル名)
		{
			if (System.IO.File.Exists(ファイル名))
			{
				byte[] bytes = System.IO.File.ReadAllBytes(ファイル名);
				Send(bytes);
			}
			else
			{
				throw new LanderoException("指定されたファイルが存在しません：" + ファイル名);
			}
		}

		/// <summary>
		/// 指定した応答内容を出力する。
		/// </summary>
		[自分("として"), 動詞("送る")]
		public void 送る([を]string 内容)
		{
			// 無 (an argument the request lacks) is sent as nothing, as the console shows it.
			Send(内容 ?? "");
		}

		/// <summary>コンテントタイプを設定・取得する</summary>
		[設定項目]
		public abstract string ContentType { get; set; }

		/// <summary>コンテント長を設定・取得する</summary>
		[設定項目]
		public abstract long ContentLength { get; set; }

		/// <summary>文字コードを設定・取得する</summary>
		[設定項目]
		public abstract System.Text.Encoding 文字コード { get; set; }

		/// <summary>セッションオブジェクトを設定・取得する</summary>
		public SessionData Session
		{
			get => session;
			set => session = value;
		}

		/// <summary>クッキーを設定・取得する</summary>
		public Dictionary<string, Cookie> Cookies => cookies;

		/// <summary>クッキーを設定する</summary>
		public void SetCookie(Cookie cookie) => cookies[cookie.Name] = cookie;

		protected Dictionary<string, Cookie> cookies = new Dictionary<string, Cookie>();
	}

	/// <summary>ウェブサーバ控え応答クラス</summary>
	public class ウェブサーバ応答 : ページ応答
	{
		/// <summary>
		/// Cookies in the base dictionary are emitted once, before the first body bytes.
		/// </summary>
		HttpListenerResponse response;

		/// <summary>ヘッダを送信済みかどうか</summary>
		internal bool IsSentHeader;

		/// <summary>
		/// Rdr Webコンソール 控え応答オブジェクトのコンストラクタ
		/// </summary>
		public ウェブサーバ応答(ScriptEngine engine, HttpListenerResponse response)
		{
			this.response = response;
		}

		/// <summary>応答先行を送信する</summary>
		internal void SendHeader()
		{
			// Headers must precede any body write, so this runs only once.
			if (IsSentHeader)
				return;

			foreach (Cookie cookie in cookies.Values)
			{
				// Each cookie gets its own set-cookie header, encoded in UTF-8 as the request reads every cookie back
				// (a page sent in shift_jis wrote its cookie in shift_jis, which no page could read).
				response.AppendHeader("set-cookie", HTTPクッキー.GetHeaderString(cookie, Encoding.UTF8));
			}

			IsSentHeader = true;
		}

		/// <summary> 応答を設定・取得する(自動設定)</summary>
		public HttpListenerResponse Response
		{
			get => response;
			set => response = value;
		}

		#region "コード補完"

		/// <summary> 応答を送信する</summary>
		protected override void Send(byte[] data)
		{
			if (!IsSentHeader)
			{
				SendHeader();
			}

			var strm = response.OutputStream;
			try
			{
				// A disconnected client raises HttpListenerException; the write is dropped
				// silently so the script keeps running.
				response.OutputStream.Write(data, 0, data.Length);
			}
			catch(HttpListenerException)
			{
			}
		}

		/// <summary> 応答を送信する</summary>
		protected override void Send(string content)
		{
			if (!IsSentHeader)
			{
				SendHeader();
			}

			// Uses the response encoding, which SentExeFile sets to the page file's encoding.
			byte[] bytes = response.ContentEncoding.GetBytes(content);
			Send(bytes);
		}

		/// <summary> 他の URL にリダイレクトさせる。 </summary>
		[自分("として"), 動詞("リダイレクトする")]
		public override void リダイレクトする([へ]string アドレス)
		{
			// Letters outside ASCII (「/案内.html」) are percent-encoded: the Location header takes them for control characters.
			response.Redirect(System.Web.HttpUtility.UrlPathEncode(アドレス));
		}

		/// <summary> クッキーへ値を設定する。 </summary>
		[自分("として"), 動詞("設定")]
		public override void クッキーへ設定([を]HTTPクッキー cookie)
		{
			// Kept in the cookies dictionary, which SendHeader writes out and クッキーを削除 marks.
			SetCookie(cookie.Cookie);
		}

		/// <summary>クッキーを設定する</summary>
		[自分("として"), 手順名("クッキーへ", "設定")]
		public override HTTPクッキー クッキーへ設定([という]string クッキー名, [を]string 値)
		{
			// SendHeader URL-encodes the name and value in UTF-8, to match the UrlDecode in the request cookie
			// parser; e.g. "a b" is sent as "a+b".
			Cookie cookie = new Cookie(クッキー名, 値);
			SetCookie(cookie);
			return new HTTPクッキー(cookie);
		}

		/// <summary>クッキーを削除する</summary>
		[自分("として"), 手順名("クッキーを", "削除")]
		public override void クッキーを削除([という]string クッキー名)
		{
			// A cookie not set in this response (one the browser sent) is sent again, marked, so the browser drops it.
			if (!cookies.TryGetValue(クッキー名, out Cookie cookie) || cookie == null)
				SetCookie(cookie = new Cookie(クッキー名, ""));
			cookie.Discard = true;
		}

		/// <summary> 出力するレスポンスにヘッダーを追加する。 </summary>
		[自分("として"), 手順名("ヘッダへ", "設定")]
		public override void ヘッダへ設定([という]string ヘッダ名, [を]string 値)
		{
			// Mono keeps the content type apart from the headers and sends it over a Content-Type header.
			if (string.Equals(ヘッダ名, "Content-Type", System.StringComparison.OrdinalIgnoreCase))
				response.ContentType = 値;
			else
				response.AddHeader(ヘッダ名, 値);
		}

		/// <summary> HTTP ヘッダーの返却値を取得/セットする。 </summary>
		public override string ContentType
		{
			get => response.ContentType;
			set => response.ContentType = value;
		}

		/// <summary> HTTP 出力ストリームのバイト長を取得/セットする。 </summary>
		public override long ContentLength
		{
			get => response.ContentLength64;
			set => response.ContentLength64 = value;
		}

		/// <summary> HTTP ヘッダーのコードページを取得/セットする。 </summary>
		public override System.Text.Encoding 文字コード
		{
			get => response.ContentEncoding;
			set
			{
				// The charset of the Content-Type (the page file's, put there by SentExeFile, or one the page wrote) follows.
				if (response.ContentType != null)
					response.ContentType = Regex.Replace(response.ContentType, "charset=[^;]*", "charset=" + value.WebName, RegexOptions.IgnoreCase);
				response.ContentEncoding = value;
			}
		}

		#endregion
	}
}
