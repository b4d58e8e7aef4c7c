/*
 * Wraps one HttpListenerRequest as the page request a script reads from. The constructor parses
 * the cookie header into the cookies dictionary. It also reads the whole body as text in the page
 * encoding, so later lookups use those copies and not the stream. Query arguments are parsed from
 * the URL on each call, while form fields are parsed from the saved body once, on first use. Most
 * other members pass straight through to the listener request, and a WebSocket request can be
 * upgraded through the kept context.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Web;
using Landero.Network;

namespace Landero.WebServer
{
	/// <summary>Webサーバの要求</summary>
	public class ウェブサーバ要求 : ページ要求
	{
		/// <summary>
		/// Kept so ウェブソケットを開始する can accept the upgrade on the same connection.
		/// </summary>
		HttpListenerContext context;
		HttpListenerRequest request;
		System.Text.Encoding pageEncoding;

		public HttpListenerRequest Request
		{
			get => request; set => request = value;
		}

		/// <summary>
		/// Rdrページ要求オブジェクトのコンストラクタ
		/// </summary>
		public ウェブサーバ要求(ScriptEngine engine, HttpListenerContext context, System.Text.Encoding pageEncoding)
		{
			this.context = context;
			request = context.Request;

			this.engine = engine;
			this.pageEncoding = pageEncoding;

			// Must come after request is assigned, because クッキー文字列 reads request.Headers.
			SetCookie();

			// ポストを取得する
			var strm = new System.IO.StreamReader(request.InputStream, pageEncoding);
			// The input stream is consumed here, once; フィールド値を得る and 引数一覧 parse postBody instead.
			postBody = strm.ReadToEnd();
		}

		/// <summary>ウェブソケット要求かどうかを確認する</summary>
		public bool ウェブソケット要求 => request.IsWebSocketRequest;

		/// <summary>ウェブソケットを開始する</summary>
		[自分から]
		public 基本ウェブソケット ウェブソケットを開始する()
		{
			if (!request.IsWebSocketRequest)
			{
				throw new LanderoException("要求はウェブソケット要求ではないため開始できません。");
			}

			// Blocks on .Result until the handshake completes; null asks for no subprotocol.
			return new 基本ウェブソケット(context.AcceptWebSocketAsync(null).Result.WebSocket);
		}

		/// <summary>クッキーを設定する</summary>
		private void SetCookie()
		{
			var header = クッキー文字列;
			if (header == null)
				return;

			// Splits on "; " exactly, so "a=1; b=x%20y" gives a = "1" and b = "x y"; a pair with
			// no '=' becomes a name with no value set.
			string[] pairs = header.Split(new string[] { "; " }, StringSplitOptions.RemoveEmptyEntries);

			foreach (string pair in pairs)
			{
				var cookie = new Cookie();
				int idx = pair.IndexOf('=');
				if (idx != -1)
				{
					cookie.Name = HttpUtility.UrlDecode(pair.Substring(0, idx));
					cookie.Value = HttpUtility.UrlDecode(pair.Substring(idx + 1));
				}
				else
				{
					cookie.Name = HttpUtility.UrlDecode(pair);
				}

				// With a repeated name the first pair wins and later ones are dropped.
				if (!cookies.ContainsKey(cookie.Name))
				{
					cookies.Add(cookie.Name, cookie);
				}
			}
		}


		#region "コード補完"

		/// <summary> クエリ引数一覧項目を取得する </summary>
		[自分("から"), 補語("クエリ引数を"), 動詞("取得", "得る")]
		public override string クエリ引数を得る([という]string key)
		{
			if (!string.IsNullOrEmpty(request.Url.Query))
			{
				// Substring(1) drops the leading '?'; the query is parsed again on every call.
				var query = HttpUtility.ParseQueryString(request.Url.Query.Substring(1), pageEncoding);
				foreach (string k in query.AllKeys)
				{
					// Matched with ==, ordinal and case-sensitive; a name given twice returns its
					// values joined by commas, as the NameValueCollection indexer does.
					if (k == key)
						return query[k];
				}
			}
			return null;
		}

		/// <summary> フィールド値一覧項目を取得する </summary>
		[自分("から"), 補語("フィールド値を"), 動詞("取得", "得る")]
		public override string フィールド値を得る([という]string key)
		{
			if (postValues == null)
			{
				// Parsed lazily and cached in postValues; an empty body gives an empty collection
				// and so null for every key.
				postValues = HttpUtility.ParseQueryString(postBody, pageEncoding);
			}
			foreach (string k in postValues.AllKeys)
			{
				if (k == key)
					return postValues[k];
			}

			return null;
		}

		/// <summary> クッキー項目を取得する。 </summary>
		[自分("から"), 補語("クッキーを"), 動詞("取得", "得る")]
		public override HTTPクッキー クッキーを取得([という]string クッキー名)
		{
			// Each call returns a new wrapper around the same stored Cookie.
			if (cookies.TryGetValue(クッキー名, out Cookie cookie))
				return new HTTPクッキー(cookie);

			return null;
		}

		/// <summary> ヘッダを取得する。 </summary>
		[自分("から"), 補語("ヘッダを"), 動詞("取得", "得る")]
		public override string ヘッダを取得([という]string ヘッダ名)
		{
			return request.Headers[ヘッダ名];
		}

		/// <summary>要求元の URI を取得する。 </summary>
		public override string 参照元
		{
			get
			{
				if (request.UrlReferrer == null)
					return null;

				return request.UrlReferrer.ToString();
			}
		}

		/// <summary>クライアントのユーザー エージェントを取得する。 </summary>
		public override string ユーザエージェント
		{
			get => request.UserAgent;
		}

		/// <summary>このリクエストを送信したクライアントのIPアドレスを取得する。 </summary>
		public override string IPアドレス
		{
			get => request.RemoteEndPoint.Address.ToString();
		}

		/// <summary>要求元のホスト名を取得する。 </summary>
		public override string ホスト名
		{
			get => request.UserHostName;
		}

		/// <summary>この要求に含まれている URL を取得する。 </summary>
		public override string 要求アドレス
		{
			get => request.Url.OriginalString;
		}

		/// <summary>この要求（URL の疑問符 ("?") の後）の URL に含まれるクエリ文字列を返す。</summary>
		public override string クエリ
		{
			get => request.Url.Query;
		}

		/// <summary> クライアント HTTP メソッドを取得する。 </summary>
		public override string HTTPメソッド
		{
			get => request.HttpMethod;
		}

		/// <summary>文字コードを取得する</summary>
		public override Encoding 文字コード
		{
			get => pageEncoding;
		}

		/// <summary>ヘッダの一覧を取得する</summary>
		public override string[] ヘッダ一覧
		{
			get => request.Headers.AllKeys;
		}

		/// <summary>クッキーの一覧を取得する</summary>
		public override string[] クッキー一覧
		{
			get
			{
				List<string> list = new List<string>();
				foreach (Cookie c in cookies.Values)
				{
					list.Add(c.Name);
				}
				return list.ToArray();
			}
		}

		/// <summary>引数の一覧を取得する</summary>
		public override string[] 引数一覧
		{
			get
			{
				System.Collections.Specialized.NameValueCollection keys;
				// Body keys come first and query keys are merged in by Add, so a name in both
				// appears once: body "a=1" with query "?a=2&b=3" gives a, b.
				if (!string.IsNullOrEmpty(postBody))
				{
					keys = HttpUtility.ParseQueryString(postBody, pageEncoding);
				}
				else
				{
					keys = new System.Collections.Specialized.NameValueCollection();
				}
				if (!string.IsNullOrEmpty(request.Url.Query))
				{
					var cols = HttpUtility.ParseQueryString(request.Url.Query.Substring(1), pageEncoding);
					keys.Add(cols);
				}
				return keys.AllKeys;
			}
		}

		/// <summary>クッキー文字列を取得する</summary>
		public override string クッキー文字列
		{
			get
			{
				// WebHeaderCollection looks names up case-insensitively, so this finds a "Cookie"
				// header; null when there is none.
				return request.Headers["cookie"];
			}
		}

		#endregion
	}
}
