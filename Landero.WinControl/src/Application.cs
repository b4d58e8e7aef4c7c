/*
 * Wraps the WinForms form-closing and form-closed event data for scripts; the closing wrapper lets
 * a handler read the close reason and stop the close by setting Cancel on the wrapped arguments.
 */
using System.Windows.Forms;
using Landero;
using Landero.RuntimeModel;

namespace Landero
{
	[種類(DocUrl = "/events/cancel.htm")]
	public class 窓閉じる時イベント情報 : LanderoEventArgs<FormClosingEventArgs>
	{
		public 窓閉じる時イベント情報( FormClosingEventArgs e ) : base( e )
		{
		}

		[自分を]
		public void キャンセルする()
		{
			// Setting Cancel on the wrapped FormClosingEventArgs is what keeps the form open once
			// the handler returns.
			e.Cancel = true;
		}
		public bool キャンセル{get { return e.Cancel; } set { e.Cancel = value; }}
		public CloseReason 理由{get { return this.e.CloseReason; }}
	}

	[種類( DocUrl = "/events/cancel.htm" )]
	public class 窓閉じた時イベント情報 : LanderoEventArgs<FormClosedEventArgs>
	{
		public 窓閉じた時イベント情報( FormClosedEventArgs e ) : base( e )
		{
		}
		public CloseReason 理由{get { return this.e.CloseReason; }}
	}
}
