using System.Drawing;
using System.IO;
using Landero.RuntimeModel;

namespace Landero.WinControl
{
    /// <summary>
    /// Makes icons from files and from resource data (used by Core's resource list, and by the
    /// window controls).
    /// </summary>
    public static class IconPConverter
    {
        /// <summary>The icon stored in the bytes, or null when there are none.</summary>
        public static Icon GetIconFromByteArray(object data)
        {
            byte[] bytes = data as byte[];
            if (bytes == null)
            {
                return data as Icon;
            }
            return new Icon(new MemoryStream(bytes));
        }

        /// <summary>The window icon stored as resource data (an icon or its bytes).</summary>
        public static Icon GetCursorFromResource(object data)
        {
            return GetIconFromByteArray(data);
        }

        /// <summary>Loads the icon file.</summary>
        public static プロデルアイコン ConvertIcon(string fileName)
        {
            return new プロデルアイコン(fileName);
        }
    }
}
