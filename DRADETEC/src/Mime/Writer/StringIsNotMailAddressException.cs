using System;

namespace DRADETEC.Writer
{
    /// <summary>
    /// 文字列がメールアドレスでない時に発生する例外を定義するクラス。
    /// This class defines the exception which occurs when a string is not mail address.
    /// </summary>
    public class StringIsNotMailAddressException : Exception
    {
        /// <summary>
        /// The constructor is internal, so only this assembly raises the exception; callers can
        /// only catch it.
        /// </summary>
        internal StringIsNotMailAddressException(string e) : base(e) { }

    }
} // DRADETEC.Writer
