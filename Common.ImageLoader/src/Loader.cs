using Common.ImageLoader.Helpers;
using Common.ImageLoader.Models;
using Common.Infrastructure.DataModels;
using Common.Infrastructure.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.ImageLoader
{
    /// <summary>
    /// Loads thumbnails and rendered images off the UI thread. A load that fails returns null and
    /// leaves its message in ErrorMessage.
    /// </summary>
    public class Loader
    {
        private readonly ImageLoaderModel _imageLoaderModel;

        public Loader()
        {
            _imageLoaderModel = new ImageLoaderModel();
        }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Null, with no message, also for an image too small to work with: that has its own
        /// message already.
        /// </summary>
        public async Task<IFullImage> GetPreviewImage(string path)
        {
            ErrorMessage = null;
            try
            {
                var image = await Task.Run(() => _imageLoaderModel.GetThumbnail(path));
                if (image != null)
                {
                    image.ImageInfo = new ImageInfo { FileName = Path.GetFileName(path), Extention = Path.GetExtension(path).TrimStart('.') };
                }
                return image;
            }
            catch (Exception)
            {
                ErrorMessage = _imageLoaderModel.GetDefaultErrorText();
                return null;
            }
        }

        /// <summary>
        /// Renders the image at the given strength to fit the given size, or at thumbnail size.
        /// A cancelled load returns null without a message.
        /// </summary>
        public async Task<IFullImage> GetFitToScreenImage(string path, CancellationToken token, int width, int height, double amount, bool isOnlyThumbnail)
        {
            var size = new System.Drawing.Size(width, height);
            if (isOnlyThumbnail)
            {
                size = ImageSizeHelper.GetThumbnailSize(size);
            }

            try
            {
                return await Task.Run(() => _imageLoaderModel.GetProcessedImage(path, token, size.Width, size.Height, amount), token);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception)
            {
                ErrorMessage = _imageLoaderModel.GetDefaultErrorText();
                return null;
            }
        }

        public string GenerateErrorForNotLoadedFiles(IEnumerable<string> paths)
        {
            var fileNames = paths.Select(Path.GetFileName);
            return string.Format("{0}{1}{2}", Localization.TranslatorExtension.Translate("These files could not be loaded:"), Environment.NewLine, string.Join(Environment.NewLine, fileNames));
        }
    }
}
