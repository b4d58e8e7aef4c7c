/*
 * Takes a part's date from the Date header, or else from the first Received header's text after
 * ';', and parses it against a fixed list of formats. When neither header exists or parsing fails,
 * Error is set and Value keeps its default.
 */
using System;
using System.Globalization;

namespace DRADETEC.Reader.Header
{
	/// <summary>
	/// 日時
	/// </summary>
	public class DateTime
	{
		private System.DateTime _date;
		private bool _error;

		/// <summary>
		/// Date、或いはReceived
		/// </summary>
		public System.DateTime Value
		{
			get
			{
				return _date;
			}
		}

		/// <summary>
		/// 日付取得に失敗した
		/// </summary>
		public bool Error
		{
			get
			{
				return _error;
			}
		}

		public DateTime(MailReader Reader)
		{
			_error = false;
			SetValue(Reader);
		}

		private void SetValue(MailReader Reader)
		{
			string date = Reader.HeaderCollection["Date"];
			if (date != null)
			{
				_date = DecodeTime(date);
				return;
			}

			if (Reader.HeaderCollection["received"] != null)
			{
				// Repeated headers are joined with a tab by default, so element 0 is the first
				// Received header; without a ';', IndexOf gives -1 and the whole text is parsed.
				string[] rs = Reader.HeaderCollection["received"].Split('\t');
				_date = DecodeTime(rs[0].Substring(rs[0].IndexOf(';') + 1));
				return;
			}

			_error = true;
		}

		private System.DateTime DecodeTime(string source)
		{

			DateTimeStyles dtFormat;
			dtFormat = DateTimeStyles.None;

			string aSource = source;
			aSource = aSource.Replace("(JST)", "");
			aSource = aSource.Replace("JST", "");

			aSource = aSource.Replace("EDT", "");

			while (aSource.IndexOf("  ") != -1)
			{
				aSource = aSource.Replace("  ", " ");
			}
			aSource = aSource.Trim();
			// A trailing comment in parentheses, such as a zone name, is cut off before parsing.
			if (aSource.IndexOf('(') != -1)
			{
				aSource = aSource.Substring(0, aSource.IndexOf('(')).Trim();
			}

			string[] formats = { 
					"ddd, MMM d yyyy HH':'mm':'ss zzz",
					"ddd, d MMM yyyy H':'m':'s zzz",
					"ddd, d MMM yyyy HH':'mm':'ss",
					"d MMM yyyy HH':'mm':'ss zzz",
					"ddd MMM d HH':'mm':'ss yyyy",
					"yyyy'/'MM'/'dd HH':'mm",
					"yyyy'/'MM'/'dd H':'mm",
					"r"};

			try
			{
				return System.DateTime.ParseExact(aSource, formats, DateTimeFormatInfo.InvariantInfo, dtFormat);
			}
			catch
			{
				_error = true;
				return _date;
			}
		}
	}
}
