// Stand-in helpers shared by the Excel, Word and PowerPoint stand-ins: optional COM arguments
// (null or Missing.Value), COM-style errors, and the size of a picture file.
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    internal static class StandIn
    {
        /// <summary>
        /// An optional COM argument counts as given unless it is null or Missing.Value.
        /// </summary>
        internal static bool Given(object value)
        {
            return value != null && !(value is Missing);
        }

        internal static COMException BadIndex(object index)
        {
            return new COMException("The item " + index + " was not found.", unchecked((int)0x8002000B));
        }

        internal static COMException Failed(string message)
        {
            return new COMException(message, unchecked((int)0x800A03EC));
        }

        /// <summary>
        /// The picture's own size in points; a file that is no picture fails as Office does.
        /// </summary>
        internal static SizeF PictureSize(string fileName)
        {
            try
            {
                using (var image = Image.FromFile(fileName))
                {
                    return new SizeF(image.Width * 72f / image.HorizontalResolution, image.Height * 72f / image.VerticalResolution);
                }
            }
            catch (Exception ex)
            {
                throw new COMException("The picture can't be inserted: " + fileName + " (" + ex.Message + ")", unchecked((int)0x800A03EC));
            }
        }

        /// <summary>
        /// A picture shape asked for with -1 as width or height keeps the picture's own size.
        /// </summary>
        internal static RectangleF PicturePlace(string fileName, float left, float top, float width, float height)
        {
            var size = PictureSize(fileName);
            return new RectangleF(left, top, width < 0 ? size.Width : width, height < 0 ? size.Height : height);
        }
    }
}
