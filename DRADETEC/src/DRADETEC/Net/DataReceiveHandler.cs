namespace DRADETEC.Net
{
	/// <summary>データを受信している時のイベントを処理するメソッドを表します。</summary>
	public delegate void DataReceiveHandler(object sender, DataReceiveArgs e);
}
