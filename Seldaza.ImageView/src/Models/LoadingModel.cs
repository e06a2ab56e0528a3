/*
 * Loads one image at the current render-window size through a Loader and copies the resulting
 * bitmaps onto the caller's IFullImage. The amount argument is replaced by the value StateHelper
 * holds for the image path. The token is checked after the await and again before
 * ProcessedImageLoaded is raised, so a cancelled load publishes ImageProcessFinish but raises no
 * result. An error message from the Loader is raised through ShowErrorMessage but does not stop
 * the load.
 */
using Common.ImageLoader;
using Prism.Events;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Common.ImageLogic.DataModels;
using Common.Infrastructure;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.ImageProcessingEvents;
using Common.Infrastructure.Events.CommonEvents.NavigationEvents;
using Common.Infrastructure.Interfaces;
using Seldaza.UI.Helpers;

namespace Seldaza.ImageView.Models
{
	internal class LoadingModel
	{
		#region Constructors

		internal LoadingModel()
		{
			_eventAggregator = EventContainer.EventInstance.EventAggregator;
			_processedCache = CacheManager.Instance;
			_loaderModel = new Loader();
		}

		#endregion

		#region Internal Methods
		/// <summary>
		/// The amount passed in is overwritten before use, so callers such as MenuModel.ApplyToAll
		/// store their amount in StateHelper first.
		/// </summary>
		internal async Task GetFitToScreenImagesAsync(IFullImage fullImage, CancellationToken token, double amount = 1, bool isOnlyThumbnail = false)
		{
			var path = fullImage.OriginalUri.OriginalString;
            amount = StateHelper.GetProcessAmountForImage(path);
            var fitToScreenImage = await GetImage(fullImage, token, amount, isOnlyThumbnail);
			if (fitToScreenImage == null)
			{
				return;
			}
			if (token.IsCancellationRequested)
			{
				return;
			}

			RaiseFitToScreenImagesLoaded(fitToScreenImage);
		}

		/// <summary>
		/// ErrorMessage is cleared first, so a message from an earlier load is not reported again.
		/// ImageProcessFinish is published before any check, so subscribers also receive null
		/// results and results of cancelled loads.
		/// </summary>
		private async Task<IFullImage> GetImage(IFullImage fullImage, CancellationToken token, double amount = 1, bool isOnlyThumbnail = false)
		{
			var imagePath = fullImage.OriginalUri.OriginalString;
			_loaderModel.ErrorMessage = null;
			var size = WindowSizeResolver.Instance.RenderSize;
            // The render size is truncated to int; for example, 1280.6 by 720.4 asks for 1280 by
            // 720.
            var processedImage = await _loaderModel.GetFitToScreenImage(imagePath, token, (int)size.Width, (int)size.Height, amount, isOnlyThumbnail);
				_eventAggregator.GetEvent<ImageProcessFinish>().Publish(processedImage);
				if (processedImage == null || token.IsCancellationRequested)
				{
					return null;
				}

				if (!string.IsNullOrEmpty(_loaderModel.ErrorMessage))
				{
					RaiseShowErrorMessage(_loaderModel.ErrorMessage);
				}
			if (token.IsCancellationRequested)
			{
				return null;
			}

			// The caller's object is changed in place and then returned.
			fullImage.OriginalImage = processedImage.OriginalImage;
			fullImage.ProcessedImage = processedImage.ProcessedImage;
			fullImage.PreparedImage = processedImage.PreparedImage;
			fullImage.IsLensCorrection = processedImage.IsLensCorrection;
			fullImage.IsColorTemperature = processedImage.IsColorTemperature;
			NotifyImageSizeChanged(fullImage);

			return fullImage;
		}

		/// <summary>
		/// Throws if OriginalImage is null; GetImage assigns it just before this call.
		/// </summary>
		private void NotifyImageSizeChanged(IFullImage fullImage)
		{
			var size = new Size(fullImage.OriginalImage.Width, fullImage.OriginalImage.Height);
			_eventAggregator.GetEvent<ImageSizeChanged>().Publish(size);
		}

		#endregion

		#region Private Methods
		private void RaiseFitToScreenImagesLoaded(IFullImage fitToScreenImage)
		{
			ProcessedImageLoaded?.Invoke(fitToScreenImage);
		}

		private void RaiseShowErrorMessage(string message)
		{
			ShowErrorMessage?.Invoke(message);
		}

		#endregion

		#region Fields

		private readonly IEventAggregator _eventAggregator;
		private readonly CacheManager _processedCache;
		private readonly Loader _loaderModel;
		#endregion

		#region Events
		internal System.Action<IFullImage> ProcessedImageLoaded;
		internal System.Action<string> ShowErrorMessage;
		#endregion
	}
}
