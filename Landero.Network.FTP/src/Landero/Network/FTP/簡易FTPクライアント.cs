/*
 * Wraps FtpWebRequest in a script-facing client where each method call sends one FTP command:
 * download, upload, rename, delete, create or remove a directory, get size or timestamp, or list
 * entries. Each command builds its request through CreateRequest and gets the reply through
 * GetResponse. CreateRequest points the shared UriBuilder at the given path and copies in the
 * credential and the SSL, binary and passive flags. GetResponse turns a WebException into a
 * LanderoException. Most commands then copy the reply's status code and text into fields that
 * 応答コード and 応答メッセージ read back. 接続 and 切断 send a PWD with keep-alive on or off to open or release
 * the control connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Landero.Network.FTP
{
    /// <summary>簡易的なFTPクライアントである。
    /// </summary>
    /// <remarks>
    /// 接続に成功後、以下のメソッドが実行可能になる。
    /// <list type="bullet">
    /// <listheader><term>機能</term></listheader>
    /// <item><description>ダウンロード</description></item>
    /// <item><description>アップロード</description></item>
    /// <item><description>変更</description></item>
    /// <item><description>削除(ディレクトリを削除も)</description></item>
    /// <item><description>ディレクトリを作成</description></item>
    /// <item><description>ファイルサイズを取得</description></item>
    /// <item><description>更新日時を取得</description></item>
    /// <item><description>ファイル詳細一覧を取得</description></item>
    /// <item><description>ファイル一覧を取得</description></item>
    /// </list>
    /// 
    /// <code title="秘密整頓" source="samples/samplesimpleftp.pr" />
    /// </remarks>
    [要求動作(RequireActions.Connect)]
    [種類(DocUrl="/network/ftpsimpleclient.htm")]
    public class 簡易FTPクライアント : ILanderoClass
    {
        /// <summary>サーバプリンシパル
        /// </summary>
        private NetworkCredential credential;

        /// <summary>URIビルダ
        /// </summary>
        private UriBuilder serverUri;

        /// <summary>ユーザ名
        /// </summary>
        private string username;

        /// <summary>パスワード
        /// </summary>
        private string password;

        /// <summary>ステータスコード
        /// </summary>
        private FtpStatusCode statusCode;

        /// <summary>ステータス記述
        /// </summary>
        private string statusDescription;

        /// <summary>SSLを有効にする
        /// </summary>
        private bool useSSL = false;

        /// <summary>バイナリ転送を行う
        /// </summary>
        private bool useBinary = true;

        /// <summary>パッシブモード
        /// </summary>
        private bool usePassive = true;


        /// <summary>初期化を行う。
        /// </summary>
        public 簡易FTPクライアント()
        {
            // The builder lives as long as the object and each request rewrites only its Path, so
            // the scheme set here and the host set through サーバ名 carry over to every later request.
            serverUri = new UriBuilder();
            // The ftp scheme makes WebRequest.Create return an FtpWebRequest, and the cast in
            // CreateRequest depends on that.
            serverUri.Scheme = "ftp";
            // Process-wide: this callback governs the certificate check of every SSL connection in the AppDomain.
            ServicePointManager.ServerCertificateValidationCallback = 証明書を検証;
        }

        /// <summary>初期化を行う。
        /// </summary>
        /// <param name="username">値を代入すべき「ユーザ名」。[所有: 名前]</param>
        /// <param name="password">値を代入すべき「パスワード」。[所有: 名前]</param>
        public 簡易FTPクライアント(string username, string password)
            : this()
        {
            // この作りかたでは、プロジェクトでBASIC認証とNTLM認証の選択ができない
            credential = new NetworkCredential(username, password);
        }

        /// <summary>ファイルを取得する。
        /// </summary>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        /// <param name="ローカルパス">値を代入すべき「ローカルパス」。[所有: 絶対パス]</param>
        [自分("で")]
        public void ダウンロード([を] string リモートパス, [へ] string ローカルパス)
        {
            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
            // The response owns the data connection that carries the file contents; the using
            // block releases it once the copy has finished.
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                Stream sourceStream = ftpResponse.GetResponseStream();
                // FileMode.Create truncates an existing local file or creates a new one; a missing
                // local directory makes FileStream throw before any byte is read from the server.
                Stream targetStream = new FileStream(ローカルパス, FileMode.Create, FileAccess.Write);
                byte[] buffer = new byte[1024];
                int length = 0;
                // Read returns 0 only at the end of the server's data stream, and any chunk may be
                // shorter than 1024 bytes, so only length bytes are written each time.
                while ((length = sourceStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    targetStream.Write(buffer, 0, length);
                }
                targetStream.Close();
                sourceStream.Close();
                // The status is read only after both streams are closed, so it reflects the
                // response once the whole file has been transferred.
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
        }

        /// <summary>ファイルを送付する。
        /// </summary>
        /// <param name="ローカルパス">値を代入すべき「ローカルパス」。[所有: 絶対パス]</param>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        [自分("で")]
        public void アップロード([を] string ローカルパス, [へ] string リモートパス)
        {
            // GetFileName keeps only the last path segment, so a local "C:\data\a.txt" yields
            // "a.txt".
            string fileName = Path.GetFileName(ローカルパス);

            // アップロード時、ファイル名を省略すると、ディレクトリ名として処理されるので、
            // 以下の場合わけを行って、中身がすっからかんにならないように工夫している。
            if (Path.GetFileName(リモートパス).Length == 0)
            {
                // For example, a remote "pub/" has an empty file name and becomes "pub/a.txt". A
                // remote "pub" without a trailing slash is kept as it is, so the uploaded file is
                // named "pub".
                リモートパス += fileName;
            }

            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
            // Opening the request stream starts the upload's data connection; this call is made
            // outside GetResponse, so a WebException raised here reaches the caller as a
            // WebException, not a LanderoException.
            Stream targetStream = ftpRequest.GetRequestStream();
            Stream sourceStream = new FileStream(ローカルパス, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[1024];
            int length = 0;
            while ((length = sourceStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                targetStream.Write(buffer, 0, length);
            }
            sourceStream.Close();
            // Closing the request stream completes the data transfer; the response is requested
            // only after this, so the reply it holds is the server's answer to the finished
            // upload.
            targetStream.Close();
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
        }

        /// <summary>対象ファイルの名称を変更する。
        /// </summary>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        /// <param name="新しいファイル名">値を代入すべき「新しいファイル名」。[所有: ファイル名]</param>
        [自分("で")]
        public void 変更([を] string リモートパス, [へ] string 新しいファイル名)
        {
            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            ftpRequest.Method = WebRequestMethods.Ftp.Rename;
            // The new name goes to the server as the RNTO argument exactly as given; it is not
            // combined with the host or with the directory part of リモートパス here.
            ftpRequest.RenameTo = 新しいファイル名;
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
        }

        /// <summary>ファイルを削除する。
        /// </summary>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        [自分("で")]
        public void 削除([を] string リモートパス)
        {
            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            // DELE removes a file only; directories are removed through ディレクトリを削除, which sends RMD
            // instead.
            ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
        }

        /// <summary>ディレクトリを削除する。</summary>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        [自分("で")]
        [補語("ディレクトリを")]
        [手順("削除")]
        public void ディレクトリを削除([という] string リモートパス)
        {
            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            // If the server refuses, for example because the directory still holds entries, the
            // refusal arrives as a LanderoException carrying the server's reply text.
            ftpRequest.Method = WebRequestMethods.Ftp.RemoveDirectory;
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
        }

        /// <summary>ディレクトリを作成する。
        /// </summary>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        [自分("で")]
        [補語("ディレクトリを")]
        [手順("作成")]
        public void ディレクトリを作成([という] string リモートパス)
        {
            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            // The path is sent with MKD as given, and statusCode afterwards holds the server's
            // reply to MKD.
            ftpRequest.Method = WebRequestMethods.Ftp.MakeDirectory;
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
        }

        /// <summary>サイズを取得する。
        /// </summary>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        /// <returns>得られた「ファイルサイズ」を返す。[所有: サイズ]</returns>
        [自分("で")]
        [補語("ファイルサイズを")]
        [手順("取得")]
        public long ファイルサイズを取得([から] string リモートパス)
        {
            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;
            long size;
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                // For a GetFileSize request, ContentLength carries the size in bytes that the
                // server reported for the file, not the length of any data stream.
                size = ftpResponse.ContentLength;
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
            return size;
        }

        /// <summary>更新日時を取得する。
        /// </summary>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        /// <returns>得られた「更新日時」を返す。[所有: 日時]</returns>
        [自分("で")]
        [補語("更新日時を")]
        [手順("取得")]
        public DateTime 更新日時を取得([から] string リモートパス)
        {
            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            ftpRequest.Method = WebRequestMethods.Ftp.GetDateTimestamp;
            DateTime timestamp;
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                // For a GetDateTimestamp request, LastModified carries the modification time the
                // server reported.
                timestamp = ftpResponse.LastModified;
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
            return timestamp;
        }

        /// <summary>ファイル詳細一覧を取得する。
        /// </summary>
        /// <remarks>本機能は、実質的に「ディレクトリ詳細一覧を取得する。」と同一であるが、こちらの名辞を標準語として用いる。
        /// <code title="秘密整頓" source="samples/samplesimpleftp.pr" start="詳細" />
        /// </remarks>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        /// <returns>得られた「一覧」を返す。[所有: 一覧[文字列]]</returns>
        [自分("で")]
        [補語("ファイル詳細一覧を")]
        [手順("取得")]
        public string[] ファイル詳細一覧を取得([から] string リモートパス)
        {
            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            ftpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            List<string> list = new List<string>();
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                // Each line of the LIST reply becomes one array element in the server's own text
                // format, with no parsing of sizes, dates or permissions.
                StreamReader reader = new StreamReader(ftpResponse.GetResponseStream());
                while (true)
                {
                    string s = reader.ReadLine();
                    // ReadLine returns null only at the end of the stream, so an empty line is not
                    // a stop signal and is kept as an empty entry.
                    if (s == null)
                    {
                        break;
                    }
                    list.Add(s);
                }
                reader.Close();
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
            string[] array = list.ToArray();
            return array;
        }

        /// <summary>ファイル一覧を取得する。
        /// </summary>
        /// <remarks><code title="秘密整頓" source="samples/samplesimpleftp.pr" start="一覧" /></remarks>
        /// <param name="リモートパス">値を代入すべき「リモートパス」。[所有: 相対パス]</param>
        /// <returns>得られた「一覧」を返す。[所有: 一覧[文字列]]</returns>
        [自分("で")]
        [補語("ファイル一覧を")]
        [手順("取得")]
        public string[] ファイル一覧を取得([から] string リモートパス)
        {
            FtpWebRequest ftpRequest = CreateRequest(リモートパス);
            // NLST returns only entry names, one per line, without the detail columns of
            // ファイル詳細一覧を取得.
            ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
            List<string> list = new List<string>();
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                // This method never copies the reply status, so 応答コード and 応答メッセージ keep the values
                // from the previous call.
                using (StreamReader reader = new StreamReader(ftpResponse.GetResponseStream()))
                {
                    while (true)
                    {
                        string s = reader.ReadLine();
                        if (s == null)
                        {
                            break;
                        }
                        list.Add(s);
                    }
                }
            }
            string[] array = list.ToArray();
            return array;
        }


        /// <summary>パスからリクエストを作成する。
        /// </summary>
        /// <param name="path">値を代入すべき「パス」。[所有: 相対パス]</param>
        /// <returns>得られた「FTPリクエスト」を返す。[所有: リクエスト]</returns>
        private FtpWebRequest CreateRequest(string path)
        {
            // Path is the only part of the URI rewritten per request: "pub/a.txt" addresses
            // pub/a.txt on the current host, and "" addresses the login directory.
            serverUri.Path = path;
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(serverUri.Uri);
            // When the parameterless constructor was used, the credential is built from the
            // username and password fields the first time any request is made; after that, the
            // ユーザ名 and パスワード setters update it in place.
            if (credential == null) credential = new NetworkCredential(username, password);
            ftpRequest.Credentials = credential;
            // The flags are copied into each new request, so a change to SSL有効, バイナリモード or パッシブモード
            // takes effect from the next request onward.
            ftpRequest.EnableSsl = useSSL;
            ftpRequest.UseBinary = useBinary;
            ftpRequest.UsePassive = usePassive;
            return ftpRequest;
        }

        /// <summary>リクエストに対する応答を得る。
        /// </summary>
        /// <param name="request">値を代入すべき「リクエスト」。[所有: リクエスト]</param>
        /// <returns>得られた「FTP応答」を返す。[所有: 応答]</returns>
        private FtpWebResponse GetResponse(FtpWebRequest request)
        {
            try
            {
                // The caller owns the returned response, and every caller in this class disposes
                // it with a using block.
                return (FtpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                // e.Response is null when the failure happened before any reply came back, such as
                // a failed DNS lookup or connection, so the as-cast yields null.
                FtpWebResponse errorResponse = e.Response as FtpWebResponse;
                // Every WebException is rethrown as LanderoException so scripts see a single
                // error type. The server's status text is used when an FTP response came back;
                // otherwise the exception message is used. statusCode and statusDescription keep
                // the values from the last successful call.
                throw new LanderoException("FTP操作に失敗しました。" + (errorResponse != null ? errorResponse.StatusDescription : e.Message));
            }
        }



        /// <summary>接続を行う
        /// </summary>
        [自分("を")]
        public void 接続()
        {
            // The empty path targets the login directory, and PWD changes nothing on the server,
            // so this call only logs in and confirms that the server answers.
            FtpWebRequest ftpRequest = CreateRequest("");
            ftpRequest.Method = WebRequestMethods.Ftp.PrintWorkingDirectory;
            // With KeepAlive true, the control connection stays open after this response and can
            // be reused by later requests to the same server.
            ftpRequest.KeepAlive = true;
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
        }

        /// <summary>切断を行う
        /// </summary>
        [自分("を")]
        public void 切断()
        {
            FtpWebRequest ftpRequest = CreateRequest("");
            ftpRequest.Method = WebRequestMethods.Ftp.PrintWorkingDirectory;
            // With KeepAlive false, the control connection is closed after this reply, which ends
            // the session kept open by 接続.
            ftpRequest.KeepAlive = false;
            using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
            {
                statusCode = ftpResponse.StatusCode;
                statusDescription = ftpResponse.StatusDescription;
            }
        }

        /// <summary>ホスト名プロパティ
        /// </summary>
        /// <returns>得られた「FTPサーバ名」を返す。[所有: サーバ]</returns>
        public string サーバ名
        {
            get { return serverUri.Host; }
            // Changing the host redirects every request built afterwards, because the builder is
            // shared by all methods.
            set { serverUri.Host = value; }
        }

        /// <summary>ユーザ名プロパティ
        /// </summary>
        /// <returns>得られた「ユーザ名」を返す。[所有: 人名]</returns>
        public string ユーザ名
        {
            get { return username; }
            // If no credential exists yet, only the field changes, and CreateRequest picks up the
            // new value when it first builds the credential.
            set { username = value; if (credential != null) credential.UserName = value; }
        }

        /// <summary>パスワードプロパティ
        /// </summary>
        /// <returns>得られた「パスワード」を返す。[所有: 秘密]</returns>
        public string パスワード
        {
            get { return password; }
            set { password = value; if (credential != null) credential.Password = value; }
        }

        /// <summary>現在ディレクトリプロパティ
        /// </summary>
        /// <returns>得られた「現在ディレクトリ」を返す。[所有: ディレクトリ]</returns>
        public string 現在ディレクトリ
        {
            get
            {
                FtpWebRequest ftpRequest = CreateRequest("");
                ftpRequest.Method = WebRequestMethods.Ftp.PrintWorkingDirectory;
                string dir;
                using (FtpWebResponse ftpResponse = GetResponse(ftpRequest))
                {
                    // A PWD reply looks like 257 "/home/user" is the current directory; splitting
                    // on the quote character makes element 1 the text between the first pair of
                    // quotes. A reply with no quote splits into one element, and indexing it
                    // throws IndexOutOfRangeException. This getter does not update statusCode.
                    dir = ftpResponse.StatusDescription.Split('"')[1];
                }
                return dir;
            }
        }

        /// <summary>ステータスコードプロパティ
        /// </summary>
        /// <returns>得られた「応答コード」を返す。[所有: コード]</returns>
        public int 応答コード
        {
            // Casts the FtpStatusCode enum to its numeric reply code, for example 226 for
            // ClosingData; it reads 0 (Undefined) until some call has stored a status.
            get { return (int)statusCode; }
        }

        /// <summary>レスポンスメッセージプロパティ
        /// </summary>
        /// <returns>得られた「応答メッセージ」を返す。[所有: メッセージ]</returns>
        public string 応答メッセージ
        {
            // This holds null until a call has stored a reply, and it keeps the last successful
            // reply's text after a failure.
            get { return statusDescription; }
        }

        /// <summary>SSL有効プロパティ
        /// </summary>
        /// <returns>得られた「SSL有効か」を返す。[所有: 真偽値]</returns>
        public bool SSL有効
        {
            get { return useSSL; }
            // SSL is applied per request by CreateRequest; server certificates are then checked by
            // 証明書を検証.
            set { useSSL = value; }
        }

        /// <summary>バイナリモードプロパティ
        /// </summary>
        /// <returns>得られた「バイナリモードか」を返す。[所有: 真偽値]</returns>
        public bool バイナリモード
        {
            get { return useBinary; }
            set { useBinary = value; }
        }

        /// <summary>パッシブモードプロパティ
        /// </summary>
        /// <returns>得られた「パッシブモードか」を返す。[所有: 真偽値]</returns>
        public bool パッシブモード
        {
            get { return usePassive; }
            // In passive mode, the client opens the data connection to an address the server
            // announces, instead of the server connecting back to the client.
            set { usePassive = value; }
        }

        /// <summary>サーバ証明書を検証する。プラットフォームの検証で誤りがなければ受け入れる。
        /// </summary>
        private static bool 証明書を検証(object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Any reported policy error, for example an untrusted root or a host-name mismatch,
            // makes this return false, and the SSL handshake for that request then fails.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
