/*
 * Connects the image view to the selected image. It subscribes to shared aggregator events and
 * setting changes, and for each selection it cancels any running load, shows the thumbnail at once
 * and starts a background fit-to-screen load through a LoadingModel. When that load finishes, the
 * process amount stored for the image's path is applied, and the original, processed and prepared
 * bitmaps are passed to the view through the public Action fields. Export, style-container and
 * start-over events are relayed the same way. One CancellationTokenSource field is shared by
 * SelectImage and the cancel paths, and a cancelled load does not raise its result.
 */
using Common.ImageExport;
using Common.ImageLogic;
using Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.ExportEvents;
using Common.Infrastructure.Events.CommonEvents.ImagesListEvents;
using Common.Infrastructure.Events.CommonEvents.NavigationEvents;
using Common.Infrastructure.Events.CommonEvents.ShareImagesEvents;
using Common.Infrastructure.Events.CommonEvents.StyleSelectorEvents;
using Common.Infrastructure.ImageLogics;
using Common.Infrastructure.Interfaces;
using Common.Plugin;
using Common.Settings;
using Seldaza.ExportSetting;
using Seldaza.UI.Controls.StyleSelector.ViewModels;
using Seldaza.UI.Helpers;
using Prism.Events;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Seldaza.ImageView.Models
{
	public class DisplayModel
	{
		#region Constructors

		/// <summary>
		/// isSecondView marks the instance that still selects images in Soon mode and that never
		/// opens the export dialog from the aggregator event. All collaborators come from shared
		/// singletons, and Init wires the subscriptions, so each constructed instance adds its own
		/// handlers.
		/// </summary>
		public DisplayModel(bool isSecondView = false)
		{
			_isSecondView = isSecondView;
			_eventAggregator = EventContainer.EventInstance.EventAggregator;
			_getAllImages = AllImages.InstanceGet;
			_processedCache = CacheManager.Instance;
			_plugin = PluginManager.Instance;
			_settingsWorker = SettingsWorker.Instance;
			Init();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Does nothing when no image is selected. The amount is stored both on the image and in
		/// StateHelper under the original path. The StateHelper copy is the one that counts,
		/// because both the background load and RaiseProcessedImageLoaded read the amount back from
		/// there.
		/// </summary>
		public void SetProcessAmount(double processAmount)
		{
			var fullImage = _getAllImages.GetSelectedFullImage();
			if (fullImage == null)
			{
				return;
			}

			fullImage.ProcessAmount = processAmount;
			StateHelper.AddProcessAmountForImage(fullImage.OriginalUri.OriginalString, fullImage.ProcessAmount);
			// The preview is rendered again at the new strength.
			SelectImage(fullImage, false);
		}

		/// <summary>
		/// Returns 1 when no image is selected; otherwise returns the selected image's own amount.
		/// </summary>
		public double GetProcessAmount()
		{
			double processAmount = 1;
			var fullImage = _getAllImages.GetSelectedFullImage();
			if (fullImage != null)
			{
				processAmount = fullImage.ProcessAmount;
			}

			return processAmount;
		}

		public void ShowTwitterView()
		{
			_eventAggregator.GetEvent<ShareTwitterEvent>().Publish();
		}

		public void ShowExportDialogEvent()
		{
            ExportSettingDialog.ShowDialog(ImageSelectionEnum.SelectedImages);
		}

		public void ShowFacebookView()
		{
			_eventAggregator.GetEvent<ShareFacebookEvent>().Publish();
		}

		/// <summary>
		/// Also called by OnSettingChanged, so toggling lens correction, face enhancer, eyes
		/// enlarge or color temperature renders the current selection again.
		/// </summary>
		public void CheckInitialImage()
		{
			var fullImage = _getAllImages.GetSelectedFullImage();
			if (fullImage != null)
			{
				SelectImage(fullImage, true);
			}
		}

		public async void ShowPluginExport()
		{
			// Passes the exporter the selected-images choice together with the licence model's
			// free-version flag.
			await Exporter.Instance.Export(ImageSelectionEnum.SelectedImages, Common.Licensing.Models.LicensingModel.Instance.IsFreeVersion());
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Every subscription uses ThreadOption.UIThread, so these handlers run on the UI thread
		/// even when the events are published from background work.
		/// </summary>
		private void Init()
		{
			_cancellationTokenSource = null;
			_imageLoader = new LoadingModel();
			_imageLoader.ProcessedImageLoaded += OnProcessedImageLoaded;
			_imageLoader.ShowErrorMessage += OnShowErrorMessage;
			_settingsWorker.LensCorrectionChanged += OnSettingChanged;
			_settingsWorker.FaceEnhancerChanged += OnSettingChanged;
			_settingsWorker.EyesEnlargeChanged += OnSettingChanged;
			_settingsWorker.ColorTemperatureChanged += OnSettingChanged;
			_subscriptionToken = _eventAggregator.GetEvent<SelectedImageChangedEvent>().Subscribe(OnSelectedImageChanged, ThreadOption.UIThread);
			_eventAggregator.GetEvent<NavigateToModule>().Subscribe(OnNavigateToModule, ThreadOption.UIThread);
			_eventAggregator.GetEvent<HideExportDialogEvent>().Subscribe(OnHideExportDialogEvent, ThreadOption.UIThread);
			_eventAggregator.GetEvent<ShowExportDialogEvent>().Subscribe(OnShowExportDialogEvent, ThreadOption.UIThread);
			_eventAggregator.GetEvent<HideSecondaryWindow>().Subscribe(OnHideSecondaryWindow, ThreadOption.UIThread);
			_eventAggregator.GetEvent<CloseMainWindow>().Subscribe(OnCloseWindowEvent, ThreadOption.UIThread);
			_eventAggregator.GetEvent<ExportStarted>().Subscribe(OnExportStartedEvent, ThreadOption.UIThread);
			_eventAggregator.GetEvent<ExportFinished>().Subscribe(OnExportFinishedEvent, ThreadOption.UIThread);
			_eventAggregator.GetEvent<StyleContainerOpen>().Subscribe(OnStyleContainerOpen, ThreadOption.UIThread);
			_eventAggregator.GetEvent<StyleContainerClose>().Subscribe(OnStyleContainerClose, ThreadOption.UIThread);
			_eventAggregator.GetEvent<StyleApply>().Subscribe(OnStyleApply, ThreadOption.UIThread);
			_eventAggregator.GetEvent<StyleCancel>().Subscribe(OnStyleCancel, ThreadOption.UIThread);
			_eventAggregator.GetEvent<ImageAddFinished>().Subscribe(OnImageAddFinished, ThreadOption.UIThread);
			_eventAggregator.GetEvent<ImageRemove>().Subscribe(OnImageRemoveFinished, ThreadOption.UIThread);
		}

		/// <summary>
		/// Only a move to the Export module clears the view and publishes false on
		/// ControlVisibilitydChanged; other targets are ignored.
		/// </summary>
		private void OnNavigateToModule(NavigateModuleNamesEnum navigateModuleNamesEnum)
		{
			if (navigateModuleNamesEnum == NavigateModuleNamesEnum.Export)
            {
				CleanView?.Invoke();
				_eventAggregator.GetEvent<ControlVisibilitydChanged>().Publish(false);
			}
		}

		/// <summary>
		/// StateHelper decides whether apply-to-all is possible, and this pushes its answer to the
		/// view after each add or remove.
		/// </summary>
		private void OnCanAplyToAllChanged()
		{
			var canApply = StateHelper.CanAplyToAll();
			CanAplyToAllChanged?.Invoke(canApply);
		}

		/// <summary>
		/// A null image, or one whose ImageInfo is null, is not forwarded, but the apply-to-all
		/// state is refreshed either way.
		/// </summary>
		private void OnImageAddFinished(IFullImage image)
		{
			if (image?.ImageInfo != null)
			{
				ImageAddFinished?.Invoke(image);
			}

			OnCanAplyToAllChanged();
		}

		private void OnImageRemoveFinished(IFullImage image)
		{
			OnCanAplyToAllChanged();
		}

		/// <summary>
		/// Saves the chosen style for the selected image, then reselects the image so the preview
		/// shows that style. The argument must be a StyleViewModel, or the cast throws.
		/// </summary>
		private void OnStyleApply(object style)
		{
			var fullImage = _getAllImages.GetSelectedFullImage();
			StyleHelper.SaveSelectedStyleByImage(fullImage, (StyleViewModel)style);
			SelectImage(fullImage, false);
		}

		/// <summary>
		/// Nothing is saved; the selected image is simply loaded again.
		/// </summary>
		private void OnStyleCancel(object styleItem)
		{
			var fullImage = _getAllImages.GetSelectedFullImage();
			SelectImage(fullImage, false);
		}

		private void OnStyleContainerOpen()
		{
			RaiseStyleContainerOpen();
		}

		private void RaiseStyleContainerOpen()
		{
			StyleContainerOpen?.Invoke();
		}

		private void OnStyleContainerClose()
		{
			RaiseStyleContainerClose();
		}

		private void RaiseStyleContainerClose()
		{
			StyleContainerClose?.Invoke();
		}

		/// <summary>
		/// The order of steps matters. The early return in Soon mode leaves any running load alone.
		/// Every other call cancels the previous load before the null check, so even a null
		/// argument stops stale work.
		/// </summary>
		private void SelectImage(IFullImage fullImage, bool useCache = true)
		{
			//If soon was pressed, do not scelect image for simple view
			if (ApplicationState.Instance.CurrentMode == ApplicationModesEnum.Soon && !_isSecondView)
			{
				return;
			}
			//Cancel Processing for changing in fast
			CancelProcessing();
			if (fullImage == null)
			{
				return;
			}
			// Each selection gets a fresh source, and its token is taken now, so a very quick second
			// selection cancels this load and cannot hand it the newer token.
			_cancellationTokenSource = new CancellationTokenSource();
			var token = _cancellationTokenSource.Token;
			// The thumbnail is shown immediately on the calling thread. The full load then runs on
			// the thread pool, and its result comes back through OnProcessedImageLoaded.
			RaiseThumbnailLoaded(fullImage);
			Task.Run(async () => await _imageLoader.GetFitToScreenImagesAsync(fullImage, token));
		}

		private void OnSelectedImageChanged(IFullImage fullImage)
		{
			// Null is dropped before SelectImage is called, so clearing the selection does not
			// cancel a running load.
			if (fullImage == null)
			{
				return;
			}
			SelectImage(fullImage);
		}

		/// <summary>
		/// Copies the field to a local, then skips a source that has already been cancelled. The
		/// source stays in the field until SelectImage replaces it.
		/// </summary>
		private void CancelProcessing()
		{
			var source = _cancellationTokenSource;
			if (source != null && !source.IsCancellationRequested)
			{
				source.Cancel();
			}
		}

		private void OnProcessedImageLoaded(IFullImage image)
		{
			RaiseProcessedImageLoaded(image); 
		}

		private void OnShowErrorMessage(string message)
		{
			RaiseShowErrorMessage(message);
		}

		/// <summary>
		/// Hiding the secondary window stops the current load without clearing the view.
		/// </summary>
		private void OnHideSecondaryWindow()
		{
			CancelProcessing();
		}

		/// <summary>
		/// The bool payload is ignored; any of the four setting changes renders the selection
		/// again.
		/// </summary>
		private void OnSettingChanged(bool b)
		{
			CheckInitialImage(); 
		}

		/// <summary>
		/// Every close cancels the running load. Quit stops there. StartOver also clears the stored
		/// per-image process amounts and asks the view to reset. Any other value only cancels.
		/// </summary>
		private void OnCloseWindowEvent(CloseWindowEnum closeWindowEnum)
		{
			CancelProcessing();
			if (closeWindowEnum == CloseWindowEnum.Quit)
			{
				return;
			}
			if (closeWindowEnum == CloseWindowEnum.StartOver)
				{
				StateHelper.ClearProcessAmountCache();
				StartOverRequested?.Invoke();
			}
		}

		/// <summary>
		/// Throws if image is null; SelectImage checks for null before calling this.
		/// </summary>
		private void RaiseThumbnailLoaded(IFullImage image)
		{
			ThumbnailLoaded?.Invoke(image.Thumbnail);
		}

		/// <summary>
		/// It is reached from the background load, so subscribers are not on the UI thread unless
		/// they switch to it. The amount stored for the path overwrites the image's own value, so a
		/// SetProcessAmount call made during the load is kept.
		/// </summary>
		private void RaiseProcessedImageLoaded(IFullImage image)
		{
			if (image != null)
			{
				var processAmount = StateHelper.GetProcessAmountForImage(image.OriginalUri.OriginalString);
				image.ProcessAmount = processAmount;
				ProcessedImageLoaded?.Invoke(image.OriginalImage, image.ProcessedImage,image.PreparedImage);
			} 
		}

		private void RaiseShowErrorMessage(string message)
		{
			ShowErrorMessage?.Invoke(message);
		}

		private void OnHideExportDialogEvent(bool isHide)
		{
			// Whatever isHide holds, the view is told that the dialog is not visible.
			RaiseExportDialogModeChanged(false);
		}

		/// <summary>
		/// Both the main and the second instance subscribe to this event. The checks below let only
		/// the main instance open the dialog, and only for SelectedImages outside Soon mode.
		/// </summary>
		private void OnShowExportDialogEvent(ImageSelectionEnum imageSelectionEnum)
		{
			//If soon was pressed, who cares, do not show export dialog
			if (ApplicationState.Instance.CurrentMode == ApplicationModesEnum.Soon)
			{
				return;
			}
			//Exclude other selection
			if (imageSelectionEnum != ImageSelectionEnum.SelectedImages)
			{
				return;
			}
			// Show dialog export only on welcomeview
			if (_isSecondView)
			{
				return;
			}
            ExportSettingDialog.ShowDialog(ImageSelectionEnum.SelectedImages);
		}

		private void RaiseExportDialogModeChanged(bool isVisible)
		{
			ExportDialogModeChanged?.Invoke(isVisible);
		}

		private void OnExportFinishedEvent()
		{
			RaiseExportModeChanged(false);
		}

		private void OnExportStartedEvent()
		{
			RaiseExportModeChanged(true);
		}

		/// <summary>
		/// Export start and finish map to true and false respectively.
		/// </summary>
		private void RaiseExportModeChanged(bool isExporting)
		{
			ExportModeChanged?.Invoke(isExporting);
		}

		#endregion

		#region Fields

		private bool _isSecondView;
		private readonly IEventAggregator _eventAggregator;
		private readonly CacheManager _processedCache;
		private readonly IGetAllImages _getAllImages;
		private readonly IPluginManager _plugin;
		private readonly SettingsWorker _settingsWorker;
		private LoadingModel _imageLoader;
		/// <summary>
		/// Belongs to the newest selection. SelectImage replaces it, and CancelProcessing cancels
		/// it.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;
		private SubscriptionToken _subscriptionToken;
		#endregion

		#region Events

		/// <summary>
		/// These are plain delegate fields rather than events. A subscriber that assigns with =
		/// replaces any earlier handlers, and outside code may invoke them.
		/// </summary>
		public Action CleanView;
		public Action<BitmapSource> ThumbnailLoaded;
		public Action<BitmapSource, BitmapSource, BitmapSource> ProcessedImageLoaded;
		public Action<bool> ExportDialogModeChanged;
		public Action<string> ShowErrorMessage;
		public Action<bool> ExportModeChanged;
		public Action StartOverRequested;
		public Action<BitmapSource> ImageRenderedForNewDpi;
		public Action StyleContainerOpen;
		public Action StyleContainerClose;
		internal Action<bool> CanAplyToAllChanged;
		internal Action<IFullImage> ImageAddFinished;

		#endregion

		#region Public Methods
		/// <summary>
		/// Creates an empty RenderTargetBitmap of the given pixel size at the DPI of the image's
		/// visual and passes it on as a frame; nothing is drawn into it here. For example, at 150%
		/// scaling the DPI is 144 on both axes.
		/// </summary>
		public void DpiChanged(Image image, int pixelWidth, int pixelHeight)
		{
			var dpiScale = VisualTreeHelper.GetDpi(image);
			
			var renderTargetBitmap = new RenderTargetBitmap(pixelWidth, pixelHeight,
				dpiScale.PixelsPerInchX, dpiScale.PixelsPerInchY, PixelFormats.Default);
			
            ImageRenderedForNewDpi?.Invoke(BitmapFrame.Create(renderTargetBitmap));
		}

		/// <summary>
		/// Only publishes the flag for other modules; no control is changed here.
		/// </summary>
		public void SetControlsEnabled(bool isEnabled)
		{
			_eventAggregator.GetEvent<ControlEnabledChanged>().Publish(isEnabled);
		}

		#endregion
	}
}
