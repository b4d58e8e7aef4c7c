using App.Delegates;
using Landero;
using Landero.Model;
using Landero.TypeModel;

namespace Rules
{
	/// <summary>
	/// Internal contract that checks keywords against a dictionary. Matches returns true only when
	/// the given keywords are already registered, so callers can tell a keyword that is already
	/// known from a new one.
	/// </summary>
	internal interface IKeywordMatcher : IPhraseResolver
	{
		/// <summary>
		/// すでにディクショナリに登録されているかを調べます。
		/// </summary>
		/// <param name="keywords"></param>
		/// <returns>
		/// 既に登録されている場合は true 、それ以外は false を返します。
		/// </returns>
		bool	Matches(Keywords keywords);
	}

	/// <summary>
	/// Internal contract for a scope's declared variables. CreateVariable declares a new one,
	/// AddVariable registers an existing instance, and TryGetVariable3 searches only the current
	/// scope, returning false when the name is not found there.
	/// </summary>
	internal interface IVariableStore : IProcedureLookup
	{
		/// <summary>
		/// スコープに新規宣言します。
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="staticOnly"></param>
		/// <returns></returns>
		PVariable CreateVariable( string name , PType type , bool staticOnly );

		/// <summary>
		/// スコープに変数を登録します。
		/// </summary>
		/// <param name="vr"></param>
		void AddVariable( PVariable vr );

		/// <summary>
		/// スコープの表現豊富な情報をもたないメンバーを登録します。
		/// </summary>
		/// <param name="pm"></param>
		/// <returns></returns>
		bool IsDeclared( IPMemberInfo pm );

		/// <summary>
		/// 指定した識別子名の変数を現在のスコープ内から探し出します。
		/// </summary>
		/// <param name="name">
		/// 識別子名を渡します。
		/// </param>
		/// <param name="vr">
		/// 発見した識別子を受け取る変数を渡します。
		/// </param>
		/// <returns>
		/// 識別子が発見できた場合は true 、識別子が現在のスコープ内では見つからなかった場合は false が返ります。
		/// </returns>
		bool TryGetVariable3( string name, out PVariable vr );

		/// <summary>
		/// Gets the enable state.
		/// </summary>
		bool IsActive();

		/// <summary>
		/// Sets the enable state.
		/// </summary>
		void SetActive( bool value );

		/// <summary>
		/// 記号参照を取得します。
		/// </summary>
		LanderoFile CurrentFile();

		/// <summary>
		/// プラグインマネージャを取得します。
		/// </summary>
		PluginManager Plugins();


	}
}
