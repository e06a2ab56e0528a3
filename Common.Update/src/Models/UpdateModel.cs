using System;
using System.Threading.Tasks;
using Common.Infrastructure.Events;
using Common.Update.Helpers;
using Common.Update.Models.Interfaces;
using Common.Update.Views;
using Prism.Events;
using UpdateEvents = Common.Infrastructure.Events.CommonEvents.UpdateEvents;

namespace Common.Update.Models
{
    /// <summary>
    /// Leads the update from step to step and holds the view of the current one.
    /// </summary>
    public class UpdateModel : IUpdateModel
    {
        private readonly IRequestHelper _requestHelper;
        private object _currentView;
        private bool _canShowDialogAfterCheck;

        public UpdateModel()
        {
            _requestHelper = new HttpRequestHelper();
            EventContainer.EventInstance.EventAggregator.GetEvent<UpdateEvents.UpdateFinished>().Subscribe(OnUpdateFinished, ThreadOption.UIThread);
        }

        public event EventHandler UpdateFinished;
        public event EventHandler ViewChanged;

        /// <summary>
        /// Raised when the first view is there to be shown: the note after an update, or the
        /// description of a newer version.
        /// </summary>
        public event EventHandler DescriptionShowed;

        public object GetCurrentView()
        {
            return _currentView;
        }

        public void SetDialogState(bool canShowDialogAfterCheck)
        {
            _canShowDialogAfterCheck = canShowDialogAfterCheck;
        }

        /// <summary>
        /// On the first start after an update the program tells which version now runs; on any
        /// other start it asks the server, off the UI thread, for a newer version.
        /// </summary>
        public async void Start()
        {
            var updatedModel = new UpdatedModel();
            if (updatedModel.IsFirstStartAfterUpdate())
            {
                ShowView(new UpdatedView(updatedModel));
                return;
            }

            var checkModel = new CheckUpdateModel(_requestHelper, new VersionHelper());
            var descriptionModel = await Task.Run(() => checkModel.CheckUpdate());
            if (descriptionModel == null)
            {
                return;
            }

            descriptionModel.InstallRequested += OnInstallRequested;
            ShowView(new UpdateDescriptionView(descriptionModel));
        }

        private void OnInstallRequested(object sender, EventArgs e)
        {
            var loadModel = new LoadUpdateModel(_requestHelper);
            SetView(new LoadUpdateView(loadModel));
            loadModel.InstallUpdate();
        }

        private void ShowView(object view)
        {
            SetView(view);
            if (_canShowDialogAfterCheck)
            {
                DescriptionShowed?.Invoke(this, EventArgs.Empty);
            }
        }

        private void SetView(object view)
        {
            _currentView = view;
            ViewChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnUpdateFinished()
        {
            UpdateFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
