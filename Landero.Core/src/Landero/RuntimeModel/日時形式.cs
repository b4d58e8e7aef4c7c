using System;
using Landero.TypeModel;
using Landero.RuntimeModel;
namespace Landero.CoreLibrary
{
	/// <summary>
	/// 日時形式のプロデル版
	/// </summary>
	[対応型( typeof( System.DateTime ) )]
	[変換器(typeof(Converters.DateTimeConverter))]
	[種類(DocUrl="/primitive/datetime.htm")]
	public struct 日時形式 : ILanderoValue, IPPrimitiveClass, ILanderoClass, IPComparable, IPStringConvertable, IPConvertable
	{
		private System.DateTime __data;
		/// <summary>
		/// A struct constructor must assign every field, so the whole value is zeroed first.
		/// </summary>
		public 日時形式( System.DateTime value )
		{
			this = new 日時形式( );
			__data = value;
		}
		public 日時形式( string value )
		{
			this = new 日時形式( );
			// Assigning through the property parses the text with Convert.ToDateTime in the
			// current culture. Text that cannot be read throws FormatException.
			内容 = value;
		}

		/// <summary>
		/// 比較したい日時と自分自身との差を計算する
		/// </summary>
		/// <param name="値"></param>
		/// <returns></returns>
		[名詞手順("日付差"), 自分("と")]
		public System.TimeSpan 日付差( [既定]System.DateTime 値 )
		{
			// Returns the argument minus this value, so the result is positive when the argument
			// is later.
			return ( 値 - __data );
		}

		/// <summary>
		/// 指定した日時だけ加算します。
		/// </summary>
		/// <param name="年"></param>
		/// <param name="週"></param>
		/// <param name="月"></param>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		[自分("へ"), 動詞("足す")]
		public void 足す( [助詞("年"), 省略]int 年, [省略, 助詞("週間")]int 週, [省略, 助詞("ヶ月", "月", "か月")]int 月, [省略, 助詞("日")]int 日, [省略, 助詞("時間")]int 時間, [省略, 助詞("分")]int 分, [省略, 助詞("秒")]int 秒 )
		{
			__data = 後( 年, 週, 月, 日, 時間, 分, 秒 );
		}

		/// <summary>
		/// 指定した日時だけ加算した日時を返します。変更はしません。
		/// </summary>
		/// <param name="年"></param>
		/// <param name="週"></param>
		/// <param name="月"></param>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		/// <returns></returns>
		[自分("へ"), 手順("足したもの", 固定 = true)]
		public System.DateTime 足したもの( [助詞("年"), 省略]int 年, [助詞("週間"), 省略]int 週, [省略, 助詞("ヶ月", "月", "か月")]int 月, [省略, 助詞("日")]int 日, [省略, 助詞("時間")]int 時間, [省略, 助詞("分")]int 分, [省略, 助詞("秒")]int 秒 )
		{
			return 後( 年, 週, 月, 日, 時間, 分, 秒 );
		}

		/// <summary>
		/// 指定した日時を指定した日時を加算した日時を返します。変更はしません。
		/// </summary>
		/// <param name="年"></param>
		/// <param name="月"></param>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		/// <returns></returns>
		[手順("後", 固定 = true), 自分("から")]
		public System.DateTime 後( [助詞("年"), 省略]int 年, [助詞("週間"), 省略]int 週, [省略, 助詞("ヶ月", "月", "か月")]int 月, [助詞("日"), 省略]int 日, [助詞("時間"), 省略]int 時間, [省略, 助詞("分")]int 分, [助詞("秒"), 省略]int 秒 )
		{
			// Weeks and days go into one TimeSpan and are added first, then years, then months.
			// Order matters because AddMonths clamps to the month's last day: Jan 30 plus 1 day
			// plus 1 month is Jan 31, then Feb 28 (in a non-leap year). Doing the month first
			// would give Feb 28, then Mar 1.
			System.TimeSpan add = new System.TimeSpan( 週 * 7 + 日, 時間, 分, 秒 );
			System.DateTime result = __data.Add( add );
			if ( 年 != 0 )
			{
				result = result.AddYears( 年 );
			}
			if ( 月 != 0 )
			{
				result = result.AddMonths( 月 );
			}
			return result;
		}

