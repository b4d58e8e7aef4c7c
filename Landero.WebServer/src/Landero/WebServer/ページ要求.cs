/*
 * Abstract view of an incoming page request for scripts. Subclasses supply query values, form
 * fields, cookies, headers and request details. This base class combines query and field lookup,
 * exposes the POST body and reads session items. The session and engine are set from outside
 * through Session and SetHost. セッション項目を取得 needs both, passing the engine to SessionData.Get so
 * that stored object constructs can be rebuilt.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Net;
using Landero.Network;

namespace Landero.WebServer
{
    // ページ要求情報を受け取るクラス。要求元のメタ情報から、POSTデータから得られるパラメータ集合を受け取る。
    // 受け取ったこの情報を元にPage上の動的なページを構築する。
    public abstract class ページ要求 : ILanderoClass, ISetHost
    {
        protected SessionData session;
        protected string postBody;
        protected NameValueCollection postValues;
        /// <summary>
        /// Starts empty, and Cookies hands out this same dictionary, so whatever a caller adds to
        /// it changes the request's cookies.
        /// </summary>
        protected Dictionary<string, Cookie> cookies = new Dictionary<string, Cookie>();
        protected ScriptEngine engine;

        [自分("から"), 補語("クエリ引数を"), 動詞("取得", "得る")]
        public abstract string クエリ引数を得る([という]string key);
        [自分("から"), 補語("引数を"), 動詞("取得", "得る")]
        public string 引数を得る([という] string key)
        {
            // Query arguments win: the field value is looked up only when the query has no value
            // for the key, so a name present in both gives the query's value.
            string val = クエリ引数を得る(key);
            if (val == null)
            {
                val = フィールド値を得る(key);
            }
            return val;
        }
        [自分("から"), 補語("フィールド値を"), 動詞("取得", "得る")]
        public abstract string フィールド値を得る([という]string key);
        [自分("から"), 補語("クッキーを"), 動詞("取得", "得る")]
        public abstract HTTPクッキー クッキーを取得([という]string クッキー名);
        [自分("から"), 補語("ヘッダを"), 動詞("取得", "得る")]
        public abstract string ヘッダを取得([という]string ヘッダ名);
        [自分("から"), 補語("セッション項目を"), 動詞("取得", "得る")]
        public object セッション項目を取得([という]string 項目名)
        {
            // Session must be set before this call, since session is used directly.
            return session.Get(項目名, engine);
        }

        public abstract string 参照元          { get; }  // Referer ヘッダ。
        public abstract string ユーザエージェント { get; }  // User-Agent ヘッダ。
        public abstract string IPアドレス       { get; }  // 要求元のIPアドレス。
        public abstract string ホスト名          { get; }  // Host ヘッダのホスト名。
        public abstract string 要求アドレス      { get; }
        public abstract string クエリ           { get; }
        public abstract string HTTPメソッド       { get; }  // 要求元の HTTP メソッド。
        public abstract System.Text.Encoding 文字コード { get; }  // 要求データ本体のテキストエンコーディング。
        public abstract string[] ヘッダ一覧      { get; }  // ヘッダ名。    
        public abstract string クッキー文字列     { get; }  // 未加工のクッキー文字列。
        public abstract string[] クッキー一覧     { get; }  // クッキー名。
        public abstract string[] 引数一覧        { get; }  // 引数名。

        public string ボディ  // HTTPリクエストのPOSTデータ。
        {
            get => postBody;
        }

        public SessionData Session
        {
            get => session;
            set => session = value;
        }
        public Dictionary<string, Cookie> Cookies
        {
            get => cookies;
        }

        public void SetHost(IreHost host)
        {
            // A host that is not a ScriptEngine leaves engine null, which matters only when a
            // session item has to be rebuilt from a construct.
            engine = host as ScriptEngine;
        }
    }
}
