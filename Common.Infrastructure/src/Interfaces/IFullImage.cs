using System;
using System.Windows.Media.Imaging;
using Common.Infrastructure.DataModels;
using Size = System.Drawing.Size;

namespace Common.Infrastructure.Interfaces
{
    /// <summary>
    /// One photo of the session: its file, its thumbnail and the images rendered from it.
    /// </summary>
    public interface IFullImage
    {
        Uri OriginalUri { get; }

        /// <summary>
        /// The pixel size of the file.
        /// </summary>
        Size OriginalSize { get; }

        /// <summary>
        /// The size the images were rendered at.
        /// </summary>
        Size CashedSize { get; }

        BitmapSource Thumbnail { get; }

        BitmapSource OriginalImage { get; set; }

        BitmapSource ProcessedImage { get; set; }

        /// <summary>
        /// The original after lens correction, or the original when there was none.
        /// </summary>
        BitmapSource PreparedImage { get; set; }

        bool IsLensCorrection { get; set; }

        bool IsColorTemperature { get; set; }

        bool IsSample { get; set; }

        /// <summary>
        /// The strength of the enhancement, 0 to 1.
        /// </summary>
        double ProcessAmount { get; set; }

        ImageInfo ImageInfo { get; }
    }
}
