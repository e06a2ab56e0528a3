/*
 * Measures how large a string renders in a given element's font.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Seldaza.UI.Helpers
{
    public static class TextHelper
    {
        /// <summary>
        /// The size of the text in the element's font.
        /// </summary>
        public static Size GetTextSize(FrameworkElement element, string text)
        {
            // Font family, style, weight, stretch and size are read as the element's inherited
            // TextElement values, so the measurement follows the font the element would render
            // with.
            var typeface = new Typeface(TextElement.GetFontFamily(element), TextElement.GetFontStyle(element), TextElement.GetFontWeight(element), TextElement.GetFontStretch(element));
            // The element's pixels-per-dip keeps the measurement right on scaled displays; the
            // brush has no effect on the size.
            var formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, element.FlowDirection, typeface,
                TextElement.GetFontSize(element), Brushes.Black, VisualTreeHelper.GetDpi(element).PixelsPerDip);

            return new Size(formattedText.Width, formattedText.Height);
        }
    }
}
