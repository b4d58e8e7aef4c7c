using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Landero.Tests.WebServer
{
    /// <summary>
    /// Runs bin/RdrWebServer.exe as users do (document root, port, local only) on a free port of 127.0.0.1
    /// and asks it for pages over HTTP.
    /// </summary>
    public sealed class WebServerTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "landero-tests", "www-" + Guid.NewGuid().ToString("N"));
        readonly int port;
        readonly Process server;

        public WebServerTests()
        {
            Directory.CreateDirectory(root);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The option names are the program's own, read through its StringTable at run time.
            Type strings = Assembly.LoadFrom(Path.Combine(LauncherProcess.Root, "bin", "RdrWebServer.exe")).GetType("Strings.StringTable");
            Func<string, string> option = name => (string)strings.GetMethod("DashPrefix").Invoke(null, null) + (string)strings.GetMethod(name).Invoke(null, null);
            var info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\" {3} {4} {5}",
                Path.Combine(LauncherProcess.Root, "bin", "RdrWebServer.exe"), option("PathFlag"), root, option("PortFlag"), port, option("LocalFlag")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            server = Process.Start(info);
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            throw new TimeoutException("RdrWebServer did not answer on port " + port);
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            server.Dispose();
        }

        HttpWebResponse Get(string path, Action<HttpWebRequest> setup = null)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://localhost:" + port + "/" + path);
            request.AllowAutoRedirect = false;
            setup?.Invoke(request);
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                return (HttpWebResponse)e.Response;
            }
        }

        static string Body(HttpWebResponse response)
        {
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        [Fact]
        public void StaticFile_IsServedThen304WhenNotModifiedSince()
        {
            File.WriteAllText(Path.Combine(root, "index.html"), "<p>静的ページ</p>", new UTF8Encoding(false));

            string lastModified;
            using (var response = Get(""))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.StartsWith("text/html", response.ContentType);
                lastModified = response.Headers["Last-Modified"];
                Assert.Equal("<p>静的ページ</p>", Body(response));
            }
            using (var response = Get("index.html", r => r.IfModifiedSince = DateTime.Parse(lastModified)))
                Assert.Equal(HttpStatusCode.NotModified, response.StatusCode);
            using (var response = Get("index.html", r => r.IfModifiedSince = DateTime.Parse(lastModified).AddDays(-1)))
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }

        [Fact]
        public void StaticFile_OfAnExtensionOutsideTheServersTable_IsServedWithItsType()
        {
            File.WriteAllText(Path.Combine(root, "app.js"), "alert(1);");
            File.WriteAllText(Path.Combine(root, "logo.svg"), "<svg xmlns=\"http://www.w3.org/2000/svg\"/>");

            // Both were application/octet-stream (the type was looked up in the Windows registry alone): the browser
            // drew no picture of the svg.
            using (var response = Get("app.js"))
                Assert.Equal("application/javascript", response.ContentType);
            using (var response = Get("logo.svg"))
                Assert.Equal("image/svg+xml", response.ContentType);
        }

        [Fact]
        public void ASecondServerOnThePort_SaysAnotherProgramUsesIt()
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(LauncherProcess.Root, "bin", "RdrWebServer.exe") + "\" /droot \"" + root + "\" /port " + port)
            { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var second = Process.Start(info))
            {
                // Was Mono's "Address already in use" (the port-conflict message was kept for Windows' error code alone).
                string output = second.StandardOutput.ReadToEnd();
                Assert.True(second.WaitForExit(10000));
                Assert.Contains("他のプログラムが同じポートを使用しているため", output);
            }
        }

        [Fact]
        public void MissingFile_Gives404()
        {
            using (var response = Get("missing.html"))
                Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        }

        [Fact]
        public void Folder_RedirectsToItsSlashForm()
        {
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            using (var response = Get("sub"))
            {
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.EndsWith("/sub/", response.Headers["Location"]);
            }
            // The query stays after the slash (the slash went after the query: sub?a=1/, the folder again, without end).
            using (var response = Get("sub?a=1"))
                Assert.EndsWith("/sub/?a=1", response.Headers["Location"]);
        }

        [Fact]
        public void Page_RunsAndStartsASessionOf30Minutes()
        {
            File.WriteAllText(Path.Combine(root, "ok.rdr"), "Aを1とする\n", new UTF8Encoding(false));

            using (var response = Get("ok.rdr"))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                string cookie = response.Headers["Set-Cookie"];
                Assert.StartsWith("psid=", cookie);
                var expires = DateTime.Parse(cookie.Substring(cookie.IndexOf("expires=") + 8).Split(';')[0]).ToUniversalTime();
                Assert.InRange(expires, DateTime.UtcNow.AddMinutes(29), DateTime.UtcNow.AddMinutes(31));
                Assert.Equal("", Body(response));
            }
        }

        [Fact]
        public void FailingPage_Gives500WithTheErrorAndItsPlace()
        {
            string page = Path.Combine(root, "bad.rdr");
            File.WriteAllText(page, "Aを1とする\nBを1÷0とする\n", new UTF8Encoding(false));

            using (var response = Get("bad.rdr"))
            {
                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                string body = Body(response);
                Assert.Contains(new DivideByZeroException().Message, body);
                Assert.Contains(page + " はじめ 2行", body);
            }
        }

        [Fact]
        public void Page_ReadsTheRequestAndAnswersThroughTheResponse()
        {
            File.WriteAllText(Path.Combine(root, "echo.rdr"),
                "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n" +
                "応答として要求のHTTPメソッドを送る\n応答として要求のクエリを送る\n応答として「|」を送る\n応答として要求のボディを送る\n", new UTF8Encoding(false));

            using (var response = Get("echo.rdr?name=abc", r =>
            {
                r.Method = "POST";
                r.ContentType = "application/x-www-form-urlencoded";
                byte[] form = Encoding.UTF8.GetBytes("city=東京");
                using (var stream = r.GetRequestStream()) stream.Write(form, 0, form.Length);
            }))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal("POST?name=abc|city=東京", Body(response));
            }
        }

        [Fact]
        public void Page_AnswersMoreRequestsThanTheServerHasEnginesEachFromAFreshStart()
        {
            File.WriteAllText(Path.Combine(root, "lib.rdr"), "記録は、「」\n\n【印】を記す手順\n  記録を記録&印とする\n  記録を返す\n終わり\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "ok.rdr"), "「lib.rdr」を参照する\n応答は、RdrWebServerResponse\n応答として「■」を記したものを送る\n", new UTF8Encoding(false));

            // The server keeps five engines and runs each again for later requests: the referred file's variable
            // of one run does not reach the next (was ■ five times, then ■■).
            for (int i = 0; i < 7; i++)
                Assert.Equal("■", Body(Get("ok.rdr")));
        }

        [Fact]
        public void Page_AnswersRequestsThatComeTogetherAsItAnswersThemOneAfterAnother()
        {
            File.WriteAllText(Path.Combine(root, "sum.rdr"),
                "応答は、RdrWebServerResponse\n合計は、0\nIへ1から3000まで繰り返す\n  もし、Iが50より大きいならば\n    合計を合計+Iとする\n" +
                "  他でもし、Iが10より大きいならば\n    合計を合計+1とする\n  もし終わり\n繰り返し終わり\n倍は、3を倍にしたもの\n" +
                "応答として「合計」というセッション項目へ合計を設定\n応答として合計&「/」&倍を送る\n【値】を倍にする手順\n  値×2を返す\n終わり\n", new UTF8Encoding(false));

            // Twelve requests at once on the fresh server: most were 500 (each parsed the page while the parser's keyword
            // cache, the page cache and the session list were shared without a lock: "An item with the same key has
            // already been added. Key: 他でもし"), and a plug-in procedure one request was making was called by another
            // before it was ready (送る sent nothing).
            var start = new ManualResetEvent(false);
            var answers = Enumerable.Range(0, 12).Select(i => Task.Factory.StartNew(() =>
            {
                start.WaitOne();
                using (var response = Get("sum.rdr", r => r.ServicePoint.ConnectionLimit = 12))
                    return (int)response.StatusCode + " " + Body(response);
            }, TaskCreationOptions.LongRunning)).ToArray();
            start.Set();
            Assert.All(answers, answer => Assert.Equal("200 4500265/6", answer.Result));
            Assert.Equal("4500265/6", Body(Get("sum.rdr")));
        }

        [Theory]
        [InlineData("/index.html", "/index.html")]
        [InlineData("/下/案内.html?名=山田 太郎", "/%e4%b8%8b/%e6%a1%88%e5%86%85.html?%e5%90%8d=%e5%b1%b1%e7%94%b0%20%e5%a4%aa%e9%83%8e")]
        public void Page_Redirects(string address, string location)
        {
            File.WriteAllText(Path.Combine(root, "go.rdr"), "応答は、RdrWebServerResponse\n応答として「" + address + "」へリダイレクトする\n", new UTF8Encoding(false));

            // A Japanese address was put in the Location header as it was: the framework took its letters for control
            // characters as the response closed, and the browser waited for an answer without end.
            using (var response = Get("go.rdr", r => r.Timeout = 10000))
            {
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.EndsWith(location, response.Headers["Location"]);
            }
        }

        [Fact]
        public void Page_SentInTheCodePageItSets_SaysThatCodePageInItsHeader()
        {
            File.WriteAllText(Path.Combine(root, "sjis.rdr"),
                "応答は、RdrWebServerResponse\n応答の文字コードを「shift_jis」とする\n応答として「日本」を送る\n", new UTF8Encoding(false));

            // The body was Shift_JIS while the header still said the page file's charset=utf-8 (the browser showed mojibake).
            using (var response = Get("sjis.rdr"))
            using (var body = new MemoryStream())
            {
                Assert.Equal("text/html; charset=shift_jis", response.ContentType);
                response.GetResponseStream().CopyTo(body);
                Assert.Equal(new byte[] { 0x93, 0xfa, 0x96, 0x7b }, body.ToArray());
            }

            // A charset the page wrote in capitals stayed (only the exact lower-case text was replaced).
            File.WriteAllText(Path.Combine(root, "sjis2.rdr"), "応答は、RdrWebServerResponse\n応答のContentTypeを「text/plain; charset=UTF-8」とする\n"
                + "応答の文字コードを「shift_jis」とする\n応答として「日本」を送る\n", new UTF8Encoding(false));
            using (var response = Get("sjis2.rdr"))
                Assert.Equal("text/plain; charset=shift_jis", response.ContentType);

            // A charset the page wrote other than the page file's stayed (only the page file's charset was replaced).
            File.WriteAllText(Path.Combine(root, "utf8.rdr"), "応答は、RdrWebServerResponse\n応答のContentTypeを「text/plain; charset=shift_jis」とする\n"
                + "応答の文字コードを「utf-8」とする\n応答として「日本」を送る\n", new UTF8Encoding(false));
            using (var response = Get("utf8.rdr"))
                Assert.Equal("text/plain; charset=utf-8", response.ContentType);
        }

        [Fact]
        public void Page_SetsItsContentTypeThroughTheHeader()
        {
            File.WriteAllText(Path.Combine(root, "text.rdr"), "応答は、RdrWebServerResponse\n"
                + "応答として「Content-Type」というヘッダへ「text/plain; charset=utf-8」を設定\n応答として「日本」を送る\n", new UTF8Encoding(false));

            // The server's text/html was sent over the header the page set.
            using (var response = Get("text.rdr"))
                Assert.Equal("text/plain; charset=utf-8", response.ContentType);
        }

        [Fact]
        public void Page_EditedWhileTheServerRuns_IsReadAgainAsAreThePagesThatReferToAnEditedFile()
        {
            string lib = Path.Combine(root, "lib.rdr"), a = Path.Combine(root, "a.rdr");
            File.WriteAllText(lib, "【名前】へ挨拶する手順\n  「やあ」&名前を返す\n終わり\n", new UTF8Encoding(false));
            File.WriteAllText(a, "「lib.rdr」を参照する\n応答は、RdrWebServerResponse\n応答として「A」へ挨拶したものを送る\n", new UTF8Encoding(false));
            // b.rdr reaches lib.rdr through mid.rdr.
            File.WriteAllText(Path.Combine(root, "mid.rdr"), "「lib.rdr」を参照する\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "b.rdr"), "「mid.rdr」を参照する\n応答は、RdrWebServerResponse\n応答として「B」へ挨拶したものを送る\n", new UTF8Encoding(false));
            Assert.Equal("やあA", Body(Get("a.rdr")));
            Assert.Equal("やあB", Body(Get("b.rdr")));
            // A page that refers to a.rdr does not leave its reading of a.rdr as the page a.rdr (without a.rdr's references).
            File.WriteAllText(Path.Combine(root, "c.rdr"), "「a.rdr」を参照する\n", new UTF8Encoding(false));
            Body(Get("c.rdr"));

            File.WriteAllText(lib, "【名前】へ挨拶する手順\n  「ようこそ」&名前を返す\n終わり\n", new UTF8Encoding(false));
            File.SetLastWriteTime(lib, DateTime.Now.AddMinutes(1));
            // Both pages see the edited file (b.rdr was served as before once a.rdr had read it again; then, through
            // mid.rdr, as before at all: only the files a page names itself were checked).
            Assert.Equal("ようこそA", Body(Get("a.rdr")));
            Assert.Equal("ようこそB", Body(Get("b.rdr")));

            // An edited page is read again (was served as first parsed).
            File.WriteAllText(a, "応答は、RdrWebServerResponse\n応答として「新」を送る\n", new UTF8Encoding(false));
            File.SetLastWriteTime(a, DateTime.Now.AddMinutes(2));
            Assert.Equal("新", Body(Get("a.rdr")));
        }

        [Fact]
        public void Page_KeepsItsVariableNamedAsOneTheReferredFilesProcedureSets()
        {
            File.WriteAllText(Path.Combine(root, "枠.rdr"), "【題】で見出しを出す手順\n  応答は、RdrWebServerResponse\n  応答として「<h1>」&題&「</h1>」を送る\n終わり\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "a.rdr"), "「枠.rdr」を参照する\n応答は、RdrWebServerResponse\n「案内」で見出しを出す\n応答として「本文」を送る\n", new UTF8Encoding(false));

            // The page's 応答 is the referred file's global (as in script_full.exe); it was set apart from it and read as 無: #310.
            Assert.Equal("<h1>案内</h1>本文", Body(Get("a.rdr")));
        }

        [Fact]
        public void Page_WhoseReferredFileIsMissingForAWhile_IsReadAgainOnceTheFileIsThere()
        {
            string lib = Path.Combine(root, "枠.rdr"), libText = "【名前】へ挨拶する手順\n  「やあ」&名前を返す\n終わり\n";
            File.WriteAllText(Path.Combine(root, "a.rdr"), "「枠.rdr」を参照する\n応答は、RdrWebServerResponse\n応答として「A」へ挨拶したものを送る\n", new UTF8Encoding(false));
            using (var response = Get("a.rdr"))
                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);

            // Made after the page (was 500 until the server restarted), then deleted and restored.
            File.WriteAllText(lib, libText, new UTF8Encoding(false));
            Assert.Equal("やあA", Body(Get("a.rdr")));
            File.Delete(lib);
            using (var response = Get("a.rdr"))
                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            File.WriteAllText(lib, libText, new UTF8Encoding(false));
            Assert.Equal("やあA", Body(Get("a.rdr")));
        }

        [Fact]
        public void Page_ReadsADataTableThroughTheFileItRefersToThatUsesTheDataPlugIn()
        {
            string connection = Environment.GetEnvironmentVariable("LANDERO_MARIADB_ODBC")
                ?? "Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=landero;Uid=landero;Pwd=landero";
            File.WriteAllText(Path.Combine(root, "db.rdr"), "「Landero.Data.Base.dll」を利用する\nDBは、ODBCデータベース()\nDBへ「" + connection + "」で接続する\n" +
                "【番号】の品名を引く手順\n  表は、DBから「SELECT 'みかん' AS name」をデータ表として取得\n  行は、表の1行を取得\n  行の「name」を返す\n終わり\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "a.rdr"), "「db.rdr」を参照する\n応答は、RdrWebServerResponse\n応答として「2」の品名を引いたものを送る\n", new UTF8Encoding(false));

            // Only the referred file names the plug-in: its 「データ表として取得」 was a complement error (500, #127).
            Assert.Equal("みかん", Body(Get("a.rdr")));
        }

        [Fact]
        public void Page_ReadsTheVisitorsAddressAndTheBaseLibrary()
        {
            File.WriteAllText(Path.Combine(root, "who.rdr"),
                "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n" +
                "応答として要求のIPアドレス&「|」&今日を送る\n", new UTF8Encoding(false));

            // The address was the server's own with its port (127.0.0.1:port); 今日 (the base library's) was the word itself.
            string[] parts = Body(Get("who.rdr")).Split('|');
            Assert.Equal("127.0.0.1", parts[0]);
            Assert.Contains(DateTime.Now.Year.ToString(), parts[1]);
        }

        [Fact]
        public void Sessions_OutlastAServerStoppedWithCtrlC()
        {
            File.WriteAllText(Path.Combine(root, "set.rdr"), "応答は、RdrWebServerResponse\n応答として「名前」というセッション項目へ「花子」を設定\n" +
                "日は、日時形式(「2028/03/01」)\n応答として「日」というセッション項目へ日を設定\n応答として「済」というセッション項目へ3が2より大きいを設定\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "get.rdr"), "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n応答として要求から「名前」というセッション項目を取得したものを送る\n" +
                "日は、要求から「日」というセッション項目を取得したもの\n済は、要求から「済」というセッション項目を取得したもの\n応答として日の月&済を送る\n", new UTF8Encoding(false));

            // Ctrl+C on the server's terminal (script gives it one) ended the process without writing the sessions.
            // A date or ○ in a session (日時形式, 真偽値, kept as they were) stopped the writing half-way: the next start failed on the file.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int other = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var info = new ProcessStartInfo("script", "-qc \"mono '" + Path.Combine(LauncherProcess.Root, "bin", "RdrWebServer.exe") + "' /droot '" + root + "' /port " + other + "\" /dev/null")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            var browser = new CookieContainer();
            Func<string, string> ask = page =>
            {
                for (int i = 0; i < 50; i++)
                {
                    var request = (HttpWebRequest)WebRequest.Create("http://localhost:" + other + "/" + page);
                    request.CookieContainer = browser;
                    try { return Body((HttpWebResponse)request.GetResponse()); } catch (WebException) { Thread.Sleep(200); }
                }
                return null;
            };
            using (var first = Process.Start(info))
            {
                ask("set.rdr");
                first.StandardInput.Write("\u0003");
                first.StandardInput.Flush();
                Assert.True(first.WaitForExit(10000));
            }
            using (var second = Process.Start(info))
            {
                string answer = ask("get.rdr");
                second.Kill();
                File.Delete(Path.Combine(LauncherProcess.Root, "bin", "sessions.dat"));
                Assert.Equal("花子3○", answer);
            }
        }

        HttpWebResponse PostForm(string path, string form, string cookie = null) => Get(path, r =>
        {
            r.Method = "POST";
            r.ContentType = "application/x-www-form-urlencoded";
            if (cookie != null) r.Headers["Cookie"] = cookie;
            byte[] bytes = Encoding.UTF8.GetBytes(form);
            using (var stream = r.GetRequestStream()) stream.Write(bytes, 0, bytes.Length);
        });

        [Fact]
        public void Page_ReadsQueryAndFormValuesAndSetsACookieBesideTheSessionCookie()
        {
            File.WriteAllText(Path.Combine(root, "form.rdr"),
                "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n" +
                "名前は、要求から「name」という引数を取得したもの\n" +
                "街は、要求から「city」というフィールド値を取得したもの\n" +
                "応答として「color」というクッキーへ「青」を設定\n" +
                "応答として「こんにちは」&名前&街を送る\n", new UTF8Encoding(false));

            using (var response = PostForm("form.rdr?name=" + Uri.EscapeDataString("太郎"), "city=" + Uri.EscapeDataString("東京")))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                string cookies = response.Headers["Set-Cookie"];
                Assert.Contains("psid=", cookies);
                Assert.Contains("color=" + Uri.EscapeDataString("青").ToLowerInvariant(), cookies);
                Assert.Equal("こんにちは太郎東京", Body(response));
            }
        }

        [Fact]
        public void Page_SendsAnArgumentTheRequestLacksAsNothing()
        {
            File.WriteAllText(Path.Combine(root, "hello.rdr"),
                "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n名前は、要求から「name」という引数を取得したもの\n" +
                "応答として「[」を送る\n応答として名前を送る\n応答として「]」を送る\n", new UTF8Encoding(false));

            // 無 was #901 (the framework's "String reference not set to an instance of a String") and the page stopped there.
            using (var response = Get("hello.rdr"))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal("[]", Body(response));
            }
        }

        [Fact]
        public void Page_DeletesACookieTheBrowserSent()
        {
            File.WriteAllText(Path.Combine(root, "del.rdr"),
                "応答は、RdrWebServerResponse\n応答として「color」というクッキーを削除\n", new UTF8Encoding(false));

            // A cookie set by an earlier response was left as it was (only one set in the same response was deleted).
            using (var response = Get("del.rdr", r => r.Headers["Cookie"] = "color=blue"))
                Assert.Contains("color=; expires=Thu, 01 Jan 1970", response.Headers["Set-Cookie"]);
        }

        [Theory]
        [InlineData("name")]
        [InlineData("名前")]
        public void Page_ReadsBackTheCookieAnotherPageSet(string name)
        {
            File.WriteAllText(Path.Combine(root, "write.rdr"),
                "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n" +
                "名前は、要求から「name」という引数を取得したもの\n" +
                "応答として「" + name + "」というクッキーへ名前を設定\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "book.rdr"),
                "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n前名は、「」\n" +
                "印は、要求から「" + name + "」というクッキーを取得したもの\n" +
                "もし印が無でないなら\n  前名は、印の名前&「:」&印の値\nもし終わり\n" +
                "一覧は、要求のクッキー一覧\n一覧のすべての名について繰り返す\n  もし名が「" + name + "」なら\n    前名は、前名&「|」&名\n  もし終わり\n繰り返し終わり\n" +
                "応答として前名を送る\n", new UTF8Encoding(false));

            // Reading the cookie was #130: HTTPクッキー had no 名前 or 値. A Japanese name was a 500 with the framework's
            // "invalid CRLF characters": the name was sent unencoded; クッキー一覧 then listed it as sent (%e5%90%8d…).
            var browser = new CookieContainer();
            using (var response = Get("write.rdr?name=" + Uri.EscapeDataString("山田 太郎；x"), r => r.CookieContainer = browser))
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // Mono's client keeps a cookie with no path for write.rdr alone; a browser sends it to the folder's pages.
            string sent = browser.GetCookieHeader(new Uri("http://localhost:" + port + "/write.rdr"));
            using (var response = Get("book.rdr", r => r.Headers["Cookie"] = sent))
                Assert.Equal(name + ":山田 太郎；x|" + name, Body(response));
            using (var response = Get("book.rdr"))
                Assert.Equal("", Body(response));
        }

        [Fact]
        public void Page_ReadsBackTheCookieAPageSentInShiftJisSet()
        {
            File.WriteAllText(Path.Combine(root, "sj.rdr"), "応答は、RdrWebServerResponse\n応答の文字コードを「shift_jis」とする\n"
                + "応答として「色」というクッキーへ「青」を設定\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "read.rdr"), "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n"
                + "印は、要求から「色」というクッキーを取得したもの\n応答として印の値を送る\n", new UTF8Encoding(false));

            // The cookie was written in shift_jis (%90F=%90%c2), and read back in UTF-8 as every cookie is: 無, #119.
            var browser = new CookieContainer();
            Body(Get("sj.rdr", r => r.CookieContainer = browser));
            string sent = browser.GetCookieHeader(new Uri("http://localhost:" + port + "/sj.rdr"));
            Assert.Equal("青", Body(Get("read.rdr", r => r.Headers["Cookie"] = sent)));
        }

        [Fact]
        public void Page_ReadsBackFromTheSessionAnObjectOfATypeInTheFileItRefersTo()
        {
            File.WriteAllText(Path.Combine(root, "型.rdr"), "商品とは\n  +品名\n  +単価\n  +入荷日\n  +在庫\n終わり\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "put.rdr"), "「型.rdr」を参照する\n応答は、RdrWebServerResponse\n品は商品\n品の品名を「りんご」とする\n" +
                "品の単価を120.5とする\n品の入荷日を日時形式(「2028/03/01」)とする\n品の在庫を3が2より大きいとする\n応答として「品」というセッション項目へ品を設定\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "cart.rdr"), "「型.rdr」を参照する\n要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n" +
                "品は、要求から「品」というセッション項目を取得したもの\n応答として品の品名&品の単価&品の入荷日の月&品の在庫を送る\n", new UTF8Encoding(false));

            // Only the page's own 種類 were looked for: #103 商品. A field holding a date or ○ (日時形式, 真偽値) was #901 on 設定: not serializable.
            var browser = new CookieContainer();
            Body(Get("put.rdr", r => r.CookieContainer = browser));
            Assert.Equal("りんご120.53○", Body(Get("cart.rdr", r => r.CookieContainer = browser)));
        }

        [Fact]
        public void Page_ReadsBackFromTheSessionAnObjectOfATypeInAFileItReachesThroughAnother()
        {
            File.WriteAllText(Path.Combine(root, "型.rdr"), "商品とは\n  +品名\n終わり\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "部品.rdr"), "「型.rdr」を参照する\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "put.rdr"), "「部品.rdr」を参照する\n応答は、RdrWebServerResponse\n品は商品\n品の品名を「りんご」とする\n" +
                "応答として「品」というセッション項目へ品を設定\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "cart.rdr"), "「部品.rdr」を参照する\n要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n" +
                "品は、要求から「品」というセッション項目を取得したもの\n応答として品の品名を送る\n", new UTF8Encoding(false));

            // The page makes a 商品 of 型.rdr through 部品.rdr; reading it back looked in the files the page names alone: #103 商品.
            var browser = new CookieContainer();
            Body(Get("put.rdr", r => r.CookieContainer = browser));
            Assert.Equal("りんご", Body(Get("cart.rdr", r => r.CookieContainer = browser)));
        }

        [Fact]
        public void Page_KeepsASessionValueAcrossTwoRequests()
        {
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllText(Path.Combine(root, "sub", "set.rdr"),
                "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n" +
                "名前は、要求から「name」という引数を取得したもの\n" +
                "応答として「名前」というセッション項目へ名前を設定\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "get.rdr"),
                "要求は、RdrWebServerRequest\n応答は、RdrWebServerResponse\n" +
                "値は、要求から「名前」というセッション項目を取得したもの\n応答として値を送る\n", new UTF8Encoding(false));

            // The cookies are kept as a browser keeps them: the session cookie of a page in a folder reaches the pages
            // of the whole site (it had no path, so it was the folder's alone).
            var browser = new CookieContainer();
            using (var response = Get("sub/set.rdr?name=" + Uri.EscapeDataString("太郎"), r => r.CookieContainer = browser))
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            using (var response = Get("get.rdr", r => r.CookieContainer = browser))
                Assert.Equal("太郎", Body(response));
            using (var response = Get("get.rdr"))
                Assert.DoesNotContain("太郎", Body(response));
        }

        /// <summary>A project's item whose 位置 is one character is the script of that name beside the project (was an ArgumentOutOfRangeException).</summary>
        [Fact]
        public void Project_LoadsAnItemWhoseLocationIsOneCharacter()
        {
            File.WriteAllText(Path.Combine(root, "a"), "Aを1とする\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(root, "p.xml"), "<プロジェクト><一覧><項目 位置=\"a\" /></一覧></プロジェクト>", new UTF8Encoding(false));
            Type cache = Assembly.LoadFrom(Path.Combine(LauncherProcess.Root, "bin", "Landero.WebServer.dll")).GetType("Landero.WebServer.PageCacheCollection");
            var unit = (SourceUnit)cache.GetMethod("LoadProject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Activator.CreateInstance(cache), new object[] { Path.Combine(root, "p.xml") });
            Assert.Equal(Path.Combine(root, "a"), unit.List[0].FullPath);
        }
    }
}
