/*
 * Serves a document root over HttpListener. Ordinary files are sent as they are, with
 * If-Modified-Since handling and a MIME type, while .exe, .rdr and .cs files run as scripts whose
 * engine receives request and response objects and a session. Start loads saved sessions, opens
 * the listener and posts ThreadCount (five) BeginGetContext calls, each carrying its own
 * ScriptDebugSession slot. ListenerCallback handles one request and re-posts the same slot, so at
 * most five requests are in hand at once and each slot's engine serves one at a time. Stop clears
 * Launching, closes the listener and saves sessions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.Win32;
using Landero.Debugger;
using System.Globalization;
using ScriptHost;
using Strings;

namespace Landero.WebServer
{
	/// <summary>
	/// Rdrサーバプログラム
	/// </summary>
	public class RdrWebServer
	{
		/// <summary>スレッド数</summary>
		int ThreadCount = 5;

		public RdrWebServer()
		{
			// Sized from ThreadCount here, which Start's loop relies on.
			lstATS = new ScriptDebugSession[ThreadCount];
			// Seeds the shared static MIME cache with fixed extension and type pairs from the
			// string table, so GetMimeText finds them without any lookup.
			mimeCache[".html"] = StringTable.StringValue04();
			mimeCache[StringTable.StringValue05()] = StringTable.StringValue04();
			mimeCache[StringTable.StringValue06()] = StringTable.StringValue07();
			mimeCache[StringTable.StringValue08()] = StringTable.StringValue09();
			mimeCache[StringTable.StringValue10()] = StringTable.StringValue11();
			mimeCache[StringTable.StringValue12()] = StringTable.StringValue13();
			mimeCache[StringTable.StringValue14()] = StringTable.StringValue13();
			mimeCache[StringTable.StringValue15()] = StringTable.StringValue16();
			mimeCache[StringTable.StringValue17()] = StringTable.StringValue18();
			mimeCache[StringTable.StringValue19()] = StringTable.StringValue20();

			// The sessions file sits in the folder of the running program, taken from the first
			// command-line argument.
			PSession.Path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]), sessionFileName);
		}

		/// <summary>文書キャッシュ</summary>
		PageCacheCollection exeFiles;

		/// <summary>起動中かどうかを示す値</summary>
		bool Launching = false;

		/// <summary>文書ルート(絶対パス)を取得する</summary>
		string documentRoot;

		/// <summary>HTTPリスナ</summary>
		HttpListener listener;

		/// <summary>スレッド</summary>
		ScriptDebugSession[] lstATS;

		/// <summary>セッションファイル名</summary>
		const string sessionFileName = "sessions.dat";

		/// <summary>デバッガオブジェクト</summary>
		ILanderoDebugger debugger;

		/// <summary>
		/// Hands engine messages of every kind straight to the response body, encoded in the
		/// response's ContentEncoding, which SentExeFile sets to the page file's encoding before
		/// creating it; Clear does nothing.
		/// </summary>
		public class MessageNotifier : IMessageNotifier, IIreHostService, IMessagePrinter
		{
			HttpListenerResponse _Response;

			public MessageNotifier(HttpListenerResponse response)
			{
				_Response = response;
			}

			public void Clear()
			{ }

			public bool ShowError(string メッセージ)
			{
				ShowMessage(メッセージ, null);
				return false;
			}

			public void ShowMessage(string メッセージ, string タイトル)
			{
				var bytes = _Response.ContentEncoding.GetBytes(メッセージ);
				var strm = _Response.OutputStream;
				try
				{
					// A failed write, such as one after the client has gone, is ignored.
					strm.Write(bytes, 0, bytes.Length);
				}
				catch (HttpListenerException)
				{
				}
			}

			public void ShowWarning(string メッセージ, string タイトル)
			{
				ShowMessage(メッセージ, タイトル);
			}

			public bool Write(string メッセージ)
			{
				ShowMessage(メッセージ, null);
				return true;
			}

			public bool WriteLine(string メッセージ)
			{
				ShowMessage(メッセージ + Environment.NewLine, null);
				return true;
			}
		}

		/// <summary>WEBサーバを開始する。</summary>
		public void Start(string prefix, string documentRoot)
		{
			// Stored as a full path, the form IsUnderDocumentRoot compares against.
			this.documentRoot = Path.GetFullPath(documentRoot);
			exeFiles = new PageCacheCollection();
			// Sessions are restored before any request can arrive.
			PSession.LoadAllSession();

			listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			try
			{
				listener.Start();
				for (int i = 0; i < ThreadCount; i++)
				{
					lstATS[i] = new ScriptDebugSession(listener);
					// The slot is the async state, so the callback knows which session and engine
					// to use.
					lstATS[i].AsyncResult = listener.BeginGetContext(new AsyncCallback(ListenerCallback), lstATS[i]);
				}
				// Set only after every slot is posted; a failure above leaves it false.
				Launching = true;
			}
			catch (Exception ex) when (ex is HttpListenerException || ex is System.Net.Sockets.SocketException)
			{
				// Error code 183 (Mono: a socket's address already in use) becomes a port-conflict message; any other
				// listener error is rethrown unchanged.
				if ((ex as HttpListenerException)?.ErrorCode == 183 || (ex as System.Net.Sockets.SocketException)?.SocketErrorCode == System.Net.Sockets.SocketError.AddressAlreadyInUse)
				{
					throw new Exception("他のプログラムが同じポートを使用しているため" +
						"サーバ起動に失敗しました。");
				}
				throw;
			}
		}

		/// <summary>WEBサーバをポートで開始する。localOnly ならこの機械からの要求だけを受け付ける。</summary>
		public void Start(int port, bool localOnly, string documentRoot) => Start((localOnly ? "http://localhost:" : "http://+:") + port + "/", documentRoot);

		/// <summary>名前付きパイプのデバッガにつないで WEBサーバを開始する。</summary>
		public void StartDebug(int port, bool localOnly, string documentRoot, string pipeName)
		{
			SetDebugger(PipeRemoteDebugger.GetRemoteDebugger(pipeName));
			Start(port, localOnly, documentRoot);
		}

		/// <summary>ブラウザで開くサーバの URL を取得する。</summary>
		public string GetServerUrl(int port, bool localOnly) => "http://" + (localOnly ? "localhost" : Dns.GetHostName()) + ":" + port + "/";

		/// <summary>起動中かどうかの値を取得する。</summary>
		public bool IsLaunch => Launching;

		/// <summary>文書ルート(絶対パス)を取得する</summary>
		public string DocumentRoot => documentRoot;

		/// <summary>WEBサーバを停止する。</summary>
		public void Stop()
		{
			// Cleared before Close, so callbacks that complete during Close find it false and do
			// not post again.
			Launching = false;
			listener.Close();
			listener = null;

			PSession.SaveAllSession();
		}

		/// <summary>リクエスト時に実行されるコールバック関数</summary>
		public void ListenerCallback(IAsyncResult result)
		{
			ScriptDebugSession pair = null;
			HttpListener listener = null;
			pair = (ScriptDebugSession)result.AsyncState;
			listener = pair.Listener;
			// Once closed the listener is no longer listening, so pending callbacks skip
			// processing.
			if (listener.IsListening)
			{
				ProcessContext(pair, listener, result);
			}

			// サーバが終了が指示されていれば終了する。
			if (!Launching) return;

			// 継続的に接続を聞く
			if (listener != null)
			{
				pair.AsyncResult = listener.BeginGetContext(new AsyncCallback(ListenerCallback), pair);
			}
		}

		/// <summary>受け付けた要求を処理する</summary>
		private void ProcessContext(ScriptDebugSession pair, HttpListener listener, IAsyncResult result)
		{
			HttpListenerContext context = null;
			try
			{
				// EndGetContext fails for a closed listener; the request is then dropped without
				// an answer.
				context = listener.EndGetContext(result);
			}
			catch (Exception)
			{
				return;
			}
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;

			string path;
			string file;
			try
			{
				// Maps the URL path under the root: root C:\www and /a/b.html give
				// C:\www\a\b.html. GetFullPath resolves "..", so the root check below sees the
				// real target. A path it rejects leaves both values empty, which through the index
				// step ends in a 404.
				path = Path.GetFullPath(documentRoot + request.Url.LocalPath.Replace('/', Path.DirectorySeparatorChar));
				file = System.IO.Path.GetFileName(path);
			}
			catch (Exception)
			{
				path = string.Empty;
				file = string.Empty;
			}

			// ディレクトリを要求されている場合は/で終わるように叩く
			if (!request.Url.LocalPath.EndsWith("/") && Directory.Exists(path))
			{
				// The slash goes after the path, before any query.
				response.Redirect(request.Url.GetLeftPart(UriPartial.Path) + "/" + request.Url.Query);
				// This branch closes the response itself; the close at the end belongs to the
				// other branch.
				response.Close();
			}
			else
			{
				// An empty name means the path ends in a separator. index.html, index.htm and
				// index.rdr are tried in that order, and if none exists index.rdr is kept and
				// File.Exists answers 404.
				if (file.Length == 0)
				{
					file = "index.html";
					if (!System.IO.File.Exists(path + file)) file = "index.htm";
					if (!System.IO.File.Exists(path + file)) file = "index.rdr";
					path = path + file;
				}

				if (!IsUnderDocumentRoot(path))
				{
					// ドキュメントルート以下のみ許可
					SendText(404, response, "要求されたファイルは存在しません：" + path + Environment.NewLine + "ドキュメントルート：" + documentRoot);
				}
				else if (File.Exists(path))
				{
					string extentsion = System.IO.Path.GetExtension(path).ToLower();

					// Only these three extensions run as scripts; every other file is sent as its
					// bytes.
					if (extentsion != ".exe" && extentsion != ".rdr" && extentsion != ".cs")
					{
						// IsModifiedSince を比較してキャッシュの処理を行う
						string sinceAtRequest = request.Headers["If-Modified-Since"];

						DateTime fileTimestamp = System.IO.File.GetLastWriteTimeUtc(path);
						bool isNewFile = true;
						// An absent or unparsable header leaves isNewFile true, so the file is
						// sent.
						if (DateTime.TryParse(sinceAtRequest, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime atRequest))
						{
							// The header holds whole seconds (as Last-Modified was sent), so the file time is cut to seconds too.
							if (atRequest >= fileTimestamp.AddTicks(-(fileTimestamp.Ticks % TimeSpan.TicksPerSecond)))
							{
								// Example: a file written 5.7 seconds into a minute is compared as
								// 5 seconds, so a header repeating its Last-Modified value gives
								// 304.
								isNewFile = false;
							}
						}
						if (isNewFile)
						{
							response.ContentType = GetMimeText(path);
							// The "r" format writes RFC 1123 text with whole seconds, the value a
							// browser sends back in If-Modified-Since.
							response.AppendHeader("Last-Modified", fileTimestamp.ToString("r"));
							byte[] bytes = File.ReadAllBytes(path);
							var strm = response.OutputStream;
							try
							{
								strm.Write(bytes, 0, bytes.Length);
							}
							catch (HttpListenerException)
							{
								// Returning skips the response close below.
								return;
							}
						}
						else
						{
							// A 304 carries no body; the browser uses its cached copy.
							response.StatusCode = 304;
						}
					}
					else
					{
						// スクリプトファイルは実行して応答する
						try
						{
							// Connection errors are ignored; any other exception becomes a 500
							// text page with its message and stack trace.
							SentExeFile(pair, context, path, debugger);
						}
						catch (HttpListenerException)
						{
						}
						catch (System.ObjectDisposedException)
						{
						}
						catch (Exception ex)
						{
							SendText(500, response, "内部エラーが発生しました。" + ex.Message + Environment.NewLine + ex.StackTrace);
						}

						// Messages the session gathered during the run are then added to the
						// answer; the WebSocket form only sets status 500.
						if (request.IsWebSocketRequest)
							ResponseWithErrorMessage(pair, request, response);
						else
							ResponseWithErrorMessage(pair, response);
					}
				}
				else
				{
					SendText(404, response, "要求されたファイルは存在しません：");
				}

				// レスポンスを閉じる
				try
				{
					// Errors from closing a response that is already closed or broken are ignored.
					response.Close();
				}
				catch (HttpListenerException)
				{
				}
				catch (System.ObjectDisposedException)
				{
				}
			}
		}

		/// <summary>パスが文書ルート以下にあるかどうかを確認する</summary>
		private bool IsUnderDocumentRoot(string path)
		{
			// Trailing separators are trimmed so a root given with or without one compares alike.
			// The separator added in the prefix test stops C:\www2\x from matching root C:\www,
			// and both tests ignore case in the current culture.
			string root = documentRoot.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			if (string.Equals(path, root, StringComparison.CurrentCultureIgnoreCase))
				return true;
			return path.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.CurrentCultureIgnoreCase);
		}

		/// <summary>実行セッションのエラーメッセージを応答に出力する</summary>
		private static void ResponseWithErrorMessage(ScriptDebugSession pair, HttpListenerResponse response)
		{
			if (pair.GetMessages().Count != 0)
			{
				// Mono refuses a status change once the page output has begun; the messages still follow it.
				try { response.StatusCode = 500; } catch (InvalidOperationException) { }
				var buf = new System.Text.StringBuilder();
				foreach (string error in pair.GetMessages())
				{
					// Each message is preceded by a string-table separator, and one more closes
					// the list.
					buf.Append(StringTable.StringValue40());
					buf.Append(error);
				}

				buf.Append(StringTable.StringValue40());
				var bytes = response.ContentEncoding.GetBytes(buf.ToString());
				var strm = response.OutputStream;
				try
				{
					strm.Write(bytes, 0, bytes.Length);
				}
				catch (HttpListenerException)
				{
				}
				// Cleared so the next request on this slot starts with no messages.
				pair.GetMessages().Clear();
			}
		}

		/// <summary>ウェブソケット要求に対するエラー応答を設定する</summary>
		private static void ResponseWithErrorMessage(ScriptDebugSession pair, HttpListenerRequest req, HttpListenerResponse resp)
		{
			// Sets status 500 on each call, whether or not any message exists.
			resp.StatusCode = 500;

			var sb = new System.Text.StringBuilder();
			foreach (string error in pair.GetMessages())
			{
				sb.AppendLine(error);
			}
		}

		/// <summary>スクリプトファイルを実行し、結果を送信する</summary>
		void SentExeFile(ScriptDebugSession pair, HttpListenerContext context, string path, ILanderoDebugger debugger)
		{
			var response = context.Response;

			// ページファイルの取得
			LanderoFile file;
			try
			{
				// The page comes from the document cache; a TypeLoadException is reported as a
				// load failure and any other error as a preparation failure, both with status 500.
				file = exeFiles.GetFile(path);
			}
			catch (TypeLoadException loadEx)
			{
				SendText(500, response, "読み込みに失敗しました。" + Environment.NewLine + Environment.NewLine + loadEx.Message);
				return;
			}
			catch (Exception ex)
			{
				SendText(500, response, "準備に失敗しました。" + Environment.NewLine + Environment.NewLine + ex.Message);
				return;
			}

			ScriptEngine engine = pair.Engine;
			// The page file's encoding decides the body encoding; a Content-Type not yet set
			// becomes the .html type with that charset, for example with "; charset=utf-8"
			// appended.
			response.ContentEncoding = file.TextEncoding;
			if (response.ContentType == null)
				response.ContentType = GetContentTypeAndCharset(file.TextEncoding);

			// Registered with the engine so its messages go into this response.
			var notifier = new MessageNotifier(response);
			((IreHost)engine).AddService(notifier);
			engine.SetDreamer(RequireActions.Web);
			if (debugger != null)
			{
				engine.SetDebugHost(debugger);
			}
			// Its constructor reads the cookies and the whole body before the script starts.
			ウェブサーバ要求 sksRequest = new ウェブサーバ要求(engine, context, file.TextEncoding);
			ウェブサーバ応答 sksResponse = new ウェブサーバ応答(engine, context.Response);

			// Binds a session to both objects and queues the new psid cookie before the script
			// runs.
			PSession.SetSession(sksRequest, sksResponse);

			try
			{
				// The callback puts the request and response into the root scope under these names
				// before the page code runs.
				engine.Start(file, new RunCodeHandler(runningEngine =>
				{
					engine.RootScope.SetVariableValue("RdrWebServerRequest", sksRequest);
					engine.RootScope.SetVariableValue("RdrWebServerResponse", sksResponse);
					return true;
				}));
			}
			catch (Exception ex)
			{
				// Script failures are handed to the session's LogException and not thrown, so
				// ProcessContext's 500 branch is not reached by them.
				pair.LogException(ex);
			}

			// Makes sure the queued cookies, the session cookie among them, are added even when
			// the page wrote nothing; SendHeader returns at once if they were already sent.
			sksResponse.SendHeader();
		}

		/// <summary>クライアントにテキストを送信する</summary>
		private static void SendText(int statusCode, HttpListenerResponse response, string message)
		{
			// Status and content type are set before writing, since the headers go out with the
			// first body bytes.
			response.StatusCode = statusCode;
			// UTF-8 is the fallback when no encoding is set.
			if (response.ContentEncoding == null)
				response.ContentEncoding = Encoding.UTF8;
			if (response.ContentType == null)
				response.ContentType = GetContentTypeAndCharset(response.ContentEncoding);
			var content = response.ContentEncoding.GetBytes(message);
			response.OutputStream.Write(content, 0, content.Length);
		}

		/// <summary>エンコード名から MIME 形式の文字コード文字列を取得する</summary>
		private static string GetContentTypeAndCharset(Encoding enc)
		{
			// The cached .html MIME type plus the encoding's web name.
			return GetMimeText(".html") + "; " + "charset=" + enc.WebName;
		}

		/// <summary>MIME タイプの文字列を取得する</summary>
		private static string GetMimeText(string path)
		{
			string contentType;
			// Lower-cased, so ".HTML" and ".html" share one cache entry.
			string fileExt = System.IO.Path.GetExtension(path).ToLower();
			// Requests run on several threads at once; the cache is shared.
			lock (mimeCache) if (mimeCache.TryGetValue(fileExt, out contentType))
				return contentType;

			// Where there is no registry (Mono on Linux), the framework's own table (.js, .svg, .txt, ...; else application/octet-stream).
			contentType = System.Web.MimeMapping.GetMimeMapping(path);
			// Unknown extensions fall back to the "Content Type" value under HKEY_CLASSES_ROOT,
			// else to the type above; either result is cached.
			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(fileExt);
			object regValue = regKey != null ? regKey.GetValue("Content Type") : null;
			if (regValue != null)
				contentType = regValue.ToString();

			// Whatever is found, fallback included, is cached, so later requests for this
			// extension skip both lookups.
			lock (mimeCache) mimeCache[fileExt] = contentType;
			return contentType;
		}

		/// <summary>MIMEタイプのキャッシュ</summary>
		private static Dictionary<string, string> mimeCache = new Dictionary<string, string>();

		/// <summary>デバッガオブジェクトを設定する</summary>
		public void SetDebugger(ILanderoDebugger debugger)
		{
			// Passed to each script engine in ProcessContext; StartDebug sets it before Start.
			this.debugger = debugger;
		}
	}
}
