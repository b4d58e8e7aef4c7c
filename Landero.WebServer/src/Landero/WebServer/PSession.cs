/*
 * Keeps server-side session data in a static dictionary keyed by random GUID strings that travel
 * in the "psid" cookie, saving and restoring it with BinaryFormatter at Path between runs.
 * SetSession, run for each script request, moves the caller's session to a new id, pushes its
 * expiry 30 minutes ahead and queues the new cookie on the response. RefreshSession drops expired
 * entries, and the formatter object doubles as the lock for the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;

namespace Landero.WebServer
{
	public static class PSession
	{
		/// <summary>セッションクッキーID</summary>
		public const string CookieId = "psid";

		/// <summary>セッションファイルへのパス</summary>
		public static string Path { get; set; }
		private static Dictionary<string, SessionData> list = new Dictionary<string, SessionData>();
		private static BinaryFormatter fmt = new BinaryFormatter();

		/// <summary>セッションリスト</summary>
		public static Dictionary<string, SessionData> SessionList => list;

		/// <summary>ファイルからセッションを復元する</summary>
		/// <returns>成功すればtrue</returns>
		public static bool LoadAllSession()
		{
			if (!File.Exists(Path))
				return false;

			using (FileStream strm = new FileStream(Path, FileMode.OpenOrCreate))
			{
				// Replaces the whole dictionary; expired entries are dropped right after by
				// RefreshSession.
				list = (Dictionary<string, SessionData>)fmt.Deserialize(strm);
				strm.Close();
			}
			RefreshSession();

			return true;
		}

		/// <summary>ファイルにセッションを保存する</summary>
		public static void SaveAllSession()
		{
			using (FileStream strm = new FileStream(Path, FileMode.OpenOrCreate))
			lock (fmt)
			{
				fmt.Serialize(strm, list);
				strm.Close();
			}
		}

		/// <summary>新規セッションを設定する</summary>
		/// <returns>設定したセッションデータ</returns>
		public static SessionData SetSession(ページ要求 pRequest, ページ応答 pResponse)
		{
			// Requests run on several threads at once; the shared list is changed by one at a time.
			lock (fmt) return SetSessionLocked(pRequest, pResponse);
		}

		/// <summary>
		/// Runs only under the fmt lock taken by SetSession.
		/// </summary>
		static SessionData SetSessionLocked(ページ要求 pRequest, ページ応答 pResponse)
		{
			SessionData data = null;

			if (pRequest.Cookies.TryGetValue(CookieId, out System.Net.Cookie cookie))
			{
				// 古いクッキーが存在している

				string oldCookieString = cookie.Value;

				// The old id is retired so each id serves one response; its data moves to the new
				// id below.
				if (list.TryGetValue(oldCookieString, out data))
				{
					// 古いセッションを削除
					list.Remove(oldCookieString);
				}
			}

			// No cookie, or an id that is unknown or already removed, starts an empty session.
			if(data == null)
				data = new SessionData();

			// Sliding expiry: each request resets it to 30 minutes from now.
			data.Expires = DateTime.Now.AddMinutes(30);

			string newId = Guid.NewGuid().ToString();
			list.Add(newId, data);

			// The request's cookie object is reused when present, with only its value replaced.
			if (cookie == null)
			{
				cookie = new Cookie(CookieId, newId);
			}
			else
			{
				cookie.Value = newId;
			}
			cookie.Expires = data.Expires;
			// The session is the whole site's: without a path the browser keeps the cookie for the page's folder only.
			cookie.Path = "/";

			pResponse.SetCookie(cookie);
			pRequest.Session = data;
			pResponse.Session = data;
			return data;
		}

		/// <summary>セッションを更新する</summary>
		public static void RefreshSession()
		{
			DateTime now = DateTime.Now;
			lock (fmt)
			{
				// Keys are collected first because removing from a Dictionary inside its foreach
				// throws.
				List<string> removeTargetKeys = new List<string>(list.Count);
				foreach (KeyValuePair<string, SessionData> pair in list)
				{
					if (pair.Value.Expires < now)
						removeTargetKeys.Add(pair.Key);
				}

				foreach (string key in removeTargetKeys)
				{
					list.Remove(key);
				}
			}
		}
	}
}
