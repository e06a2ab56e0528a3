namespace Seldaza.ExportSetting.Views {
    using Seldaza.ExportSetting.ViewModels;
    using Seldaza.UI.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    
    
    public partial class ExportSettingView : Seldaza.UI.Controls.CustomWindow {
        
        public ExportSettingView() {
            // The XAML is loaded before the view model is set, so bindings are resolved against
            // the new DataContext once it is assigned.
            this.InitializeComponent();
            this.LoadDataContext();
        }
        
        private void LoadDataContext() {
            base.DataContext = new ExportSettingViewModel();
        }        

        private void OnAdvanced(object sender, RoutedEventArgs e) {
            // The window grows to 765×544 for the advanced settings. The false argument is passed
            // through to ResizeWithAnimation.
            base.ResizeWithAnimation(new Size(765, 544), false);
        }

        /// <summary>
        /// The simple view is hidden only after the fade-out finishes, so it stays visible during
        /// the animation. After that the base handling runs.
        /// </summary>
        protected override void OnFadeOutAnimationCompleted(object sender, EventArgs e) {
            simpleSettingView.Visibility = Visibility.Hidden;
            base.OnFadeOutAnimationCompleted(sender, e);
        }

        private void OnCancel(object sender, RoutedEventArgs e) {
            base.Close();
        }

        /// <summary>
        /// The simple view's Advanced and Cancel buttons lead to this window's handlers.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            simpleSettingView.AdvansedClick += OnAdvanced;
            simpleSettingView.CancelClick += OnCancel;
        }

        /// <summary>
        /// The window has no system title bar, so it is dragged by its title area.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton == MouseButton.Left) {
                base.DragMove();
            }
        }

        /// <summary>
        /// Both preset lists show SelectedPreset; choosing in either of them selects that preset.
        /// </summary>
        private void OnPresetSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems.Count > 0) {
                ((ExportSettingViewModel)base.DataContext).SelectedPreset = (PresetItemViewModel)e.AddedItems[0];
            }
        }
    }
}
