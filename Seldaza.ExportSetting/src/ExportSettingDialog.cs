/*
 * Opens the export settings window as a modal dialog owned by the main window. The selection mode
 * is kept in a static property, where other code can read it while the window is open. Closing
 * publishes the hide event first and then closes the window held from the last ShowDialog.
 */
namespace Seldaza.ExportSetting {
    
    
    public static class ExportSettingDialog {
        
        private static readonly Prism.Events.IEventAggregator _eventAggregator;

        /// <summary>
        /// Holds the window from the most recent ShowDialog; CloseDialog closes that window.
        /// </summary>
        private static Seldaza.ExportSetting.Views.ExportSettingView _dialogView;
        
        static ExportSettingDialog() {
            _eventAggregator = Common.Infrastructure.Events.EventContainer.EventInstance.EventAggregator;
        }

        public static Common.Infrastructure.Enums.ImageSelectionEnum ImagesSelectionMode { get; set; }
        
        public static void CloseDialog() {
            ExportSettingDialog._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.ExportEvents.HideExportSettingEvent>().Publish();
            ExportSettingDialog._dialogView.Close();
        }
        
        public static void ShowDialog(Common.Infrastructure.Enums.ImageSelectionEnum imageSelectionEnum) {
            ExportSettingDialog.ImagesSelectionMode = imageSelectionEnum;
            ExportSettingDialog._dialogView = new Seldaza.ExportSetting.Views.ExportSettingView();
            // ShowMainContent is published before the window opens, because ShowDialog blocks
            // until the window closes.
            ExportSettingDialog._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.NavigationEvents.ShowMainContent>().Publish();
            ExportSettingDialog._dialogView.Owner = System.Windows.Application.Current.MainWindow;
            // The call returns only after the window has closed.
            ExportSettingDialog._dialogView.ShowDialog();
        }
    }
}
