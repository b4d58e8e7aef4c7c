namespace Landero.Model
{
	/// <summary>変数・関数・クラスなどの名前の付けられたプロデルの部品が使用する、名前を変更する機能を提供します。</summary>
	public interface IElementReplaceable
	{
		/// <summary>指定された要素の名前を変更します。</summary>
		void Rename (IRenameableItem renameable, string name);

		/// <summary>オブジェクト要素を置換します。</summary>
		void Replace (IPhrase oldPhrase, IPhrase newPhrase);
	}
}
