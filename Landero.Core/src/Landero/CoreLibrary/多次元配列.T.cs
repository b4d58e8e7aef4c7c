using System;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 2つ以上の順序を持ち、大きさを変更できない配列です。要素は次元の順（最後の次元がいちばん速く進む順）に
	/// 一列に並べて持つので、一つの番号で読み書きすると固定長配列と同じに働きます。
	/// Written from 多次元固定長配列 (arrayvariable.cs, the older form over 配列基礎).
	/// </summary>
	public class 多次元配列<T> : 固定長配列<T>
	{
		/// <summary>The length of each dimension.</summary>
		private readonly int[] lengths;

		public 多次元配列(int[] lengths) : base(TotalLength(lengths))
		{
			this.lengths = (int[])lengths.Clone();
		}

		/// <summary>
		/// Arrays with no element type use the non-generic 多次元配列. Otherwise the managed type is
		/// created through a constructor taking the lengths.
		/// </summary>
		internal static 配列形 CreateMulti(PTypeArray type, int[] lengths)
		{
			if (type.ElementPType == null)
			{
				return new 多次元配列(lengths);
			}
			return (配列形)Activator.CreateInstance(type.ManagedType, lengths);
		}

		internal override int[] GetDimensions()
		{
			return (int[])lengths.Clone();
		}

		/// <summary>Every element in order, from flat position start (0 for all).</summary>
		internal ILanderoValue[] ToFlatArray(int start)
		{
			var result = new ILanderoValue[Math.Max(0, rawArray.Length - start)];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = GetPItem(start + i + 1);
			}
			return result;
		}

		/// <summary>Takes the elements of a .NET array of the same shape, in order.</summary>
		internal void Set(Array values)
		{
			int i = 0;
			foreach (object value in values)
			{
				SetPItem(++i, PConverter.ToLanderoValue(value));
			}
		}

		/// <summary>One index per dimension, each counted from 1.</summary>
		public override ILanderoValue GetPItem(int[] indices)
		{
			return GetPItem(FlatIndex(indices));
		}

		public override void SetPItem(int[] indices, ILanderoValue value)
		{
			SetPItem(FlatIndex(indices), value);
		}

		/// <summary>The 1-based flat position of the element at the given 1-based indices.</summary>
		private int FlatIndex(int[] indices)
		{
			if (indices.Length != lengths.Length)
			{
				throw new LanderoException(PErrors.PBGetPItemOutOfIndex, Resources.StringTable.GetIndexLabel(), indices.Length);
			}
			int flat = 0;
			for (int i = 0; i < indices.Length; i++)
			{
				if (indices[i] < 1 || indices[i] > lengths[i])
				{
					throw new LanderoException(PErrors.PBGetPItemOutOfIndex, Resources.StringTable.GetIndexLabel(), indices[i]);
				}
				flat = flat * lengths[i] + (indices[i] - 1);
			}
			return flat + 1;
		}

		private static int TotalLength(int[] lengths)
		{
			int total = 1;
			foreach (int length in lengths)
			{
				total *= length;
			}
			return total;
		}
	}
}
