/*
 * Concrete query holding one IDbCommand for its engine; the base class runs it through that
 * engine, and the same command object is reused on every run.
 */
using System.Data;

namespace Landero.Data {
	/// <summary>
	/// ADO.Netのクエリオブジェクトへの参照に関わる型です。
	/// </summary>
	[Landero.種類Attribute]
	public class データベースクエリ : データベースクエリ形 {

		private System.Data.IDbCommand _dbCommand;

		public データベースクエリ( データベースエンジン engine, IDbCommand dbCommand ) : base( engine )
		{
			// The command is stored as given and never rebuilt, so binds change it in place.
			this._dbCommand = dbCommand;
		}

		//---------------------------------//

		#region データベースクエリの値

		/// <summary>
		/// ADO.Netクエリ
		/// </summary>
		override
		public IDbCommand DbCommand {
			get { return this._dbCommand; }
		}

		#endregion

	}
}