		/// <summary>
		/// 指定した日付を引きます。
		/// </summary>
		/// <param name="年"></param>
		/// <param name="週"></param>
		/// <param name="月"></param>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		[動詞("引く"), 自分("から")]
		public void 引く( [助詞("年"), 省略]int 年, [助詞("週間"), 省略]int 週, [省略, 助詞("ヶ月", "月", "か月")]int 月, [省略, 助詞("日")]int 日, [助詞("時間"), 省略]int 時間, [省略, 助詞("分")]int 分, [助詞("秒"), 省略]int 秒 )
		{
			this.__data = 前( 年, 週, 月, 日, 時間, 分, 秒 );
		}

		/// <summary>
		/// 指定した日時だけ引いた日時を返します。変更はしません。
		/// </summary>
		/// <param name="年"></param>
		/// <param name="週"></param>
		/// <param name="月"></param>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		/// <returns></returns>
		[自分("から"), 手順("引いたもの", 固定 = true)]
		public System.DateTime 引いたもの( [助詞("年"), 省略]int 年, [助詞("週間"), 省略]int 週, [省略, 助詞("ヶ月", "月", "か月")]int 月, [助詞("日"), 省略]int 日, [省略, 助詞("時間")]int 時間, [助詞("分"), 省略]int 分, [省略, 助詞("秒")]int 秒 )
		{
			return this.前( 年, 週, 月, 日, 時間, 分, 秒 );
		}

		/// <summary>
		/// 指定した日時だけ引いた日時を返します。変更はしません。
		/// </summary>
		/// <param name="年"></param>
		/// <param name="週"></param>
		/// <param name="月"></param>
		/// <param name="日"></param>
		/// <param name="時間"></param>
		/// <param name="分"></param>
		/// <param name="秒"></param>
		/// <returns></returns>
		[手順("前", 固定 = true), 自分("から")]
		public System.DateTime 前( [助詞("年"), 省略]int 年, [助詞("週間"), 省略]int 週, [省略, 助詞("ヶ月", "月", "か月")]int 月, [助詞("日"), 省略]int 日, [省略, 助詞("時間")]int 時間, [助詞("分"), 省略]int 分, [省略, 助詞("秒")]int 秒 )
		{
			// Mirrors the adding method in the same order, with every amount negated.
			System.TimeSpan add = new System.TimeSpan( 週 * 7 + 日, 時間, 分, 秒 );
			add = add.Negate();
			System.DateTime result = __data.Add( add );
			if ( 年 != 0 )
			{
				result = result.AddYears( -年 );
			}
			if ( 月 != 0 )
			{
				result = result.AddMonths( -月 );
			}
			return result;
		}

		/// <summary>
		/// 日時形式で表示する際の書式を指定する形式で整えた結果を返す
		/// </summary>
		/// <param name="書式"></param>
		/// <returns></returns>
		[自分("を"), 動詞("整える", "書式")]
		public string へ整える( [へ]string 書式 )
		{
			return 整える( 書式 );
		}
		/// <summary>
		/// 日時形式で表示する際の書式を指定する形式で整えた結果を返す
		/// </summary>
		/// <param name="書式"></param>
		/// <returns></returns>
		[自分("を"), 動詞("整える", "書式")]
		public string 整える( [で]string 書式 )
		{
			// An invalid format string surfaces as a LanderoException, not a FormatException.
			try
			{
				return this.__data.ToString( 書式 );
			}
			catch ( Exception ex )
			{
				throw new LanderoException( ex );
			}
		}
		/// <summary>
		/// 日付部分を取得する
		/// </summary>
		[設定項目("日付")]
		public string 日付
		{
			get
			{
				// Short date pattern of the current culture, so the text varies by machine.
				return this.__data.ToShortDateString();
			}
		}

		/// <summary>
		/// 時刻部分を取得する
		/// </summary>
		[設定項目("時刻")]
		public string 時刻
		{
			get
			{
				return this.__data.ToLongTimeString();
			}
		}
		/// <summary>
		/// 年部分の取得
		/// </summary>
		[設定項目("年")]
		public int 年
		{
			get
			{
				return this.__data.Year;
			}
		}
		/// <summary>
		/// 月部分の取得
		/// </summary>
		[設定項目("月")]
		public int 月
		{
			get
			{
				return this.__data.Month;
			}
		}

