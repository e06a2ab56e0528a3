namespace Seldaza.ExportSetting.Views {
    using Seldaza.ExportSetting.ViewModels;
    using Seldaza.UI.Controls;
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    
    
    /// <summary>
    /// SimpleSettingView
    /// </summary>
    public partial class SimpleSettingView : System.Windows.Controls.UserControl {
        
        public event RoutedEventHandler AdvansedClick;

        public event RoutedEventHandler CancelClick;
        
        /// <summary>
        /// SimpleSettingView
        /// </summary>
        public SimpleSettingView() {
            this.InitializeComponent();
        }
        
        private void OnCancel(object sender, RoutedEventArgs e) {
            // Only re-raises the click to whatever listens on CancelClick. With no subscriber
            // nothing happens.
            CancelClick?.Invoke(sender, e);
        }        

        private void OnAdvanced(object sender, RoutedEventArgs e) {
            AdvansedClick?.Invoke(sender, e);
        }
    }
}
