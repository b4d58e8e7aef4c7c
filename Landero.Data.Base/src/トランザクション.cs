using System;
using System.Data;

namespace Landero.Data {
	/// <summary>
	/// トランザクションオブジェクトです。
	/// </summary>
	[Landero.種類Attribute(DocUrl = "/data/db/transaction.htm")]
	public class トランザクション : ILanderoClass {

		#region トランザクションの隔離性水準

		/// <summary>
		/// System.Data.IsolationLevel と対応して定義されている
		/// </summary>
		[列挙体( typeof(IsolationLevel) )]
		public enum 隔離性水準値 : int
		{
			/// <summary>
			/// Each member takes the numeric value of the matching IsolationLevel, so values cast
			/// between the two enums.
			/// </summary>
			未コミットデータ読取 = (int)IsolationLevel.ReadUncommitted,
			コミット済みデータ読取 = (int)IsolationLevel.ReadCommitted,
			繰り返し可能読取 = (int)IsolationLevel.RepeatableRead,
			直列化可能 = (int)IsolationLevel.Serializable,
			スナップショット = (int)IsolationLevel.Snapshot,
			チャオス = (int)IsolationLevel.Chaos,
			不明 = (int)IsolationLevel.Unspecified
		}

		#endregion

		private IDbTransaction _transaction;

		public トランザクション( IDbTransaction transaction )
		{
			this._transaction = transaction;
		}

		/// <summary>
		/// トランザクションを完了させます。
		/// </summary>
		[Landero.自分をAttribute]
		[動詞( new[]{ "完了", "コミット" } )]
		public void 完了()
		{
			// Commit is attempted only while the connection is not Closed; otherwise a
			// LanderoException is thrown.
			if(this._transaction.Connection.State != ConnectionState.Closed)
			{
				this._transaction.Commit();
				return;
			}
			throw new LanderoException(Localization.StringTable.LoadString6());
		}

		/// <summary>
		/// トランザクションを取り消します。
		/// </summary>
		[Landero.自分をAttribute]
		[動詞( new[]{ "取り消す", "ロールバック" } )]
		public void 取り消す()
		{
			// Rollback follows the same rule as commit: a closed connection raises a
			// LanderoException instead.
			if(this._transaction.Connection.State != ConnectionState.Closed)
			{
				this._transaction.Rollback();
				return;
			}
			throw new LanderoException(Localization.StringTable.LoadString6());
		}

		#region 元実体

		/// <summary>
		/// トランザクションの隔離性水準の値
		/// </summary>
		public IsolationLevel 隔離性水準
		{
			get { return this._transaction.IsolationLevel; }
		}

		/// <summary>
		/// Exposes the wrapped ADO.NET transaction for direct use.
		/// </summary>
		public IDbTransaction 元実体
		{
			get { return this._transaction; }
		}

		#endregion

	}
}
