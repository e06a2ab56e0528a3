/*
 * The settable IFullImage that ImagesCollection.AddImage(string) creates as the placeholder for a
 * path. It holds only OriginalUri until a loaded image for the same path replaces it.
 */
using System;
using System.Windows.Media.Imaging;
using Common.Infrastructure.DataModels;
using Common.Infrastructure.Interfaces;
using Size = System.Drawing.Size;

namespace Common.ImageLogic.DataModels
{
    public class FullImage : IFullImage
    {
        /// <summary>
        /// ImagesCollection matches a loaded image to its placeholder by this Uri's OriginalString.
        /// </summary>
        public Uri OriginalUri { get; set; }

        public Size OriginalSize { get; set; }

        public Size CashedSize { get; set; }

        public BitmapSource Thumbnail { get; set; }

        public BitmapSource OriginalImage { get; set; }

        public BitmapSource ProcessedImage { get; set; }

        public BitmapSource PreparedImage { get; set; }

        public bool IsLensCorrection { get; set; }

        public bool IsColorTemperature { get; set; }

        public bool IsSample { get; set; }

        /// <summary>
        /// A new image shows the enhancement at full strength.
        /// </summary>
        public double ProcessAmount { get; set; } = 1;

        public ImageInfo ImageInfo { get; set; }
    }
}
