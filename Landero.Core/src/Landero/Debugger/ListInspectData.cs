using System.Collections.Generic;

namespace Landero.Debugger {
    /// <summary>
    /// デバッガの変数パネルに表示するリスト情報を表します。
    /// </summary>
    public class ListInspectData : IInspectData {
        /// <summary>
        /// パネルに表示される名前
        /// </summary>
        public string Name;
        /// <summary>
        /// パネル下階層に表示される名前と値のリスト
        /// </summary>
        public readonly ICollection<IInspectData> Data;
        /// <summary>
        /// リスト情報を表す ListInspectData を初期化します。
        /// </summary>
        /// <param name="name">パネルに表示される名前</param>
        /// <param name="data">IInspectData 情報の一覧</param>
        public ListInspectData(string name, ICollection<IInspectData> data) : this(name) {
            // The collection is kept by reference, not copied, so later changes by the caller
            // appear in the panel.
            Data = data;
        }
        /// <summary>
        /// リスト情報を表す ListInspectData を初期化します。
        /// </summary>
        /// <param name="name">パネルに表示される名前</param>
        /// <param name="data">配列として扱われる IInspectData 情報</param>
        public ListInspectData(string name, IInspectData data) : this(name) {
            // Wraps a single item in a one-element array so Data is always a collection; the array
            // is fixed-size, so adding to Data fails.
            Data = new IInspectData[] { data };
        }
        /// <summary>
        /// リスト情報を表す ListInspectData を初期化します。
        /// </summary>
        /// <param name="name">パネルに表示される名前</param>
        private ListInspectData(string name) {
            // Private and shared by both constructors, so Name is always set before Data.
            Name = name;
        }
    }
}
