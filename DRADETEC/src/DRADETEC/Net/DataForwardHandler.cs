namespace DRADETEC.Net
{
	/// <summary>データを送信している時のイベントを処理するメソッドを表します。</summary>
	public delegate void DataForwardHandler(object sender, DataForwardArgs e);
}
