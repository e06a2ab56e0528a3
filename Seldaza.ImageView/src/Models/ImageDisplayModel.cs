/*
 * Decides which image the viewer shows. It listens for selection, export-dialog, export-progress
 * and window events on the shared Prism aggregator and turns them into plain Action callbacks for
 * the view. A selected image is first looked up in the processed cache; a hit is reported at once
 * through FitToScreenImagesLoaded. A miss shows the image's small preview through
 * ViewingImageChanged and hands the full load to ImageLoaderModel on a background task. The
 * _isImageLoading flag lets one load run at a time, and selections that arrive meanwhile are
 * dropped, not queued. Export and share commands first ask the licensing model whether the current
 * images may be exported.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Seldaza.ExportDialog.DialogContainer;
using Seldaza.ImageLogic.Converters;
using Seldaza.ImageLogic.DataModels;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.Events.CommonEvents.ExportEvents;
using Seldaza.ImageLogic.Events.CommonEvents.ImagesListEvents;
using Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents;
using Seldaza.ImageLogic.Events.CommonEvents.ShareImagesEvents;
using Seldaza.ImageLogic.Events;
using Seldaza.ImageLogic.ImageLogics.ImageContainer;
using Seldaza.ImageLogic.Interfaces;
using Prism.Events;
using Seldaza.Localization;
using Common.Licensing.Interfaces;
using Common.Licensing.Models;

using Size = System.Windows.Size;

namespace Seldaza.ImageView.Models
{
    public class ImageDisplayModel
    {
        private readonly IEventAggregator _eventAggregator;

        private readonly IProcessedCache _processedCache;

        private readonly IGetAllImages _getAllImages;

        private readonly ISubscribeModel _subscribeModel;

        /// <summary>
        /// Runs the background loading; Init forwards its callbacks to this model's own actions.
        /// </summary>
        private ImageLoaderModel _imageLoader;

        /// <summary>
        /// Receives the small preview image when a cache miss starts a full load.
        /// </summary>
        public Action<BitmapSource> ViewingImageChanged;

        /// <summary>
        /// Receives the original and processed images, whether they come from the cache or from a
        /// finished load.
        /// </summary>
        public Action<BitmapSource, BitmapSource> FitToScreenImagesLoaded;

        public Action<bool> ExportDialogModeChanged;

        public Action<string> ShowErrorMessage;

        /// <summary>
        /// Token source of the latest load; SelectImage replaces it for every non-null image, and
        /// CancelProcessing cancels it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public Action<bool> ExportModeChanged;

        /// <summary>
        /// Set when a load is accepted and cleared when the image is served from cache, is null or
        /// has finished loading; while it is set, new selection requests return without effect.
        /// </summary>
        private bool _isImageLoading;

        /// <summary>
        /// Kept so OnHideSecondaryWindow can drop only the selection subscription.
        /// </summary>
        private SubscriptionToken _subscriptionToken;

        /// <summary>
        /// Resolves the shared aggregator, image store, cache and licensing singletons before Init,
        /// which needs the aggregator to subscribe.
        /// </summary>
        public ImageDisplayModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;

            _getAllImages = AllImages.InstanceGet;

            _processedCache = AllImages.InstanceProcessedCache;

            _subscribeModel = LicensingModel.Instance;

            Init();
        }

        /// <summary>
        /// Opens the export dialog for the selected images only when the licensing check passes;
        /// otherwise it does nothing.
        /// </summary>
        public void ShowExportDialogEvent()
        {
            if (!CanUserExportImages(_getAllImages.GetAllImagesExtentions()))
                return;

            ExportSettingDialog.ShowDialog(ImageSelectionEnum.Selected);
        }

        public void ShowFacebookView()
        {
            if (!CanUserExportImages(_getAllImages.GetAllImagesExtentions()))
                return;

            _eventAggregator.GetEvent<ShareFacebookEvent>().Publish(true);
        }

        public void ShowTwitterView()
        {
            if (!CanUserExportImages(_getAllImages.GetAllImagesExtentions()))
                return;

            _eventAggregator.GetEvent<ShareTwitterEvent>().Publish(true);
        }

        /// <summary>
        /// Starts a load for the currently selected image on demand; with no selection it only
        /// clears the loading flag it just set.
        /// </summary>
        public void CheckInitialImage()
        {
            if (_isImageLoading)
                return;

            _isImageLoading = true;

            IFullImage selectedFullImage = _getAllImages.GetSelectedFullImage();

            if (selectedFullImage != null)
                SelectImage(selectedFullImage);
            else
                _isImageLoading = false;
        }

        private void Init()
        {
            _cancellationTokenSource = null;
            _imageLoader = new ImageLoaderModel();

            _imageLoader.FitToScreenImagesLoaded += OnFitToScreenImagesLoaded;
            _imageLoader.ShowErrorMessage += OnShowErrorMessage;

            // Each subscription passes false for keepSubscriberReferenceAlive, so Prism holds only
            // a weak reference and delivers on the UI thread; the owner must keep this instance
            // alive for the handlers to keep firing.
            _subscriptionToken = _eventAggregator.GetEvent<SelectedImageChangedEvent>().Subscribe(OnSelectedImageChanged, ThreadOption.UIThread, false);
            _eventAggregator.GetEvent<HideExportDialogEvent>().Subscribe(OnHideExportDialogEvent, ThreadOption.UIThread, false);
            _eventAggregator.GetEvent<ShowExportDialogEvent>().Subscribe(OnShowExportDialogEvent, ThreadOption.UIThread, false);

            _eventAggregator.GetEvent<HideSecondaryWindow>().Subscribe(OnHideSecondaryWindow, ThreadOption.UIThread, false);
            _eventAggregator.GetEvent<CloseMainWindow>().Subscribe(OnCloseWindowEvent, ThreadOption.UIThread, false);

            _eventAggregator.GetEvent<ExportStarted>().Subscribe(OnExportStartedEvent, ThreadOption.UIThread, false);
            _eventAggregator.GetEvent<ExportFinished>().Subscribe(OnExportFinishedEvent, ThreadOption.UIThread, false);
        }

        /// <summary>
        /// With no licensing model, exports are always allowed; otherwise the model decides, given
        /// the image extensions and 1.
        /// </summary>
        private bool CanUserExportImages(IEnumerable<string> extentions)
        {
            return _subscribeModel == null || _subscribeModel.CanUserExportImages(extentions, 1);
        }

        private void SelectImage(IFullImage fullImage)
        {
            // Any earlier load is cancelled first, even when the new image turns out to be null.
            CancelProcessing();

            if (fullImage == null)
            {
                _isImageLoading = false;
                return;
            }

            _cancellationTokenSource = new CancellationTokenSource();

            // The cache is keyed by the original URI string, the same key ImageLoaderModel stores
            // under.
            IFullImage linkedFullImage = _processedCache.GetImageCache(fullImage.OriginalUri.OriginalString);
            if (linkedFullImage != null)
            {
                RaiseFitToScreenImagesLoaded(linkedFullImage);
                _isImageLoading = false;
                return;
            }

            // On a cache miss the small preview is shown right away while the full images load.
            RaiseViewingImageChanged(fullImage);

            // The continuation clears the loading flag whether the load finishes, is cancelled or
            // faults.
            Task loadTask = new Task(async () =>
            {
                await _imageLoader.GetFitToScreenImagesAsync(fullImage, _cancellationTokenSource.Token).ContinueWith(tsk => { _isImageLoading = false; });
            });

            loadTask.Start();
        }

        /// <summary>
        /// Handler for selection changes from other views; while a load is running, the new
        /// selection is dropped.
        /// </summary>
        private void OnSelectedImageChanged(IFullImage fullImage)
        {
            if (_isImageLoading)
                return;

            _isImageLoading = true;
            SelectImage(fullImage);
        }

        /// <summary>
        /// Skips a source that is already cancelled; the source stays in place until the next
        /// SelectImage replaces it.
        /// </summary>
        private void CancelProcessing()
        {
            if (_cancellationTokenSource != null &&
                !_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Cancel();
            }
        }

        private void OnFitToScreenImagesLoaded(IFullImage fitToScreenImage)
        {
            RaiseFitToScreenImagesLoaded(fitToScreenImage);
        }

        private void OnShowErrorMessage(string message)
        {
            RaiseShowErrorMessage(message);
        }

        /// <summary>
        /// Once the secondary window hides, selection events no longer reach this model, so only
        /// CheckInitialImage can start a load; the other subscriptions stay active.
        /// </summary>
        private void OnHideSecondaryWindow()
        {
            _eventAggregator.GetEvent<SelectedImageChangedEvent>().Unsubscribe(_subscriptionToken);
            CancelProcessing();
        }

        private void OnCloseWindowEvent(CloseWindowEnum closeWindowEnum)
        {
            CancelProcessing();
        }

        private void RaiseViewingImageChanged(IFullImage fullImage)
        {
            ViewingImageChanged?.Invoke(fullImage.SmallImage);
        }

        private void RaiseFitToScreenImagesLoaded(IFullImage fitToScreenImage)
        {
            FitToScreenImagesLoaded?.Invoke(fitToScreenImage.OriginalImage, fitToScreenImage.NewImage);
        }

        private void RaiseShowErrorMessage(string message)
        {
            ShowErrorMessage?.Invoke(message);
        }

        /// <summary>
        /// The argument is ignored; every hide event reports the dialog as hidden.
        /// </summary>
        private void OnHideExportDialogEvent(bool isHide)
        {
            RaiseExportDialogModeChanged(false);
        }

        private void OnShowExportDialogEvent(ImageSelectionEnum obj)
        {
            RaiseExportDialogModeChanged(true);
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

        private void RaiseExportModeChanged(bool isExporting)
        {
            ExportModeChanged?.Invoke(isExporting);
        }
    }
}
