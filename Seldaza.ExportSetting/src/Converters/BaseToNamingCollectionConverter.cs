/*
 * Gives the list of naming modes a picker offers for a chosen naming slot, for one-way WPF
 * binding. PREFIX, BASE and SUFFIX share the same five modes, LETTERS gets the three case modes,
 * and any other value yields null. Each call builds a new list.
 */
using static Common.ImageExport.Enums.NamingEnums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Seldaza.ExportSetting.Converters
{
    public class BaseToNamingCollectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the binding supplies null or a boxed value of another
            // type.
            switch ((BaseNamingEnum)value)
            {
                case BaseNamingEnum.PREFIX:
                case BaseNamingEnum.BASE:
                case BaseNamingEnum.SUFFIX:
                    return new List<NamingEnum>()
                    {
                        NamingEnum.NONE,
                        NamingEnum.FILE_NAME,
                        NamingEnum.CUSTOM_TEXT,
                        NamingEnum.COUNTER,
                        NamingEnum.TIMESTAMP
                    };
                // LETTERS allows only the case modes: LEAVE_AS_IT_IS, UPPER_CASE and LOWER_CASE.
                case BaseNamingEnum.LETTERS:
                    return new List<NamingEnum>()
                    {
                        NamingEnum.LEAVE_AS_IT_IS,
                        NamingEnum.UPPER_CASE,
                        NamingEnum.LOWER_CASE
                    };
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack always throws, so this converter only suits one-way bindings.
            throw new NotImplementedException();
        }
    }
}
