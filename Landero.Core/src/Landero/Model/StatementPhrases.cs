/*
 * Models the statements that enclose other statements or come from reserved verbs: the change and
 * use statements, raw snippets, if blocks with their branches, loops, and switch blocks with their
 * cases. Each container keeps its header phrases apart from one or more StatementCollection
 * bodies. Text and TextLength join the same parts in the same order, so the two must change
 * together. Position lookups search the header first, then the nested bodies, and fall back to the
 * container itself. Treat walks conditions and bodies with a walker and reports whether any walk
 * returned true.
 */
using System;
using System.Collections.Generic;

namespace Landero.Model.Statement
{
	/// <summary>
	/// 「変える文」
	/// </summary>
	public class 変える文 : SpecialStatement
	{
		/// <summary>
		/// 対象
		/// </summary>
		public readonly IPhrase 対象;
		/// <summary>
		/// 内容
		/// </summary>
		public readonly IPhrase 内容;

		/// <summary>
		/// SpecialStatement.Create uses this constructor for 「XをYに変える」 and then sets
		/// PrepositionPhrase to the same content phrase.
		/// </summary>
		internal 変える文(Sentence sentence, IPhrase target, IPhrase content) : base(sentence)
		{
			対象 = target;
			内容 = content;
		}
		/// <summary>
		/// 「XをYとする」の形で書かれた文から作ります。書かれた句の並びがそのまま見出しの文になります。
		/// </summary>
		internal 変える文(IPhrase target, IPhrase content, IPhrase[] phrases) : this(new Sentence(phrases, null, null), target, content)
		{
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.変える文;
			}
		}
	}

	/// <summary>
	/// 「使う文」
	/// </summary>
	public class 使う文 : SpecialStatement
	{
		/// <summary>
		/// 対象
		/// </summary>
		public readonly IPhrase 対象;

		/// <summary>
		/// この文が書かれたファイル (使うファイルを探す起点)。
		/// </summary>
		readonly LanderoFile file;

		/// <summary>
		/// With no file, ReferLanderoFile always returns null, because it needs a starting file to
		/// resolve the name.
		/// </summary>
		internal 使う文(Sentence sentence, IPhrase phrase) : base(sentence)
		{
			対象 = phrase;
		}

		/// <summary>
		/// SpecialStatement.Create passes the default construct's LanderoFile, or null when there
		/// is no context or construct.
		/// </summary>
		internal 使う文(Sentence sentence, IPhrase phrase, LanderoFile file) : this(sentence, phrase)
		{
			this.file = file;
		}

		/// <summary>
		/// 使うファイルを取得します。このファイルの参照に読み込まれたファイルのうち、対象の名前に当たるものです。
		/// プラグインや見つからないときは null です。
		/// </summary>
		public LanderoFile ReferLanderoFile
		{
			get
			{
				// A missing file, a missing target, or an empty target name ends the lookup before
				// any path work is done.
				if (file == null || 対象 == null || string.IsNullOrEmpty(対象.ActualText))
				{
					return null;
				}
				// The same lookup the engine makes when it runs the statement (ScriptScope.ExecuteRefer):
				// the name relative to this file, else under the plug-ins folder; matched by index name.
				string name = 対象.ActualText;
				// The name is resolved against the writing file's folder. For example, a target
				// "sub/x" in a file inside folder A gives A/sub/x. A null directory becomes an
				// empty string, so the name is then resolved against the current directory by
				// GetFullPath.
				string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file.FullPath) ?? string.Empty, name));
				// The plug-ins folder is tried only when a plug-ins path is set and the relative
				// file does not exist. If the plug-in file is missing too, the relative candidate
				// is kept.
				if (!string.IsNullOrEmpty(Landero.TypeModel.PluginManager.PluginsPath) && !System.IO.File.Exists(path))
				{
					string pluginFile = System.IO.Path.GetFullPath(System.IO.Path.Combine(Landero.TypeModel.PluginManager.PluginsPath, name));
					if (System.IO.File.Exists(pluginFile))
					{
						path = pluginFile;
					}
				}
				// The candidate path goes through the file's GetAbstrutePath and then
				// GetIndexName, so it can be compared with the IndexName of the loaded files.
				string indexName = LanderoFile.GetIndexName(file.GetAbstrutePath(path));
				foreach (Landero.TypeModel.IPNamespace space in file.References.Namespaces.Values)
				{
					LanderoFile imported = space as LanderoFile;
					// The file is never matched against itself. Names are compared ignoring case
					// under the current culture, and the first match in the Namespaces order wins.
					if (imported != null && imported != file && string.Equals(imported.IndexName, indexName, StringComparison.CurrentCultureIgnoreCase))
					{
						return imported;
					}
				}
				// Namespaces that are not a LanderoFile, such as plug-ins, never match, so those
				// names also end here.
				return null;
			}
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType { get { return PhraseTypes.使う文; } }
	}

	/// <summary>
	/// 「スニペット文」
	/// </summary>
	public class スニペット文 : Token
	{
		string Code;
		/// <summary>
		/// The code is kept verbatim, and Text returns it unchanged.
		/// </summary>
		internal スニペット文(string code) { Code = code; }
		/// <summary>
		/// テキスト
		/// </summary>
		public override string Text { get { return Code; } }
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.スニペット文; }
		}
	}

	/// <summary>
	/// 「もし文」の内容クラス
	/// </summary>
	public class もし文 : IStatement, ICodeElement, IStatementContainer, ICodeElementContainer, IControlStatement, ITreatElement, IHintProvider
	{
		/// <summary>
		/// The conditional branches, in source order. Text, lookups and Treat all follow this
		/// order, and the else branch always comes after them.
		/// </summary>
		List<CaseIf> _Cases;
		/// <summary>
		/// 「でなければ--」部分
		/// </summary>
		public CaseIfElse ElseCase;
		/// <summary>
		/// 一行で書かれた (条件の後に改行のない) もし文かどうかです。
		/// </summary>
		internal bool all;
		/// <summary>
		/// 一行で書かれた (条件の後に改行のない) もし文かどうかを取得または設定します。
		/// </summary>
		public bool IsSingleLine
		{
			// Backed by the same field as the internal 'all' flag.
			get { return all; }
			set { all = value; }
		}
		/// <summary>
		/// もし文の中で宣言された変数の一覧です。
		/// </summary>
		public VariableList ScopeVariables;
		/// <summary>
		/// May stay null. Text, TextLength and both position lookups skip it in that case.
		/// </summary>
		ブロック終了文 _BlockEnd;
		/// <summary>
		/// The range is given at construction or through the setter and is not derived from the
		/// branches. ToString reads its start line.
		/// </summary>
		CodeRange _Range;
		/// <summary>
		/// Starts with no branches and no else branch. The caller adds both afterwards.
		/// </summary>
		internal もし文(CodeRange range)
		{
			_Range = range;
			_Cases = new List<CaseIf>();
			ElseCase = null;
		}
		/// <summary>
		/// BlockEnd
		/// </summary>
		public ブロック終了文 BlockEnd
		{
			get { return _BlockEnd; }
			set { _BlockEnd = value; }
		}
		/// <summary>
		/// Case
		/// </summary>
		public List<CaseIf> CaseList
		{
			get { return _Cases; }
		}
		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
			get
			{
				// The text is built per branch as prefix, condition, suffix and body, then the
				// else prefix and body, then the block end.
				System.Text.StringBuilder bld = new System.Text.StringBuilder();
				foreach (CaseIf ci in _Cases)
				{
					bld.Append(PPhrase.ToString(ci.Prefix));
					bld.Append(PPhrase.ToString(new IPhrase[] { ci.Condition }));
					bld.Append(PPhrase.ToString(ci.Suffix));
					bld.Append(ci.Statements.ToString());
				}
				if (ElseCase != null)
				{
					bld.Append(PPhrase.ToString(ElseCase.Prefix));
					bld.Append(ElseCase.Statements.ToString());
				}
				if (_BlockEnd != null)
				{
					bld.Append(BlockEnd.Text);
				}
				return bld.ToString();
			}
		}
		/// <summary>
		/// TextLength
		/// </summary>
		public int TextLength
		{
			get
			{
				// Sums the same parts as Text. For example, one branch with prefix 2, condition 3,
				// suffix 2 and a 10-character body gives 17 before any else branch or block end.
				int len = 0;
				foreach (CaseIf ci in _Cases)
				{
					len += PPhrase.GetTextLength(ci.Prefix);
					len += PPhrase.GetTextLength(new IPhrase[] { ci.Condition });
					len += PPhrase.GetTextLength(ci.Suffix);
					len += ci.Statements.GetTextLength();
				}
				if (ElseCase != null)
				{
					len += PPhrase.GetTextLength(ElseCase.Prefix);
					len += ElseCase.Statements.GetTextLength();
				}
				if (_BlockEnd != null)
				{
					len += BlockEnd.TextLength;
				}
				return len;
			}
		}
		/// <summary>
		/// Range
		/// </summary>
		public CodeRange Range
		{
			get { return _Range; }
			set { _Range = value; }
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public PhraseTypes PhraseType { get { return PhraseTypes.もし文; } }
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:Line{1}", this.GetType().Name, _Range.Start.LineNo);
		}
		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public ICodeElement GetElementFromPosition(IPositionComparer comp)
		{
			// Branches are tried in order, and the search stops at the first branch that yields an
			// element. A position that is inside a branch header but on no inner element returns
			// this statement.
			ICodeElement element = null;
			foreach (CaseIf ci in _Cases)
			{
				element = ci.GetElementFromPosition(comp);
				if (element != null) break;
				if (comp.Contains(ci.Range))
				{
					element = this;
					break;
				}
			}
			if (element == null && ElseCase != null)
			{
				// The else body is searched before its prefix, which is the reverse of
				// GetStatementFromPosition.
				element = ElseCase.Statements.GetElementFromPosition(comp);
				if (element == null && comp.Contains(PPhrase.GetRange(ElseCase.Prefix)))
				{
					element = this;
				}
			}
			// A hit on the block end returns the block-end statement itself, not this statement.
			if (element == null && _BlockEnd != null && comp.HitTest(_BlockEnd))
			{
				element = _BlockEnd;
			}
			// The last fallback checks the whole stored Range, so the result can still be null
			// when the position lies outside it.
			if (element == null && comp.Contains(Range))
			{
				return this;
			}
			return element;
		}
		/// <summary>
		/// GetStatementFromPosition
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public IStatement GetStatementFromPosition(IPositionComparer position)
		{
			IStatement statement = null;
			foreach (CaseIf ci in _Cases)
			{
				statement = ci.GetStatementFromPosition(position);
				if (statement != null) break;
				if (position.Contains(ci.Range))
				{
					statement = this;
					break;
				}
			}
			if (statement == null && ElseCase != null)
			{
				// For the else branch, the prefix is checked first, so a position on the else
				// words picks this statement rather than a body statement.
				if (position.Contains(PPhrase.GetRange(ElseCase.Prefix)))
				{
					statement = this;
				}
				else
				{
					statement = ElseCase.Statements.GetStatementFromPosition(position);
				}
			}
			// A hit on the block end overrides any earlier result. If nothing was found, this
			// statement is returned, so the method never returns null.
			if (_BlockEnd != null && position.HitTest(_BlockEnd))
			{
				statement = this;
			}
			else if (statement == null)
			{
				statement = this;
			}
			return statement;
		}
		/// <summary>
		/// Treat
		/// </summary>
		public bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class
		{
			// Every condition and every body is walked even after one walk returns true. Prefix,
			// suffix and block end are not walked.
			bool treated = false;
			foreach (CaseIf ci in _Cases)
			{
				if (walker.Walk(ci.Condition, namedElement)) treated = true;
				if (ci.Statements.Walk<T>(walker, namedElement)) treated = true;
			}
			if (ElseCase != null && ElseCase.Statements.Walk<T>(walker, namedElement)) treated = true;
			return treated;
		}
		/// <summary>
		/// GetHintUrl
		/// </summary>
		/// <returns></returns>
		public string GetHintUrl()
		{
			return Properties.Resources.HelpOfIfStatement;
		}
	}
}

