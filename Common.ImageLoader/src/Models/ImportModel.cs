/*
 * Runs an import: it filters paths to supported types, drops ones already in the collection,
 * applies the Express and plugin limits, and switches the application mode. Then it adds
 * placeholders, loads previews one by one into the shared AllImages collection, and settles the
 * final mode from the resulting count. A SessionCleared event sets a flag that stops an import
 * still in progress. Upload statistics are gathered per file and sent once per batch, except for
 * sample images.
 */
using Common.ImageLoader.Enums;
using Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.ImagesListEvents;
using Common.Infrastructure.Events.CommonEvents.NavigationEvents;
using Common.Infrastructure.ImageLogics;
using Common.Infrastructure.Interfaces;
using Common.Plugin;
using Common.Settings;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Common.ImageLoader.Models
{
    internal class ImportModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IGetAllImages _getAllImages;
        private readonly ISetAllImages _setAllImages;
        private readonly IPluginManager _pluginManager;
        private readonly SoundWorker _soundWorker;
        private readonly Loader _processor;
        private readonly UploadTrackerModel _trackerModel;

        /// <summary>
        /// Reset at the start of each load and set by OnSessionCleared. It is checked only after a
        /// preview finishes loading, so the file being loaded at that moment is never added.
        /// </summary>
        private bool _isLoadCanceled;

        internal ImportModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _getAllImages = AllImages.InstanceGet;
            _setAllImages = AllImages.InstanceSet;
            _soundWorker = SoundWorker.Instance;
            _pluginManager = PluginManager.Instance;
            _trackerModel = new UploadTrackerModel();

            _processor = new Loader();
            Init();
        }

        internal async Task<List<string>> ImportImages(IEnumerable<string> imagePathes,
            LoadEventEnum loadEvent, bool isReimport = false)
        {
            var result = new List<string>();
            var correctPathes = ImageFileTypes.GetCorrectImagePathes(imagePathes);
            // The comparison is only against images already loaded; duplicates within the incoming
            // list itself are kept.
            var uniquePathes = RemoveAlreadyLoadedImagesPaths(correctPathes);

            if (!uniquePathes.Any())
            {
                return result;
            }


            // Reimport replaces a single loaded image: the collection is cleaned and only the
            // first new path is kept. Because the collection is then empty, the mode check below
            // picks Single.
            if (isReimport && _getAllImages.GetImagesCount() == 1)
            {
                _setAllImages.Clean();
                uniquePathes = uniquePathes.Take(1);
            }
            else if (ApplicationState.Instance.CurrentVersion == ApplicationVersion.Express)
            {
                // Express accepts exactly one file into an empty collection. Anything more shows
                // an upsell box and returns an empty list without loading.
                if (uniquePathes.Count() > 1 || !_getAllImages.IsCollectionEmpty())
                {
                    MessageBox.Show("Seldaza Express doesn’t allow you to batch process the images." +
                        "You can purchase Seldaza Spectre and get all your photos automatically enhanced." +
                        "Use the promo code “Express15” to get it with 15 % OFF", "You need Seldaza Spectre to proceed");
                    return result;
                }
            }
            // Single mode needs an empty collection and exactly one new path; two new files, or
            // one added to an existing image, means Multi.
            var isSingleImageMode = !_getAllImages.GetAllFullImages().Any() && !uniquePathes.Skip(1).Any();
            var requiredMode = isSingleImageMode ? ApplicationModesEnum.Single : ApplicationModesEnum.Multi;

            if (ApplicationState.Instance.CurrentMode != requiredMode)
            {
                // A plugin that forbids multiple images trims the batch to its first path and
                // forces Single. This only happens when the mode has to change.
                if (_pluginManager.IsPluginMode && !_pluginManager.IsMultiImageAllowed)
                {
                    uniquePathes = uniquePathes.Take(1);
                    requiredMode = ApplicationModesEnum.Single;
                }

                ApplicationState.Instance.CurrentMode = requiredMode;

                // Navigation to the slider happens before loading so placeholders show as they are
                // added; HandleImagesCount later handles the 0 and 1 cases.
                if (requiredMode == ApplicationModesEnum.Multi)
                {
                    _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.PageSlider);
                }
            }

            _soundWorker.PlayDrop();

            result = await LoadImagesAsync(uniquePathes, loadEvent);
            HandleImagesCount();

            return result;
        }

        internal string GenerateErrorForNotLoadedFiles(IEnumerable<string> paths)
        {
            return _processor.GenerateErrorForNotLoadedFiles(paths);
        }

        private void Init()
        {
            // Delivered on the UI thread; the false argument asks Prism not to keep a strong
            // reference to the subscriber.
            _eventAggregator.GetEvent<SessionCleared>().Subscribe(OnSessionCleared, ThreadOption.UIThread, false);
        }

        private async Task<List<string>> LoadImagesAsync(IEnumerable<string> uniquePaths, LoadEventEnum loadEvent)
        {
            _isLoadCanceled = false;
            // The expected total is published up front. With 2 loaded and 3 new, 5 is published,
            // and each failed preview lowers it by one.
            var count = _getAllImages.GetAllFullImages().Count() + uniquePaths.Count();
            _setAllImages.SetImagesCount(count, false);
            var errorFilePaths = new List<string>();

            // Placeholders are added by path first, so the list shows every incoming file before
            // any preview is ready. OnPreviewLoadingFailed removes a placeholder by matching that
            // same path.
            foreach (var path in uniquePaths)
            {
                _setAllImages.AddImage(path);
            }

            foreach (var filePath in uniquePaths)
            {
                var fullImage = await _processor.GetPreviewImage(filePath);

                if (fullImage != null)
                {
                    fullImage.IsSample = loadEvent == LoadEventEnum.Sample;
                    // On cancel, the images already added stay. Tracking is skipped, but the
                    // caller still runs HandleImagesCount.
                    if (_isLoadCanceled)
                    {
                        return errorFilePaths;
                    }

                    _setAllImages.AddImage(fullImage);

                    if (_trackerModel != null && loadEvent != LoadEventEnum.Sample)
                    {
                        _trackerModel.AddTrackingData(fullImage, filePath);
                    }
                }
                else
                {
                    OnPreviewLoadingFailed(filePath, ref count);
                }
                // ErrorMessage is read after every file, so a path is reported when the loader set
                // a message, whether or not a preview came back.
                if (!string.IsNullOrEmpty(_processor.ErrorMessage))
                {
                    errorFilePaths.Add(filePath);
                }
            }
            // Tracking for the whole batch is sent once here, on a background task that is
            // awaited.
            if (_trackerModel != null && loadEvent != LoadEventEnum.Sample)
            {
                await Task.Run(() => _trackerModel.TrackLoadEvent());
            }
            return errorFilePaths;
        }

        private void OnPreviewLoadingFailed(string filePath, ref int count)
        {
            _eventAggregator.GetEvent<ImageAddFailed>().Publish(filePath);
            // FirstOrDefault may find nothing, and in that case null is passed to DeleteImage.
            var fullImage = _getAllImages.GetAllFullImages()
                .FirstOrDefault(img => img.OriginalUri.OriginalString == filePath);
            _setAllImages.DeleteImage(fullImage);
            // The caller's count is decremented, so each failure lowers the published total by one.
            _setAllImages.SetImagesCount(--count, false);
        }

        /// <summary>
        /// A null input yields an empty list. Matching compares URI original strings exactly, so
        /// differences in case or separators count as different files.
        /// </summary>
        private IEnumerable<string> RemoveAlreadyLoadedImagesPaths(IEnumerable<string> pathes)
        {
            var filtered = new List<string>();
            if (pathes == null)
            {
                return filtered;
            }

            var currentImages = _getAllImages.GetAllFullImages();
            foreach (var path in pathes)
            {
                if (!currentImages.Any(p => p.OriginalUri.OriginalString == path))
                {
                    filtered.Add(path);
                }
            }

            return filtered;
        }

        private void SelectFirstImage()
        {
            var firstImage = _getAllImages.GetAllFullImages().FirstOrDefault();
            if (firstImage != null)
            {
                _setAllImages.SelectImage(firstImage);
            }
        }

        /// <summary>
        /// The mode is recomputed from the actual collection count after loading, which may be
        /// lower than planned because failed files were removed.
        /// </summary>
        private void HandleImagesCount()
        {
            var count = _getAllImages.GetAllFullImages().Count();
            _setAllImages.SetImagesCount(count, false);

            if (_pluginManager.IsPluginMode && !_pluginManager.IsMultiImageAllowed)
            {
                ApplicationState.Instance.CurrentMode = ApplicationModesEnum.Single;
                SelectFirstImage();
                _eventAggregator.GetEvent<SingleImageLoaded>().Publish();
                return;
            }

            // Zero images returns to the logo page, and one image switches to Single and selects
            // it. Two or more leave the mode set before loading.
            switch (count)
            {
                case 0:
                    ApplicationState.Instance.CurrentMode = ApplicationModesEnum.None;
                    _eventAggregator.GetEvent<NavigateToModule>().Publish(NavigateModuleNamesEnum.PageLogo);
                    break;
                case 1:
                    ApplicationState.Instance.CurrentMode = ApplicationModesEnum.Single;
                    SelectFirstImage();
                    _eventAggregator.GetEvent<SingleImageLoaded>().Publish();
                    break;
                default:
                    break;
            }
        }

        private void OnSessionCleared()
        {
            _isLoadCanceled = true;
        }
    }
}
