/*
 * Gives scripts global date and time helpers: parsing text into formatted date or time strings or
 * DateTime values, and properties for today, neighbouring days, months and years. Parsing and
 * formatting follow the current culture. Each property reads DateTime.Now separately, so two reads
 * taken around midnight can disagree.
 */
using System;
using Landero.CoreLibrary;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Landero語の「日付時刻関連操作」種類を提供する
    /// </summary>
    [種類("日付時刻関連操作", DocUrl = "/core/global_datetime.htm")]
    public class 日付時刻関連操作 : ILanderoGlobalClass
    {
        [名詞手順]
        public static string 日付形式([既定] string 文字列)
        {
            // Any parse failure is replaced by a LanderoException with a localized message, so the
            // original exception type is lost.
            try
            {
                DateTime t = DateTime.Parse(文字列);
                return t.ToLongDateString();
            }
            catch (Exception)
            {
                throw new LanderoException(Resources.StringTable.DateParseErrorMessage());
            }
        }

        [名詞手順]
        public static string 時間形式([既定] string 文字列)
        {
            // Unlike 日付形式, a parse failure here surfaces as the framework's own exception.
            return DateTime.Parse(文字列).ToLongTimeString();
        }

        [動詞("日時形式化")]
        public static DateTime 日時形式化([を] string 文字列)
        {
            DateTime dt;
            // TryParse avoids an exception on bad input, and the error message that follows ends
            // with the offending text.
            if (DateTime.TryParse(文字列, out dt))
                return dt;

            throw new LanderoException(Resources.StringTable.DateTimeParseErrorMessage() + 文字列);
        }
        [設定項目("日付")]
        public static string 日付
        {
            // Short date format, while 時刻 uses the long time format.
            get { return DateTime.Now.ToShortDateString(); }
        }

        [設定項目("時刻", "時間")]
        public static string 時刻
        {
            get { return DateTime.Now.ToLongTimeString(); }
        }

        [設定項目("今", "今日")]
        public static DateTime 今日
        {
            get { return DateTime.Now; }
        }
        [設定項目("明日")]
        public static DateTime 明日
        {
            // Keeps the current time of day, e.g. 15:30 today gives 15:30 tomorrow.
            get { return DateTime.Now.AddDays(1); }
        }
        [設定項目("明後日")]
        public static DateTime 明後日
        {
            get { return DateTime.Now.AddDays(2); }
        }
        [設定項目("昨日")]
        public static DateTime 昨日
        {
            get { return DateTime.Now.AddDays(-1); }
        }
        [設定項目("今月")]
        public static int 今月
        {
            get { return DateTime.Now.Month; }
        }

        [設定項目("来月")]
        public static int 来月
        {
            // Only the month number is returned, so in December this gives 1, not 13.
            get { return DateTime.Now.AddMonths(1).Month; }
        }
        [設定項目("先月")]
        public static int 先月
        {
            // In January this gives 12 from the previous year.
            get { return DateTime.Now.AddMonths(-1).Month; }
        }

        [設定項目("今年")]
        public static int 今年
        {
            get { return DateTime.Now.Year; }
        }

        [設定項目("来年")]
        public static int 来年
        {
            get { return DateTime.Now.AddYears(1).Year; }
        }

        [設定項目("去年", "昨年")]
        public static int 去年
        {
            // Only the year number is kept, e.g. 2023 while the current year is 2024.
            get { return DateTime.Now.AddYears(-1).Year; }
        }
    }
}
