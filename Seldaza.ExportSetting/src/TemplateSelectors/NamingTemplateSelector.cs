/*
 * Picks the editor template shown under a naming mode. Counter, custom text and timestamp each
 * have their own template, assigned from XAML, and a null item gets EmptyDataTemplate.
 */
using static Common.ImageExport.Enums.NamingEnums;
using System.Windows;
using System.Windows.Controls;

namespace Seldaza.ExportSetting.TemplateSelectors
{
    public class NamingTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// These four templates are set in XAML. If one is left unset, SelectTemplate returns null
        /// for its modes, and WPF then shows the item without a template.
        /// </summary>
        public DataTemplate CounterDataTemplate { get; set; }
        public DataTemplate TextDataTemplate { get; set; }
        public DataTemplate TimestampDataTemplate { get; set; }
        public DataTemplate EmptyDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return EmptyDataTemplate;
            }

            // NONE, FILE_NAME and the case modes (LEAVE_AS_IT_IS, UPPER_CASE, LOWER_CASE) have no
            // extra input and get the empty template.
            switch ((NamingEnum)item)
            {
                case NamingEnum.COUNTER:
                    return CounterDataTemplate;
                case NamingEnum.CUSTOM_TEXT:
                    return TextDataTemplate;
                case NamingEnum.TIMESTAMP:
                    return TimestampDataTemplate;
                default:
                    return EmptyDataTemplate;
            }
        }
    }
}
