using System.Collections.Generic;

namespace App.Delegates
{
    /// <summary>
    /// 識別名を、全角・半角の違いと英字の大文字・小文字の違いを無視して比べます。
    /// </summary>
    internal sealed class NamingComparer : IEqualityComparer<string>
    {
        internal static readonly NamingComparer Default = new NamingComparer();

        private NamingComparer()
        {
        }

        /// <summary>
        /// Full-width ASCII forms (！ to ～) become their half-width forms, then letters are
        /// upper-cased.
        /// </summary>
        internal static char ToNarrowUpper(char ch)
        {
            if ('！' <= ch && ch <= '～')
            {
                ch = (char)(ch - '！' + '!');
            }
            return char.ToUpperInvariant(ch);
        }

        public bool Equals(string x, string y)
        {
            if (x == null || y == null)
            {
                return x == y;
            }
            if (x.Length != y.Length)
            {
                return false;
            }
            for (int i = 0; i < x.Length; i++)
            {
                if (ToNarrowUpper(x[i]) != ToNarrowUpper(y[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public int GetHashCode(string text)
        {
            int hash = 0;
            foreach (char ch in text)
            {
                hash = hash * 31 + ToNarrowUpper(ch);
            }
            return hash;
        }
    }
}
