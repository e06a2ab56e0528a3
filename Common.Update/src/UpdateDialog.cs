using Common.Update.Models;
using Common.Update.ViewModels;
using Common.Update.Views;

namespace Common.Update
{
    public static class UpdateDialog
    {
        /// <summary>
        /// Starts the update check. When there is something to show and canShowDialogAfterCheck
        /// allows it, the update window opens beside the main window.
        /// </summary>
        public static void Show(bool canShowDialogAfterCheck)
        {
            var model = new UpdateModel();
            var viewModel = new UpdateViewModel(model);
            viewModel.SetDialogState(canShowDialogAfterCheck);
            viewModel.DescriptionShowed += (sender, e) => ((IUpdateView)new UpdateView(viewModel)).ShowDialog();
            model.Start();
        }
    }
}
