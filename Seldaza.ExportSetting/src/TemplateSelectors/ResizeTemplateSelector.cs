/*
 * Chooses the resize editor template. Both edge modes share EdgeDataTemplate and DIMENSIONS uses
 * DimentionDataTemplate, while null, ORIGINAL and any other value get EmptyDataTemplate.
 */
using Common.ImageExport.Enums;
using System.Windows;
using System.Windows.Controls;

namespace Seldaza.ExportSetting.TemplateSelectors
{
    public class ResizeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EdgeDataTemplate { get; set; }
        public DataTemplate DimentionDataTemplate { get; set; }
        public DataTemplate EmptyDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return EmptyDataTemplate;
            }

            // A non-null item that is not a boxed ResizeEnum makes this cast throw.
            switch ((ResizeEnum)item)
            {
                case ResizeEnum.LONG_EDGE:
                case ResizeEnum.SHORT_EDGE:
                    return EdgeDataTemplate;
                case ResizeEnum.DIMENSIONS:
                    return DimentionDataTemplate;
                default:
                    return EmptyDataTemplate;
            }
        }
    }
}
