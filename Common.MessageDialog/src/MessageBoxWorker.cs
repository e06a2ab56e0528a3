/*
 * Each message reaches MessageBox.Show on the dispatcher's thread, owned by the main window while
 * that window is showing.
 */
using System.Windows;

namespace Common.MessageDialog
{
    /// <summary>
    /// Shows messages as WPF message boxes on the UI thread, whichever thread asks.
    /// </summary>
    public class MessageBoxWorker
    {
        private MessageBoxWorker()
        {
        }

        public static MessageBoxWorker Instance { get; } = new MessageBoxWorker();

        public void ShowMessage(string text, string caption)
        {
            var dispatcher = Application.Current?.Dispatcher;
            // With no WPF application there is no dispatcher, so the box shows on the calling
            // thread.
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                Show(text, caption);
                return;
            }

            // Invoke waits for the modal box, so the calling thread blocks until it is closed.
            dispatcher.Invoke(() => Show(text, caption));
        }

        private static void Show(string text, string caption)
        {
            var owner = Application.Current?.MainWindow;
            // A hidden main window is not used as owner; the box is then shown without one.
            if (owner != null && owner.IsVisible)
            {
                MessageBox.Show(owner, text, caption);
                return;
            }

            MessageBox.Show(text, caption);
        }
    }
}
