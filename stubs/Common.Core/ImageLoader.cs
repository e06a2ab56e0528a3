// Stand-in for the imaging engine's loader (Common.Core): it decodes through WPF's imaging codecs
// and does no enhancement of its own.
using System;
using System.IO;
using System.Windows.Media.Imaging;
using Common.Core.MiplModels;
using Size = System.Drawing.Size;

namespace Common.Core
{
    public class ImageLoader
    {
        private readonly Uri _uri;
        private readonly Size _size;
        private BitmapSource _image;

        /// <summary>
        /// The two flags say what the file is opened for: processing, or thumbnails only. Both
        /// decode the same way here.
        /// </summary>
        public ImageLoader(string path, bool isForProcessing, bool isThumbnailMode) : this(path, Size.Empty, isForProcessing, isThumbnailMode)
        {
        }

        public ImageLoader(string path, Size size, bool isForProcessing, bool isThumbnailMode)
        {
            _uri = new Uri(path);
            _size = size;
        }

        /// <summary>
        /// Null when the file cannot be decoded.
        /// </summary>
        public MiplImage Image { get; private set; }

        /// <summary>
        /// Reads the pixel size from the file's first frame without decoding the pixels, through a
        /// stream that is closed at once, so the photo is not held open.
        /// </summary>
        public Size GetOriginalSize()
        {
            using (var stream = File.OpenRead(_uri.LocalPath))
            {
                var frame = BitmapDecoder.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None).Frames[0];
                return new Size(frame.PixelWidth, frame.PixelHeight);
            }
        }

        /// <summary>
        /// A side of -1 follows the aspect ratio.
        /// </summary>
        public void OpenThumbnail(Size size)
        {
            _image = Decode(size.Width, size.Height);
        }

        /// <summary>
        /// Decodes the image, fitted into the size given to the constructor when there was one.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                var originalSize = GetOriginalSize();
                var size = _size.Width > 0 || _size.Height > 0 ? FitSize(originalSize, _size) : originalSize;
                _image = Decode(size.Width, size.Height);
                Image = new MiplImage(_image, originalSize);
            }
            catch (Exception)
            {
                Image = null;
            }
        }

        /// <summary>
        /// The bitmap that was opened last, frozen so that any thread may use it.
        /// </summary>
        public BitmapSource GetImage()
        {
            return _image;
        }

        /// <summary>
        /// Scales the original to fit inside the box, keeping its aspect ratio; a side of -1 or 0
        /// does not limit.
        /// </summary>
        internal static Size FitSize(Size originalSize, Size box)
        {
            double widthScale = box.Width > 0 ? (double)box.Width / originalSize.Width : double.MaxValue;
            double heightScale = box.Height > 0 ? (double)box.Height / originalSize.Height : double.MaxValue;
            double scale = Math.Min(widthScale, heightScale);

            return new Size(Math.Max(1, (int)Math.Round(originalSize.Width * scale)), Math.Max(1, (int)Math.Round(originalSize.Height * scale)));
        }

        private BitmapSource Decode(int width, int height)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = _uri;
            image.CacheOption = BitmapCacheOption.OnLoad;
            if (width > 0)
            {
                image.DecodePixelWidth = width;
            }
            if (height > 0)
            {
                image.DecodePixelHeight = height;
            }
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
