/*
 * Collects every property, field and other resolver that one name may refer to, then acts as a
 * single resolver over them. Callers fill it through the Add methods before it is queried. When
 * exactly one candidate has been added, IsType, IsPhraseType and FindToken answer as that one
 * candidate would. Otherwise, including when nothing was added, they answer for an ambiguous
 * メンバ名字句 token that keeps a reference to this object.
 */
using System.Collections.Generic;
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Rules
{
	/// <summary>
	/// メンバ名／項目名／設定項目名の句。
	/// </summary>
	internal class MemberNameTokenFactory : IPhraseResolver
	{
		/// <summary>
		/// Each list stays null until its first Add, so readers must allow for null as well as
		/// empty.
		/// </summary>
		List<IPPropertyInfo> 項目s;
		List<IPField> 欄s;
		List<IPhraseResolver> 他s;

		internal MemberNameTokenFactory() { }

		internal void AddProperty(IPPropertyInfo 項目)
		{
			if (this.項目s == null) this.項目s = new List<IPPropertyInfo>();
			this.項目s.Add(項目);
		}
		internal void AddField(IPField 欄)
		{
			if (this.欄s == null) this.欄s = new List<IPField>();
			this.欄s.Add(欄);
		}
		internal void AddSource(IPhraseResolver 他)
		{
			if (this.他s == null) this.他s = new List<IPhraseResolver>();
			// Repeated sources are skipped, whereas properties and fields are appended even when
			// already present.
			if (!this.他s.Contains(他)) this.他s.Add(他);
		}
		public IPMemberInfo GetSingleMember()
		{
			// Fields win, so one field plus one property returns the field even though MemberCount
			// is then 2; the result is null when neither list has exactly one entry.
			if (this.欄s?.Count == 1) return this.欄s[0];
			else if (this.項目s?.Count == 1) return this.項目s[0];
			else return null;
		}
		/// <summary>
		/// These getters return the live lists, or null when nothing of that kind was added.
		/// </summary>
		public List<IPPropertyInfo> GetProperties() => this.項目s;
		public List<IPField> GetFields() => this.欄s;
		public List<IPhraseResolver> GetSources() => this.他s;

		/// <summary>
		/// Adds up all three lists, treating null as 0; for example, two fields and one source give
		/// 3.
		/// </summary>
		public int MemberCount() => (this.欄s != null ? this.欄s.Count : 0) + (this.項目s != null ? this.項目s.Count : 0) + (this.他s != null ? this.他s.Count : 0);

		public string BuildDisplayName()
		{
			var 表現s = new List<string>();
			// The parts are joined with "、" in this order, so one field plus sources for enum A
			// twice gives "フィールド、A"; repeated labels are skipped.
			if (this.欄s != null && this.欄s.Count > 0) 表現s.Add("フィールド");
			if (this.項目s != null && this.項目s.Count > 0) 表現s.Add("設定項目");
			// Only enum and constant sources add a label; any other resolver in the list adds
			// nothing.
			if (this.他s != null && this.他s.Count > 0) foreach (var item in this.他s)
				{
					if (item is EnumNameTokenFactory 独自名字句)
					{
						var s = (item as EnumNameTokenFactory).enumType.Name;
						if (!表現s.Contains(s)) 表現s.Add(s);
					}
					else if (item is ConstantValueTokenFactory 定数値名字句)
					{
						var s = "定数";
						if (!表現s.Contains(s)) 表現s.Add(s);
					}
				}
			return string.Join("、", 表現s.ToArray());
		}
		/// <summary>
		/// 指し得るかを検証する。
		/// </summary>
		public bool IsType(System.Type 型)
		{
			// With a single member the narrow token kind is reported; a single source answers for
			// itself, as FindToken hands it to that source.
			if (this.MemberCount() == 1)
			{
				if (this.欄s?.Count == 1)
					return 型.IsAssignableFrom(typeof(フィールド名字句));
				else if (this.項目s?.Count == 1)
					return 型.IsAssignableFrom(typeof(設定項目名字句));
				else if (this.他s?.Count == 1)
					return this.他s[0].IsType(型);
			}
			// Zero or several candidates fall back to the general member-name token type.
			return 型.IsAssignableFrom(typeof(メンバ名字句));
		}
		public bool IsPhraseType(PhraseTypes 字句種別)
		{
			if (this.MemberCount() == 1)
			{
				if (this.欄s?.Count == 1)
					return 字句種別 == PPhrase.GetPhraseType(typeof(フィールド名字句));
				else if (this.項目s?.Count == 1)
					return 字句種別 == PPhrase.GetPhraseType(typeof(設定項目名字句));
				else if (this.他s?.Count == 1)
					return this.他s[0].IsPhraseType(字句種別);
			}
			return 字句種別 == PPhrase.GetPhraseType(typeof(メンバ名字句));
		}
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列)
		{
			if (this.MemberCount() == 1)
			{
				if (this.欄s?.Count == 1)
					return new フィールド名字句(文字列, this.欄s[0]);
				else if (this.項目s?.Count == 1)
					return new 設定項目名字句(文字列, this.項目s[0]);
				else if (this.他s?.Count == 1)
					return this.他s[0].FindToken(解析中, 文字列);
			}
			// The ambiguous token receives this object so it can reach every candidate.
			return new メンバ名字句(解析中, 文字列, this);
		}
	}
}
