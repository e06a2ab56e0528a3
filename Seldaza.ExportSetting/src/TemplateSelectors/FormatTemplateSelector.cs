/*
 * Maps a bound export format value to one of three templates so the dialog shows the matching
 * options panel; null and unlisted formats fall back to the empty template.
 */
using Common.ImageExport.Enums;
using System.Windows;
using System.Windows.Controls;

namespace Seldaza.ExportSetting.TemplateSelectors
{
    public class FormatTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// A template left unset makes SelectTemplate return null for every format mapped to it.
        /// </summary>
        public DataTemplate JpegDataTemplate { get; set; }
        public DataTemplate TiffDataTemplate { get; set; }
        public DataTemplate EmptyDataTemplate { get; set; }

        /// <summary>
        /// Picks the options panel for the bound format.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return EmptyDataTemplate;
            }

            // A non-null item of an unrelated type, such as a string, throws on this cast.
            switch ((FormatEnum)item)
            {
                case FormatEnum.JPEG:
                    return JpegDataTemplate;
                case FormatEnum.TIFF:
                    return TiffDataTemplate;
                // PNG reuses the JPEG template.
                case FormatEnum.PNG:
                    return JpegDataTemplate;
                default:
                    return EmptyDataTemplate;
            }
        }
    }
}
