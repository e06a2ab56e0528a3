using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Seldaza.UI.Controls
{
    /// <summary>
    /// A window that changes its size with an animation: the content fades out, the window
    /// resizes, and the content fades in again.
    /// </summary>
    public class CustomWindow : Window
    {
        private static readonly Duration _duration = new Duration(TimeSpan.FromMilliseconds(250));

        private Size _targetSize;
        private bool _keepTopLeft;

        /// <summary>
        /// Unless keepTopLeft is set, the window grows or shrinks around its centre.
        /// </summary>
        protected void ResizeWithAnimation(Size size, bool keepTopLeft)
        {
            _targetSize = size;
            _keepTopLeft = keepTopLeft;

            var fadeOut = new DoubleAnimation(0, _duration);
            fadeOut.Completed += OnFadeOutAnimationCompleted;
            ((UIElement)Content).BeginAnimation(OpacityProperty, fadeOut);
        }

        protected virtual void OnFadeOutAnimationCompleted(object sender, EventArgs e)
        {
            if (!_keepTopLeft)
            {
                Left -= (_targetSize.Width - ActualWidth) / 2;
                Top -= (_targetSize.Height - ActualHeight) / 2;
            }

            BeginAnimation(WidthProperty, new DoubleAnimation(_targetSize.Width, _duration));
            BeginAnimation(HeightProperty, new DoubleAnimation(_targetSize.Height, _duration));
            ((UIElement)Content).BeginAnimation(OpacityProperty, new DoubleAnimation(1, _duration));
        }
    }
}
