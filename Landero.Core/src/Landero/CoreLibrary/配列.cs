/*
 * Holds a list of script values in rawList, which can be filled from int or float arguments,
 * object arrays, lists, or text. Text assigned to 内容 is parsed line by line, replacing the current
 * elements. CreateArray picks the concrete array class for an array type descriptor.
 */
using Landero.TypeModel;
using System;
using System.Collections.Generic;
using System.Drawing.Design;

namespace Landero.CoreLibrary
{
	[種類(ClassLoadMode.Type, DocUrl = "/primitive/array.htm")]
	[対応型(typeof(List<object>))]
	[変換型(typeof(System.Collections.ArrayList))]
	[変換器(typeof(配列変換器))]
	public class 配列 : 配列<ILanderoValue>
	{
		public 配列()
		{
		}

		/// <summary>
		/// Goes through the 内容 setter, so the string is parsed into elements.
		/// </summary>
		internal 配列(string e) : this()
		{
			内容 = e;
		}

		public 配列(params int[] value)
			: this()
		{
			this.SetElements(value);
		}

		public 配列(params float[] value)
			: this()
		{
			this.SetElements(value);
		}

		public 配列(object[] value) : base(value)
		{

		}

		internal 配列(List<ILanderoValue> e) : base(e)
		{

		}

		public override ILanderoValue GetPItem(int index1)
		{
			return this[index1];
		}

		public override void SetPItem(int index1, ILanderoValue value)
		{
			this[index1] = value;
		}

		protected override bool CastValue(ref ILanderoValue value)
		{
			return CastPValue(ref value);
		}

		/// <summary>
		/// A 配列's clone is a 配列 (表配列 reads its rows' clones as 配列).
		/// </summary>
		[設定項目]
		public override 配列形<ILanderoValue> クローン
		{
			// Copies the base clone into a new 配列, so callers get this class rather than the base
			// type.
			get { return new 配列(new List<ILanderoValue>(base.クローン)); }
		}

		[除外]
		public override System.Collections.Generic.IEnumerator<ILanderoValue> GetEnumerator()
		{
			return rawList.GetEnumerator();
		}

		internal static 配列形 CreateArray(PTypeArray PType)
		{
			if (PType.ElementPType == null)
			{
				return new 配列();
			}
			else
			{
				// Abstract types cannot be instantiated, so they are first swapped for the
				// flexible type.
				if (PType.ManagedType.IsAbstract)
				{
					PType = PType.GetFlexType();
				}
				return (配列形)System.Activator.CreateInstance(PType.ManagedType);
			}
		}


		[設定項目]
		public override string 内容
		{
			get { return base.内容; }
			set
			{
				var tkz = new App.Delegates.TextCursor(value, 0);
				// Clearing first makes assignment replace the elements instead of appending to
				// them.
				rawList.Clear();
				配列形<ILanderoValue>.ParseLines(tkz, rawList);
			}
		}
	}
}
