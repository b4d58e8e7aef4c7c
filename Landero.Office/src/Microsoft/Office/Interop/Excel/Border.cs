/*
 * Declares the COM dispatch interface for one Excel border, exposing its colour, line style and
 * weight as VARIANT-typed properties. InterfaceType(2) makes it dispatch-only, so calls are routed
 * by the DispId values. TypeIdentifier marks it for type equivalence with the Excel interface that
 * has the same GUID, so only the members that are used are declared.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [TypeIdentifier]
    [Guid("00020854-0000-0000-C000-000000000046")]
    [InterfaceType(2)]
    public interface Border
	{
		/// <summary>
		/// By the CLR's _VtblGap naming convention, this reserves three slots for undeclared
		/// members, which keeps the members that follow at their positions.
		/// </summary>
		[SpecialName]
		void _VtblGap1_3();

		/// <summary>
		/// UnmanagedType.Struct marshals the value as a VARIANT in both directions, so any boxed
		/// value can be passed.
		/// </summary>
		[DispId(99)]
		object Color { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(99)] [param: In] [param: MarshalAs(UnmanagedType.Struct)] set; [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(99)] [return: MarshalAs(UnmanagedType.Struct)] get; }

		[SpecialName]
		void _VtblGap2_2();

		[DispId(119)]
		object LineStyle { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(119)] [param: In] [param: MarshalAs(UnmanagedType.Struct)] set; [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(119)] [return: MarshalAs(UnmanagedType.Struct)] get; }

		[DispId(120)]
		object Weight { [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(120)] [param: In] [param: MarshalAs(UnmanagedType.Struct)] set; [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] [DispId(120)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }
}
