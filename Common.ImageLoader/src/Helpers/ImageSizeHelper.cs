/*
 * Caps an image size to a longest edge of 400 pixels for thumbnails or 2000 for sharing. Sizes
 * already within the cap come back unchanged. A larger square gets the cap on both sides; any
 * other larger size gets the cap on its longer side and -1 on the shorter one.
 */
using System.Drawing;

namespace Common.ImageLoader.Helpers
{
    internal class ImageSizeHelper
    {
        private const int ThumbnailMaxEdge = 400;
        private const int SharingMaxEdge = 2000;

        internal static Size GetThumbnailSize(Size imageSize)
        {
            return GetCustomSize(imageSize, ThumbnailMaxEdge);
        }

        internal static Size GetSharingSize(Size imageSize)
        {
            return GetCustomSize(imageSize, SharingMaxEdge);
        }

        /// <summary>
        /// For example, 3000x2000 with cap 400 becomes 400x-1, 1500x3000 becomes -1x400, and
        /// 300x200 stays 300x200.
        /// </summary>
        private static Size GetCustomSize(Size imageSize, int maxEdge)
        {
            var longestSideSize = imageSize.Width > imageSize.Height ? imageSize.Width : imageSize.Height;

            if (longestSideSize <= maxEdge)
            {
                return imageSize;
            }

            if (imageSize.Width == imageSize.Height)
            {
                return new Size(maxEdge, maxEdge);
            }
            else if (imageSize.Width > imageSize.Height)
            {
                return new Size(maxEdge, -1);
            }

            return new Size(-1, maxEdge);
        }
    }
}
