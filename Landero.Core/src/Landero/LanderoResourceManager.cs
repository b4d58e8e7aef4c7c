/*
 * Keeps a set of files keyed by their bare file name and loads each one as an image only on its
 * first request, caching it for later calls. Add must come before GetImage, and Clear empties both
 * the files and the cached images.
 */
namespace Landero
{
	using System.Drawing;
	using System.IO;
	using System.Collections.Generic;

	public interface ILanderoResourceManager
	{
		Image GetImage( string url );
		FileInfo[] GetFiles();
		void Add( string itemFileName );
		void Clear();
		int Count
		{ get; }
	}

	public class LanderoResourceManager : ILanderoResourceManager
	{
		private Dictionary<string, FileInfo> files = new Dictionary<string,FileInfo>();
		/// <summary>
		/// Holds the same keys as files; the value stays null until GetImage first loads that file.
		/// </summary>
		private Dictionary<string, object> images = new Dictionary<string,object>();
		public void Add( string filename )
		{
			var fi = new FileInfo( filename );
			// The key drops the directory, so adding the same name twice, even from two folders,
			// throws from Dictionary.Add.
			files.Add( fi.Name, fi );
			images.Add( fi.Name, null );
		}
		public Image GetImage( string filename )
		{
			FileInfo fi;
			// Lookup uses the bare name given to Add, so an unknown name returns null.
			if ( !files.TryGetValue( filename, out fi ) )
				return null;
			Image img;
			if ( images[filename] == null )
			{
				img = Image.FromFile( fi.FullName );
				images[filename] = img;
			}
			else
				img = (Image)images[filename];
			return img;
		}

		public FileInfo[] GetFiles()
		{
			// The array follows the dictionary's enumeration order, not necessarily the order of
			// Add.
			FileInfo[] infos = new FileInfo[files.Count];
			int i = 0;
			foreach ( var fi in files.Values )
				infos[i++] = fi;
			return infos;
		}
		public void Clear()
		{
			files.Clear();
			images.Clear();
		}

		public int Count
		{
			get { return files.Count; }
		}
	}
}
