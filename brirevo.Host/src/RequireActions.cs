using System;

namespace Landero {
	/// <summary>
	/// 最低限必要な危険レベルする。
	/// </summary>
	[Flags]
	public enum RequireActions {
		/// <summary>
		/// 規制なし。
		/// </summary>
		None = 0,
		/// <summary>
		/// システムファイルの読み書き。
		/// </summary>
		SystemFileAccess = 1,
		/// <summary>
		/// システムリソースの乗っ取り。
		/// </summary>
		SystemControl = 2,
		/// <summary>
		/// 外部拡張式の利用。
		/// </summary>
		UseExtention = 4,
		/// <summary>
		/// インターネット接続。
		/// </summary>
		NetworkAccess = 8,
		/// <summary>
		/// 外部プログラムの実行。
		/// </summary>
		LaunchProgram = 16,
		/// <summary>
		/// 全ての操作。
		/// </summary>
		All = SystemFileAccess | SystemControl | UseExtention | NetworkAccess | LaunchProgram,
		/// <summary>
		/// どれか（All と同じ）。
		/// </summary>
		Any = All,
		/// <summary>
		/// インターネット接続（NetworkAccess と同じ）。
		/// </summary>
		インターネットアクセス = NetworkAccess,
		/// <summary>
		/// 接続（NetworkAccess と同じ）。
		/// </summary>
		Connect = NetworkAccess,
		/// <summary>
		/// ウェブ接続（NetworkAccess と同じ）。
		/// </summary>
		Web = NetworkAccess,
		/// <summary>
		/// ネットワークへの問い合わせ（NetworkAccess と同じ）。
		/// </summary>
		クエリ実行時 = NetworkAccess,
		/// <summary>
		/// 外部との通信を伴う操作（NetworkAccess と同じ）。
		/// </summary>
		Action = NetworkAccess,
		/// <summary>
		/// ファイルへの書込み（SystemFileAccess と同じ）。
		/// </summary>
		ファイルへの書込み = SystemFileAccess,
		/// <summary>
		/// ドライブの情報を見ること（SystemFileAccess と同じ）。
		/// </summary>
		ドライブを見ること = SystemFileAccess,
		/// <summary>
		/// システムの情報の取得（SystemFileAccess と同じ）。
		/// </summary>
		Get = SystemFileAccess,
		/// <summary>
		/// ショートカットの読み書き（SystemFileAccess と同じ）。
		/// </summary>
		CanNotExpandTouten = SystemFileAccess,
		/// <summary>
		/// システムの制御（SystemControl と同じ）。
		/// </summary>
		実行制限の完了で次へ = SystemControl,
		/// <summary>
		/// 外部の API の利用（UseExtention と同じ）。
		/// </summary>
		InnerAPI = UseExtention,
		/// <summary>
		/// 外部のコンポーネントの生成（UseExtention と同じ）。
		/// </summary>
		CreateInstance = UseExtention,
	}
}
