/*
 * Wraps the standard .NET FileVersionInfo for one file path and exposes each of its
 * version-resource fields as a read-only property of a class that implements ILanderoClass. The
 * constructor reads the resource once into a private field. Every getter afterwards forwards to
 * that snapshot without touching the file again. String properties pass through the resource text,
 * integer properties give the four parts of the file and product versions, and boolean properties
 * report the file's flag bits.
 */
using Landero;

/// <summary>
/// プロデル拡張パッケージ
/// </summary>
namespace プロデル.ファイル操作機能
{
    /// <summary>
    /// 「ファイル情報」クラスの定義を行います。
    /// </summary>
    public class ファイル情報
        : ILanderoClass
    {
        /// <summary>
        /// This field is filled once in the constructor and never replaced, and all properties read
        /// from it. Later changes to the file on disk are therefore not reflected in an existing
        /// instance.
        /// </summary>
        System.Diagnostics.FileVersionInfo cm;

        /// <summary>
        /// 初期化します
        /// </summary>
        /// <param name="フルパス">取得するファイル</param>
        public ファイル情報(string フルパス)
        {
            // GetVersionInfo throws FileNotFoundException when the path does not exist, so a bad
            // path fails here at construction rather than in a getter.
            cm = System.Diagnostics.FileVersionInfo.GetVersionInfo(フルパス);
        }

        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        public string ファイル名
        {
            get
            {
                // Reports the file name held by FileVersionInfo itself, not an entry taken from
                // the version resource.
                return cm.FileName;
            }
        }

        /// <summary>
        /// ファイル説明を取得する
        /// </summary>
        public string 説明
        {
            get
            {
                return cm.FileDescription;
            }
        }

        /// <summary>
        /// その他のコメントを取得する
        /// </summary>
        public string コメント
        {
            get
            {
                return cm.Comments;
            }
        }

        /// <summary>
        /// ファイルを作成した会社名を取得する
        /// </summary>
        public string 会社名
        {
            get
            {
                return cm.CompanyName;
            }
        }

        /// <summary>
        /// 製品名を取得する
        /// </summary>
        public string 製品名
        {
            get
            {
                return cm.ProductName;
            }
        }

        /// <summary>
        /// 著作権情報を取得する
        /// </summary>
        public string 著作権
        {
            get
            {
                return cm.LegalCopyright;
            }
        }

        /// <summary>
        /// 商標情報を取得する
        /// </summary>
        public string 商標
        {
            get
            {
                return cm.LegalTrademarks;
            }
        }

        /// <summary>
        /// オリジナルファイル名を取得する
        /// </summary>
        public string オリジナルファイル名
        {
            get
            {
                // Comes from the resource text, so it can differ from the actual name on disk
                // returned by ファイル名.
                return cm.OriginalFilename;
            }
        }

        /// <summary>
        /// ファイルの内部名を取得する
        /// 通常、ファイル名が内部名になる
        /// </summary>
        public string 内部名
        {
            get
            {
                return cm.InternalName;
            }
        }

        /// <summary>
        /// ファイルの言語を取得する
        /// </summary>
        public string 言語
        {
            get
            {
                return cm.Language;
            }
        }

        /// <summary>
        /// ファイルのバージョンを取得する
        /// </summary>
        public string バージョン
        {
            get
            {
                // This string comes from the resource's text entries, while the integer parts
                // below come from its fixed binary block. The two need not agree, so callers
                // comparing versions should use the integer parts.
                return cm.FileVersion;
            }
        }

        /// <summary>
        /// ファイルバージョンのメジャーパートを取得する
        /// </summary>
        public int メジャー番号
        {
            get
            {
                return cm.FileMajorPart;
            }
        }

        /// <summary>
        /// ファイルバージョンのマイナーパートを取得する
        /// </summary>
        public int マイナー番号
        {
            get
            {
                return cm.FileMinorPart;
            }
        }

        /// <summary>
        /// ファイルバージョンのビルドパートを取得する
        /// </summary>
        public int ビルド番号
        {
            get
            {
                return cm.FileBuildPart;
            }
        }

        /// <summary>
        /// ファイルバージョンのプライベートパートを取得する
        /// </summary>
        public int プライベート番号
        {
            get
            {
                return cm.FilePrivatePart;
            }
        }

        /// <summary>
        /// 製品のバージョンを取得する
        /// </summary>
        public string 製品バージョン
        {
            get
            {
                // The same split between string and integer parts as in バージョン applies to the
                // product version and its four parts below.
                return cm.ProductVersion;
            }
        }

        /// <summary>
        /// 製品バージョンのメジャーパートを取得する
        /// </summary>
        public int 製品メジャー番号
        {
            get
            {
                return cm.ProductMajorPart;
            }
        }

        /// <summary>
        /// 製品バージョンのマイナーパートを取得する
        /// </summary>
        public int 製品マイナー番号
        {
            get
            {
                return cm.ProductMinorPart;
            }
        }

        /// <summary>
        /// 製品バージョンのビルドパートを取得する
        /// </summary>
        public int 製品ビルド番号
        {
            get
            {
                return cm.ProductBuildPart;
            }
        }

        /// <summary>
        /// 製品バージョンのプライベートパートを取得する
        /// </summary>
        public int 製品プライベート番号
        {
            get
            {
                return cm.ProductPrivatePart;
            }
        }

        /// <summary>
        /// ファイルのプライベートビルド情報を取得する
        /// </summary>
        public string プライベートビルド情報
        {
            get
            {
                return cm.PrivateBuild;
            }
        }

        /// <summary>
        /// ファイルの特別なビルド情報を取得する
        /// </summary>
        public string 特殊ビルド情報
        {
            get
            {
                return cm.SpecialBuild;
            }
        }

        /// <summary>
        /// ファイルがデバッグ情報込みならTrue
        /// </summary>
        public bool デバッグ情報込み
        {
            get
            {
                // This and the following boolean getters read flag bits of the fixed version block
                // rather than any text entry.
                return cm.IsDebug;
            }
        }

        /// <summary>
        /// ファイルが プレリリースならTrue
        /// </summary>
        public bool プレリリース
        {
            get
            {
                return cm.IsPreRelease;
            }
        }

        /// <summary>
        /// ファイルが修正済みならTrue
        /// </summary>
        public bool 修正済み
        {
            get
            {
                return cm.IsPatched;
            }
        }

        /// <summary>
        /// ファイルがプライベートビルドならTrue
        /// </summary>
        public bool プライベートビルド
        {
            get
            {
                // This flag is read separately from the text returned by プライベートビルド情報, so the two
                // are not checked against each other.
                return cm.IsPrivateBuild;
            }
        }

        /// <summary>
        /// ファイルが特殊ビルドならTrue
        /// </summary>
        public bool 特殊ビルド
        {
            get
            {
                // Like プライベートビルド, this flag is independent of the text in 特殊ビルド情報.
                return cm.IsSpecialBuild;
            }
        }
    }
}
