/*
 * Turns script values into WinForms cursors and back. A cursor can be named by one of
 * PCursorTable's static property names, given as a cursor file path, or taken from resource data
 * as a cursor, bytes or a path. PCursorConverter builds its name-to-cursor table and
 * PCursorTable.GetNames builds its name list by the same reflection over PCursorTable, so the
 * names scripts see and the keys the converter accepts match. ToString maps a cursor back to its
 * table name where one matches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Landero.CoreLibrary;
using Landero.TypeModel;

namespace Landero.WinControl
{
    /// <summary>
    /// Script procedures that look up cursors in a resource list by name.
    /// </summary>
    // Cursor has no class of its own: its converter (「手」, a file path) is registered with the cursor procedures.
    [変換器(typeof(PCursorConverter))]
    public class 素材リスト手順群 : ILanderoGlobalClass
    {
        /// <summary>
        /// Fetches the named entry from the resource list bound to the scope and converts it; data
        /// that is neither a cursor, bytes nor a string converts to null, which becomes an error
        /// naming the cursor.
        /// </summary>
        [手順名("カーソルとして","取得")]
        public Cursor カーソルとして取得([から] 素材リスト list, [を] string 名前, IScope scope)
        {
            IRdrResourceService service = scope.Host.GetSerivce<IRdrResourceService>();
            Cursor verify = PCursorConverter.ConvertToCursor(service.GetResourceFor(scope).GetData( 名前 ));
            if( verify == null )
            {
                throw new LanderoException(名前 + "という名前のカーソルはリソース内に見付かりません。");
            }
            return verify;
        }

    }

    public class PCursorConverter : IPStringConverter
    {
        /// <summary>
        /// Stays null until KeyValues first reads it.
        /// </summary>
        static Dictionary< string, Cursor > keyValues;

        /// <summary>
        /// The table, read on first use: a stock cursor comes from the display (Mono's X11 WinForms), which a program that
        /// shows no window need not have, and the converter is registered whenever the plug-in is loaded.
        /// </summary>
        static Dictionary< string, Cursor > KeyValues
        {
            get
            {
                if( keyValues == null )
                {
                    // The table is filled in a local and stored only when complete, so the field
                    // is never seen half-filled.
                    var table = new Dictionary<string, Cursor>();
                    var props = typeof( PCursorTable ).GetProperties( System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static );
                    foreach( var item in props )
                    {
                        var value = item.GetValue( null, null ) as Cursor;
                        table[item.Name] = value;
                    }
                    keyValues = table;
                }
                return keyValues;
            }
        }

        public PCursorConverter()
        {
        }

        #region IPConverter メンバ

        /// <summary>
        /// Table names win over paths: "手" gives Cursors.Hand without touching the disk, while any
        /// other string loads a cursor from that file if it exists. outputType is not consulted.
        /// </summary>
        public bool TryFromString( string value, Type outputType, out object result )
        {
            if( KeyValues.ContainsKey( value ) )
            {
                result = KeyValues[value];
            }
            else if( System.IO.File.Exists( value ) )
            {
                result = new Cursor( value );
            }
            else
            {
                // Neither a name nor an existing file: the result is null and the failure is
                // reported.
                result = null;
                return false;
            }

            return true;
        }

        public ILanderoValue CreatePValue( object value )
        {
            return new 文字列( ToString( value ) );
        }

        public bool TryConvertTo( ILanderoValue value, Type outputType, out object result )
        {
            // A script value is turned into text first, then read as a name or a path.
            return TryFromString( PConverter.ToString( value ), outputType, out result );
        }

        public string ToString( object item )
        {
		    // Looks for the first table entry equal to the cursor, so Cursors.Hand is written as
		    // "手"; a cursor with no entry, such as one loaded from a file, falls back to its own
		    // ToString.
		    var cursor = (Cursor)item;
			string name = null;
			foreach (var e in KeyValues)
			{
				if (e.Value == cursor)
				{
					name = e.Key;
					break;
				}
			}
			if (name == null)
            {
				name = item.ToString();
            }
			return name;
        }

        public bool CanConvert( Type fromType, Type toType )
        {
            // Only string input is accepted, matching TryFromString.
            return fromType == WKTypes.String;
        }

        public bool Cast( ILanderoValue value, PType ptype, out ILanderoValue result )
        {
            // No cast between script types is offered; callers always get null and false.
            result = null;
            return false;
        }

        public Type[] OutputTypes
        {
            get { return new Type[] { typeof( Cursor ) }; }
        }

        public object Default
        {
            get { return Cursors.Default; }
        }

        #endregion

        /// <summary>
        /// Accepts a cursor as is, bytes as cursor file data read from memory, or a string as a
        /// file path; any other type returns null for the caller to report.
        /// </summary>
        internal static Cursor ConvertToCursor( object data )
        {
            Cursor cursor;
            if( data is Cursor )
            {
                cursor = data as Cursor;
            }
            else if( data is byte[] )
            {
                cursor = new Cursor( new System.IO.MemoryStream( ( byte[] )data ) );
            }
            else if( data is string )
            {
                string path = ( string )data;
                if( System.IO.File.Exists( path ) )
                {
                    cursor = new Cursor( path );
                    // The path is kept in Tag, so the cursor still carries its source file.
                    cursor.Tag = path;
                }
                else
                {
                    // A path that does not exist is an error rather than null, unlike unsupported
                    // data types.
                    throw new LanderoException( "カーソルファイルが見付かりません。" + path );
                }
            }
            else
            {
                cursor = null;
            }
            return cursor;
        }
    }

    public class PCursorTable : IPConstTable
    {
        /// <summary>
        /// Cached property names, built on the first GetNames call.
        /// </summary>
        static string[] array;

        /// <summary>
        /// マウス ポインタの種類が、既定の形式であることを表します。
        /// </summary>
		public static Cursor 標準
        {
            // Each property returns the stock Cursors value when read, so reflection over this
            // class both lists and fetches them.
            get { return Cursors.Default; }
        }

        /// <summary>
        /// 既定の矢印カーソルです 。
        /// </summary>
		public static Cursor 矢印
        {
            get { return Cursors.Arrow; }
        }

        /// <summary>
        /// 十字カーソルです。
        /// </summary>
		public static Cursor 十文字
        {
            get { return Cursors.Cross; }
        }

        /// <summary>
        /// テキストを選択するときに、挿入ポイントを表すために使用される I ビーム カーソルです。
        /// </summary>
		public static Cursor テキスト選択
        {
            get { return Cursors.IBeam; }
        }

        /// <summary>
        /// 伸ばした手のひらのマウス ポインタです。
        /// </summary>
		public static Cursor 手
        {
            get { return Cursors.Hand; }
        }

        /// <summary>
        /// オブジェクトを移動するときに使用される、四方向の終点部分が矢印になっているカーソルです。
        /// </summary>
		public static Cursor 移動
        {
            get { return Cursors.SizeAll; }
        }

        /// <summary>
        /// 左上から右下方向と、右上から左下方向へ外側に広がる両方向の矢印が示されている 2 つのカーソルです。
        /// </summary>
		public static Cursor 右上左下
        {
            get { return Cursors.SizeNESW; }
        }

        /// <summary>
        /// 上方向と下方向へ外側に広がる 2 頭の矢印カーソルです。
        /// </summary>
        public static Cursor 上下
        {
            get { return Cursors.SizeNS; }
        }

        /// <summary>
        /// 右上から左下方向と、左上から右下方向へ外側に広がる両方向の矢印が示されている 2 つのカーソルです。
        /// </summary>
		public static Cursor 左上右下
        {
            get { return Cursors.SizeNWSE; }
        }

        /// <summary>
        /// 左方向と右方向へ外側に広がる 2 頭の矢印カーソルです。
        /// </summary>
		public static Cursor 左右
        {
            get { return Cursors.SizeWE; }
        }

        /// <summary>
        /// 上向きの矢印です。
        /// </summary>
		public static Cursor 上矢印
        {
            get { return Cursors.UpArrow; }
        }

        /// <summary>
        /// 標準のカーソルと砂時計が組み合わさったカーソルです。
        /// </summary>
		public static Cursor 砂時計
        {
            get { return Cursors.WaitCursor; }
        }

        /// <summary>
        /// 「O」記号の内部に斜線付きの形モードを示すカーソルです。
        /// </summary>
        public static Cursor 禁止
        {
            get { return Cursors.No; }
        }

        /// <summary>
        /// 標準矢印カーソルと疑問符が組み合わさったカーソルです。
        /// </summary>
        public static Cursor 矢印とヘルプ
        {
            get { return Cursors.Help; }
        }

        public static Cursor 縦分割
        {
            get { return Cursors.VSplit; }
        }

        public static Cursor 横分割
        {
            get { return Cursors.HSplit; }
        }

	    public string[] GetNames()
	    {
		    if( array == null)
		    {
				// Uses the same public static property lookup as PCursorConverter.KeyValues, so
				// every name returned here is a key the converter accepts.
				var props = typeof( PCursorTable ).GetProperties( System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static );
			    array = new string[ props.Length ];
			    for( int i = 0; i < props.Length ; i++)
			    {
				    array[i] = props[i].Name;
			    }
		    }
		    return array;
	    }
    }
}
