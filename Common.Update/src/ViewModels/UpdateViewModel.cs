/*
 * Is the data context of the update window. Its CurrentView follows the view of the model's
 * current step. It passes the model's finish and first-view events on to the window and to
 * UpdateDialog. Each step change in the model arrives as ViewChanged, and the view model then
 * pulls the new view, since the event carries no data.
 */
using System;
using Common.MVVM;
using Common.Update.Models.Interfaces;
using Common.Update.ViewModels.Interfaces;

namespace Common.Update.ViewModels
{
    /// <summary>
    /// Shows the view of the update's current step.
    /// </summary>
    public class UpdateViewModel : ObservableItem, IUpdateViewModel
    {
        private readonly IUpdateModel _model;
        private object _currentView;

        public UpdateViewModel(IUpdateModel model)
        {
            _model = model;
            // The model's events are never unsubscribed, so the model keeps this view model alive
            // for as long as the model lives.
            _model.ViewChanged += OnViewChanged;
            _model.UpdateFinished += OnUpdateFinished;
            _model.DescriptionShowed += OnDescriptionShowed;
        }

        public event EventHandler UpdateFinished;
        public event EventHandler DescriptionShowed;

        public object CurrentView
        {
            get { return _currentView; }
            set
            {
                _currentView = value;
                // The change notice lets the window's binding swap in the new step's view.
                RaisePropertyChanged(() => CurrentView);
            }
        }

        public void SetDialogState(bool canShowDialogAfterCheck)
        {
            _model.SetDialogState(canShowDialogAfterCheck);
        }

        private void OnViewChanged(object sender, EventArgs e)
        {
            CurrentView = _model.GetCurrentView();
        }

        private void OnUpdateFinished(object sender, EventArgs e)
        {
            UpdateFinished?.Invoke(this, e);
        }

        private void OnDescriptionShowed(object sender, EventArgs e)
        {
            DescriptionShowed?.Invoke(this, e);
        }
    }
}
