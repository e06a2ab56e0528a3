/*
 * Multi-value converter for a WPF column minimum width; Convert returns 5 for every input, and
 * ConvertBack throws, so the binding must be one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Seldaza.ImageView.Converters
{
    public class ColumnMinWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both bound values are unboxed as double, so a missing or non-double value throws
            // before 5 is returned.
            double width = (double)values[0];
            double imagesSpace = (double)values[1];
            double difference = Math.Abs(width - imagesSpace);

            return 5d;
            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
