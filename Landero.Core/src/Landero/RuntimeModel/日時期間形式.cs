using System;
using Landero.TypeModel;
namespace Landero.RuntimeModel
{
	/// <summary>
	/// 日時期間形式のプロデル版
	/// </summary>
	[対応型( typeof( System.TimeSpan ) )]
	[種類(DocUrl="/primitive/timespan.htm")]
	public struct 日時期間形式 : ILanderoValue, IPPrimitiveClass, ILanderoClass, IPComparable, IPStringConvertable, IPConvertable
	{
		private System.TimeSpan __data;

		/// <summary>
		/// The type is looked up once and cached for all instances.
		/// </summary>
		internal static PType __type = PluginManager.GetLanderoType( typeof( 日時期間形式 ) );
		public 日時期間形式( System.TimeSpan value )
		{
			this.__data = value;
		}
		public 日時期間形式( string value )
		{
			// Expects TimeSpan text such as "1.02:03:04" (days.hours:minutes:seconds). Anything
			// else throws.
			__data = TimeSpan.Parse( value );
		}

		/// <summary>
		/// 2つの時間の差を取得します。このオブジェクトは変更されません。
		/// </summary>
		/// <param name="値"></param>
		/// <returns></returns>
		[自分("と"),名詞手順("時間差")]
		public System.TimeSpan 時間差( [既定]System.TimeSpan 値 )
		{
			return 値 - this.__data;
		}

		/// <summary>
		/// 指定した日時だけ加算します。
		/// </summary>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		[動詞("足す"), 自分("へ")]
		public void 足す( [助詞("日"), 省略]int 日, [省略, 助詞("時間")]int 時間, [省略, 助詞("分")]int 分, [省略, 助詞("秒")]int 秒 )
		{
			__data = 後( 日, 時間, 分, 秒 );
		}

		/// <summary>
		/// 指定した日時だけ加算した日時を返します。変更はしません。
		/// </summary>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		/// <returns></returns>
		[手順("足したもの", 固定 = true), 自分("へ")]
		public System.TimeSpan 足したもの( [助詞("日"), 省略]int 日, [省略, 助詞("時間")]int 時間, [省略, 助詞("分")]int 分, [省略, 助詞("秒")]int 秒 )
		{
			return 後( 日, 時間, 分, 秒 );
		}

		/// <summary>
		/// 指定した日時を指定した日時を加算した日時を返します。変更はしません。
		/// </summary>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		/// <returns></returns>
		[手順("後", 固定 = true), 自分("から")]
		public System.TimeSpan 後( [助詞("日"), 省略]int 日, [助詞("時間"), 省略]int 時間, [省略, 助詞("分")]int 分, [省略, 助詞("秒")]int 秒 )
		{
			// Components may go past their usual ranges and are normalised: 0 days and 25 hours
			// becomes 1.01:00:00.
			System.TimeSpan add = new System.TimeSpan( 日, 時間, 分, 秒 );
			System.TimeSpan result = __data + add;
			return result;
		}
		/// <summary>
		/// 指定した期間だけ引きます
		/// </summary>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		[自分("から"), 動詞("引く")]
		public void 引く( [省略, 助詞("日")]int 日, [省略, 助詞("時間")]int 時間, [省略, 助詞("分")]int 分, [助詞("秒"), 省略]int 秒 )
		{
			__data = 前( 日, 時間, 分, 秒 );
		}
		/// <summary>
		/// 指定した日時だけ引いた日時を返します。変更はしません。
		/// </summary>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		/// <returns></returns>
		[自分("から"), 手順("引いたもの", 固定 = true)]
		public System.TimeSpan 引いたもの( [助詞("日"), 省略]int 日, [省略, 助詞("時間")]int 時間, [省略, 助詞("分")]int 分, [助詞("秒"), 省略]int 秒 )
		{
			return 前( 日, 時間, 分, 秒 );
		}

		/// <summary>
		/// 指定した日時だけ引いた日時を返します。変更はしません。
		/// </summary>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		/// <returns></returns>
		[手順("前", 固定 = true), 自分("から")]
		public System.TimeSpan 前( [助詞("日"), 省略]int 日, [省略, 助詞("時間")]int 時間, [助詞("分"), 省略]int 分, [省略, 助詞("秒")]int 秒 )
		{
			System.TimeSpan add = new System.TimeSpan( 日, 時間, 分, 秒 );
			add = add.Negate();
			System.TimeSpan result = __data + add;
			return result;
		}

