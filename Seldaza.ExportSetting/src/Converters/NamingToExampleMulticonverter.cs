/*
 * Builds a preview file name from five naming settings bound through a MultiBinding. It applies
 * them to the fixed stem "FileName" with NamingHelper.GetName, always passing index 0.
 */
using Common.ImageExport.DataModels;
using Common.ImageExport.Enums;
using static Common.ImageExport.Enums.NamingEnums;
using Common.ImageExport.Helpers;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Seldaza.ExportSetting.Converters
{
    public class NamingToExampleMulticonverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string fileName = "FileName";

            // While any source binding is still unset, the preview falls back to "FileName.jpg"
            // instead of casting DependencyProperty.UnsetValue, which would throw.
            if (values == null || values.Length == 0 || values.Any(x => x == DependencyProperty.UnsetValue))
            {
                return $"{fileName}.jpg";
            }

            // Values must arrive in this order: base naming, naming mode, custom text, counter,
            // timestamp. Extra values are ignored, and fewer than five throw on indexing.
            ExportParameters exportParameters = new ExportParameters()
            {
                BaseNaming = (BaseNamingEnum)values[0],
                Naming = (NamingEnum)values[1],
                CustomName = (string)values[2],
                Counter = (string)values[3],
                Timestamp = (TimestampEnum)values[4]
            };
            
            return NamingHelper.GetName(fileName, exportParameters, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
