using System.Collections.Generic;
using App.Delegates;
using Converters;
using Landero.Model;

namespace Landero
{
	/// <summary>
	/// 解析する一つのスクリプトファイルを表します。
	/// ソース、字句解析器、解析結果の Landero ファイル、宣言ごとの解析コンテキストを保持します。
	/// </summary>
	public class LibraryLoader
	{
		private readonly string source;
		private readonly LanderoFile file;
		private readonly TokenMatcher matcher;
		/// <summary>
		/// The first pass records the context of each declaration under the line its head starts
		/// on; the second pass looks it up when it reaches that line again.
		/// </summary>
		private readonly Dictionary<int, ExecutionContext> contexts = new Dictionary<int, ExecutionContext>();

		internal LibraryLoader(string source, LanderoFile file)
			: this(source, file, new TokenMatcher())
		{
		}

		private LibraryLoader(string source, LanderoFile file, TokenMatcher matcher)
		{
			this.source = source;
			this.file = file;
			this.matcher = matcher;
		}

		/// <summary>
		/// 解析結果の Landero ファイルを取得します。
		/// </summary>
		public LanderoFile File
		{
			get { return file; }
		}

		/// <summary>
		/// このファイルの字句解析器を取得します。
		/// </summary>
		internal TokenMatcher Matcher() => matcher;

		/// <summary>
		/// スクリプトのソースを取得します。
		/// </summary>
		internal string Source() => source;

		/// <summary>
		/// 宣言の解析コンテキストを、その宣言が始まる行に記録します。
		/// </summary>
		internal void SetContext(ParseCursor at, ExecutionContext context)
		{
			contexts[at.Line()] = context;
		}

		/// <summary>
		/// 指定した位置の行に記録された解析コンテキストを取得します。ない場合は null です。
		/// </summary>
		internal ExecutionContext GetContext(ParseCursor at)
		{
			ExecutionContext context;
			contexts.TryGetValue(at.Line(), out context);
			return context;
		}

		/// <summary>
		/// スクリプトファイルを読み込みます。ファイルがない場合は null を返します。
		/// </summary>
		internal static LibraryLoader Load(string fullPath)
		{
			if (!System.IO.File.Exists(fullPath))
			{
				return null;
			}
			LanderoFile file = new LanderoFile(fullPath);
			return new LibraryLoader(System.IO.File.ReadAllText(fullPath, file.TextEncoding), file);
		}

		/// <summary>
		/// 参照するライブラリのスクリプトファイルを読み込みます。
		/// ライブラリは参照元の字句解析器で読まれ、その Landero ファイルは参照元の参照に加わります。
		/// </summary>
		internal static LibraryLoader Load(string fullPath, ReferenceCollection references, TokenMatcher matcher)
		{
			if (!System.IO.File.Exists(fullPath))
			{
				return null;
			}
			LanderoFile file = new LanderoFile(fullPath);
			LibraryLoader loader = new LibraryLoader(System.IO.File.ReadAllText(fullPath, file.TextEncoding), file, matcher);
			references.Add(file);
			return loader;
		}
	}
}
