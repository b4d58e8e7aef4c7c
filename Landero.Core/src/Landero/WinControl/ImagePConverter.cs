using System.Drawing;
using System.IO;

namespace Landero.WinControl
{
    /// <summary>
    /// Makes images from files and from resource data (used by Core's resource list and BASE64,
    /// and by the window controls).
    /// </summary>
    public static class ImagePConverter
    {
        /// <summary>The image stored in the bytes, or null when there are none.</summary>
        public static Image GetImageFromByteArray(object data)
        {
            byte[] bytes = data as byte[];
            if (bytes == null)
            {
                return data as Image;
            }
            // Image.FromStream needs its stream for the image's lifetime, so it is not closed.
            return Image.FromStream(new MemoryStream(bytes));
        }

        /// <summary>Loads the image file.</summary>
        public static Image ConvertImage(string fileName)
        {
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(fileName)));
        }
    }
}
