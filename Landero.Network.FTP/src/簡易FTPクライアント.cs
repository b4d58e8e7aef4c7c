/*
 * Wraps the .NET FtpWebRequest API in a client for FTP file transfer and remote file and directory
 * management. Every public operation asks 下準備 for a request, which carries the shared host, the
 * credentials and the SSL, binary and passive flags. It then sets one FTP method and sends the
 * request through FTPへ要求, which turns a WebException into a LanderoException. Most operations then
 * store the server's status code and description in fields read through 応答コード and 応答メッセージ;
 * ファイル一覧を取得 and 現在ディレクトリ leave them unchanged. Set サーバ名, the credentials and the mode flags before
 * any operation, since each request reads them when it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using LanderoChaos;

namespace Landero.Network.FTP {
  /// <summary>簡易FTPクライアントを提供します。</summary>
  /// <remarks>FTPサーバとのファイル送受信を行うことができます。</remarks>
  [種類(DocUrl = "html/network/ftpsimpleclient.htm")]
  [要求動作(RequireActions.ファイルへの書込み)]
  public class 簡易FTPクライアント : ILanderoClass {
    /// <summary>
    /// Stays null until the two-argument constructor or the first 下準備 call fills it. After that it
    /// is reused, so later changes to ユーザ名 or パスワード do not reach any request.
    /// </summary>
    private NetworkCredential 認証情報;
    /// <summary>
    /// Holds the ftp scheme and the host set through サーバ名. Each request overwrites its Path, so
    /// every request URI is built from this one shared builder.
    /// </summary>
    private UriBuilder URI作成機;

    /// <summary>バイナリモードならtrue、アスキーモードならfalse。デフォルトはtrue。</summary>
    private bool _バイナリモード = true;

    /// <summary>アクティブモードならfalse、パッシブモードならtrue。デフォルトはtrue。</summary>
    private bool _パッシブモード = true;

    /// <summary>現在のユーザ名を保持。</summary>
    private string _ユーザ名;

    /// <summary>現在のパスワードを保持。</summary>
    private string _パスワード;

    /// <summary>直近のサーバ応答コード。</summary>
    private FtpStatusCode _応答コード;

    /// <summary>直近のサーバ応答メッセージ。</summary>
    private string _応答メッセージ;

    /// <summary>SSLを使うことが許可されていればtrue。 デフォルトはfalse。</summary>
    private bool _SSL許可 = false;

    /// <summary>サーバ証明書を検証するためのコールバック。</summary>
    private static System.Net.Security.RemoteCertificateValidationCallback T0_認証機;

    /// <summary>
    /// 簡易FTPクライアントを構築します。
    /// </summary>
    public 簡易FTPクライアント() {
      URI作成機 = new UriBuilder();
      URI作成機.Scheme = "ftp";
      // The callback is stored in a static field, so it is created once and shared by all
      // instances.
      if (簡易FTPクライアント.T0_認証機 == null) {
        T0_認証機 = new System.Net.Security.RemoteCertificateValidationCallback(証明書を検証);
      }
      // ServicePointManager holds this callback for the whole process, so constructing a client
      // changes certificate checking for every SSL connection the process makes through it.
      System.Net.ServicePointManager.ServerCertificateValidationCallback = T0_認証機;
    }

    /// <summary>
    /// ユーザ名とパスワードを用いて簡易FTPクライアントを構築します。
    /// </summary>
    /// <param name="username">認証に用いるユーザ名。</param>
    /// <param name="password">認証に用いるパスワード。</param>
    public 簡易FTPクライアント(string username, string password)
      : this() {
      this.認証情報 = new NetworkCredential(username, password);
    }

    /// <summary>リモートパスに存在するファイルをダウンロードし指定したローカルパスへ保存します。</summary>
    /// <param name="リモートパス">サーバに存在するファイルのパス。</param>
    /// <param name="ローカルパス">ダウンロード先のパス。</param>
    [自分("で")]
    public void ダウンロード([を] string リモートパス, [へ] string ローカルパス) {
      // The request is configured in full before the method is set; nothing is sent until FTPへ要求.
      var request = 下準備(リモートパス);
      request.Method = "RETR";
      using (var response = FTPへ要求(request)) {
        //応答を受け取った場合、指定したパスにファイルを書き出し。
        // 応答取得機を取得。
        Stream response_stream = response.GetResponseStream();
        // 書き出し先ローカルファイルを構築。
        var local_file = new FileStream(ローカルパス, FileMode.Create, System.IO.FileAccess.Write);
        // データを小分けにして書き込む。
        byte[] buffer = new byte[1024];
        // Copies the stream in 1024-byte chunks. A 2500-byte file is written as 1024, 1024 and 452
        // bytes, and the next Read returning 0 ends the loop.
        while (true) {
          int read_size = response_stream.Read(buffer, 0, buffer.Length);
          // 読み切ったので抜ける。
          if (read_size == 0) break;
          local_file.Write(buffer, 0, read_size);
        }
        // The local file is created or truncated (FileMode.Create) before the first byte is read,
        // so it is closed explicitly here.
        local_file.Close();
        response_stream.Close();

        // クライアントのフィールドに直近のレスポンス情報を更新。
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
    }

    /// <summary>指定したローカルパスに存在するファイルを指定したリモートパスへアップロードします。</summary>
    /// <param name="ローカルパス">送信元のファイルパス。</param>
    /// <param name="リモートパス">送信先のファイルパス。</param>
    [自分("で")]
    public void アップロード([を] string ローカルパス, [へ] string リモートパス) {
      // アップロードのローカルパス・リモートパスのファイル名を取得。
      string ローカルファイル = Path.GetFileName(ローカルパス);
      // Path.GetFileName returns an empty string when the path ends with a separator. For example,
      // "/pub/" with local path "C:\\a.txt" becomes "/pub/a.txt".
      string リモートファイル = Path.GetFileName(リモートパス);
      // リモートパスにファイル名がなければ、ローカルファイルと同名のファイル名を付け足す.
      if (リモートファイル.Length == 0)
        リモートパス += ローカルファイル;
      // リクエストの構築.
      var request = 下準備(リモートパス);

      // The method must be set before GetRequestStream, because the request is configured for STOR
      // when that stream opens.
      request.Method = "STOR";
      // リクエストストリーム(要求機)を取得.
      Stream request_stream = request.GetRequestStream();
      // アップロードするローカルファイル(供給機)を開く。
      FileStream local_file = new FileStream(ローカルパス, FileMode.Open, System.IO.FileAccess.Read);
      // データを小分けにして送る。
      byte[] buffer = new byte[1024];
      // The data goes out in 1024-byte chunks, ending when Read on the local file returns 0.
      while (true) {
        int read_size = local_file.Read(buffer, 0, buffer.Length);
        // 読み切ったので抜ける.
        if (read_size == 0) break;
        // 読み込んだデータをリクエストストリーム(要求機)に書き込む.
        request_stream.Write(buffer, 0, read_size);
      }
      //ローカルストリームをクローズ.
      local_file.Close();
      //リモートストリームをクローズ.
      request_stream.Close();
      // The request stream is closed before GetResponse is called, which lets FtpWebRequest finish
      // the upload and read the server's final reply.
      using (var response = FTPへ要求(request)) {
        // クライアントのフィールドのレスポンス情報を更新.
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
    }

    /// <summary>リモートパスに存在するファイル名を指定したファイル名に変更します。</summary>
    /// <param name="リモートパス">ファイル名を変更するファイルのパス。</param>
    /// <param name="新しいファイル名">新しいファイル名。</param>
    [自分("で")]
    public void 変更([を] string リモートパス, [へ] string 新しいファイル名) {
      var request = 下準備(リモートパス);
      request.Method = "RENAME";
      // RenameTo carries the new name that FtpWebRequest sends with the rename.
      request.RenameTo = 新しいファイル名;

      using (var response = FTPへ要求(request)) {
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
    }

    /// <summary>指定したリモートパスのファイルを削除します。</summary>
    /// <param name="リモートパス">削除対象のファイルのパス。</param>
    [自分("で")]
    public void 削除([を] string リモートパス) {
      var request = 下準備(リモートパス);
      request.Method = "DELE";
      using (var response = FTPへ要求(request)) {
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
    }

    /// <summary>指定したパスのディレクトリを削除します。</summary>
    /// <param name="リモートパス">削除対象のディレクトリのパス。</param>
    [自分("で")]
    [手順("削除"),補語("ディレクトリを")]
    public void ディレクトリを削除([というAttribute] string リモートパス) {
      var request = 下準備(リモートパス);
      request.Method = "RMD";
      using (var response = FTPへ要求(request)) {
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
    }

    /// <summary>指定したパスに新しいディレクトリを作成します。</summary>
    /// <param name="リモートパス">作成するディレクトリのパス。</param>
    [補語("ディレクトリを"),手順("作成"),自分("で")]
    public void ディレクトリを作成([というAttribute] string リモートパス) {
      var request = 下準備(リモートパス);
      request.Method = "MKD";
      using (var response = FTPへ要求(request)) {
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
    }

    /// <summary>指定したファイルのサイズをバイト単位で返します。</summary>
    /// <param name="リモートパス">対象となるファイルのパス。</param>
    /// <returns>ファイルのサイズ。</returns>
    [手順("取得"),自分("で"),補語("ファイルサイズを")]
    public long ファイルサイズを取得([から] string リモートパス) {
      var request = 下準備(リモートパス);
      request.Method = "SIZE";

      long size;
      using (var response = FTPへ要求(request)) {
        // For a SIZE request, FtpWebResponse reports the server's answer through ContentLength.
        size = response.ContentLength;
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
      return size;
    }

    /// <summary>指定したファイルの最終更新タイミングを返します。</summary>
    /// <param name="リモートパス">対象となるファイルのパス。</param>
    /// <returns>ファイルの最終更新タイミング。</returns>
    [手順("取得"), 自分("で"), 補語("更新日時を")]
    public DateTime 更新日時を取得([から] string リモートパス) {
      var request = 下準備(リモートパス);
      request.Method = "MDTM";

      DateTime last_modified;
      using (var response = FTPへ要求(request)) {
        // For an MDTM request, the server's timestamp is exposed through LastModified.
        last_modified = response.LastModified;
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
      return last_modified;
    }

    /// <summary>指定したパスのディレクトリの全ファイルのファイル詳細情報（権限、容量、作成日時、等）を文字配列で返します。</summary>
    /// <param name="リモートパス">対象となるディレクトリのパス。</param>
    /// <returns>必要とされるファイル情報から整形された文字配列</returns>
    [手順("取得"), 自分("で"), 補語("ファイル詳細一覧を")]
    public string[] ファイル詳細一覧を取得([から] string リモートパス) {
      var request = 下準備(リモートパス);
      request.Method = "LIST";

      // ファイル情報を1行ずつバッファに格納する。
      var parse_buffer = new List<string>();
      using (var response = FTPへ要求(request)) {
        // ファイル情報を受け取るストリームを開く。
        var response_stream = new System.IO.StreamReader(response.GetResponseStream());
        // Each line is kept exactly as the server formats it; nothing here parses permissions,
        // sizes or dates. An empty listing returns an empty array.
        while (true) {
          string line_string = response_stream.ReadLine();
          if (line_string == null) break;
          // 格納の処理。
          parse_buffer.Add(line_string);
        }
        response_stream.Close();
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
      return parse_buffer.ToArray();
    }

    /// <summary>指定したパスのディレクトリの全ファイルの名称を文字配列で返します。</summary>
    /// <param name="リモートパス">対象となるディレクトリのパス。</param>
    /// <returns>ファイル名を格納した文字配列。</returns>
    [手順("取得"), 補語("ファイル一覧を"), 自分("で")]
    public string[] ファイル一覧を取得([から] string リモートパス) {
      var request = 下準備(リモートパス);
      request.Method = "NLST";

      var names = new List<string>();
      // Unlike the other operations, this one does not update _応答コード or _応答メッセージ, so those still
      // describe the previous call.
      using (var response = FTPへ要求(request))
      using (var response_stream = new System.IO.StreamReader(response.GetResponseStream())) {
        while (true) {
          string line_string = response_stream.ReadLine();
          if (line_string == null) break;
          names.Add(line_string);
        }
      }
      return names.ToArray();
    }

    /// <summary>FTPリクエストのインスタンスを作成する前処理をします。</summary>
    /// <param name="リモートパス">要求先のパス。</param>
    /// <returns>下準備を施したインスタンス。</returns>
    private System.Net.FtpWebRequest 下準備(string リモートパス) {
      // Setting Path on the shared builder while keeping its host. An empty string points the
      // request at the server's starting directory.
      URI作成機.Path = リモートパス;
      var request = (FtpWebRequest)WebRequest.Create(URI作成機.Uri);

      // Credentials are taken from the properties only on first use, and only when no constructor
      // credentials exist.
      if (認証情報 == null)
        認証情報 = new NetworkCredential(_ユーザ名, _パスワード);
      request.Credentials = 認証情報;

      // The current flag values are copied into each new request, so a change affects only
      // requests built after it.
      request.EnableSsl = _SSL許可;
      request.UseBinary = _バイナリモード;
      request.UsePassive = _パッシブモード;
      return request;
    }

    /// <summary>FTPへ要求したときの内部処理。</summary>
    /// <param name="request">要求の詳細。</param>
    /// <returns>レスポンス。</returns>
    private System.Net.FtpWebResponse FTPへ要求(System.Net.FtpWebRequest request) {
      try {
        // Only WebException is translated; any other exception from GetResponse propagates
        // unchanged.
        return (FtpWebResponse)request.GetResponse();
      } catch (WebException e) {
        var error_response = e.Response as FtpWebResponse;
        // The message uses the server's status description when a response came back, and the
        // exception's own message otherwise, for example when the host cannot be reached.
        throw new LanderoException("FTP操作に失敗しました。" + (error_response != null ? error_response.StatusDescription : e.Message));
      }
    }
    /// <summary>カレントディレクトリ情報を取得するコマンドを使用して、サーバと接続.</summary>
    [自分("を")]
    public void 接続() {
      var request = 下準備("");
      request.Method = "PWD";
      // PWD is a cheap command, and KeepAlive true lets the underlying control connection stay
      // open for later requests.
      request.KeepAlive = true;
      using (var response = FTPへ要求(request)) {
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
    }

    /// <summary>カレントディレクトリ情報を取得するコマンドを使用して、サーバと切断.</summary>
    [自分("を")]
    public void 切断() {
      var request = 下準備("");
      request.Method = "PWD";
      // The same PWD command with KeepAlive false asks for the connection to be closed once this
      // request completes.
      request.KeepAlive = false;
      using (var response = FTPへ要求(request)) {
        this._応答コード = response.StatusCode;
        this._応答メッセージ = response.StatusDescription;
      }
    }

    /// <summary>サーバ名。</summary>
    public string サーバ名 { get { return URI作成機.Host; } set { URI作成機.Host = value; } }
    /// <summary>認証に使用するユーザ名を設定または取得。</summary>
    public string ユーザ名 { get { return _ユーザ名; } set { _ユーザ名 = value; } }
    /// <summary>認証に使用するパスワードを設定または取得。</summary>
    public string パスワード { get { return _パスワード; } set { _パスワード = value; } }

    /// <summary>
    /// 現在のFTPディレクトリを取得します。
    /// </summary>
    public string 現在ディレクトリ {
      get {
        var request = 下準備("");
        request.Method = "PWD";
        string dir;
        using (var response = FTPへ要求(request)) {
          // Takes the text between the first pair of double quotes. From a reply such as 257
          // "/home/user" is current directory, index 1 of the split is /home/user. A reply without
          // a quote makes the index throw.
          dir = response.StatusDescription.Split('"')[1];
        }
        return dir;
      }
    }

    /// <summary>
    /// 応答コードを取得します。
    /// </summary>
    public int 応答コード {
      // Before any operation has run, the field holds its default value, so this returns 0.
      get { return (int)this._応答コード; }
    }

    /// <summary>
    /// 応答メッセージを取得します。
    /// </summary>
    public string 応答メッセージ {
      get { return this._応答メッセージ; }
    }

    /// <summary>
    /// SSLを使用することが許可されていならtrue。デフォルトはfalse。
    /// </summary>
    public bool SSL有効 {
      // Requests built while this is true use SSL and go through the process-wide certificate
      // check set in the constructor.
      get { return this._SSL許可; }
      set { _SSL許可 = value; }
    }

    /// <summary>
    /// バイナリモードが有効ならtrue。false ならアスキーモード。デフォルトは true。
    /// </summary>
    public bool バイナリモード {
      // Passed to UseBinary; false transfers files in ASCII mode.
      get { return this._バイナリモード; }
      set { _バイナリモード = value; }
    }

    /// <summary>
    /// パッシブモードが有効ならtrue、false ならアクティブモード。デフォルトは true。
    /// </summary>
    public bool パッシブモード {
      // Passed to UsePassive; false switches to active mode.
      get { return this._パッシブモード; }
      set { _パッシブモード = value; }
    }
    
    /// <summary>サーバ証明書の検証でエラーがなければ受け入れます。</summary>
    private static bool 証明書を検証(Object sender,
    System.Security.Cryptography.X509Certificates.X509Certificate certificate,
    System.Security.Cryptography.X509Certificates.X509Chain chain,
    System.Net.Security.SslPolicyErrors sslPolicyErrors) {
      // A certificate is accepted only when the platform's check reports no policy errors at all;
      // a name mismatch or an untrusted chain is rejected.
      return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }
  }
}
