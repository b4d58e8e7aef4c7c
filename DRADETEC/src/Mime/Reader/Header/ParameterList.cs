/*
 * Collects the sections of MIME header parameters by lowercased name and decodes each on request.
 * Sections are kept sorted by index. If the first section is marked encoded, all sections are
 * percent-decoded as one byte run and read in the charset from a charset'language' prefix;
 * otherwise each is decoded as header text and the results are concatenated.
 */
using System.Collections;
using System.IO;

namespace DRADETEC.Reader.Header
{
	internal class ParameterList
	{
		private ArrayList lines;

		public ParameterList()
		{
			lines = new ArrayList();
		}

		/// <summary>
		/// Adds one section of a parameter; sections of one name (name*0, name*1, ...) are
		/// gathered under the name in lower case.
		/// </summary>
		public void AddData(string name, ParameterValue value)
		{
			MultiPartParameter parameter = Find(name);
			if (parameter == null)
			{
				parameter = new MultiPartParameter(name);
				lines.Add(parameter);
			}
			parameter.AddSection(value);
		}

		/// <summary>
		/// The decoded value of the parameter, or defaultValue when the header has none.
		/// </summary>
		public string AddData(string name, string defaultValue)
		{
			MultiPartParameter parameter = Find(name);
			return parameter == null ? defaultValue : parameter.Decode();
		}

		/// <summary>
		/// Linear search; the name is lowercased to match the key stored by MultiPartParameter.
		/// </summary>
		private MultiPartParameter Find(string name)
		{
			foreach (MultiPartParameter parameter in lines)
			{
				if (parameter.ParameterName == name.ToLower())
				{
					return parameter;
				}
			}
			return null;
		}
	}

	internal class ParameterValue
	{
		public readonly int Index;
		public readonly bool IsEncoded;
		public readonly string Value;

		public ParameterValue(int Index, bool IsEncoded, string Value)
		{
			this.Index = Index;
			this.IsEncoded = IsEncoded;
			this.Value = Value;
		}
	}

	class MultiPartParameter
	{
		public readonly string ParameterName;
		private ArrayList lines;
		public MultiPartParameter(string key)
		{
			this.ParameterName = key.ToLower();
			lines = new ArrayList();
		}
		/// <summary>
		/// Inserts before the first section with a larger index, so equal indexes keep arrival
		/// order and out-of-order sections, such as *1 before *0, still end up sorted.
		/// </summary>
		public void AddSection(ParameterValue li)
		{
			for (int i = 0; i < lines.Count; i++)
			{
				if (li.Index < ((ParameterValue)lines[i]).Index)
				{
					lines.Insert(i, li);
					return;
				}
			}
			lines.Add(li);
		}

		public string Decode()
		{
			string str = string.Empty;
			string charset = "iso-2022-jp";
			string lang = "jp";
			if (lines.Count == 0)
			{
				return string.Empty;
			}

			// Only the first section's encoded mark is checked; later sections are decoded the
			// same way whether or not they carry one.
			if (((ParameterValue)lines[0]).IsEncoded)
			{
				string[] str2 = new string[lines.Count];
				for (int i = 0; i < str2.Length; i++)
				{
					str2[i] = ((ParameterValue)lines[i]).Value;
				}
				str = MultiPartParameter.Decodeing(str2, ref charset, ref lang);
			}
			else
			{
				foreach (ParameterValue li in lines)
				{
					str += HeaderString.HeaderDecode(li.Value);
				}
			}
			return str;
		}

		private static string Decodeing(string[] Sources, ref string charset, ref string lang)
		{
			// Accepts DATA, CODE'DATA or CODE'LANG'DATA. Example: "us-ascii'en'a%20b" gives CODE
			// us-ascii and DATA a%20b, which decodes to the bytes of "a b".
			System.Text.RegularExpressions.Regex ptn = new System.Text.RegularExpressions.Regex(@"^(((?<DATA>[^']*))|((?<CODE>[^']*)'(?<DATA>[^']*))|((?<CODE>[^']*)'(?<LANG>[^']*)'(?<DATA>[^']*)))$");
			string acs = charset;
			MemoryStream ms = new MemoryStream();
			foreach (string str in Sources)
			{
				System.Text.RegularExpressions.Match m = ptn.Match(str);
				if (!m.Success)
				{
					// A section that does not fit the pattern is returned alone as raw text, and
					// sections already decoded are discarded.
					return str;
				}

				// バイト列取得
				byte[] buff = System.Text.Encoding.ASCII.GetBytes(m.Groups["DATA"].Value);

				// デコード
				byte[] ed = ((DRADETEC.Transfer.ITransferEncoding)new DRADETEC.Transfer.QuotedPrintableEncoding('%')).Decode(buff);

				// 格納
				ms.Write(ed, 0, ed.Length);

				if (m.Groups["CODE"].Value.Length != 0)
				{
					// A later section's charset replaces an earlier one; when no section names
					// one, iso-2022-jp is used.
					acs = m.Groups["CODE"].Value;
					charset = acs;
				}
			}
			return System.Text.Encoding.GetEncoding(acs).GetString(ms.ToArray());
		}

		
	}
}
