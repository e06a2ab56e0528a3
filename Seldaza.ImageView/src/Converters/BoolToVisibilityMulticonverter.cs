using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seldaza.ImageView.Converters
{
	/// <summary>
	/// Class BoolToVisibilityMulticonverter.
	/// Implements the <see cref="System.Windows.Data.IMultiValueConverter" />
	/// </summary>
	/// <seealso cref="System.Windows.Data.IMultiValueConverter" />
	public class BoolToVisibilityMulticonverter : IMultiValueConverter
	{
		/// <summary>
		/// Converts a set of values from the binding sources to a single value for the binding target.
		/// </summary>
		/// <param name="values">The values, in the order of bindings in the MultiBinding, produced by the binding sources.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value.</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// All values must be true for Visible; empty input, any unset value or any false
			// collapses. A non-bool value throws on the cast.
			if (values == null || values.Length == 0)
			{
				return Visibility.Collapsed;
			}
			foreach (var value in values)
			{
				if (value == DependencyProperty.UnsetValue || !(bool)value)
				{
					return Visibility.Collapsed;
				}
			}
			return Visibility.Visible;
		}

		/// <summary>
		/// Converts value to the set of values that are used in the bindings.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// An array of values that is converted from the target value back to the source values. The length of the returned array should match the length of the targetTypes array. If a value cannot be converted, the special value <see cref="T:System.Windows.Data.Binding.DoNothing"></see> should be used.
		/// </returns>
		/// <exception cref="System.NotSupportedException"></exception>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
