using System;
using System.Diagnostics;
using Common.Infrastructure.Events;
using Common.Update.Helpers;
using Common.Update.Models.Interfaces;
using Prism.Events;
using UpdateEvents = Common.Infrastructure.Events.CommonEvents.UpdateEvents;

namespace Common.Update.Models
{
    /// <summary>
    /// Downloads the installer with progress and starts it once it is there.
    /// </summary>
    public class LoadUpdateModel : UpdateStepModel, ILoadUpdateModel
    {
        private readonly IRequestHelper _requestHelper;
        private bool _isFinished;

        public LoadUpdateModel(IRequestHelper requestHelper)
        {
            _requestHelper = requestHelper;

            var eventAggregator = EventContainer.EventInstance.EventAggregator;
            eventAggregator.GetEvent<UpdateEvents.LoadingStarted>().Subscribe(OnLoadingStarted, ThreadOption.UIThread);
            eventAggregator.GetEvent<UpdateEvents.LoadingProgressChanged>().Subscribe(OnLoadingProgressChanged, ThreadOption.UIThread);
            eventAggregator.GetEvent<UpdateEvents.LoadingFinished>().Subscribe(OnLoadingFinished, ThreadOption.UIThread);
            eventAggregator.GetEvent<UpdateEvents.UpdateFinished>().Subscribe(OnUpdateFinished, ThreadOption.UIThread);
        }

        /// <summary>
        /// The size of the installer in megabytes.
        /// </summary>
        public event EventHandler<double> LoadingStarted;

        /// <summary>
        /// The megabytes downloaded so far.
        /// </summary>
        public event EventHandler<double> ProgressChanged;

        public event EventHandler UpdateLoaded;

        public void InstallUpdate()
        {
            _requestHelper.DownloadApplicationAsync();
        }

        private void OnLoadingStarted(double size)
        {
            LoadingStarted?.Invoke(this, size);
        }

        private void OnLoadingProgressChanged(double progress)
        {
            ProgressChanged?.Invoke(this, progress);
        }

        /// <summary>
        /// A download that was stopped because the update ended also finishes; its file is not
        /// started. Nor is anything started after a failed download: the update ends.
        /// </summary>
        private void OnLoadingFinished(bool isLoaded)
        {
            if (_isFinished)
            {
                return;
            }

            if (isLoaded)
            {
                UpdateLoaded?.Invoke(this, EventArgs.Empty);
                Process.Start(_requestHelper.GetDownloadPath());
            }

            FinishUpdating();
        }

        private void OnUpdateFinished()
        {
            _isFinished = true;
        }
    }
}
