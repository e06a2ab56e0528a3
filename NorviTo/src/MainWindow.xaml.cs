using System.Windows;
using Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents;
using Common.Infrastructure.Events.CommonEvents.ImagesListEvents;
using Common.Infrastructure.Events.CommonEvents.NavigationEvents;
using Common.Infrastructure.ImageLogics;
using Common.Infrastructure.Interfaces;
using Prism.Events;
using Seldaza.ImageView.Views;
using Seldaza.UI.Helpers;

namespace NorviTo
{
    /// <summary>
    /// Shows the import page until images are loaded, then the image view with the import-more
    /// button; the import page comes back when no image is left.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly IEventAggregator _eventAggregator;
        private SingleImageView _singleImageView;

        public MainWindow()
        {
            InitializeComponent();
            _eventAggregator = EventContainer.EventInstance.EventAggregator;

            _eventAggregator.GetEvent<SingleImageLoaded>().Subscribe(ShowImageView, ThreadOption.UIThread);
            _eventAggregator.GetEvent<NavigateToModule>().Subscribe(OnNavigateToModule, ThreadOption.UIThread);
            _eventAggregator.GetEvent<ImageAddFinished>().Subscribe(OnImageAddFinished, ThreadOption.UIThread);
        }

        /// <summary>
        /// PageSlider is published before its photos are counted and loaded; the image view comes
        /// with the first of them (OnImageAddFinished).
        /// </summary>
        private void OnNavigateToModule(NavigateModuleNamesEnum module)
        {
            switch (module)
            {
                case NavigateModuleNamesEnum.PageLogo:
                    ShowPage(false);
                    break;
            }
        }

        /// <summary>
        /// This program has no slider page: as its host, the first photo loaded in Multi mode is
        /// selected and shown (in Single mode ImportModel selects it).
        /// </summary>
        private void OnImageAddFinished(IFullImage image)
        {
            if (ApplicationState.Instance.CurrentMode != ApplicationModesEnum.Multi || AllImages.InstanceGet.GetSelectedFullImage() != null)
                return;

            AllImages.InstanceSet.SelectImage(image);
            ShowPage(true);
        }

        private void ShowImageView()
        {
            ShowPage(true);
        }

        /// <summary>
        /// The image view is made when it is first shown, after the import has set the mode and
        /// selected the photo, which its view model reads once.
        /// </summary>
        private void ShowPage(bool isImageView)
        {
            if (isImageView && _singleImageView == null)
            {
                _singleImageView = new SingleImageView();
                PageHost.Children.Add(_singleImageView);
            }

            ImportPage.Visibility = isImageView ? Visibility.Collapsed : Visibility.Visible;
            if (_singleImageView != null)
                _singleImageView.Visibility = isImageView ? Visibility.Visible : Visibility.Collapsed;
            _eventAggregator.GetEvent<ImportMoreVisibilityEvent>().Publish(isImageView);
        }

        /// <summary>
        /// Images are rendered to fit the page area.
        /// </summary>
        private void OnPageHostSizeChanged(object sender, SizeChangedEventArgs e)
        {
            WindowSizeResolver.Instance.RenderSize = e.NewSize;
        }
    }
}
