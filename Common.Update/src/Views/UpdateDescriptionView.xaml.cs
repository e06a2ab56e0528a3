/*
 * Shows the server's version and description, and passes the Install and Remind later buttons on
 * to the model.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Localization;
using Common.Update.Models.Interfaces;

namespace Common.Update.Views
{
    public partial class UpdateDescriptionView : UserControl
    {
        private readonly IUpdateDescriptionModel _model;

        public UpdateDescriptionView(IUpdateDescriptionModel model)
        {
            InitializeComponent();
            _model = model;
            // For example, a program name with version 2.1.0 gives "<name> 2.1.0 is available". A
            // translation must keep both placeholders.
            TitleText.Text = string.Format("{0} {1} is available".Translate(), model.GetAppName(), model.GetUpdateVersion());
            DescriptionText.Text = model.GetUpdateDecription();
        }

        private void OnInstall(object sender, RoutedEventArgs e)
        {
            _model.InstallUpdate();
        }

        private void OnRemindLater(object sender, RoutedEventArgs e)
        {
            _model.RemindLater();
        }
    }
}
