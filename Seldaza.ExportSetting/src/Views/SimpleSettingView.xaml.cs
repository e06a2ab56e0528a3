/*
 * Passes the simple settings panel's Cancel and Advanced button clicks, with their sender and
 * arguments, on as CancelClick and AdvansedClick; with no handler attached, a click is dropped.
 */
namespace Seldaza.ExportSetting.Views {
    using System.Windows;
    using System.Windows.Controls;
    
    
    public partial class SimpleSettingView : System.Windows.Controls.UserControl {
        
        public event RoutedEventHandler AdvansedClick;

        public event RoutedEventHandler CancelClick;
        
        public SimpleSettingView() {
            this.InitializeComponent();
        }
        
        private void OnCancel(object sender, RoutedEventArgs e) {
            CancelClick?.Invoke(sender, e);
        }        

        private void OnAdvanced(object sender, RoutedEventArgs e) {
            AdvansedClick?.Invoke(sender, e);
        }
    }
}
