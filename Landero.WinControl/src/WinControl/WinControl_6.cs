/*
 * Wraps a Windows Forms NotifyIcon so script code can show a tray icon, balloon notifications and
 * a context menu. The constructor subscribes to the icon's mouse, click and balloon events, and
 * each handler forwards to this class's own event when that event has subscribers. SetHost must
 * run before 表示 or Dispose, because 表示 registers a hidden Form with the host's FormManageService
 * on first show and Dispose removes it again. An icon image must be assigned before 表示, which
 * otherwise throws.
 */
using System;
using Landero;
using Landero.WinControl;
using System.Windows.Forms;
using System.Drawing;

namespace Landero.WinControl
{
	/// <summary>
	/// タスクバーの右側の状態表示領域にアイコンを表示します
	/// </summary>
	[説明("タスクバーの右側の通知領域に表示することができるアイコンを作成します")]
	[種類(DocUrl="/wincontrol/mics/notifyicon.htm")]
	[メインスレッド]
	public class 通知アイコン : ILanderoClass, IDisposable, ISetHost
	{
		/// <summary>
		/// アイコンを左クリックした時に発生します
		/// </summary>
		public event EventHandler 左クリックされた;

		/// <summary>
		/// アイコンを右クリックした時に発生します
		/// </summary>
		public event EventHandler 右クリックされた;
		
		/// <summary>
		/// アイコンをマウス中ボタンでクリックした時に発生します
		/// </summary>
		public event EventHandler 中央クリックされた;

        /// <summary>
        /// マウスのボタンが押された時に発生します
        /// </summary>
        public event LanderoEventHandler マウスのボタンが押された;

        /// <summary>
        /// マウスカーソルが移動した時に発生します
        /// </summary>
        public event LanderoEventHandler マウスカーソルが移動した;

        /// <summary>
        /// マウスのボタンが離された時に発生します
        /// </summary>
        public event LanderoEventHandler マウスのボタンが離された;

		/// <summary>
		/// マウスクリックで表示されたバルーンが閉じられた時に発生します
		/// </summary>
		public event EventHandler バルーンが閉じられた;

		/// <summary>
		/// マウスクリックで表示されたバルーンがクリックされた場合に発生します
		/// </summary>
		public event EventHandler バルーンがクリックされた;

		/// <summary>
		/// The wrapped tray icon; every property of this class reads or writes it directly.
		/// </summary>
		NotifyIcon nI;
		Landero.IreHost m_host;

		/// <summary>
		/// Created on the first 表示 call and kept registered in the FormManageService until Dispose.
		/// </summary>
		Form m_tempForm;

		/// <summary>
		/// 通知アイコンのコンストラクタ
		/// </summary>
		public 通知アイコン()
		{
			nI = new NotifyIcon();
			nI.MouseDown += new MouseEventHandler(nI_MouseDown);
			nI.MouseMove += new MouseEventHandler(nI_MouseMove);
			nI.MouseUp += new MouseEventHandler(nI_MouseUp);
			nI.Click += new EventHandler(nI_Click);
			nI.DoubleClick += new EventHandler(nI_D_Click);
			nI.BalloonTipClicked += new EventHandler(nI_BallonClicked);
			nI.BalloonTipClosed += new EventHandler(nI_BallonClosed);
			nI.BalloonTipShown += new EventHandler(nI_BallonShown);
		}
		
		/// <summary>
		/// Raises the generic pressed event first, then at most one of the left, right or middle
		/// click events, chosen by the button, so these click events fire on press rather than
		/// release. The sender passed on is the NotifyIcon, not this object.
		/// </summary>
		void nI_MouseDown(object sender, MouseEventArgs e)
		{
			if(マウスのボタンが押された != null)
			{
				マウスのボタンが押された(sender, new LanderoMouseEventArgs(e,Point.Empty));
			}
			if(左クリックされた != null && e.Button == MouseButtons.Left) 
			{
				左クリックされた(sender, EventArgs.Empty);
			}
			else if(右クリックされた != null && e.Button == MouseButtons.Right) 
			{
				右クリックされた(sender, EventArgs.Empty);
			}
			else if(中央クリックされた != null && e.Button == MouseButtons.Middle) 
			{
				中央クリックされた(sender, EventArgs.Empty);
			}
		}

		void nI_MouseUp(object sender, MouseEventArgs e)
		{
			if(マウスのボタンが離された != null)
			{
				マウスのボタンが離された(sender, new LanderoMouseEventArgs(e,Point.Empty));
			}
		}
		
