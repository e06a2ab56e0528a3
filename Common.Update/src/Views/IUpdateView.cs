/*
 * Update view that can be shown, optionally as a dialog.
 */
namespace Common.Update.Views
{
    public interface IUpdateView
    {
        void ShowDialog(bool canShowAsDialog = false);
    }
}
