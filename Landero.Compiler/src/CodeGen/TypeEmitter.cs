/*
 * Declares the delegate shape for emitting IL for a PType inside a ScopeContext, next to plain
 * value structs that hold only fields; only PackedRecord changes the default sequential layout's
 * alignment.
 */
using System;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using Landero.TypeModel;

namespace CodeGen
{
    internal delegate void TypeEmitter(ILGenerator generator, PType type, ScopeContext context);

    internal struct ShortTriple
    {
        public ushort FirstValue;
        public ushort SecondValue;
        public ushort ThirdValue;
    }

    internal struct WideRecord
    {
        public uint Id;
        public int X;
        public int Y;
        public ushort Left;
        public ushort Top;
        public uint Length;
        public uint Size;
        public int Min;
        public int Max;
        public uint Stride;
        public uint Capacity;
    }

    internal struct Bounds
    {
        public int Start;
        public int End;
        public int Offset;
        public int Span;
        public int Depth;
        public short Flags;
        public short Mode;
        public int Extra;
        public int Total;
    }

    internal struct PackedHeader
    {
        public byte Major;
        public byte Minor;
        public byte Revision;
        public byte Build;
        public ushort Tag;
        public ushort Reserved;
        public uint Offset;
        public uint Size;
    }

    /// <summary>
    /// Pack = 2 caps field alignment at two bytes: Checksum still starts at offset 8 after four
    /// bytes and two ushorts, but Limit at offset 12 ends the struct at 14 bytes instead of padding
    /// it to 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct PackedRecord
    {
        public byte Kind;
        public byte Subkind;
        public byte Mode;
        public byte Submode;
        public ushort Index;
        public ushort Group;
        public uint Checksum;
        public ushort Limit;
    }
}
