/*
 * Supplies comparers for sorting: strings by descending length, any type by the negated result of
 * another comparer, any type by a random key fixed per element the first time it is compared, and
 * strings by the katakana form from a KatakanaService that NormalizedComparer.Create takes from
 * the host or registers on it.
 */
using System;
using System.Collections.Generic;
using Landero;

namespace App.Delegates
{
    /// <summary>
    /// 文字列を長い順に並べる比較子です。
    /// </summary>
    internal class LengthDescendingComparer : IComparer<string>
    {
        internal static readonly LengthDescendingComparer Instance = new LengthDescendingComparer();

        private LengthDescendingComparer()
        {
        }

        public int Compare(string x, string y)
        {
            // A positive result puts x after y, so longer strings come first: x = "ab", y = "abcd"
            // gives 4 - 2 = 2.
            return y.Length - x.Length;
        }
    }

    /// <summary>
    /// 指定された比較子の結果を逆順にする比較子です。
    /// </summary>
    internal class ReverseComparer<T> : IComparer<T>
    {
        internal static ReverseComparer<T> Reversed = new ReverseComparer<T>(Comparer<T>.Default);

        private IComparer<T> inner;

        internal ReverseComparer(IComparer<T> inner)
        {
            this.inner = inner;
        }

        public int Compare(T x, T y)
        {
            // Negating flips the order; with Comparer<int>.Default, Compare(1, 2) gives -1,
            // returned as 1, so larger values sort first.
            return inner.Compare(x, y) * -1;
        }
    }

    /// <summary>
    /// 要素ごとに乱数を割り当て、その値で並べる比較子です。
    /// </summary>
    internal class FirstSeenOrderComparer<T> : IComparer<T>
    {
        private static Random random = new Random();

        /// <summary>
        /// Keys live as long as the comparer, so an element keeps its first random key for every
        /// later comparison; a new instance yields a new order.
        /// </summary>
        private Dictionary<T, int> keys = new Dictionary<T, int>();

        internal FirstSeenOrderComparer()
        {
        }

        public int Compare(T x, T y)
        {
            int left;
            if (!keys.TryGetValue(x, out left))
            {
                left = random.Next();
                keys.Add(x, left);
            }
            int right;
            if (!keys.TryGetValue(y, out right))
            {
                right = random.Next();
                keys.Add(y, right);
            }
            return left.CompareTo(right);
        }
    }

    /// <summary>
    /// カタカナに変換した読みで文字列を並べる比較子です。
    /// </summary>
    internal class NormalizedComparer : IComparer<string>
    {
        private KatakanaService service;
        private bool descending;

        private NormalizedComparer(KatakanaService service, bool descending)
        {
            this.service = service;
            this.descending = descending;
        }

        public int Compare(string x, string y)
        {
            string left = service.ToKatakana(x);
            string right = service.ToKatakana(y);
            int result = left.CompareTo(right);
            if (descending)
                result *= -1;
            return result;
        }

        /// <summary>
        /// Reuses the host's KatakanaService when one is registered, so comparers made from one
        /// host share it.
        /// </summary>
        internal static NormalizedComparer Create(IreHost host, bool descending)
        {
            KatakanaService service = host.GetSerivce<KatakanaService>();
            if (service == null)
            {
                service = new KatakanaService();
                host.AddService(service);
            }
            return new NormalizedComparer(service, descending);
        }
    }
}
