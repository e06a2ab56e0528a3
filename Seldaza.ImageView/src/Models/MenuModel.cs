/*
 * Backs the processing menu. It reads the lens correction, face enhancer and eyes enlarge switches
 * from SettingsWorker and toggles each one by publishing the inverted value on the aggregator; the
 * setting itself is not written here. ImageProcessFinish from the aggregator is relayed to this
 * class's delegate on the UI thread. ApplyToAll copies the selected image's style and process
 * amount to every image and queues a thumbnail-only render for each through this class's own
 * LoadingModel. One CancellationTokenSource is shared, so a new ApplyToAll cancels the previous
 * batch.
 */
using Common.ImageLogic.ImageLogics.ImageContainer;
using System.IO;
using Common.Infrastructure;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.ImageProcessingEvents;
using Common.Infrastructure.Events.CommonEvents.SettingsEvents;
using Common.Infrastructure.Interfaces;
using Common.Settings;
using Seldaza.UI.Helpers;
using Prism.Events;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Seldaza.ImageView.Models
{
	internal class MenuModel
	{
		#region Constructors

		internal MenuModel()
		{
			_settingWorker = SettingsWorker.Instance;
			_eventAggregator = EventContainer.EventInstance.EventAggregator;
			_eventAggregator.GetEvent<ImageProcessFinish>().Subscribe(OnImageProcessFinish, ThreadOption.UIThread);
			Init();
		}

		#endregion

		#region Public Methods
		private void OnImageProcessFinish(IFullImage image)
		{
			RaiseImageProcessFinish(image);
		}

		private void RaiseImageProcessFinish(IFullImage image)
		{
			ImageProcessFinish?.Invoke(image);
		}


		internal bool IsLensCorrectionEnabled()
		{
			return _settingWorker.IsLensCorrectionEnabled();
		}

		internal bool IsFaceEnhancerEnabled()
		{
			return _settingWorker.IsFaceEnhancerEnabled();
		}

		internal bool IsEyesEnlargeEnabled()
		{
			return _settingWorker.IsEyesEnlargeEnabled();
		}

		public void ChangeLensCorrectionState()
		{
			_eventAggregator.GetEvent<AutoLensCorrectionChanged>().Publish(!IsLensCorrectionEnabled());
		}

		public void ChangeFaceEnhancerState()
		{
			_eventAggregator.GetEvent<FaceEnhancerChanged>().Publish(!IsFaceEnhancerEnabled());
		}

		public void ChangeEyesEnlargeState(bool? isEyesEnlargeEnabled = null)
		{
			_eventAggregator.GetEvent<EyesEnlargeChanged>().Publish(!IsEyesEnlargeEnabled());
		}

		/// <summary>
		/// Looks only at the file extension of the selected image. It returns false when nothing is
		/// selected, when ImageInfo or the file name is null, or when there is no extension.
		/// Path.GetExtension keeps the dot, for example ".tif".
		/// </summary>
		internal bool GetIsLensCorrectionEnabled()
		{
			//Lens correction is visible only for raw and Tiff files
			var isVisible = false;
			var selectedFullImage = AllImages.InstanceGet.GetSelectedFullImage();
			if (selectedFullImage == null)
			{
				return false;
			}
			var extension = Path.GetExtension(selectedFullImage.ImageInfo?.FileName);
			if (!string.IsNullOrEmpty(extension))
			{
				isVisible = ImageFileTypes.IsRaw(extension) || ImageFileTypes.IsTiff(extension);
			}
			return isVisible;
		}

		/// <summary>
		/// Requires a selected image. The previous batch is cancelled and a new source is created
		/// before any render starts. Each image's amount is stored before its render is queued,
		/// because LoadingModel reads the amount back from StateHelper.
		/// </summary>
		internal void ApplyToAll()
		{
			CancelProcessing();
			_cancellationTokenSource = new CancellationTokenSource();
			StyleHelper.ApplySelectedStyleToAllImages();
			double processAmount = AllImages.InstanceGet.GetSelectedFullImage().ProcessAmount;
			foreach (var image in AllImages.InstanceGet.GetAllFullImages())
			{
				StateHelper.AddProcessAmountForImage(image.OriginalUri.OriginalString, processAmount);
				RenderImage(image, processAmount);
				if (_cancellationTokenSource.Token.IsCancellationRequested)
				{
					return;
				}
			}
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// isOnlyThumbnail defaults to true, so ApplyToAll renders thumbnails only. The token is
		/// read before Task.Run, so the queued work keeps this batch's token even after a later
		/// batch replaces the source.
		/// </summary>
		private void RenderImage(IFullImage fullImage, double amount = 1, bool isOnlyThumbnail = true)
		{
			if (fullImage == null)
			{
				return;
			}
			var token = _cancellationTokenSource.Token;
			Task.Run(async () => await _imageLoader.GetFitToScreenImagesAsync(fullImage, token, amount, isOnlyThumbnail));
		}
		#endregion

		#region Private

		/// <summary>
		/// Uses a source separate from DisplayModel's, so cancelling here does not stop the preview
		/// load.
		/// </summary>
		private void CancelProcessing()
		{
			var source = _cancellationTokenSource;
			if (source != null && !source.IsCancellationRequested)
			{
				source.Cancel();
			}
		}

		private void Init()
		{
			_imageLoader = new LoadingModel();
		}
		#endregion

		#region Fields

		protected readonly SettingsWorker _settingWorker;
		private LoadingModel _imageLoader;
		protected readonly IEventAggregator _eventAggregator;
		private CancellationTokenSource _cancellationTokenSource;

		#endregion


		#region Events

		public Action<IFullImage> ImageProcessFinish;
		#endregion
	}
}
