/*
 * Declares the dispatch interface for a collection of Excel comments, with a count and index-based
 * access by number. The leading gap holds the places of the collection's undeclared members.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(2)]
    [Guid("00024426-0000-0000-C000-000000000046")]
    public interface Comments
	{
		[SpecialName]
		void _VtblGap1_3();

		[DispId(118)]
		int Count { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(118)] get; }

		/// <summary>
		/// Item and the default indexer below both take an int index; Excel collections are
		/// 1-based, so valid indexes run from 1 to Count.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(170)]
		Microsoft.Office.Interop.Excel.Comment Item([In] int Index);

		[IndexerName("_Default")]
		[DispId(0)]
		Microsoft.Office.Interop.Excel.Comment this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}
}
