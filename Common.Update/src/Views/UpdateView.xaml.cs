/*
 * Is the window that hosts the update steps and is bound to the view model. Two paths can close
 * it. The update ending closes the window, and the user closing the window ends the update. A flag
 * makes each path run only once, so the two paths do not trigger each other again.
 */
using System;
using System.Windows;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.UpdateEvents;
using Common.Update.ViewModels.Interfaces;

namespace Common.Update.Views
{
    public partial class UpdateView : Window, IUpdateView
    {
        /// <summary>
        /// This is set by whichever path runs first. Afterwards a closed window does not publish
        /// UpdateFinished, and a finished update does not call Close a second time.
        /// </summary>
        private bool _isUpdateFinished;

        public UpdateView(IUpdateViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.UpdateFinished += OnUpdateFinished;
        }

        /// <summary>
        /// Modeless unless asked, so the main window stays usable.
        /// </summary>
        public void ShowDialog(bool canShowAsDialog = false)
        {
            // The window is owned by the main window, so it stays above that window.
            Owner = Application.Current.MainWindow;
            if (canShowAsDialog)
            {
                base.ShowDialog();
                return;
            }

            Show();
        }

        /// <summary>
        /// Closing the window ends the update, which stops a running download.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (!_isUpdateFinished)
            {
                // The flag is set before publishing, so when the finish comes back through the
                // view model, OnUpdateFinished does not call Close on this window again.
                _isUpdateFinished = true;
                EventContainer.EventInstance.EventAggregator.GetEvent<UpdateFinished>().Publish();
            }
        }

        private void OnUpdateFinished(object sender, EventArgs e)
        {
            if (!_isUpdateFinished)
            {
                _isUpdateFinished = true;
                Close();
            }
        }
    }
}
