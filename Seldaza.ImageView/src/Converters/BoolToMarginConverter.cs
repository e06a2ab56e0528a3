using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Seldaza.ImageView.Converters
{	
	/// <summary>
	/// Class BoolToMarginConverter.
	/// Implements the <see cref="System.Windows.Data.IMultiValueConverter" />
	/// </summary>
	/// <seealso cref="System.Windows.Data.IMultiValueConverter" />
	public class BoolToMarginConverter : IMultiValueConverter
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
			// Right margin 20 when neither flag is set or any input is unset.
			var defaultMargin = new Thickness(0, 0, 20, 20);

			// Expects five values: two flags, two texts, and a margin slot; fewer than five
			// throws.
			if (values == null ||
			    DependencyProperty.UnsetValue == values[0] ||
			    DependencyProperty.UnsetValue == values[1] || 
			    DependencyProperty.UnsetValue == values[2] || 
			    DependencyProperty.UnsetValue == values[3] ||
			    DependencyProperty.UnsetValue == values[4])
			{
				return defaultMargin;
			}

			var textBlock = new TextBlock
			{
				FontSize = 15
			};
			if ((bool)values[0])
			{
				textBlock.Text = values[2] as string;
			}
			else if ((bool)values[1])
			{
				textBlock.Text = values[3] as string;
			}
			else
			{
				defaultMargin = new Thickness(0, 0, 20, 20);
				// Writing into values only changes the local array; it does not update any
				// binding.
				values[4] = defaultMargin;
				return defaultMargin;
			}
			// Arrange makes WPF lay the text out at 15 px so its width can be read.
			textBlock.Arrange(new Rect(0, 0, 1000, 1000));
			var textWidth = textBlock.DesiredSize.Width;
			// Texts up to 116 wide get a 156 margin; wider ones get 60 extra, so 200 becomes 260.
			textWidth = textWidth <= 116 ? 156 : textWidth + 60;
			defaultMargin = new Thickness(0, 0, textWidth, 20);
			values[4] = defaultMargin;

			return defaultMargin;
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
