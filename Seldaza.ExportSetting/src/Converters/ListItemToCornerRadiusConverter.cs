/*
 * Rounds the outer ends of a horizontal pill of list items: the first container in its ListView
 * gets its left corners rounded by 14 and the last gets its right corners rounded by 14. Every
 * other item, or a container that is not in a ListView, gets square corners.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Seldaza.ExportSetting.Converters
{
    public class ListItemToCornerRadiusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value passes the cast and falls through to the square-corner result, but any
            // other non-ListViewItem makes the cast throw.
            ListViewItem container = (ListViewItem)value;

            if (container != null)
            {
                if (ItemsControl.ItemsControlFromItemContainer(container) is ListView listView)
                {
                    int index = listView.ItemContainerGenerator.IndexFromContainer(container);
                    if (index == 0)
                    {
                        return new CornerRadius(14, 0, 0, 14);
                    }

                    // With a single item, index 0 matches first, so that item gets only its left
                    // corners rounded.
                    if (index == listView.Items.Count - 1)
                    {
                        return new CornerRadius(0, 14, 14, 0);
                    }
                }
            }

            return new CornerRadius(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
