/*
 * Exposes stack, queue and priority-queue objects to Landero scripts, with the script-facing
 * classes fixing elements to ILanderoValue and priority keys to long. The priority queue forwards
 * every operation to SortedQueue, which keeps one FIFO queue per priority inside a
 * SortedDictionary. Enqueue adds to the queue for its priority and creates that queue on first
 * use. Dequeue and peek look up the largest key, and a dequeue that empties a queue drops its key,
 * so no empty queue is left behind.
 */
using System;
using System.Collections.Generic;
using App.Delegates;
namespace Landero.CoreLibrary
{
    /// <summary>
    /// スタックのデータ構造を持ったオブジェクトです。
    /// </summary>
    [種類(DocUrl = "/core/stack.htm")]
    [説明("スタックのデータ構造を持ったオブジェクトです。")]
    public class スタック : スタック<ILanderoValue>
    {
    }


    /// <summary>
    /// キューのデータ構造を持ったオブジェクトです。
    /// </summary>
    [種類(DocUrl = "/core/queue.htm")]
    [説明("キューのデータ構造を持ったオブジェクトです。")]
    public class キュー : キュー<ILanderoValue>
    {
    }

    /// <summary>
    /// 優先度キューのデータ構造を持ったオブジェクトです。
    /// </summary>
    [種類(DocUrl = "/core/queue.htm")]
    [説明("優先度キューのデータ構造を持ったオブジェクトです。")]
    public class 優先度キュー : 優先度キュー<ILanderoValue>
    {
    }

    /// <summary>
    /// 優先度キューのデータ構造を持ったオブジェクトです。
    /// </summary>
    public class 優先度キュー<T> : 優先度キュー<long, T>
    {   
    }

    /// <summary>
    /// 優先度キューのデータ構造を持ったオブジェクトです。
    /// </summary>
    public class 優先度キュー<TKey, TValue> : ILanderoClass
    {
        SortedQueue<TKey, TValue> store = new SortedQueue<TKey, TValue>();
        /// <summary>
        /// 優先度キューの先頭にある内容を確認します。
        /// </summary>
        public TValue 先頭
        {
            // Throws InvalidOperationException when empty, unlike 取り出す, which returns default
            // instead.
            get => store.Peek2();
        }

        /// <summary>
        /// 優先度キューの全体の要素数を確認します。
        /// </summary>
        public int 要素数
        {
            // Summed over every priority's queue on each read, so the cost grows with the number
            // of distinct priorities.
            get => store.Count;
        }

        /// <summary>
        /// 優先度キューの全部の内容を取得します。
        /// </summary>
        public TValue[] 全要素
        {
            // Lists elements in the reverse of removal order: lowest priority first, and within
            // one priority the newest first.
            get => store.ToArray();
        }

        /// <summary>
        /// 優先度つけながら、優先度キューに要素を並ばせます。
        /// つけられた優先度は、値が大きければ大きいほど先に取り出されます。
        /// </summary>
        /// <param name="優先度">優先度を数値で表します。</param>
        /// <param name="内容">優先度キューに追加する要素を指定します。</param>
        [自分へ]
        [動詞("並ばせる")]
        public void 並ばせる([で] TKey 優先度, [を] TValue 内容)
        {
            store.Enqueue2(優先度, 内容);
        }

        /// <summary>
        /// 優先度つけながら、優先度キューに要素を入れます。
        /// つけられた優先度は、値が大きければ大きいほど先に取り出されます。
        /// </summary>
        /// <param name="優先度">優先度を数値で表します。</param>
        /// <param name="内容">優先度キューに追加する要素を指定します。</param>
        [自分へ]
        [動詞("入れる")]
        public void 入れる([で] TKey 優先度, [を] TValue 内容)
        {
            // Same behaviour as 並ばせる; the two verbs are aliases.
            store.Enqueue2(優先度, 内容);
        }

        /// <summary>
        /// 優先度キューの先頭にある要素を、優先度付き要素から取り出します。
        /// </summary>
        [自分から]
        [動詞("取り出す")]
        public TValue 取り出す()
        {
            // On an empty queue this returns default(TValue), which is null for reference types
            // and 0 for numbers, rather than throwing.
            return store.Dequeue2();
        }

