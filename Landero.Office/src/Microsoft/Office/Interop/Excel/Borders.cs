/*
 * Declares the dispatch interface for an Excel border collection, with a line style that applies
 * to the whole collection and an indexer that selects a single Border. Gap members hold the places
 * of the members that are not declared.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [TypeIdentifier]
    [Guid("00020855-0000-0000-C000-000000000046")]
    [InterfaceType(2)]
    public interface Borders
	{
		[SpecialName]
		void _VtblGap1_9();

		[DispId(119)]
		object LineStyle { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(119)] [param: In] [param: MarshalAs(UnmanagedType.Struct)] set; [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(119)] [return: MarshalAs(UnmanagedType.Struct)] get; }

		[SpecialName]
		void _VtblGap2_5();

		/// <summary>
		/// DispId 0 is the default member, so indexing by an XlBordersIndex value returns the
		/// Border for that edge.
		/// </summary>
		[IndexerName("_Default")]
		[DispId(0)]
		Border this[[In] XlBordersIndex Index] { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
