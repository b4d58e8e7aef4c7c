/*
 * Wraps a WinForms HtmlElement so scripts can read and change its name, id, text, HTML, style and
 * attributes, click it, raise events on it and search its descendants. The attribute names for
 * value and class, and the Click member name, are looked up through Host.Culture before use.
 * Searches pass element collections to ウェブブラウザページ.作る. The static 取得 picks ウェブブラウザフォーム for FORM
 * tags, so forms also gain input access and submission.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Landero.WinControl
{
	/// <summary>
	/// ウェブブラウザ用の要素クラス
	/// </summary>
	[対応型(typeof(HtmlElement))]
	[種類(DocUrl = "/wincontrol/browser_element.htm")]
	public class ウェブブラウザ要素 : ILanderoClass
	{
		/// <summary>
		/// Protected so ウェブブラウザフォーム can query the same element; every property and method forwards
		/// to it.
		/// </summary>
		protected HtmlElement element;

		/// <summary>
		/// The element is stored as given, and every member dereferences it, so a null element
		/// makes each later call throw.
		/// </summary>
		public ウェブブラウザ要素( HtmlElement element ) {
			this.element = element;
		}

		/// <summary>要素名</summary>
		public string 名前 { get => element.Name; set => element.Name = value; }

		/// <summary>要素ID</summary>
		public string ID { get => element.Id; set => element.Id = value; }

		/// <summary>値</summary>
		public string 値 { get => element.GetAttribute( Host.Culture[ "value" ] ); set => element.SetAttribute( Host.Culture[ "value" ], value ); }

		/// <summary>要素テキスト</summary>
		public string 内容 { get => element.InnerText; set => element.InnerText = value; }

		/// <summary>要素HTMLソース</summary>
		public string ソース { get => element.InnerHtml; set => element.InnerHtml = value; }

		/// <summary>スタイル</summary>
		public string スタイル { get => element.Style; set => element.Style = value; }

		/// <summary>クラス名</summary>
		public string クラス { get => element.GetAttribute( Host.Culture[ "class" ] ); set => element.SetAttribute( Host.Culture[ "class" ], value ); }

		/// <summary>タグ名</summary>
		public string タグ名 => element.TagName;

		/// <summary>タブ順序</summary>
		public short タブ順序 { get => element.TabIndex; set => element.TabIndex = value; }

		/// <summary>有効</summary>
		public bool 有効 { get => element.Enabled; set => element.Enabled = value; }

		/// <summary>先頭要素</summary>
		public HtmlElement 先頭要素 => element.FirstChild;

		/// <summary>次要素</summary>
		public HtmlElement 次要素 => element.NextSibling;

		/// <summary>親要素</summary>
		public HtmlElement 親要素 => element.Parent;

		/// <summary>座標基準要素</summary>
		public HtmlElement 基準要素 => element.OffsetParent;

		/// <summary>座標基準要素基準の位置と大きさ</summary>
		public Rectangle 基準位置 => element.OffsetRectangle;

		/// <summary>クリックする</summary>
		[自分を]
		[手順名( "クリック" )]
		public void クリックする() {
			// Clicks the element through InvokeMember, with the member name taken from
			// Host.Culture.
			element.InvokeMember( Host.Culture[ "Click" ] );
		}

		/// <summary>このページへ指定された名前のイベントを発生させる</summary>
		/// <param name="イベント名"></param>
		[自分を]
		[手順名( "イベントを", "発生させる" )]
		public void イベントを発生させる( [というAttribute] string イベント名 ) {
			element.RaiseEvent( イベント名 );
		}

		/// <summary>属性値を取得する</summary>
		/// <param name="属性名"></param>
		/// <returns></returns>
		[自分から]
		[手順名( "属性値を", "取得する" )]
		public string 属性値を取得する( [というAttribute] string 属性名 ) {
			return element.GetAttribute( 属性名 );
		}

		/// <summary>属性値を設定する</summary>
		/// <param name="属性名"></param>
		/// <param name="値"></param>
		[手順名( "属性値を", "設定する" )]
		public void 属性値を取得する( [自分連体詞("へ")] string 属性名, [というAttribute] string 値 ) {
			// This two-argument overload writes the attribute; the one-argument overload of the
			// same name reads it.
			element.SetAttribute( 属性名, 値 );
		}

		/// <summary>要素を取得する</summary>
		/// <param name="要素名"></param>
		[自分から]
		[手順名( "要素を", "取得する" )]
		public ウェブブラウザ要素[] 要素を取得する( [というAttribute] string 要素名 ) {
			// Matches descendants by tag name, then converts the resulting collection through
			// ウェブブラウザページ.作る.
			return ウェブブラウザページ.作る( element.GetElementsByTagName( 要素名 ) );
		}

		/// <summary>クラス名から要素を取得する</summary>
		/// <param name="クラス名"></param>
		[自分から]
		[手順名( "クラス要素を", "取得する" )]
		public ウェブブラウザ要素[] クラス要素を取得する( [というAttribute] string クラス名 ) {
			// Passes the class name and All, the collection of every descendant, to the
			// two-argument ウェブブラウザページ.作る.
			var col = element.All;
			return ウェブブラウザページ.作る( クラス名, col );
		}

		/// <summary>HtmlElement から ウェブブラウザ要素系クラスのインスタンスを生成します</summary>
		/// <param name="a"></param>
		/// <returns></returns>
		internal static ウェブブラウザ要素 取得( System.Windows.Forms.HtmlElement a ) {
			if ( a == null ) {
				return null;
			}
			else if ( a.TagName.Equals( Host.Culture[ "FORM" ], System.StringComparison.CurrentCultureIgnoreCase ) ) {
				return new ウェブブラウザフォーム( a );
			}
			return new ウェブブラウザ要素( a );
		}
	}

	/// <summary>ウェブブラウザ用のフォーム要素クラス</summary>
	public class ウェブブラウザフォーム : ウェブブラウザ要素
	{
		public ウェブブラウザフォーム( HtmlElement element ) : base( element) {
		}

		/// <summary>値を取得する</summary>
		/// <param name="名前"></param>
		/// <returns></returns>
		[自分から]
		[手順名( "値を", "取得する" )]
		public string 値を取得する( [というAttribute] string 名前 ) {
			// Only INPUT descendants are searched, and the first whose NAME equals 名前 decides the
			// result; null means no such input exists.
			foreach ( System.Windows.Forms.HtmlElement item in element.GetElementsByTagName( "INPUT" ) ) {
				if ( item.GetAttribute( "NAME" ) == 名前 ) {
					var type = item.GetAttribute( "type" );
					// Only an all-lowercase or all-uppercase checkbox type is recognised; for
					// those, the inner text is returned instead of the value attribute.
					if ( type == "checkbox" || type == "CHECKBOX" ) {
						return item.InnerText;
					}
					return item.GetAttribute( "value" );
				}
			}
			return null;
		}

		/// <summary>値を設定する</summary>
		/// <param name="名前"></param>
		/// <param name="値"></param>
		[手順名( "値を", "設定する" )]
		public void 値を設定する( [自分連体詞("へ")] string 名前, [というAttribute] string 値 ) {
			// Unlike 値を取得する, this loop does not stop at the first match, so every INPUT with this
			// NAME is updated.
			foreach ( HtmlElement item in element.GetElementsByTagName( "INPUT" ) ) {
				if ( item.GetAttribute( "NAME" ) == 名前 ) {
					var type = item.GetAttribute( "type" );
					if ( type == "checkbox" || type == "CHECKBOX" ) {
						item.InnerText = 値;
					}
					else {
						item.SetAttribute( "value", 値 );
					}
				}
			}
		}

		/// <summary>送信する</summary>
		[自分を]
		[手順名( "送信" )]
		public void 送信する() {
			// Submits the form through InvokeMember, with the member name taken from Host.Culture.
			element.InvokeMember( Host.Culture[ "submit" ] );
		}
	}
}
