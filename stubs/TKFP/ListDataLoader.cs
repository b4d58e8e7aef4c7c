// Stand-in for TKFP.Net.ListDataLoader, UnixListDataLoader and MsdosListDataLoader (FTP library
// not in the repo and served by no registry). Written from the caller, 013 FTPクライアント, which
// picks the parser for the server's LIST format.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace TKFP.Net
{
	/// <summary>Reads one line of a LIST reply into an entry.</summary>
	public abstract class ListDataLoader
	{
		/// <summary>Returns null for lines that are no entry (totals, blank lines).</summary>
		internal abstract RemoteEntry Parse(string line);
	}

	/// <summary>Lines as "ls -l" writes them: drwxr-xr-x 2 user group 4096 Jan 31 12:00 name.</summary>
	public class UnixListDataLoader : ListDataLoader
	{
		static readonly Regex Line = new Regex(
			@"^([-dlbcps])([-rwxsStT]{9})\S*\s+\d+\s+(?:\S+\s+)*?(\d+)\s+(\w{3})\s+(\d{1,2})\s+(\d{1,2}:\d{2}|\d{4})\s(.*)$");

		internal override RemoteEntry Parse(string line)
		{
			Match m = Line.Match(line);
			if (!m.Success)
			{
				return null;
			}
			var entry = new RemoteEntry();
			entry.IsDirectory = m.Groups[1].Value == "d";
			entry.Permission = PermissionCode(m.Groups[2].Value);
			entry.Length = long.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
			entry.Time = ParseTime(m.Groups[4].Value, m.Groups[5].Value, m.Groups[6].Value);
			string name = m.Groups[7].Value;
			if (m.Groups[1].Value == "l")
			{
				int arrow = name.IndexOf(" -> ", StringComparison.Ordinal);
				if (arrow >= 0)
				{
					name = name.Substring(0, arrow);
				}
			}
			entry.Name = name;
			return entry;
		}

		/// <summary>"rwxr-xr-x" gives 755.</summary>
		static int PermissionCode(string flags)
		{
			int code = 0;
			for (int i = 0; i < 3; i++)
			{
				int digit = 0;
				if (flags[i * 3] == 'r') digit += 4;
				if (flags[i * 3 + 1] == 'w') digit += 2;
				if ("xsSt".IndexOf(flags[i * 3 + 2]) >= 0 && flags[i * 3 + 2] != 'S') digit += 1;
				code = code * 10 + digit;
			}
			return code;
		}

		static DateTime ParseTime(string month, string day, string timeOrYear)
		{
			int mon = Array.IndexOf(CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames, month) + 1;
			if (mon == 0)
			{
				return DateTime.MinValue;
			}
			int d = int.Parse(day, CultureInfo.InvariantCulture);
			if (timeOrYear.Contains(":"))
			{
				// No year: the date lies within the last half year, so a date ahead of today is
				// last year's.
				string[] hm = timeOrYear.Split(':');
				DateTime now = DateTime.Now;
				var t = new DateTime(now.Year, mon, d, int.Parse(hm[0]), int.Parse(hm[1]), 0);
				return t > now.AddDays(1) ? t.AddYears(-1) : t;
			}
			return new DateTime(int.Parse(timeOrYear, CultureInfo.InvariantCulture), mon, d);
		}
	}

	/// <summary>Lines as Windows servers write them: 01-31-20  12:00PM  &lt;DIR&gt;  name.</summary>
	public class MsdosListDataLoader : ListDataLoader
	{
		static readonly Regex Line = new Regex(
			@"^(\d{2})-(\d{2})-(\d{2,4})\s+(\d{1,2}):(\d{2})\s*([AaPp][Mm])?\s+(<DIR>|\d+)\s+(.*)$");

		internal override RemoteEntry Parse(string line)
		{
			Match m = Line.Match(line);
			if (!m.Success)
			{
				return null;
			}
			int year = int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
			if (year < 100)
			{
				year += year < 70 ? 2000 : 1900;
			}
			int hour = int.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture) % 12;
			if (m.Groups[6].Success && char.ToUpperInvariant(m.Groups[6].Value[0]) == 'P')
			{
				hour += 12;
			}
			else if (!m.Groups[6].Success)
			{
				hour = int.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture);
			}
			var entry = new RemoteEntry();
			entry.Time = new DateTime(year, int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value),
				hour, int.Parse(m.Groups[5].Value), 0);
			entry.IsDirectory = m.Groups[7].Value == "<DIR>";
			entry.Length = entry.IsDirectory ? 0 : long.Parse(m.Groups[7].Value, CultureInfo.InvariantCulture);
			entry.Name = m.Groups[8].Value;
			return entry;
		}
	}

	/// <summary>One entry of a directory listing.</summary>
	internal class RemoteEntry
	{
		internal string Name;
		internal bool IsDirectory;
		internal long Length;
		internal DateTime Time;
		internal int Permission;
	}
}
