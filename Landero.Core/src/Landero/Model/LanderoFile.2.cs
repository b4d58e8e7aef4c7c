/*
 * Holds one parsed script file: its path-based identity, a global construct for top-level code,
 * named constructs, references, plugins, types and resources. The constructor stores the path,
 * derives a lower-cased full-path index name and creates the global construct. Treat passes a
 * walker through the global construct and through every named construct. The static Load methods
 * read an embedded resource, decrypt it with DES using a key folded from ScriptParser.PID, and
 * parse the text into a new file, returning that file only when parsing succeeds.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Landero.Model;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero
{
    /// <summary>
    /// 解析された一つのスクリプトファイル (大域の種類、種類の一覧、参照) を表します。
    /// The class lives here because Model/LanderoFile.cs holds other (call-site) classes only.
    /// </summary>
    public class LanderoFile : IPNamespace
    {
        private readonly string fullPath;
        private readonly GlobalConstruct global;
        private readonly ConstructCollection constructs = new ConstructCollection();
        private readonly ReferenceCollection references = new ReferenceCollection();
        private readonly ReferedPluginCollection plugins = new ReferedPluginCollection();
        private readonly PTypeCollection types = new PTypeCollection();

        public LanderoFile(string fullPath)
        {
            this.fullPath = fullPath;
            // The index name is computed once from the constructor path; setting IndexName later
            // changes what EqualsPath compares against.
            this.IndexName = GetIndexName(fullPath);
            // UTF-8 is the default, but the reader in Load may still switch to an encoding given
            // by a byte order mark.
            this.TextEncoding = Encoding.UTF8;
            // This is created after fullPath is stored because GlobalConstruct reads file.Name for
            // its own name.
            this.global = new GlobalConstruct(this);
        }

        /// <summary>
        /// ファイルのフルパスを取得します。
        /// </summary>
        public string FullPath
        {
            get { return fullPath; }
        }

        /// <summary>
        /// 拡張子を除いたファイル名を取得します。
        /// </summary>
        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(fullPath); }
        }

        public string Location
        {
            get { return fullPath; }
        }

        public string FullName
        {
            get { return fullPath; }
        }

        /// <summary>
        /// ファイルを区別する索引名を取得または設定します。
        /// </summary>
        public string IndexName { get; set; }

        /// <summary>
        /// ファイルの文字コードを取得または設定します。
        /// </summary>
        public Encoding TextEncoding { get; set; }

        /// <summary>
        /// 種類の外に書かれたものを持つ大域の種類を取得します。
        /// </summary>
        public GlobalConstruct Global
        {
            get { return global; }
        }

        /// <summary>
        /// ファイルで定義された種類の一覧を取得します。
        /// </summary>
        public ConstructCollection Constructs
        {
            get { return constructs; }
        }

        public Construct[] GetConstructs()
        {
            return new List<Construct>(constructs.Values).ToArray();
        }

        public Construct GetConstruct(string name)
        {
            Construct construct;
            constructs.TryGetValue(name, out construct);
            return construct;
        }

        /// <summary>
        /// このファイルから見える名前空間と型の参照を取得します。
        /// </summary>
        public ReferenceCollection References
        {
            get { return references; }
        }

        /// <summary>
        /// 参照したが見つからなかったスクリプトファイルのフルパスの一覧を取得します。
        /// </summary>
        public List<string> MissingReferences { get; } = new List<string>();

        /// <summary>
        /// ファイルが参照するプラグインの一覧を取得します。
        /// </summary>
        public ReferedPluginCollection Plugins
        {
            get { return plugins; }
        }

        public PTypeCollection Types
        {
            get { return types; }
        }

        private readonly DesignerResource resources = new DesignerResource();

        /// <summary>
        /// ファイルで使われている改行の種類を取得または設定します。解析で最初の改行から決まります。
        /// </summary>
        public NewLineMode NewLine { get; set; }

        /// <summary>
        /// ファイルに加えられた素材 (ファイル名で引くリソース) を取得します。
        /// </summary>
        public IRdrResource Resources
        {
            get { return resources; }
        }

        /// <summary>
        /// 宣言していない名前の変数を誤りとするかどうかを取得または設定します。注釈で真にされます。
        /// </summary>
        public bool StrictDeclaration { get; set; }

        /// <summary>
        /// 注釈で指定された処理系の版 (リビジョン番号) を取得または設定します。
        /// </summary>
        public int IreRevision { get; set; }

        /// <summary>
        /// このファイルが指定したパスのファイルかどうかを判定します (大文字小文字を区別しません)。
        /// </summary>
        public bool EqualsPath(string fullPath)
        {
            // Both sides go through GetIndexName, so "C:\Dir\File" and "c:\dir\FILE" compare
            // equal, and a relative argument is first resolved against the current directory.
            return IndexName == GetIndexName(fullPath);
        }

        public void AddToReference(ReferenceCollection reference)
        {
            reference.Add(this);
        }

        /// <summary>
        /// 大域の種類とファイルの全ての種類を巡回者に渡します。一つでも扱われれば真を返します。
        /// </summary>
        public bool Treat<T>(ICodeModelWalker<T> walker, T element) where T : class
        {
            // The global construct is visited first, and the loop never stops early, so every
            // construct is visited even after one has treated the element.
            bool treated = global.Treat(walker, element);
            foreach (Construct construct in constructs.Values)
            {
                if (construct.Treat(walker, element))
                {
                    treated = true;
                }
            }
            return treated;
        }

        /// <summary>
        /// このファイルの場所から見た相対パスを絶対パスにします。
        /// </summary>
        public string GetAbstrutePath(string path)
        {
            if (Path.IsPathRooted(path))
            {
                return path;
            }
            // A relative path is combined with this file's directory, using "" when
            // GetDirectoryName returns null. For example, file D:\s\main with path ..\lib\x gives
            // D:\lib\x.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(fullPath) ?? "", path));
        }

        /// <summary>
        /// 翻訳されたプログラムに埋め込まれたスクリプト (リソース「scope.name」) を読み込んで解析します。リソースがなければ null です。
        /// </summary>
        public static LanderoFile Load(Assembly entry, string scope, string name)
        {
            return Load(new PluginManager(), entry, scope, name);
        }

        /// <summary>
        /// 指定のプラグイン管理を使って、埋め込まれたスクリプトを読み込んで解析します。リソースがなければ null です。
        /// リソースは翻訳器が ScriptParser.PID を鍵として DES で暗号化したもので、名前の末尾の「x」を除いた名前のファイルとして解析します。
        /// </summary>
        public static LanderoFile Load(PluginManager plugins, Assembly entry, string scope, string name)
        {
            // The resource name is scope and name joined by a dot; a missing resource returns null
            // before any file object is made.
            Stream stream = entry.GetManifestResourceStream(scope + "." + name);
            if (stream == null)
            {
                return null;
            }
            // Only one trailing x is dropped, so "scriptx" becomes "script" and "script" stays as
            // it is. This bare name becomes the file's path, so IndexName is resolved against the
            // current directory.
            string fileName = name.EndsWith("x") ? name.Substring(0, name.Length - 1) : name;
            LanderoFile file = new LanderoFile(fileName);
            string source;
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                byte[] key = Encoding.UTF8.GetBytes(ScriptParser.PID);
                // Key and IV are folded from the same PID bytes; for DES both are 8 bytes long, so
                // they end up identical.
                des.Key = FitKeyLength(key, des.Key.Length);
                des.IV = FitKeyLength(key, des.IV.Length);
                using (CryptoStream decrypted = new CryptoStream(stream, des.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(decrypted, file.TextEncoding, true))
                {
                    source = reader.ReadToEnd();
                }
            }
            // The new file is handed to the parser through LibraryLoader; when ParseFile returns
            // false, that file is dropped and null is returned.
            if (new ScriptParser().ParseFile(new LibraryLoader(source, file), plugins))
            {
                return file;
            }
            return null;
        }

        /// <summary>
        /// 鍵のバイト列を長さ length にそろえます。短ければ 0 で埋め、長ければ後ろのバイトを先頭から順に XOR で重ねます
        /// (翻訳器が暗号化に使うのと同じそろえ方です)。
        /// </summary>
        private static byte[] FitKeyLength(byte[] bytes, int length)
        {
            // For example, 10 input bytes folded to length 8 give result[0]=b0^b8,
            // result[1]=b1^b9, and b2 through b7 unchanged; 5 bytes give b0 to b4 followed by
            // three zeros.
            byte[] result = new byte[length];
            for (int i = 0; i < bytes.Length; i++)
            {
                result[i % length] ^= bytes[i];
            }
            return result;
        }

        /// <summary>
        /// パスから、ファイルを区別する索引名を作ります (大文字小文字を区別しない完全パス)。
        /// </summary>
        public static string GetIndexName(string path)
        {
            // GetFullPath normalizes the path and the invariant lower-casing makes comparison
            // ignore case even on case-sensitive file systems; GetFullPath throws on an empty or
            // invalid path.
            return Path.GetFullPath(path).ToLowerInvariant();
        }
    }
}