namespace Landero.Model.Statement
{
	/// <summary>
	/// 「もし--なら」内容管理クラス
	/// </summary>
	public abstract class CaseIfBase
	{
		/// <summary>
		/// 文の集合
		/// </summary>
		protected StatementCollection statements;
		internal VariableList VariableList;
		/// <summary>
		/// 前置きの場所
		/// </summary>
		public abstract CodeRange PrefixRange { get; }
		/// <summary>
		/// ステートメント管理クラス
		/// </summary>
		protected CaseIfBase()
		{
			// Each branch starts with an empty body, which the caller fills later.
			statements = new StatementCollection();
		}
		/// <summary>
		/// 文の集合
		/// </summary>
		public StatementCollection Statements
		{
			get { return statements; }
		}
	}

	/// <summary>
	/// If文クラス
	/// </summary>
	public class CaseIf : CaseIfBase, IStatementContainer, ICodeElementContainer, ICodeElement
	{
		/// <summary>
		/// 条件ところ
		/// </summary>
		public readonly IPhrase Condition;
		/// <summary>
		/// if文の前置き
		/// </summary>
		internal readonly IPhrase[] Prefix;
		/// <summary>
		/// 条件ところより後ろ
		/// </summary>
		internal readonly IPhrase[] Suffix;
		/// <summary>
		/// 条件が― でない
		/// </summary>
		public readonly bool NotCondition;
		CodeRange _SumRange;
		/// <summary>
		/// The header range runs from the prefix (or the condition when there is no prefix) to the
		/// suffix (or the condition when there is no suffix). For example, with no prefix and a
		/// suffix present, it spans condition to suffix. It is computed once here and never
		/// includes the body.
		/// </summary>
		internal CaseIf(IPhrase[] prefix, IPhrase phrase, IPhrase[] suffix, bool notCondition)
		{
			this.Prefix = prefix;
			NotCondition = notCondition;
			this.Suffix = suffix;
			Condition = phrase;
			CodeRange range = phrase.Range;
			if (this.Prefix != null)
			{
				range = PPhrase.GetRange(this.Prefix);
			}
			CodeRange range2 = phrase.Range;
			if (this.Suffix != null)
			{
				range2 = PPhrase.GetRange(this.Suffix);
			}
			_SumRange = CodeRange.Combine(range, range2);
		}
		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public ICodeElement GetElementFromPosition(IPositionComparer comp)
		{
			ICodeElement element = null;
			// A container condition is searched inside. If it finds nothing, the body is searched
			// next. A plain condition that is hit is returned directly.
			if (Condition is ICodeElementContainer)
			{
				element = (Condition as ICodeElementContainer).GetElementFromPosition(comp);
			}
			else if (comp.HitTest(Condition))
			{
				return Condition;
			}
			if (element == null)
			{
				element = statements.GetElementFromPosition(comp);
			}
			return element;
		}
		/// <summary>
		/// GetStatementFromPosition
		/// </summary>
		public IStatement GetStatementFromPosition(IPositionComparer position)
		{
			IStatement s = null;
			if (Condition is IStatementContainer)
			{
				s = (Condition as IStatementContainer).GetStatementFromPosition(position);
			}
			else if (position.HitTest(Condition))
			{
				s = Condition;
			}
			if (s == null)
			{
				s = statements.GetStatementFromPosition(position);
			}
			return s;
		}
		/// <summary>
		/// CaseIfの前置きの箇所
		/// </summary>
		public override CodeRange PrefixRange
		{
			get { return PPhrase.GetRange(this.Prefix); }
		}
		/// <summary>
		/// CaseIfの後置きの箇所
		/// </summary>
		public CodeRange SuffixRange
		{
			get { return PPhrase.GetRange(this.Suffix); }
		}
		/// <summary>
		/// CaseIfの範囲
		/// </summary>
		public CodeRange Range
		{
			get { return _SumRange; }
		}
		/// <summary>
		/// CaseIfの文字列長
		/// </summary>
		public int TextLength
		{
			// Measures only the header range, unlike もし文.TextLength, which adds the body.
			get { return _SumRange.Length; }
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public PhraseTypes PhraseType
		{
			get { return PhraseTypes.CaseIf; }
		}
	}

