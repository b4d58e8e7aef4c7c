/*
 * Groups script files that are loaded together. Each Load overload parses or loads its sources in
 * the order given and keeps a path-and-file Item for each one that yields a LanderoFile. Failed
 * sources are dropped silently, so List can be shorter than the input.
 */
using System.Collections.Generic;
using Landero.Model;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero
{
    /// <summary>
    /// 一緒に読み込まれる一組のスクリプトファイルを表します。
    /// </summary>
    public class SourceUnit
    {
        /// <summary>
        /// 読み込まれたファイル一つ分です。
        /// </summary>
        public class Item
        {
            public readonly string FullPath;
            public readonly LanderoFile LanderoFile;

            public Item(string fullPath, LanderoFile file)
            {
                FullPath = fullPath;
                LanderoFile = file;
            }
        }

        /// <summary>
        /// Filled only by the Load methods; List exposes the same list object, so callers can still
        /// change it.
        /// </summary>
        private readonly List<Item> list = new List<Item>();

        /// <summary>
        /// 読み込まれたファイルの一覧 (与えた順) を取得します。解析できなかったファイルは含みません。
        /// </summary>
        public List<Item> List
        {
            get { return list; }
        }

        /// <summary>
        /// ファイルを順に解析して読み込みます。
        /// </summary>
        public static SourceUnit Load(string[] files, ScriptParser parser)
        {
            SourceUnit unit = new SourceUnit();
            foreach (string path in files)
            {
                // A null parse result skips the file; the stored path is the string as passed in,
                // not normalised.
                LanderoFile file = parser.ParseFrom(path);
                if (file != null)
                {
                    unit.list.Add(new Item(path, file));
                }
            }
            return unit;
        }

        /// <summary>
        /// 翻訳されたプログラムに埋め込まれたスクリプトを順に読み込みます。見つからないものや解析できなかったものは含みません。
        /// </summary>
        public static SourceUnit Load(System.Reflection.Assembly entry, string scope, string[] names)
        {
            SourceUnit unit = new SourceUnit();
            // One PluginManager is created per call and shared by every name loaded in that call.
            PluginManager plugins = new PluginManager();
            foreach (string name in names)
            {
                // The Item is keyed by the resource name rather than a file path.
                LanderoFile file = LanderoFile.Load(plugins, entry, scope, name);
                if (file != null)
                {
                    unit.list.Add(new Item(name, file));
                }
            }
            return unit;
        }

        /// <summary>
        /// 既定の解析器でファイルを順に解析して読み込みます。
        /// </summary>
        public static SourceUnit Load(string[] files)
        {
            // Each call creates a new ScriptParser.
            return Load(files, new ScriptParser());
        }
    }
}
