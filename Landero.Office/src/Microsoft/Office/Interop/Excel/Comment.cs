/*
 * Declares the dispatch interface for one Excel cell comment, giving its owner chain, author,
 * drawing shape, visibility, text access, deletion and links to neighbouring comments. Every
 * member carries its DispId, and with InterfaceType(2) all calls go through IDispatch by those
 * ids. Next and Previous return the same interface type, so a caller can move from one comment to
 * the next without going back to a collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [InterfaceType(2)]
    [Guid("00024427-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Comment
	{
		[DispId(148)]
		Microsoft.Office.Interop.Excel.Application Application { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(148)] [return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(149)]
		XlCreator Creator { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(149)] get; }

		[DispId(150)]
		object Parent { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(150)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

		[DispId(574)]
		string Author { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(574)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		[DispId(1582)]
		Microsoft.Office.Interop.Excel.Shape Shape { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(1582)] [return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(558)]
		bool Visible { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(558)] set; [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(558)] get; }

		/// <summary>
		/// Text, Start and Overwrite are all optional VARIANTs, and the method returns the
		/// comment's text as a string.
		/// </summary>
		[DispId(138)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Text([MarshalAs(UnmanagedType.Struct)][In][Optional] object Text, [MarshalAs(UnmanagedType.Struct)][In][Optional] object Start, [MarshalAs(UnmanagedType.Struct)][In][Optional] object Overwrite);

		[DispId(117)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		void Delete();

		/// <summary>
		/// Next and Previous each return another Comment in the sheet's comment sequence.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(502)]
		Microsoft.Office.Interop.Excel.Comment Next();

		[DispId(503)]
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Microsoft.Office.Interop.Excel.Comment Previous();
	}
}
