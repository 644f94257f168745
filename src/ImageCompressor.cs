/*
 * Re-encodes an image file for COM callers in a format chosen from the target name, then deletes
 * the source file.
 */
using System.Drawing;
using System.Drawing.Imaging;

using System.IO;
using System;
using System.Runtime.InteropServices;

namespace Helpers
{

    [ComVisible(true)]
    [Guid("4ec3ef62-65ce-4262-be3a-92bbe18beffc")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IImageCompressor
    {
        void SaveCompressed(string tmpPath, string newName);
    }


    public class ImageCompressor : IImageCompressor
    {

        [ComVisible(true)]
        public void SaveCompressed(string tmpPath, string newName)
        {

            ImageFormat oformat = ImageFormat.Bmp;

            // The first matching extension wins, found anywhere after the name's first character.
            // "a.tiff" matches ".tif", ".jpeg" is tested before ".jpg", and a name matching none
            // of these is saved as a bitmap.
            if (newName.IndexOf(".tif", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                oformat = ImageFormat.Tiff;
            }
            else if (newName.IndexOf(".jpeg", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                oformat = ImageFormat.Jpeg;
            }
            else if (newName.IndexOf(".jpg", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                oformat = ImageFormat.Jpeg;
            }
            else if (newName.IndexOf(".png", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                oformat = ImageFormat.Png;
            }
            else if (newName.IndexOf(".gif", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                oformat = ImageFormat.Gif;
            }

            using (Bitmap bmp = new Bitmap(tmpPath))
            {
                bmp.Save(newName, oformat);
            }
            // Reached only after the using block has disposed the bitmap, which holds the source
            // file open. If the save throws, the source file is kept.
            File.Delete(tmpPath);

        }

    }


}
