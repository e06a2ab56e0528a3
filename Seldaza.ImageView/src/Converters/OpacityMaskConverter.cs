using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seldaza.ImageView.Converters
{
	/// <summary>
	/// Class OpacityMaskConverter.
	/// Implements the <see cref="System.Windows.Data.IMultiValueConverter" />
	/// </summary>
	/// <seealso cref="System.Windows.Data.IMultiValueConverter" />
	public class OpacityMaskConverter : IMultiValueConverter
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
			// Expects splitter width, height, max width and actual width as doubles.
			if (values == null ||
			    DependencyProperty.UnsetValue == values[0] ||
			    DependencyProperty.UnsetValue == values[1] ||
			    DependencyProperty.UnsetValue == values[2] ||
			    DependencyProperty.UnsetValue == values[3])
			{
				return new Rect();
			}

			var width = (double)values[0];
			var height = (double)values[1];
			var maxWidth = (double)values[2];
			var actualWidth = (double)values[3];
			var splitterPosition = width;
			// When the control is wider than the image area, the image is centred, so the splitter
			// shifts by half the excess: actual 1200, max 1000, width 300 gives 400.
			if (actualWidth > maxWidth)
			{
				splitterPosition += (actualWidth - maxWidth) / 2;
			}

			// Rect throws on negative width or height; an empty rect is returned instead.
			try
			{
				return new Rect(0, 0, splitterPosition, height);
			}
			catch
			{
				return new Rect();
			}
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
