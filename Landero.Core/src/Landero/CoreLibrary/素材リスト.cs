/*
 * Exposes the resources that belong to the calling script as static script procedures. Each
 * procedure resolves the resource set for the passed scope through the host's IRdrResourceService
 * and reads one named entry. The WinControl converters decode image and icon data, while text and
 * bytes are returned as read. Sound bytes are wrapped in a WaveSoundFile. A null read or decode
 * result becomes a LanderoException that names the entry.
 */
using System;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	[説明("「利用する」文で指定した素材を利用するための種類です。")]
	[種類(DocUrl = "/core/resource.htm")]
	public class 素材リスト : ILanderoStaticClass
	{
		[手順名("画像として", "取得"), 自分から]
		public System.Drawing.Image 画像として取得([を]string 名前, IScope scope)
		{
			// Resources are looked up in the set that belongs to the calling scope.
			var data = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetData(名前);
			var image = Landero.WinControl.ImagePConverter.GetImageFromByteArray(data);
			// A null image is reported as the name missing from the resource list.
			if (image == null)
			{
				throw new LanderoException("「" + 名前 + "」という画像は素材リストにありません。");
			}
			return image;
		}

		[自分から, 手順名("アイコンとして", "取得")]
		public System.Drawing.Icon アイコンとして取得([を]string 名前, IScope scope)
		{
			var data = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetData(名前);
			var icon = Landero.WinControl.IconPConverter.GetIconFromByteArray(data);
			if (icon == null)
			{
				throw new LanderoException("「" + 名前 + "」というアイコンは素材リストにありません。");
			}
			return icon;
		}

		[手順名("文字列として", "取得"), 自分から]
		public string 文字列として取得([を]string 名前, IScope scope)
		{
			// GetText is used rather than GetData, so the entry is read as text.
			string theText = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetText(名前);
			if (theText == null)
			{
				throw new LanderoException("「" + 名前 + "」は素材リストにありません。");
			}
			return theText;
		}

		[自分から, 手順名("バイナリ配列として", "取得")]
		public byte[] バイナリ配列として取得([を]string 名前, IScope scope)
		{
			byte[] bytes = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetBytes(名前);
			if (bytes == null)
			{
				throw new LanderoException("「" + 名前 + "」は素材リストにありません。");
			}
			return bytes;
		}

		[手順名("効果音として", "取得"), 自分から]
		public WaveSoundFile 効果音として取得([を]string 名前, IScope scope)
		{
			// The bytes are wrapped without being decoded, so only a missing entry is caught here;
			// the sound data itself is not checked at this point.
			var bytes = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetBytes(名前);
			if (bytes == null)
			{
				throw new LanderoException("「" + 名前 + "」という効果音は素材リストにありません。");
			}
			return new WaveSoundFile(bytes);
		}


		[自分から]
		public void 保存([を]string 名前, [へ]string 保存先, IScope scope)
		{
			// The resource set and the security service are looked up separately before anything
			// is written.
			var res = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope);
			var security = scope.Host.GetSerivce<IPSecurityService>();
			if (security != null)
			{
				// Write access to the destination is demanded only when the host has a security
				// service.
				security.Demand(保存先, System.IO.FileAccess.Write);
			}
			res.Save(名前, 保存先);
		}
	}
}
