/*
 * Loads the fit-to-screen images for one picture through LoaderModel, copies them onto the
 * caller's IFullImage, stores that object in the processed cache and reports it back through
 * FitToScreenImagesLoaded. Loader error text is passed on through ShowErrorMessage, and the
 * original image's size is published as ImageSizeChanged on the shared aggregator. Cancellation is
 * checked between steps, so a superseded load ends without reporting its images.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Seldaza.ImageLoader.Models;
using Seldaza.ImageLogic.Converters;
using Seldaza.ImageLogic.DataModels;
using Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents;
using Seldaza.ImageLogic.Events;
using Seldaza.ImageLogic.ImageLogics.ImageContainer;
using Seldaza.ImageLogic.Interfaces;
using Rectangle = System.Windows.Shapes.Rectangle;
using Prism.Events;

namespace Seldaza.ImageView.Models
{
    internal class ImageLoaderModel
    {
        private readonly IEventAggregator _eventAggregator;

        private readonly IProcessedCache _processedCache;

        public Action<IFullImage> FitToScreenImagesLoaded;

        public Action<string> ShowErrorMessage;

        private LoaderModel _loaderModel;

        public ImageLoaderModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;

            _processedCache = AllImages.InstanceProcessedCache;

            Init();
        }

        private void Init()
        {
            _loaderModel = new LoaderModel();
        }

        /// <summary>
        /// The image is cached before the cancellation check, so a load cancelled late is still
        /// kept for the next selection but is not reported.
        /// </summary>
        public async Task GetFitToScreenImagesAsync(IFullImage fullImage, CancellationToken token)
        {
            string filePath = fullImage.OriginalUri.OriginalString;

            IFullImage fitToScreenImage;
            fitToScreenImage = await GetImages(fullImage, token);

            if (fitToScreenImage == null)
                return;

            _processedCache.AddImageToCache(filePath, fullImage);

            if (token.IsCancellationRequested)
                return;

            RaiseFitToScreenImagesLoaded(fitToScreenImage);
        }


        private async Task<IFullImage> GetImages(IFullImage fullImage, CancellationToken token)
        {
            string filePath = fullImage.OriginalUri.OriginalString;

            // The same LoaderModel serves every call, so its error text is cleared first to avoid
            // reporting an earlier load's message.
            _loaderModel.ErrorMessage = null;

            FullImage fitToScreenImages;
            fitToScreenImages = await _loaderModel.GetFitToScreenImage(filePath, token);

            if (fitToScreenImages == null)
                return null;

            if (token.IsCancellationRequested)
                return null;

            // An error message does not stop the load; it is shown and the returned images are
            // still used.
            if (!string.IsNullOrEmpty(_loaderModel.ErrorMessage))
                RaiseShowErrorMessage(_loaderModel.ErrorMessage);

            if (token.IsCancellationRequested)
                return null;

            // The caller's object is filled in place, so the cached and reported image is the same
            // instance the selection passed in.
            fullImage.OriginalImage = fitToScreenImages.OriginalImage;
            fullImage.NewImage = fitToScreenImages.NewImage;

            NotifyImageSizeChanged(fullImage);

            return fullImage;
        }

        /// <summary>
        /// Publishes the original image's Width and Height, not the processed image's.
        /// </summary>
        private void NotifyImageSizeChanged(IFullImage fullImage)
        {
            Size size = new Size(fullImage.OriginalImage.Width, fullImage.OriginalImage.Height);
            _eventAggregator.GetEvent<ImageSizeChanged>().Publish(size);
        }
        
        private void RaiseFitToScreenImagesLoaded(IFullImage fitToScreenImage)
        {
            FitToScreenImagesLoaded?.Invoke(fitToScreenImage);
        }

        private void RaiseShowErrorMessage(string message)
        {
            ShowErrorMessage?.Invoke(message);
        }
    }
}