		/// <summary>
		/// 期間の指定の書式で整える
		/// </summary>
		/// <param name="書式"></param>
		/// <returns></returns>
		[自分("を"), 動詞("整える", "書式")]
		public string 整える( [へ]string 書式 )
		{
			try
			{
				// The span's ticks become a DateTime counted from 0001-01-01, so date tokens are
				// offset. For 1 day 2 hours, "dd" gives "02" and "HH" gives "02". A negative span
				// throws, and that surfaces as a LanderoException.
				return new System.DateTime( this.__data.Ticks ).ToString( 書式 );
			}
			catch ( Exception ex )
			{
				throw new LanderoException( ex );
			}
		}
		/// <summary>
		/// 日数（取得のみ）
		/// </summary>
		[設定項目("日数")]
		public int 日数
		{
			get
			{
				// These are components, not totals: 1.5 days gives Days 1, Hours 12 and TotalDays
				// 1.5.
				return this.__data.Days;
			}
		}
		/// <summary>
		/// 時間（取得のみ）
		/// </summary>
		[設定項目("時間")]
		public int 時間
		{
			get
			{
				return this.__data.Hours;
			}
		}
		/// <summary>
		/// 分数（取得のみ）
		/// </summary>
		[設定項目("分数")]
		public int 分数
		{
			get
			{
				return this.__data.Minutes;
			}
		}

		/// <summary>
		/// 秒数（取得のみ）
		/// </summary>
		[設定項目("秒数")]
		public int 秒数
		{
			get
			{
				return this.__data.Seconds;
			}
		}
		/// <summary>
		/// ミリ秒数（取得のみ）
		/// </summary>
		[設定項目("ミリ秒数")]
		public long ミリ秒数
		{
			get
			{
				return this.__data.Milliseconds;
			}
		}
		/// <summary>
		/// 内部表現（取得のみ）
		/// </summary>
		[設定項目("整数値")]
		public long 整数値
		{
			get
			{
				return this.__data.Ticks;
			}
		}

		/// <summary>
		/// 日数合計（取得のみ）
		/// </summary>
		[設定項目("合計日数")]
		public double 合計日数
		{
			get
			{
				return this.__data.TotalDays;
			}
		}
		/// <summary>
		/// 時間合計（取得のみ）
		/// </summary>
		[設定項目("合計時間")]
		public double 合計時間
		{
			get
			{
				return this.__data.TotalHours;
			}
		}
		/// <summary>
		/// 分数合計（取得のみ）
		/// </summary>
		[設定項目("合計分数")]
		public double 合計分数
		{
			get
			{
				return this.__data.TotalMinutes;
			}
		}
		/// <summary>
		/// 秒数合計（取得のみ）
		/// </summary>
		[設定項目("合計秒数")]
		public double 合計秒数
		{
			get
			{
				return this.__data.TotalSeconds;
			}
		}
		/// <summary>
		/// ミリ秒数合計（取得のみ）
		/// </summary>
		[設定項目("合計ミリ秒数")]
		public double 合計ミリ秒数
		{
			get
			{
				return this.__data.TotalMilliseconds;
			}
		}
		/// <summary>
		/// 日時期間の文字表現を返す
		/// </summary>
		[設定項目("内容")]
		public string 内容
		{
			get
			{
				return this.__data.ToString();
			}
			set
			{
				this.__data = TimeSpan.Parse( value );
			}
		}

		public bool ToManagedValue( Type managedType, out object result )
		{
			// A null type is not assignable here, so it returns the raw TimeSpan.
			if ( WKTypes.ILanderoValue.IsAssignableFrom( managedType ) )
			{
				result = this;
			}
			else if ( managedType == null || managedType == typeof( System.TimeSpan ) )
			{
				result = this.__data;
			}
			else if ( managedType == WKTypes.String )
			{
				result = this.内容;
			}
			else
			{
				result = null;
				return false;
			}
			return true;
		}


		[除外]
		bool IPComparable.Compare(IPValueType a, OperatorTypes b)
		{
			System.TimeSpan target;
			if ( a is 日時期間形式 )
			{
				target = ( ( 日時期間形式 )a ).__data;
			}
			else
			{
				// Operands that are not spans are parsed from their text. Text that cannot be
				// parsed throws FormatException.
				target = TimeSpan.Parse( a.内容 );
			}
			switch(b)
			{
				case OperatorTypes.Equal:
					return ( this.__data == target);
				case OperatorTypes.NotEqual:
					return ( this.__data != target );
				case OperatorTypes.LargerThan:
					return ( this.__data > target );
				case OperatorTypes.LargerEqual:
					return ( this.__data >= target );
				case OperatorTypes.SmallerThan:
					return ( this.__data < target );
				case OperatorTypes.SmallEqual:
					return ( this.__data <= target );
			}
			return false;
		}
			
		[除外]
		public PPrimitiveType PrimitiveType
		{
			get
			{
				return PPrimitiveType.TimeSpan;
			}
		}

		public PType LanderoType
		{
			get
			{
				return 日時期間形式.__type;
			}
		}

		/// <summary>
		/// 日時期間の文字
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.__data.ToString();
		}
	}
}
