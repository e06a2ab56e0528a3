using System.Windows;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents;
using Common.Infrastructure.Events.CommonEvents.ImagesListEvents;
using Common.Infrastructure.Events.CommonEvents.NavigationEvents;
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
        private readonly SingleImageView _singleImageView;

        public MainWindow()
        {
            InitializeComponent();
            _eventAggregator = EventContainer.EventInstance.EventAggregator;

            _singleImageView = new SingleImageView { Visibility = Visibility.Collapsed };
            PageHost.Children.Add(_singleImageView);

            _eventAggregator.GetEvent<SingleImageLoaded>().Subscribe(ShowImageView, ThreadOption.UIThread);
            _eventAggregator.GetEvent<NavigateToModule>().Subscribe(OnNavigateToModule, ThreadOption.UIThread);
        }

        private void OnNavigateToModule(NavigateModuleNamesEnum module)
        {
            switch (module)
            {
                case NavigateModuleNamesEnum.PageLogo:
                    ShowPage(false);
                    break;
                case NavigateModuleNamesEnum.PageSlider:
                    ShowPage(true);
                    break;
            }
        }

        private void ShowImageView()
        {
            ShowPage(true);
        }

        private void ShowPage(bool isImageView)
        {
            ImportPage.Visibility = isImageView ? Visibility.Collapsed : Visibility.Visible;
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
