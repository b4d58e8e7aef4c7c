namespace プロデル.ファイル操作機能 {
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    [Landero.種類(DocUrl = "/file/filearchiverinfo.htm")]
    public class 書庫ファイル情報 : Landero.ILanderoClass {
        // Fields
        private string _ファイル名 = null;
        private string _CRC値;
        private int _元ファイルサイズ;
        private int _圧縮後ファイルサイズ;
        private short _圧縮率;
        private System.DateTime _作成日;
        private string _属性;
        private string _格納モード;

        // Methods
        [DllImport("kernel32", CallingConvention=CallingConvention.StdCall, SetLastError=true)]
        private static extern int DosDateTimeToFileTime(ushort wFatDate, ushort wFatTime, out ulong lpFileTime);

        internal 書庫ファイル情報(a.b DiskTocEntry, string file)
        {
            this._CRC値 = DiskTocEntry.bp.ToString();
            this._元ファイルサイズ = (int)DiskTocEntry.bn;
            this._圧縮後ファイルサイズ = (int)DiskTocEntry.bo;
            this._圧縮率 = (short)DiskTocEntry.bs;
            ulong lpFileTime = 0L;
            DosDateTimeToFileTime(DiskTocEntry.bt, DiskTocEntry.bu, out lpFileTime);
            this._作成日 = System.DateTime.FromFileTime(System.Convert.ToInt64(lpFileTime)).AddHours(-9d);
            this._ファイル名 = file;
            this._属性 = DiskTocEntry.bx;
            this._格納モード = DiskTocEntry.bz;
        }

        // Properties
        public string 格納モード
        {
            get
            {
                return this._格納モード;
            }
        }

        public string 属性
        {
            get
            {
                return this._属性;
            }
        }

        public string CRC値
        {
            get
            {
                return this._CRC値;
            }
        }

        public System.DateTime 作成日
        {
            get
            {
                return this._作成日;
            }
        }

        public string ファイル名
        {
            get
            {
                return this._ファイル名;
            }
        }

        public int 圧縮後ファイルサイズ
        {
            get
            {
                return this._圧縮後ファイルサイズ;
            }
        }

        public short 圧縮率
        {
            get
            {
                return this._圧縮率;
            }
        }

        public int 元ファイルサイズ
        {
            get
            {
                return this._元ファイルサイズ;
            }
        }
    }
}

namespace プロデル.ファイル操作機能.Properties {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), DebuggerNonUserCode]
    internal class Resources {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("プロデル.ファイル操作機能.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
