using System;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	/// <summary> Landero Framework Core の数学用クラスです。</summary>
	[種類(DocUrl = "/core/math.htm")]
	public class 基本数学計算 : ILanderoGlobalClass
	{
		/// <summary>
		/// Created lazily on first use and shared by every 乱数 overload.
		/// </summary>
		private Random _randomCreater;

		#region 和
		/// <summary>
		/// 指定した値1と値2の和を返します。
		/// </summary>
		/// <example>
		/// らに 5 と 6 の和を求める。
		/// </example>
		/// <param name="値1">1つ目の値。</param>
		/// <param name="値2">2つ目の値。</param>
		/// <returns>値1と値2の和の値。</returns>
		[名詞手順("和")]
		public double 和([と]double 値1, [既定]double 値2)
		{
			return 値1 + 値2;
		}
		#endregion


		#region 足す
		/// <summary>
		/// 指定した変数名の値に指定した値を足します。
		/// </summary>
		/// <param name="値">足す値。</param>
		/// <param name="変数名">変数名。</param>
		/// <returns>足した後の値。</returns>
		/// <example>
		/// らの3を足す。
		/// </example>
		[動詞("足す")]
		public double 足す([を]double 値, [へ]PVariableName 変数名)
		{
			// The value is read, added to and written back to the variable; the new value is also
			// returned.
			double result = 変数名.GetValue<double>() + 値;
			SetNumber(変数名, result);
			return result;
		}

		/// <summary>
		/// 指定した値1に指定した値2を足します。
		/// </summary>
		/// <param name="値1">足される値。</param>
		/// <param name="値2">足す値。</param>
		/// <returns>足した後の値。</returns>
		[動詞("足す")]
		public double 足す([と]double 値1, [を]double 値2)
		{
			double result = 値1 + 値2;
			return result;
		}
		#endregion


		#region 増やす
		/// <summary>
		/// 指定した変数名の値を指定した値分増やします。
		/// </summary>
		/// <param name="値">増加値。省略した場合は1となります。</param>
		/// <param name="変数名">変数名。</param>
		/// <returns>増やした後の値を返します。</returns>
		/// <example>
		/// らに「らず」を増やす。
		/// </example>
		/// <example>
		/// らにだけ「らず」を増やす。
		/// </example>
		/// <example>
		/// らに 5 だけ「らず」を増やす。
		/// </example>
		[動詞("増やす", よみ = "ふやす")]
		public double 増やす([だけ][省略(1d)]double 値, [を]PVariableName 変数名)
		{
			double result = 変数名.GetValue<double>() + 値;
			SetNumber(変数名, result);
			return result;
		}
		#endregion

		#region 減らす
		/// <summary>
		/// 指定した変数名の値を指定した値分減らします。
		/// </summary>
		/// <param name="値">減算値。</param>
		/// <param name="変数名">変数名。</param>
		/// <returns>減らした後の値を返します。</returns>
		/// <example>
		/// らに「等」を減らす。
		/// </example>
		/// <example>
		/// らにだけ「等」を減らす。
		/// </example>
		[動詞("減らす", よみ = "へらす")]
		public double 減らす([だけ][省略(1d)]double 値, [を]PVariableName 変数名)
		{
			double result = 変数名.GetValue<double>() - 値;
			SetNumber(変数名, result);
			return result;
		}
		#endregion

		/// <summary>
		/// The result goes back in the variable's own number kind (「数は、1 / 数を3だけ増やす」 keeps 数 an 整数, 「Aは、1.5」 keeps A a 浮動小数); a fraction in a whole kind (「数を0.5だけ増やす」), or a variable holding no number, gets a 倍浮動小数.
		/// </summary>
		static void SetNumber(PVariableName 変数名, double result)
		{
			var current = 変数名.GetValue<ILanderoValue>() as 数値;
			object own;
			if (current != null && (own = current.ManagedObject) != null && (result == Math.Floor(result) || !(own is int || own is long || own is short)))
			{
				変数名.SetValue(Convert.ChangeType(result, own.GetType()));
				return;
			}
			変数名.SetValue(result);
		}

		/// <summary> 指定した値1と値2の差を返します。 </summary>
		/// <param name="値1">1つ目の値。</param>
		/// <param name="値2">2つ目の値。</param>
		/// <returns>値1と値2の差の値。</returns>
		[名詞手順("差")]
		public double 差([と]double 値1, [既定]double 値2)
		{
			// Returns the absolute difference: 3 and 5 give 2, and so do 5 and 3.
			if (値1 > 値2)
			{
				return 値1 - 値2;
			}
			else
			{
				return 値2 - 値1;
			}
		}

		#region 引く
		/// <summary> 指定した変数名の値に指定した値を引きます。 </summary>
		/// <param name="値">引く値。</param>
		/// <param name="変数名">変数名。</param>
		/// <returns>引いた後の値を返します。</returns>
		/// <example>
		/// らから3を引く。
		/// </example>
		[動詞("引く")]
		public double 引く([から]PVariableName 変数名, [を]double 値)
		{
			double result = 変数名.GetValue<double>() - 値;
			SetNumber(変数名, result);
			return result;
		}

		/// <summary> 指定した変数名の値から指定した値を引いたものを返します。 </summary>
		/// <param name="値1">引かれる値。</param>
		/// <param name="値2">引く値。</param>
		/// <example>
		/// 「8」から6を引いたもの
		/// </example>
		/// <returns>値1から値2を引いたものの値です</returns>
		[動詞("引いたもの", 固定 = true)]
		public double 引いたもの([から]double 値1, [を]double 値2)
		{
			double result = 値1 - 値2;
			return result;
		}


		#endregion

		/// <summary> 指定した値1と値2の積を返します。 </summary>
		/// <param name="値1">1つ目の値。</param>
		/// <param name="値2">2つ目の値。</param>
		/// <returns>値1と値2の積の値。</returns>
		[名詞手順("積")]
		public double 積([と]double 値1, [既定]double 値2)
		{
			return 値1 * 値2;
		}

		#region 掛ける
		/// <summary>
		/// 指定した値に指定した値を掛けます。
		/// </summary>
		/// <param name="値1">掛ける値1。</param>
		/// <param name="値2">掛ける値2。</param>
		/// <returns>掛けた後の値。</returns>
		[動詞("掛ける")]
		public double 掛ける([助詞("と", "に", "へ")]double 値1, [を]double 値2)
		{
			double result = 値1 * 値2;
			return result;
		}
		#endregion

		/// <summary> 指定した値1と値2の商を返します。 </summary>
		/// <param name="値1">1つ目の値。</param>
		/// <param name="値2">2つ目の値。</param>
		/// <returns>値1と値2の商の値。</returns>
		[名詞手順("商")]
		public double 商([と]double 値1, [既定]double 値2)
		{
			// This is double division, so dividing by 0 gives Infinity or NaN instead of throwing
			// an exception.
			return 値1 / 値2;
		}

		#region 割る
		/// <summary>
		/// 指定した値を指定した値で割ります。
		/// </summary>
		/// <param name="値1">割られる値。</param>
		/// <param name="値2">割る値。</param>
		/// <returns>割った後の値。</returns>
		[動詞("割った")]
		public double 割った([を]double 値1, [で]double 値2)
		{
			double result = 値1 / 値2;
			return result;
		}
		#endregion

		#region 割った剰り
		/// <summary>
		/// 指定した値1を指定した値2で割った剰りを求めます。
		/// </summary>
		/// <param name="値1">割られる値。</param>
		/// <param name="値2">割る値。</param>
		/// <returns>割った剰りの値。</returns>
		/// <example>
		/// 「７」で「２」を割った剰りを求める手順
		/// </example>
		[名詞手順("割った剰り", "割った余り", "割ったあまり")]
		public double 割った剰り([を]decimal 値1, [で]decimal 値2)
		{
			// Counted in decimal, so a whole number past 2^53 keeps its last digits (9007199254740993 and 2 give 1) and a
			// fraction its part (7.5 and 2 give 1.5); the sign is the dividend's: -7 and 2 give -1.
			if (値2 == 0)
			{
				// Dividing by zero is reported to the script as a LanderoException.
				throw new LanderoException(new DivideByZeroException().Message);
			}
			return (double)(値1 % 値2);
		}
		#endregion

		#region 剰余
		/// <summary>
		/// 値1を値2で割ったあまりを求めます。
		/// </summary>
		/// <param name="値1">剰余が行われる値。</param>
		/// <param name="値2">剰余し余りが求められる値。</param>
		/// <returns>入力値を除した剰余を表す値。</returns>
		[手順("剰余")]
		public double 剰余([助詞("に対する")]int 値1, [既定]int 値2)
		{
			// The int operands are computed with the C# % operator, so a divisor of 0 throws
			// DivideByZeroException.
			return 値1 % 値2;
		}

		/// <summary>
		/// 指定した値1を指定した値2で剰余演算を行います。
		/// </summary>
		/// <param name="値1">剰余演算される値。</param>
		/// <param name="値2">剰余演算を行う値。</param>
		/// <returns>剰余演算後の値。</returns>
		[動詞("剰余演算")]
		public double 剰余演算([を]double 値1, [で]double 値2)
		{
			double result;
			try
			{
				// IEEERemainder rounds the quotient to the nearest integer: 7 and 2 give -1, not
				// 1. A divisor of 0 gives NaN and does not throw.
				result = Math.IEEERemainder(値1, 値2);
			}
			catch (DivideByZeroException e)
			{
				throw new LanderoException(e.Message);
			}

			return result;
		}
		#endregion

		#region ラジアンサイン
		/// <summary>
		/// 三角関数のSinを計算します。
		/// </summary>
		/// <param name="ラジアン値">ラジアン値。</param>
		/// <returns>サイン値。</returns>
		[名詞手順("RSIN", "ラジアンサイン")]
		public double ラジアンサイン([既定]double ラジアン値)
		{
			return Math.Sin(ラジアン値);
		}
		#endregion

		#region サイン
		/// <summary>
		/// 角度からSinを計算します。
		/// </summary>
		/// <param name="角度">角度。</param>
		/// <returns>サイン値。</returns>
		/// <example>
		/// 「サイン」度を計算する手順
		/// </example>
		[名詞手順("SIN", "サイン")]
		public double サイン([既定]double 角度)
		{
			// Degrees are multiplied by π/180. For example, 30 gives sin(0.5236), which is 0.5.
			return Math.Sin(角度 * degreeToRadian);
		}

		/// <summary>
		/// 指定された度の値のサイン値です。
		/// </summary>
		/// <param name="角度">度の値。</param>
		/// <returns>角度のサイン値を返します。</returns>
		/// <example>
		/// 「サイン」度を計算する手順
		/// </example>
		[名詞手順("SIN", "サイン")]
		public double 度サイン([助数詞("度")]double 角度)
		{
			return Math.Sin(角度 * degreeToRadian);
		}
		#endregion

		#region ラジアンコサイン
		/// <summary>
		/// 三角関数のCosを計算します。
		/// </summary>
		/// <param name="ラジアン値">ラジアン値。</param>
		/// <returns>コサイン値。</returns>
		[名詞手順("RCOS", "ラジアンコサイン")]
		public double ラジアンコサイン([既定]double ラジアン値)
		{
			return Math.Cos(ラジアン値);
		}
		#endregion

		#region コサイン
		/// <summary>
		/// 角度からCosを計算します。
		/// </summary>
		/// <param name="角度">角度。</param>
		/// <returns>コサイン値。</returns>
		/// <example>
		/// 「コサイン」度を計算する手順
		/// </example>
		[名詞手順("COS", "コサイン")]
		public double コサイン([既定]double 角度)
		{
			return Math.Cos(角度 * degreeToRadian);
		}

		/// <summary>
		/// 角度からCosを計算します。
		/// </summary>
		/// <param name="角度">角度。</param>
		/// <returns>コサイン値。</returns>
		/// <example>
		/// 「コサイン」度を計算する手順
		/// </example>
		[名詞手順("コサイン", "COS")]
		public double 度コサイン([助数詞("度")]double 角度)
		{
			return Math.Cos(角度 * degreeToRadian);
		}
		#endregion

		#region ラジアンタンジェント
		/// <summary>
		/// 三角関数のTanを計算します。
		/// </summary>
		/// <param name="ラジアン値">ラジアン値。</param>
		/// <returns>タンジェント値。</returns>
		[名詞手順("ラジアンタンジェント", "RTAN")]
		public double ラジアンタンジェント([既定]double ラジアン値)
		{
			return Math.Tan(ラジアン値);
		}
		#endregion

		#region タンジェント
		/// <summary>
		/// 角度からTanを計算します。
		/// </summary>
		/// <param name="角度">角度。</param>
		/// <returns>タンジェント値。</returns>
		/// <example>
		/// 「タンジェント」度を計算する手順
		/// </example>
		[名詞手順("タンジェント", "TAN")]
		public double タンジェント([既定]double 角度)
		{
			return Math.Tan(角度 * degreeToRadian);
		}

		/// <summary>
		/// 角度からTanを計算します。
		/// </summary>
		/// <param name="角度">角度。</param>
		/// <returns>タンジェント値。</returns>     
		/// <example>
		/// 「タンジェント」度を計算する手順
		/// </example>
		[名詞手順("タンジェント", "TAN")]
		public double 度タンジェント([助数詞("度")]double 角度)
		{
			return Math.Tan(角度 * degreeToRadian);
		}
		#endregion

		#region ラジアンアークサイン
		///<summary>
		/// 三角関数の逆サインを計算します。
		///</summary>
		///<param name="ラジアン値">ラジアン値。</param>
		///<returns>アークサイン値。</returns>
		[名詞手順("アークサイン", "ASIN")]
		public double ラジアンアークサイン([既定]double ラジアン値)
		{
			return Math.Asin(ラジアン値);
		}
		#endregion

		#region アークサイン
		///<summary>
		/// 角度から逆Sinを計算します。
		///</summary>
		///<param name="角度">角度。</param>
		///<returns>アークサイン値。</returns>
		///<example>
		/// 「アークサイン」度を計算する手順
		///</example>
		[名詞手順("アークサイン", "ASIN")]
		public double アークサイン([助数詞("度")]double 角度)
		{
			// The input is converted from degrees to radians before Asin, and the result is in
			// radians.
			return Math.Asin(角度 * degreeToRadian);
		}
		#endregion

		#region ラジアンアークコサイン
		///<summary>
		/// 三角関数の逆Cosを計算します。
		///</summary>
		///<param name="ラジアン値">ラジアン値。</param>
		///<returns>アークコサイン値。</returns>
		[名詞手順("アークコサイン", "ACOS")]
		public double ラジアンアークコサイン([既定]double ラジアン値)
		{
			return Math.Acos(ラジアン値);
		}
		#endregion

		#region アークコサイン
		///<summary>
		/// 角度から逆Cosを計算します。
		///</summary>
		///<param name="角度">角度。</param>
		///<returns>アークコサイン値。</returns>
		///<example>
		/// 「アークコサイン」度を計算する手順
		///</example>
		[名詞手順("アークコサイン", "ACOS")]
		public double アークコサイン([助数詞("度")]double 角度)
		{
			return Math.Acos(角度 * degreeToRadian);
		}
		#endregion

		#region ラジアンアークタンジェント
		///<summary>
		/// 三角関数の逆Tanを計算します。
		///</summary>
		///<param name="ラジアン値">ラジアン値。</param>
		///<returns>アークタンジェント値。</returns>
		[名詞手順("アークタンジェント", "ATAN")]
		public double ラジアンアークタンジェント([既定]double ラジアン値)
		{
			return Math.Atan(ラジアン値);
		}
		#endregion

		#region アークタンジェント
		///<summary>
		/// 角度から逆Tanを計算します。
		///</summary>
		///<param name="角度">角度。</param>
		///<returns>アークタンジェント値。</returns>
		///<example>
		/// 「アークタンジェント」度を計算する手順
		///</example>
		[名詞手順("アークタンジェント", "ATAN")]
		public double アークタンジェント([助数詞("度")]double 角度)
		{
			return Math.Atan(角度 * degreeToRadian);
		}
		#endregion

		#region 自然対数乗
		///<summary>
		/// 指数関数を求めます。
		///</summary>
		///<param name="値">求める値。</param>
		///<returns>指数関数を求めた値。</returns>
		[名詞手順()]
		public double 自然対数乗([既定]double 値)
		{
			return Math.Exp(値);
		}
		#endregion

		#region 絶対値
		///<summary>
		/// 値の絶対値を求めます。
		///</summary>
		///<param name="値">求める値。</param>
		///<returns>値の絶対値。</returns>
		[名詞手順()]
		public double 絶対値([既定]double 値)
		{
			return Math.Abs(値);
		}
		#endregion

		#region 整数
		///<summary>
		/// 指定した値に最も近い整数に丸めた値を返します。
		///</summary>
		///<param name="値">求める値。</param>
		///<returns>整数に丸めた値。</returns>
		[名詞手順()]
		public int 整数([既定]double 値)
		{
			// Convert.ToInt32 rounds to even at the halfway point: 2.5 gives 2 and 3.5 gives 4.
			// Values outside the int range throw OverflowException.
			return Convert.ToInt32(値);
		}
		#endregion

		#region 平方根
		///<summary>
		/// 指定した値の平方根を返します。
		///</summary>
		///<param name="値">求める値。</param>
		///<returns>値の平方根。</returns>
		[名詞手順()]
		public double 平方根([既定]double 値)
		{
			return Math.Sqrt(値);
		}
		#endregion

		#region 切り上げる
		///<summary>
		/// 指定した値以上の最小の整数に切り上げます。
		///</summary>
		///<param name="値">切り上げる値。</param>
		///<returns>値以上の最小の整数。</returns>
		[動詞("切り上げる")]
		public double 切り上げる([を]double 値)
		{
			return Math.Ceiling(値);
		}
		#endregion

		#region 対数
		[名詞手順("対数", "ログ")]
		public double 対数([で]double 底, [既定]double 値)
		{
			// Math.Log takes the value first and the base second: a base of 2 and a value of 8
			// give 3.
			return Math.Log(値, 底);
		}

		[名詞手順()]
		public double ラジアン([既定]double 角度)
		{
			// The constant is π/180, the same as degreeToRadian.
			return 0.017453292519943295 * 角度;
		}
		#endregion

		#region 円周率
		///<summary>円周率</summary>
		[設定項目("円周率", "π")]
		public double 円周率
		{
			get { return Math.PI; }
		}
		#endregion

		#region 乱数
		[名詞手順()]
		public int 乱数([既定]範囲型 範囲)
		{
			if (this._randomCreater == null)
			{
				this._randomCreater = new Random();
			}
			// Next excludes its upper bound, so adding 1 makes the end of the range inclusive. For
			// example, 1 to 6 gives values from 1 through 6.
			return this._randomCreater.Next(範囲.開始値, 範囲.終了値 + 1);
		}

		[名詞手順()]
		public int 乱数([既定]int 最大値)
		{
			if (this._randomCreater == null)
			{
				this._randomCreater = new Random();
			}
			// The result runs from 0 to 最大値 - 1. A negative maximum throws
			// ArgumentOutOfRangeException.
			return this._randomCreater.Next(最大値);
		}

		[名詞手順()]
		public int 乱数([から]int 開始, [まで]int 終了, [省略()][既定]int 最大値)
		{
			if (this._randomCreater == null)
			{
				this._randomCreater = new Random();
			}
			return this._randomCreater.Next(開始, 終了 + 1);
		}
		#endregion

		/// <summary> 指定された値を、指定された桁で四捨五入します。 </summary>
		/// <param name="値">四捨五入する値。</param>
		/// <param name="桁">四捨五入する桁位置。</param>
		/// <returns>四捨五入した値。</returns>
		[手順]
		public double 四捨五入する([を]double 値, [で][省略()]int 桁)
		{
			double result, kai;

			// Adding ±0.5 and dropping the fraction rounds halves away from zero: 2.5 gives 3,
			// -2.5 gives -3 and -2.4 gives -2.
			if (値 < 0) kai = -0.5;
			else kai = 0.5;

			if (桁 != 0)
			{
				// 桁 is the power of ten rounded to. A value of 1234 with 桁 2 is scaled to 12.34,
				// rounded to 12, and scaled back to 1200. Scaled in decimal, so that 1.005 with 桁 -2
				// is 100.5 (in double 100.49999999999999, rounded down to 1).
				decimal scale = (decimal)Math.Pow(10, 桁 * -1d);
				result = (double)(Math.Truncate((decimal)値 * scale + (decimal)kai) / scale);
			}
			else
			{
				result = Math.Truncate(値 + kai);
			}

			return result;
		}

		/// <summary> 十六進数などに変換します。 </summary>
		/// <param name="値">変換する値。</param>
		/// <returns>変換した値。</returns>
		[動詞]
		public string 進数変換する([を]int 値, [助詞("進数")] int level)
		{
			// Convert.ToString accepts only the bases 2, 8, 10 and 16; any other base throws
			// ArgumentException.
			return Convert.ToString(値, level);
		}
		[名詞手順()]
		public long 十進数([既定]string 値, [省略(), から]PLiteral from)
		{
			string literalName = (string)from;
			if (literalName == "二進数")
			{
				return Convert.ToInt32(値, 2);
			}
			// The &h and 0x prefixes are removed, then the rest is parsed as hexadecimal.
			if (値.StartsWith("&h", StringComparison.CurrentCultureIgnoreCase))
			{
				値 = 値.Substring(2);
			}
			else if (値.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
			{
				値 = 値.Substring(2);
			}
			else if (値.StartsWith("-") || 値.StartsWith("－"))
			{
				throw new LanderoException("マイナスを指定することはできません。");
			}
			return Convert.ToInt64(値, 16);
		}


		[名詞手順()]
		public string 二進数([既定]int 値)
		{
			return Convert.ToString(値, 2);
		}
		[名詞手順()]
		public string 十六進数([既定]long 値)
		{
			return 値.ToString("X");
		}




		/// <summary> 指定された値を指定された桁で切り捨てます。 </summary>
		/// <param name="値">切り捨てる値。</param>
		/// <param name="桁">切り捨てる桁位置。</param>
		[手順]
		public double 切り捨てる([を]double 値, [省略()][助詞("桁")] int 桁)
		{
			double result;
			if (桁 != 0)
			{
				// 桁 counts decimal places here, the opposite of 四捨五入する. For example, 1.279 with 桁
				// 2 gives 1.27. Floor moves negative values toward minus infinity. Scaled in decimal,
				// so that 0.29 with 桁 2 is 29 (in double 28.999999999999996, cut to 0.28).
				decimal scale = (decimal)Math.Pow(10, 桁);
				result = (double)(Math.Floor((decimal)値 * scale) / scale);
			}
			else
			{
				result = Math.Floor(値);
			}

			return result;
		}

		/// <summary> 指定された真偽値を逆転させて返します。 </summary>
		/// <param name="値">逆転させる値。</param>
		/// <returns>もとの値が真の場合は偽、偽なら真になります。</returns>
		[名詞手順()]
		public bool 逆([既定]bool 値)
		{
			return !値;
		}


		/// <summary>
		/// 左に指定された値ビット左シフトします。
		/// </summary>
		/// <param name="値1">左シフトする値。</param>
		/// <param name="値2">指定された値シフトします。</param>
		/// <returns>左シフトした結果の値。</returns>
		[名詞手順]
		public long 左シフト([を]long 値1, [だけ]int 値2)
		{
			// For long values only the low 6 bits of the shift count are used, so a shift of 64
			// leaves the value unchanged.
			return 値1 << 値2;
		}

		/// <summary>
		/// 左辺にあるの値を右に指定された値ビット右シフトします。
		/// </summary>
		/// <param name="値1">右シフトする値。</param>
		/// <param name="値2">指定された値シフトします。</param>
		/// <returns>右シフトした結果の値。</returns>
		[名詞手順]
		public long 右シフト([を]long 値1, [だけ]int 値2)
		{
			// An arithmetic shift, so the sign bit is copied in from the left.
			return 値1 >> 値2;
		}

		/// <summary> ビットごとの論理積です。 </summary>
		/// <param name="値1">ビットごとの論理積を行う値。</param>
		/// <param name="値2">ビットごとの論理積を行う値。</param>
		/// <returns>ビットごと論理積の値。</returns>
		[名詞手順]
		public int 論理積([と]int 値1, [既定]int 値2)
		{
			return 値1 & 値2;
		}

		/// <summary> ビットごとの論理和です。 </summary>
		/// <param name="値1">ビットごとの論理和を行う値。</param>
		/// <param name="値2">ビットごとの論理和を行う値。</param>
		/// <returns>ビットごと論理和の値。</returns>
		[名詞手順]
		public int 論理和([と]int 値1, [既定]int 値2)
		{
			return 値1 | 値2;
		}

		/// <summary> ビットごとの排他的論理和です。 </summary>
		/// <param name="値1">ビットごとの排他的論理和を行う値。</param>
		/// <param name="値2">ビットごとの排他的論理和を行う値。</param>
		/// <returns>ビットごと排他的論理和の値。</returns>
		[名詞手順]
		public int 排他的論理和([と]int 値1, [既定]int 値2)
		{
			return 値1 ^ 値2;
		}

		/// <summary> 指定された値1と値2を比較して一致するか判定します。 </summary>
		/// <param name="値">値1。</param>
		/// <param name="値2">値2。</param>
		/// <returns>値1と値2が一致するならtrue。</returns>
		[手順]
		public bool 等しい([へ]ILanderoValue 値, [が]ILanderoValue 値2)
		{
			return PConverter.Compare(値, 値2, CompareTypes.Equal);
		}

		/// <summary> 指定された値が正の値かどうかを判定します。 </summary>
		/// <param name="値">判定する値。</param>
		/// <returns>正である場合は値true。</returns>
		[手順]
		public bool 正である([が]int 値)
		{
			return 値 > 0;
		}

		/// <summary> 指定された値が負の値かどうかを判定します。 </summary>
		/// <param name="値">判定する値。</param>
		/// <returns>負である場合はtrue。</returns>
		[手順]
		public bool 負である([が]int 値)
		{
			return 値 < 0;
		}

		[手順("若い")]
		public bool 若い([が]string 値1, [助詞("より")]string 値2)
		{
			// The comparison is culture-sensitive. A null 値1 throws NullReferenceException.
			return 値1.CompareTo(値2) < 0;
		}

		[手順("若くない")]
		public bool 若くない([が]string 値1, [助詞("より")]string 値2)
		{
			return 値1.CompareTo(値2) > 0;
		}

		/// <summary>
		/// Degrees to radians, π/180.
		/// </summary>
		private static double degreeToRadian = 0.017453292519943295;
	}
}