	/// <summary>
	/// If―でなければ
	/// </summary>
	public class CaseIfElse : CaseIfBase
	{
		internal readonly IPhrase[] Prefix;
		/// <summary>
		/// 「そうでなければ」
		/// </summary>
		/// <param name="elsePhrases"></param>
		public CaseIfElse(IPhrase[] elsePhrases)
		{
			this.Prefix = elsePhrases;
		}
		/// <summary>
		/// Elseの前置きの箇所
		/// </summary>
		public override CodeRange PrefixRange
		{
			get { return PPhrase.GetRange(this.Prefix); }
		}
		/// <summary>
		/// Range
		/// </summary>
		public CodeRange Range
		{
			// Range and TextLength cover only the else words, not the else body.
			get { return PPhrase.GetRange(this.Prefix); }
		}
		/// <summary>
		/// TextLength
		/// </summary>
		public int TextLength
		{
			get { return PPhrase.GetTextLength(this.Prefix); }
		}
	}
}

namespace Landero.Model.Statement
{
	/// <summary>
	/// 「繰り返し文」の内容クラス
	/// </summary>
	public class 繰り返し文 : IStatement, ICodeElement, IStatementContainer, ICodeElementContainer, IControlStatement, ITreatElement, IHintProvider
	{
		/// <summary>
		/// The loop body. Text and TextLength leave it out when the loop is single-line.
		/// </summary>
		private StatementCollection statements = new StatementCollection();
		/// <summary>
		/// 「繰り返す」または「始める」文のヘッダ
		/// </summary>
		public IComplementsExpression Proto;
		/// <summary>
		/// Read by InLine and written through UsesBlockPhrase. When true, the body is not part of
		/// Text or TextLength.
		/// </summary>
		internal bool singleLine;
		/// <summary>
		/// カウンタ変数
		/// </summary>
		public IPhrase CountVariable;
		/// <summary>
		/// ループ回数
		/// </summary>
		public IPhrase LoopCount;
		/// <summary>
		/// 初期値
		/// </summary>
		public IPhrase InitValue;
		/// <summary>
		/// 終了値
		/// </summary>
		public IPhrase EndValue;
		/// <summary>
		/// 増分
		/// </summary>
		public IPhrase Steps;
		/// <summary>
		/// 順に取り出す配列
		/// </summary>
		public IPhrase IterateArray;
		/// <summary>
		/// 繰り返しの条件
		/// </summary>
		public IPhrase Condition;
		/// <summary>
		/// ループ回数の上限
		/// </summary>
		public int CountBound;
		/// <summary>
		/// カウンタ変数の型
		/// </summary>
		public Landero.TypeModel.PType CounterPType;
		/// <summary>
		/// カウント変数を宣言
		/// </summary>
		internal bool declareCounter;
		/// <summary>
		/// 繰り返しの種別
		/// </summary>
		public ForTypes ForLoopType;
		/// <summary>
		/// 繰り返しの中で宣言された変数の一覧です。
		/// </summary>
		public VariableList ScopeVariables;
		/// <summary>
		/// 変数を指定の回数繰り返す文
		/// </summary>
		/// <param name="proto"></param>
		internal 繰り返し文(IComplementsExpression proto)
		{
			// Only the header is stored here. The loop kind, bounds and counter fields are
			// assigned through their public fields afterwards.
			this.Proto = proto;
		}
		/// <summary>
		/// このループ文内の文の集合
		/// </summary>
		public StatementCollection Statements
		{
			get { return statements; }
		}
		/// <summary>
		/// ヘッダ
		/// </summary>
		public IComplementsExpression Header
		{
			get { return Proto; }
		}
		/// <summary>
		/// このループ文が一行だけで完結しているか
		/// </summary>
		public bool InLine
		{
			get { return singleLine; }
		}
		/// <summary>
		/// 繰り返す処理を見出しの中のブロック句で書いているか (一行で完結するか) を取得または設定します。
		/// </summary>
		public bool UsesBlockPhrase
		{
			get { return singleLine; }
			set { singleLine = value; }
		}
		/// <summary>
		/// カウンタ変数を使う (宣言する) かどうかを取得または設定します。
		/// </summary>
		public bool UsesCountVariable
		{
			get { return declareCounter; }
			set { declareCounter = value; }
		}
		/// <summary>
		/// 見出しの文を取得します。文でなければ null です。
		/// </summary>
		public Sentence Sentence
		{
			get { return Proto as Sentence; }
		}
		/// <summary>
		/// 見出しの補語の数を取得します。
		/// </summary>
		public int ComplementCount
		{
			// A header that is not a procedure prototype reports 0 complements.
			get { return Proto is Landero.TypeModel.IProcedurePrototype ? (Proto as Landero.TypeModel.IProcedurePrototype).ComplementCount : 0; }
		}
		/// <summary>
		/// 見出しに指定した助詞の補語があるかどうかを判定します。
		/// </summary>
		public bool HasComplement(IPParticle particle)
		{
			IPhrase phrase;
			// Only the result of the lookup matters, so the phrase it finds is discarded.
			return Proto.TryGetPhrase(particle, out phrase);
		}
		/// <summary>
		/// 見出しの、指定した助詞の補語の句を取得します。
		/// </summary>
		public bool TryGetComplement(IPParticle particle, out IPhrase phrase)
		{
			return Proto.TryGetPhrase(particle, out phrase);
		}
		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
			get
			{
				if (singleLine)
				{
					return Proto.Text;
				}
				return Proto.Text + Statements.ToString();
			}
		}
		/// <summary>
		/// TextLength
		/// </summary>
		public int TextLength
		{
			get
			{
				int length = this.Proto.TextLength;
				if (!this.singleLine) length += Statements.GetTextLength();
				return length;
			}
		}
		/// <summary>
		/// Range
		/// </summary>
		public CodeRange Range
		{
			get
			{
				// The range goes from the header start to the body end, or is just the header
				// range when the body range is empty.
				CodeRange range = this.Proto.Range;
				CodeRange range2 = statements.GetRange();
				if (range2.IsEmpty) return range;
				return new CodeRange(range.Start, range2.End);
			}
		}
		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public ICodeElement GetElementFromPosition(IPositionComparer position)
		{
			// Header elements come first, then the body. A position inside Range that hits neither
			// returns the loop itself.
			ICodeElement element = PPhrase.FindElementFromPosition(position, new IPhrase[] { this.Proto });
			if (element == null)
			{
				element = this.statements.GetElementFromPosition(position);
			}
			if (element == null && position.Contains(this.Range))
			{
				return this;
			}
			return element;
		}
		/// <summary>
		/// GetStatementFromPosition
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public IStatement GetStatementFromPosition(IPositionComparer position)
		{
			// A hit on the header returns the loop. A hit on the body's block end also returns the
			// loop, and so does finding nothing, so the result is never null.
			if (position.HitTest(this.Proto)) return this;
			IStatement s = this.statements.GetStatementFromPosition(position);
			if (this.statements.BlockEnd != null && position.HitTest(this.statements.BlockEnd))
			{
				s = this;
			}
			else if (s == null)
			{
				s = this;
			}
			return s;
		}
		/// <summary>
		/// Treat
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="walker"></param>
		/// <param name="namedElement"></param>
		/// <returns></returns>
		public bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class
		{
			bool treated = false;
			// The header must also be an IPhrase, or this cast throws.
			if (walker.Walk((IPhrase)this.Proto, namedElement)) treated = true;
			if (this.statements.Walk<T>(walker, namedElement)) treated = true;
			return treated;
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public PhraseTypes PhraseType { get { return PhraseTypes.繰り返し文; } }
		/// <summary>
		/// GetHintUrl
		/// </summary>
		/// <returns></returns>
		public string GetHintUrl()
		{
			return Properties.Resources.HelpOfForStatement;
		}
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:Line{1}", GetType().Name, Range.Start.LineNo);
		}
		/// <summary>
		/// Reads IterateArray, so it needs an array-iterating loop whose IterateArray is set. It
		/// returns the element type of that array's type.
		/// </summary>
		internal Landero.TypeModel.PType GetIterateType()
		{
			return Landero.TypeModel.PTypeArray.GetElementType(this.IterateArray.GetPType());
		}
		/// <summary>
		/// このループ文のヘッダが指定の動詞を含むかどうかを返します。
		/// </summary>
		/// <param name="verbType"></param>
		/// <returns></returns>
		public bool ContainsVerb(ReservedVerbs verbType)
		{
			// The header's own verb is checked first. Otherwise, a Sentence header whose Former
			// verb matches is changed by Make(verbType) before returning true, so this check can
			// alter the header.
			if (this.Proto is Landero.TypeModel.IVerbTokenOwner)
			{
				var verb = (this.Proto as Landero.TypeModel.IVerbTokenOwner).PVerb;
				if (verb != null && verb.IsMatch(verbType)) return true;
			}
			if (this.Proto is Model.Sentence)
			{
				var sentence = this.Proto as Model.Sentence;
				if (sentence.Former != null && sentence.Former.PVerb.IsMatch(verbType))
				{
					sentence.Make(verbType);
					return true;
				}
			}
			return false;
		}
		#region 回
		/// <summary>
		/// Particles are built once from resource strings and shared by every loop instance. Each
		/// region groups the particles of one loop form.
		/// </summary>
		internal static readonly IPParticle FixedParticle = PParticle.Create(Properties.Resources.For文の回数);
		#endregion
		#region まで
		internal static readonly IPParticle UntilParticle = PParticle.Create(Properties.Resources.for文のまで);
		internal static readonly IPParticle UntilReachParticle = PParticle.Create(Properties.Resources.for文のになるまで);
		internal static readonly IPParticle WhileParticle = PParticle.Create(Properties.Resources.for文の間);
		#endregion
		#region ずつ
		internal static readonly IPParticle IncreaseParticle = PParticle.Create(Properties.Resources.for文の増やし方);
		internal static readonly IPParticle IncreaseByParticle = PParticle.Create(Properties.Resources.for文の増やし方2);
		#endregion
		#region ずつ
		internal static readonly IPParticle DecrementParticle = PParticle.Create(Properties.Resources.forの減らし方);
		internal static readonly IPParticle DecrementByParticle = PParticle.Create(Properties.Resources.forの減らし方2);
		#endregion
		#region のすべてから
		internal static readonly IPParticle ChangeRollParticle = PParticle.Create(Properties.Resources.for文の配列);
		#endregion
		/// <summary>
		/// <see cref="繰り返し文" /> の種別。
		/// </summary>
		public enum ForTypes
		{
			/// <summary>
			/// ループ回数が指定されます。
			/// </summary>
			Count = 0,
			/// <summary>
			/// 終了値が指定されます。
			/// </summary>
			ToNumber = 1,
			/// <summary>
			/// While 条件が指定されます。
			/// </summary>
			While = 2,
			/// <summary>
			/// Until 条件が指定されます。
			/// </summary>
			Until = 3,
			/// <summary>
			/// 無限に繰り返します。
			/// </summary>
			Infinity = 4,
			/// <summary>
			/// 配列の各要素を順に取り出します。
			/// </summary>
			Each = 5,
		}
	}

