using Common.ImageExport.Enums.NamingEnums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Seldaza.ExportSetting.Converters
{
    public class BaseToNamingCollectionConverter : IValueConverter
    {
        /// <summary>
        /// Turns the base naming choice into the naming modes offered for it.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((BaseNamingEnum)value)
            {
                case BaseNamingEnum.FileBaseName:
                case BaseNamingEnum.SpecifiedName:
                case BaseNamingEnum.OriginalName:
                    return new List<NamingEnum>()
                    {
                        NamingEnum.None,
                        NamingEnum.Prefix,
                        NamingEnum.Custom,
                        NamingEnum.Counter,
                        NamingEnum.Timestamp
                    };
                // A sequence name allows only counter placements.
                case BaseNamingEnum.SequenceName:
                    return new List<NamingEnum>()
                    {
                        NamingEnum.CounterPrefix,
                        NamingEnum.CounterOnly,
                        NamingEnum.CounterSuffix
                    };
                // An unknown value yields null, so the bound list shows no items.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
