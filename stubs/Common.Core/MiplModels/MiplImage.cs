// Stand-in for the imaging engine's image (Common.Core.MiplModels): a decoded bitmap and the size
// of the file it came from.
using System.Windows.Media.Imaging;
using Size = System.Drawing.Size;

namespace Common.Core.MiplModels
{
    public class MiplImage
    {
        private readonly Size _originalSize;

        public MiplImage(BitmapSource bitmap, Size originalSize)
        {
            Bitmap = bitmap;
            _originalSize = originalSize;
        }

        public BitmapSource Bitmap { get; }

        /// <summary>
        /// The pixel size of the file, whatever size the bitmap was decoded at.
        /// </summary>
        public Size GetSize()
        {
            return _originalSize;
        }
    }
}