		void nI_MouseMove(object sender, MouseEventArgs e)
		{
			if(マウスカーソルが移動した != null)
			{
				マウスカーソルが移動した(sender, new LanderoMouseEventArgs(e, Point.Empty));
			}
		} 
		
		/// <summary>
		/// Forwards NotifyIcon.Click, independently of the button-specific events raised on
		/// MouseDown.
		/// </summary>
		void nI_Click(object sender, EventArgs e)
		{
			if(クリックされた != null)
			{
				クリックされた(sender, e);
			}
		}

		void nI_BallonClosed(object sender, EventArgs e)
		{
			if(バルーンが閉じられた != null)
			{
				バルーンが閉じられた(sender, e);
			}
		}

		void nI_BallonClicked(object sender, EventArgs e)
		{
			if(バルーンがクリックされた != null)
			{
				バルーンがクリックされた(sender, e);
			}
		}

		[説明("通知アイコンを表示します")]
		[自分を]
		public void 表示()
		{
			// The hidden form is created only once; if the host has no FormManageService, a new
			// one is added to the host so that later calls and Dispose find the same instance.
			if(m_tempForm == null)
			{
				FormManageService srv = m_host.GetSerivce<FormManageService>();
				if(srv == null)
				{
					srv = new FormManageService();
					m_host.AddService(srv);
				}
				m_tempForm = new Form();
				srv.fWindows.Add(m_tempForm);
			}
			// This check comes after the form registration, so a missing icon still leaves the
			// form registered.
			if(nI.Icon == null)
			{
				throw new Exception(Litteral.コンピュータはウインドウのアイコンがnothingだと出来ません);
			}
			nI.Visible = true;
		}
		
		[説明("通知アイコンを非表示にします")]
		[自分を]
		public void 隠す()
		{
			nI.Visible = false;
		}
		
		[説明("通知領域でメッセージを表示します\r\n\t\t【アイコン】には、なし・情報・警告・中止のいずれかを指定します")]
		[自分へ][動詞("通知")]
		public void 通知([助数詞("秒")][省略]float 時間,[を]string メッセージ,[として][省略]string 見出し,[で][省略]ToolTipIcon アイコン)
		{
			// Seconds become milliseconds, rounded to the nearest integer: 2.5 gives 2500, and
			// 0.0004 gives 0.
			nI.ShowBalloonTip(Convert.ToInt32(時間*1000),見出し,メッセージ,アイコン);
		}

		[説明("通知領域に表示するアイコン")]
		public Icon アイコン
		{
			get 
			{
				return nI.Icon;
			}
			set 
			{
				nI.Icon = value;
			}
		}

		[説明("通知領域のアイコンの見出し")]
		public string タイトル
		{
			get
			{
				return nI.Text;
			}
			set
			{
				nI.Text = value;
			}
		}
		
		[説明("右クリックしたさいに表示されるメニュー")]
		public コンテキストメニュー メニュー 
		{
			get
			{
				// Casts in both directions between the framework ContextMenuStrip held by the icon
				// and コンテキストメニュー.
				return (コンテキストメニュー)nI.ContextMenuStrip;
			}
			set
			{
				nI.ContextMenuStrip = (ContextMenuStrip)value;
			}
		}
		
		[説明("アイコンが表示状態かどうか")]
		public bool 表示状態 
		{
			get
			{
				return nI.Visible;
			}
			set
			{
				// Setting true here bypasses 表示, skipping its icon check and its form
				// registration.
				nI.Visible = value;
			}
		}

		/// <summary>
		/// アイコンがクリックされた時に発生します
		/// </summary>
		public event EventHandler クリックされた;
		/// <summary>
		/// アイコンをダブルクリックしたときに発生します
		/// </summary>
		public event EventHandler ダブルクリックされた;
		
		void nI_BallonShown(object sender, EventArgs e)
		{
			
		}

		void nI_D_Click(object sender, EventArgs e)
		{
			if(ダブルクリックされた != null) 
			{
				ダブルクリックされた(sender, e);
			}
		}

		#region IDisposable メンバ

		public void Dispose()
		{
			// Hides the icon; the hidden form is removed only if 表示 created it, and the lookup
			// expects the service to still be on the host.
			nI.Visible = false;
			if(m_tempForm != null)
			{
				m_host.GetSerivce<FormManageService>().fWindows.Remove(m_tempForm);
			}
		}

		#endregion

		#region ISetHost メンバ

		/// <summary>
		/// Stores the host that 表示 and Dispose later use; nothing here checks it for null.
		/// </summary>
		public void SetHost(Landero.IreHost host)
		{
			m_host = host;
		}

		#endregion

	}
}