		/// <summary>
		/// 日部分の取得
		/// </summary>
		[設定項目("日")]
		public int 日
		{
			get
			{
				return this.__data.Day;
			}
		}
		/// <summary>
		/// 時部分の取得
		/// </summary>
		[設定項目("時")]
		public int 時
		{
			get
			{
				return this.__data.Hour;
			}
		}
		/// <summary>
		/// 分部分の取得
		/// </summary>
		[設定項目("分")]
		public int 分
		{
			get
			{
				return this.__data.Minute;
			}
		}
		/// <summary>
		/// 秒部分の取得
		/// </summary>
		[設定項目("秒")]
		public int 秒
		{
			get
			{
				return this.__data.Second;
			}
		}

		/// <summary>
		/// ミリ秒部分の取得
		/// </summary>
		[設定項目("ミリ秒")]
		public long ミリ秒
		{
			get
			{
				return this.__data.Millisecond;
			}
		}

		/// <summary>
		/// 曜日を文字で取得
		/// </summary>
		[設定項目("曜日")]
		public string 曜日
		{
			get
			{
				// "dddd" is the full weekday name in the current culture.
				return this.__data.ToString("dddd");
			}
		}

		/// <summary>
		/// 積算カウント値を返す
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
		/// 日時の文字表現を返す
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
				// Convert.ToDateTime returns DateTime.MinValue for a null string.
				this.__data = Convert.ToDateTime( value );
			}
		}

		/// <summary>
		/// 翌日の日時形式を返す
		/// </summary>
		[設定項目("翌日")]
		public System.DateTime 翌日
		{
			get
			{
				return this.__data.AddDays( 1.0 );
			}
		}
		/// <summary>
		/// 前日の日時形式を返す
		/// </summary>
		[設定項目("前日")]
		public System.DateTime 前日
		{
			get
			{
				return this.__data.AddDays( -1.0 );
			}
		}
		/// <summary>
		/// 翌月の日時形式を返す
		/// </summary>
		[設定項目("翌月")]
		public System.DateTime 翌月
		{
			get
			{
				return this.__data.AddMonths( 1 );
			}
		}
		/// <summary>
		/// 前月の日時形式を返す
		/// </summary>
		[設定項目("前月")]
		public System.DateTime 前月
		{
			get
			{
				return this.__data.AddMonths( -1 );
			}
		}
		/// <summary>
		/// 翌年の年を返す
		/// </summary>
		[設定項目("翌年")]
		public int 翌年
		{
			get
			{
				// Only the year is returned, not a full date.
				return this.__data.AddYears( 1 ).Year;
			}
		}
		/// <summary>
		/// 前年の年を返す
		/// </summary>
		[設定項目("前年")]
		public int 前年
		{
			get
			{
				return this.__data.AddYears( -1 ).Year;
			}
		}
		/// <summary>
		/// UNIXの時間表記（秒単位）を返す
		/// </summary>
		[設定項目("UNIX時間")]
		public long UNIX時間
		{
			get
			{
				// A value of unspecified kind is treated as local time before conversion. The
				// seconds are truncated toward zero, so 1.9 s after the epoch gives 1.
				System.DateTime dt = this.__data.ToUniversalTime();
				System.TimeSpan span = dt - new System.DateTime( 1970, 1, 1, 0, 0, 0, 0 );
				return ( long )span.TotalSeconds;
			}
		}

		public bool ToManagedValue( Type managedType, out object result )
		{
			// IsAssignableFrom(null) is false, so a null request falls through to the raw
			// DateTime.
			if ( WKTypes.ILanderoValue.IsAssignableFrom( managedType ) )
			{
				result = this;
			}
			else if ( managedType == null || managedType == typeof( System.DateTime ) )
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
			System.DateTime target;
			if ( a is 日時形式 )
			{
				target = ( ( 日時形式 )a ).__data;
			}
			else
			{
				// Operands that are not dates are parsed from their text. Text that cannot be
				// parsed throws FormatException.
				target = System.DateTime.Parse( a.内容 );
			}
			switch ( b )
			{
				case OperatorTypes.Equal:
					return ( this.__data == target );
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
			// Comparison kinds not listed above always yield false.
			return false;
		}

		/// <summary>
		/// 日時型のオブジェクト
		/// </summary>
		public PType LanderoType
		{
			get
			{
				return PluginManager.GetLanderoType( typeof( 日時形式 ) );
			}
		}

		[除外]
		public PPrimitiveType PrimitiveType
		{
			get
			{
				return PPrimitiveType.DateTime;
			}
		}

		/// <summary>
		/// 日時の文字
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.__data.ToString();
		}
	}
}
