using System.Windows;

namespace Seldaza.UI.Helpers
{
    /// <summary>
    /// The size of the main window's image area. The main window sets it on the UI thread and
    /// image loads read it off that thread.
    /// </summary>
    public class WindowSizeResolver
    {
        private readonly object _syncRoot = new object();
        private Size _renderSize;

        private WindowSizeResolver()
        {
        }

        public static WindowSizeResolver Instance { get; } = new WindowSizeResolver();

        public Size RenderSize
        {
            get
            {
                lock (_syncRoot)
                {
                    return _renderSize;
                }
            }
            set
            {
                lock (_syncRoot)
                {
                    _renderSize = value;
                }
            }
        }
    }
}
