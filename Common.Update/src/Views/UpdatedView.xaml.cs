/*
 * Shows the note after an update, with the program name and the version now running; OK ends the
 * update.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Localization;
using Common.Update.Models.Interfaces;

namespace Common.Update.Views
{
    public partial class UpdatedView : UserControl
    {
        private readonly IUpdatedModel _model;

        public UpdatedView(IUpdatedModel model)
        {
            InitializeComponent();
            _model = model;
            MessageText.Text = string.Format("{0} has been updated to version {1}.".Translate(), model.GetApplicationName(), model.GetApplicationVersion());
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            // Ending the update also closes the window that holds this view.
            _model.FinishUpdating();
        }
    }
}