	/// <summary>
	/// Switch文
	/// </summary>
	public class 分岐文 : IStatement, ICodeElement, IStatementContainer, ICodeElementContainer, IControlStatement, ITreatElement, IHintProvider
	{
		/// <summary>
		/// Holds the cases added through AddCase, in the order they were added. ElseCase is held
		/// separately and is not part of Text.
		/// </summary>
		StatementCollection _Statements;
		/// <summary>
		/// Else文
		/// </summary>
		public SwitchCaseBase ElseCase;
		/// <summary>
		/// 式（値）
		/// </summary>
		public IPhrase Expression;
		/// <summary>
		/// swith文の先頭部分
		/// </summary>
		public Sentence Sentence;
		CodeRange _Range;
		/// <summary>
		/// _Range is left unset until the setter assigns it, and ToString reads its start line.
		/// </summary>
		internal 分岐文(IPhrase expression, Sentence sentence)
		{
			_Statements = new StatementCollection();
			this.Expression = expression;
			ElseCase = null;
			Sentence = sentence;
		}
		/// <summary>
		/// Case文を追加
		/// </summary>
		/// <param name="codes"></param>
		public void AddCase(SwitchCaseBase codes)
		{
			this._Statements.Add(codes);
		}
		/// <summary>
		/// Case文を削除
		/// </summary>
		/// <param name="codes"></param>
		public void RemoveCase(SwitchCaseBase codes)
		{
			this._Statements.Remove(codes);
		}
		/// <summary>
		/// Statements
		/// </summary>
		public StatementCollection Statements
		{
			get { return _Statements; }
		}
		/// <summary>
		/// DisplayText
		/// </summary>
		public string DisplayText { get { return Text; } }
		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
			get
			{
				// Needs a non-null Sentence, whose text is followed by each case's text in
				// collection order.
				return Sentence.Text + _Statements.ToString();
			}
		}
		/// <summary>
		/// TextLength
		/// </summary>
		public int TextLength
		{
			get
			{
				return Sentence.TextLength + _Statements.GetTextLength();
			}
		}
		/// <summary>
		/// Range
		/// </summary>
		public CodeRange Range
		{
			get { return _Range; }
			set { _Range = value; }
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public PhraseTypes PhraseType { get { return PhraseTypes.分岐文; } }
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:Line{1}", GetType().Name, _Range.Start.LineNo);
		}
		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public ICodeElement GetElementFromPosition(IPositionComparer position)
		{
			// The header sentence is searched first. A hit on Expression then searches inside it.
			// After that the cases are searched, and this statement is returned when the position
			// lies in Range.
			ICodeElement element = Sentence.GetElementFromPosition(position);
			if (element != null) return element;
			if (position.HitTest(Expression))
				return PPhrase.FindElementFromPosition(position, new IPhrase[] { Expression });
			element = _Statements.GetElementFromPosition(position);
			if (element == null && position.Contains(Range))
			{
				return this;
			}
			return element;
		}
		/// <summary>
		/// GetStatementFromPosition
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public IStatement GetStatementFromPosition(IPositionComparer position)
		{
			// Falls back to this switch statement, so the result is never null.
			IStatement s = _Statements.GetStatementFromPosition(position);
			if (s == null) s = this;
			return s;
		}
		/// <summary>
		/// Treat
		/// </summary>
		public bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class
		{
			bool treated = false;
			// Walks the expression, then the header sentence, then each case's label and body.
			// Items in the collection that are not cases are skipped, and the else body is walked
			// last.
			if (walker.Walk(Expression, namedElement)) treated = true;
			if (walker.Walk((IRefactorableElement)Sentence, namedElement)) treated = true;
			foreach (IStatement statement in _Statements)
			{
				if (statement is SwitchCaseBase)
				{
					SwitchCaseBase sc = statement as SwitchCaseBase;
					if (walker.Walk(sc.CaseLabel, namedElement)) treated = true;
					if (sc.Statements.Walk<T>(walker, namedElement)) treated = true;
				}
			}
			if (ElseCase != null && ElseCase.Statements.Walk<T>(walker, namedElement)) treated = true;
			return treated;
		}
		/// <summary>
		/// GetHintUrl
		/// </summary>
		/// <returns></returns>
		public string GetHintUrl()
		{
			return Properties.Resources.HelpOfSwitchStatement;
		}
	}

	/// <summary>
	/// Switch文の対象別（Else用）クラス
	/// </summary>
	public class SwitchCaseBase : IStatement, ICodeElement, IStatementContainer, ICodeElementContainer
	{
		/// <summary>
		/// ケースラベル
		/// </summary>
		protected IPhrase caseLabel;
		/// <summary>
		/// 文の集合
		/// </summary>
		protected StatementCollection statements = new StatementCollection();
		internal SwitchCaseBase(IPhrase phrase)
		{
			// The label phrase is kept as given. Range, Text and the statement lookup all depend
			// on it.
			caseLabel = phrase;
		}
		/// <summary>
		/// 文
		/// </summary>
		public StatementCollection Statements
		{
			get { return statements; }
		}
		/// <summary>
		/// CaseLabel
		/// </summary>
		public IPhrase CaseLabel
		{
			get { return caseLabel; }
		}
		/// <summary>
		/// Text
		/// </summary>
		public virtual string Text
		{
			// The label text comes first, then the body text.
			get { return caseLabel.Text + statements.ToString(); }
		}
		/// <summary>
		/// TextLength
		/// </summary>
		public virtual int TextLength
		{
			get { return caseLabel.TextLength + statements.GetTextLength(); }
		}
		/// <summary>
		/// Range
		/// </summary>
		public virtual CodeRange Range
		{
			// Covers the label only. The body is outside this range.
			get { return caseLabel.Range; }
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public PhraseTypes PhraseType
		{
			get { return PhraseTypes.SwitchCaseBase; }
		}
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:Line{1}", GetType().Name, Range.Start.LineNo);
		}
		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public virtual ICodeElement GetElementFromPosition(IPositionComparer position)
		{
			// Only the body is searched, so a position on the label yields no element here.
			return statements.GetElementFromPosition(position);
		}
		/// <summary>
		/// GetStatementFromPosition
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public virtual IStatement GetStatementFromPosition(IPositionComparer position)
		{
			// A hit on the label returns the label phrase itself as the statement.
			if (position.HitTest(caseLabel)) return caseLabel;
			return statements.GetStatementFromPosition(position);
		}
	}
	/// <summary>
	/// 「対象」が―――なら （Case文）
	/// </summary>
	public class SwitchCase : SwitchCaseBase
	{
		IPhrase _CasePhrase;
		internal readonly OperatorTypes CompareType;
		internal SwitchCase(IPhrase casePhrase, IPhrase endPhrase)
			: base(endPhrase)
		{
			caseLabel = endPhrase;
			_CasePhrase = casePhrase;
			// The comparison is chosen from the case phrase: a comma list compares for equality, a
			// SwitchConditionPhrase takes its suffix token's CompareType, and any other phrase
			// compares for equality.
			if (casePhrase is カンマ列挙句)
			{
				CompareType = OperatorTypes.Equal;
			}
			else if (casePhrase is SwitchConditionPhrase)
			{
				CompareType = (casePhrase as SwitchConditionPhrase).SuffixToken.CompareType;
			}
			else
			{
				CompareType = OperatorTypes.Equal;
			}
		}
		/// <summary>
		/// CasePhrase
		/// </summary>
		public IPhrase CasePhrase
		{
			get { return _CasePhrase; }
		}
		/// <summary>
		/// Text
		/// </summary>
		public override string Text
		{
			// The case phrase text comes first, then the label text and the body text.
			get { return _CasePhrase.Text + base.Text; }
		}
		/// <summary>
		/// TextLength
		/// </summary>
		public override int TextLength
		{
			get
			{
				return _CasePhrase.TextLength + base.TextLength;
			}
		}
		/// <summary>
		/// Range
		/// </summary>
		public override CodeRange Range
		{
			// Spans from the case phrase to the label, so the body is excluded.
			get { return CodeRange.Combine(_CasePhrase.Range, caseLabel.Range); }
		}
		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public override ICodeElement GetElementFromPosition(IPositionComparer position)
		{
			ICodeElement ce;
			// A hit on the case phrase returns that phrase. Otherwise only the body is searched,
			// so the label never matches here.
			if (position.HitTest(_CasePhrase))
			{
				ce = _CasePhrase;
			}
			else
			{
				ce = base.GetElementFromPosition(position);
			}
			return ce;
		}
	}
}
