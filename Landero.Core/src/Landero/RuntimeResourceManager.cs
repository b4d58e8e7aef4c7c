/*
 * Serves images from the entry assembly's embedded resources under the given path plus ".Items".
 * Add, GetFiles and Clear do nothing here, and Count reports -1.
 */
namespace Landero
{
	using System.Resources;
	using System.Drawing;
	using System.Reflection;
	using System.IO;

	public class RuntimeResourceManager : ILanderoResourceManager
	{
		private ResourceManager rm;
		public RuntimeResourceManager( string resourcePath )
		{
			var assembly = Assembly.GetEntryAssembly();
			rm = new ResourceManager( resourcePath + ".Items", assembly );
		}

		public void Add( string filename )
		{
		}

		public System.Drawing.Image GetImage( string url )
		{
			var obj = rm.GetObject( url );
			var img = obj as Image;
			// A resource stored as bytes is decoded into an image, and any other non-image object
			// gives null.
			if ( obj is byte[] )
				img = Image.FromStream( new MemoryStream( (byte[])obj ) );
			return img;
		}
		public FileInfo[] GetFiles()
		{
			return null;
		}

		public int Count
		{
			get { return -1; }
		}
		public void Clear()
		{ }
	}
}