        /// <summary>
        /// 優先度キュー内のすべてを消します。
        /// </summary>
        [自分を]
        [動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            store.Clear();
        }
    }
}
namespace App.Delegates{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Serves the largest key first, and elements that share a priority are served oldest first.
    /// </summary>
    internal class SortedQueue<T0, T1>
    {
        /// <summary>
        /// Dequeue2 keeps every key mapped to a non-empty queue, which Peek2 relies on.
        /// </summary>
        private readonly SortedDictionary<T0, Queue<T1>> QueuesMap;
        private readonly IComparer<T0> comparer;
        public int Count{
            get{
                int num = 0;
                foreach(KeyValuePair<T0, Queue<T1>> queuesMap in QueuesMap){
                    num += queuesMap.Value.Count;
                }
                return num;
            }
        }

        public SortedQueue(IComparer<T0> comparer = null)
        {
            QueuesMap = new SortedDictionary<T0, Queue<T1>>();
            this.comparer = comparer ?? Comparer<T0>.Default;
        }

        public void Enqueue2(T0 priority, T1 content)
        {
            if (!QueuesMap.ContainsKey(priority))
            {
                QueuesMap[priority] = new Queue<T1>(); // 優先度に対応するキューが存在しない場合は新規作成
            }
            QueuesMap[priority].Enqueue(content); // 対応するキューに要素を追加
        }

        public T1 Dequeue2()
        {
            if (QueuesMap.Count == 0) return default; // 優先度キューが空の場合はデフォルト値を返す

            T0 highestPriority = FindHighestPriority(comparer, QueuesMap); // 最も高い優先度を見つける
            T1 item = QueuesMap[highestPriority].Dequeue(); // 高優先度のキューから要素を取り出す

            if (QueuesMap[highestPriority].Count == 0) // 対応するキューが空になったら削除
            {
                QueuesMap.Remove(highestPriority);
            }

            return item; // 最も高い優先度の要素を返す
        }

        /// <summary>
        /// isFirstValue stays true throughout, so every key overwrites highprio and the result is
        /// the last key the SortedDictionary yields in ascending order, which is the largest. For
        /// keys added as 3, 10, 7, the loop visits 3, 7, 10 and returns 10. With no keys it would
        /// return default(T0), so callers check for emptiness first.
        /// </summary>
        private T0 FindHighestPriority(IComparer<T0> comparer, SortedDictionary<T0, Queue<T1>> QueuesMap)
        {
            bool isFirstValue = true;
            T0 highprio = default;

            foreach (T0 priority in QueuesMap.Keys)
            {
                if (isFirstValue == true) highprio = priority;
                else if (comparer.Compare(priority, highprio) > 0) // 大きいほうがよい
                {
                    highprio = priority;
                }
            }

            return highprio;
        }

        public T1 Peek2()
        {
            if (QueuesMap.Count == 0) throw new InvalidOperationException(Resources.StringTable.GJ()); // 優先度キューが空の場合は例外を投げる

            T0 highestPriority = FindHighestPriority(comparer, QueuesMap); // 最も高い優先度を見つける
            return QueuesMap[highestPriority].Peek(); // 高優先度のキューの先頭を返すだけで要素は取り出さない
        }

        internal void Clear(){
            QueuesMap.Clear();
        }

        internal T1[] ToArray(){
            T1[] r = new T1[Count];
            int i = 0;
            foreach(KeyValuePair<T0, Queue<T1>> queuesMap in QueuesMap){
                // i is moved past this priority's block first, and then the block is filled from
                // its end backwards. With priority 1 holding a,b and priority 5 holding c, the
                // first pass writes r[1]=a and r[0]=b, and the second writes r[2]=c, giving b,a,c,
                // the reverse of the dequeue order c,a,b.
                i += queuesMap.Value.Count;
                int j = 0;
                foreach(T1 value in queuesMap.Value){
                    r[i - j - 1] = value;
                    j++;
                }
            }

            return r;
        }
    }
}
