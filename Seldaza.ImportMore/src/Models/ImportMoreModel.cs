/*
 * Connects the shared Prism event aggregator to the import-more view model. On construction it
 * subscribes to the visibility and single-image-size events and passes them on through public
 * delegate fields that the owner assigns. It also sends chosen file paths to the shared importer.
 * When any path fails to load, it builds a single message from the failures and passes it to
 * ShowMessageError. The event container, the image store and the importer must be available as
 * instances when this is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common.ImageLoader;
using Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents;
using Common.Infrastructure.Events.CommonEvents.ImagesListEvents;
using Prism.Events;

namespace Seldaza.ImportMore.Models
{
    public class ImportMoreModel
    {
        #region Fields

        protected readonly IEventAggregator _eventAggregator;
        private readonly IGetAllImages _getAllImages;
        private readonly ISetAllImages _setAllImages;
        private Importer _importer;

        #endregion Fields

        #region Events

        /// <summary>
        /// These are plain delegate fields, so the owner can set them in an object initializer;
        /// each is null-checked before it is invoked, so an unset one is skipped.
        /// </summary>
        public Action<bool> CanExecuteImportMoreAction;
        public Action<string> ShowMessageError;
        public Action<double> SingleImageSizeChanged;

        #endregion Events

        #region Constructors

        public ImportMoreModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _getAllImages = AllImages.InstanceGet;
            _setAllImages = AllImages.InstanceSet;

            // An object initializer that sets the delegate fields runs only after this constructor
            // returns, so anything delivered before then finds them null and is dropped.
            Init();
        }

        #endregion Constructors

        #region Methods

        private void Init()
        {
            _importer = Importer.Instance;
            // Passing false for keepSubscriberReferenceAlive lets the aggregator hold this model
            // weakly. ThreadOption.UIThread delivers the handlers on the UI thread.
            _eventAggregator.GetEvent<ImportMoreVisibilityEvent>().Subscribe(OnImportMoreVisibilityEvent, ThreadOption.UIThread, false);
            _eventAggregator.GetEvent<SingleImageSizeChanged>().Subscribe(OnSingleImageSizeChanged, ThreadOption.UIThread, false);
        }

        private void OnSingleImageSizeChanged(double singleImageWidth)
        {
            SingleImageSizeChanged?.Invoke(singleImageWidth);
        }

        public async Task AddImages(IEnumerable<string> fileNameList)
        {
            // The importer returns the list of paths that failed to load.
            var errorFilePaths = await _importer.AddImagesOnButton(fileNameList);
            HandleErrors(errorFilePaths);
        }

        /// <summary>
        /// The main window's width is truncated to an int, so 1023.7 gives 1023. When there is no
        /// main window, the result is 0.
        /// </summary>
        public int GetUIWidth()
        {
            Window mainWindow = Application.Current.MainWindow;
            if (mainWindow == null)
            {
                return 0;
            }
            return (int)mainWindow.Width;
        }

        private void HandleErrors(List<string> errorFilePaths)
        {
            // An empty list raises no message.
            if (errorFilePaths.Any())
            {
                RaiseShowMessageError(_importer.GenerateErrorForNotLoadedFiles(errorFilePaths));
            }
        }

        private void OnImportMoreVisibilityEvent(bool isVisible)
        {
            RaiseCanExecuteImportMoreAction(isVisible);
        }

        private void RaiseCanExecuteImportMoreAction(bool isVisible)
        {
            CanExecuteImportMoreAction?.Invoke(isVisible);
        }

        private void RaiseShowMessageError(string message)
        {
            ShowMessageError?.Invoke(message);
        }

        #endregion Methods
    }
}
