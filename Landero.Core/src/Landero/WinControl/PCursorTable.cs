/*
 * Exposes a fixed set of Windows Forms cursors to scripts as public static properties with
 * Japanese names. GetNames lists those property names through reflection and caches the list in a
 * static array on first call, so later calls return the same array instance. Each property simply
 * returns the corresponding shared Cursors instance.
 */
#region Using Directives

using System;
using System.Windows.Forms;

#endregion

namespace Landero.WinControl
{
	using Landero.Debug;
	using Landero.Model;
	using Landero.Model.Action;
	using Landero.Model.Phrase;
	using Landero.TypeModel;
	using Landero.RuntimeModel;
	
	public class PCursorTable:IPConstTable
	{
		static String[] strs;
		
		public String[] GetNames()
		{
			if(strs==null)
			{
				// Reflection over public static properties means each cursor property added to
				// this class appears in the names automatically. GetNames itself is an instance
				// method and is not picked up.
				System.Reflection.PropertyInfo[] plist=typeof(PCursorTable).GetProperties(System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Static);
				strs=new String[plist.Length];
				for(int i=0; i<plist.Length; i++)
				{
					strs[i]=plist[i].Name;
				}
			}
			
			return strs;
		}
		
		/// <summary>
		/// Each access returns the shared system cursor object.
		/// </summary>
		public static Cursor 標準 {get {return Cursors.Default;}}
		public static Cursor 矢印 {get {return Cursors.Arrow;}}
		public static Cursor 十文字 {get {return Cursors.Cross;}}
		public static Cursor テキスト選択 {get {return Cursors.IBeam;}}
		public static Cursor 手 {get {return Cursors.Hand;}}
		public static Cursor 移動 {get {return Cursors.SizeAll;}}
		public static Cursor 右上左下 {get {return Cursors.SizeNESW;}}
		public static Cursor 上下 {get {return Cursors.SizeNS;}}
		public static Cursor 左上右下 {get {return Cursors.SizeNWSE;}}
		public static Cursor 左右 {get {return Cursors.SizeWE;}}
		public static Cursor 上矢印 {get {return Cursors.UpArrow;}}
		public static Cursor 砂時計 {get {return Cursors.WaitCursor;}}
		public static Cursor 禁止 {get {return Cursors.No;}}
		public static Cursor 矢印とヘルプ {get {return Cursors.Help;}}
		public static Cursor 縦分割 {get {return Cursors.VSplit;}}
		public static Cursor 横分割 {get {return Cursors.HSplit;}}
	}
}
