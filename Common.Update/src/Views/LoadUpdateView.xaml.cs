/*
 * Shows the download step: it sets the bar's maximum from the installer size, then moves the bar
 * and updates the status text on each progress report. It shows a last message when the file is
 * in, and its Cancel button ends the update.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common.Localization;
using Common.Update.Models.Interfaces;

namespace Common.Update.Views
{
    public partial class LoadUpdateView : UserControl
    {
        private readonly ILoadUpdateModel _model;

        public LoadUpdateView(ILoadUpdateModel model)
        {
            InitializeComponent();
            _model = model;
            _model.LoadingStarted += OnLoadingStarted;
            _model.ProgressChanged += OnProgressChanged;
            _model.UpdateLoaded += OnUpdateLoaded;
        }

        private void OnLoadingStarted(object sender, double size)
        {
            // Until LoadingStarted arrives, the "of" figure in the status text shows the control's
            // own maximum.
            Progress.Maximum = size;
        }

        private void OnProgressChanged(object sender, double progress)
        {
            Progress.Value = progress;
            // The pattern is translated before formatting, so a translation must keep both
            // placeholders. For example, 12.345 downloaded of 48.5 reads "Downloading... 12.35 of
            // 48.50 MB".
            StatusText.Text = string.Format("Downloading... {0:0.00} of {1:0.00} MB".Translate(), progress, Progress.Maximum);
        }

        private void OnUpdateLoaded(object sender, EventArgs e)
        {
            StatusText.Text = "Starting the installer...".Translate();
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            _model.FinishUpdating();
        }
    }
}
