using System.Windows;
using System.Windows.Input;

namespace Seldaza.UI.Controls
{
    /// <summary>
    /// A button that opens a 0 to 1 slider. The value follows the slider as it moves, and
    /// ValueChangedCommand runs when the user lets go; StateChangedCommand gets true when the
    /// control turns back into a button and false when the slider opens.
    /// </summary>
    public partial class SliderControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(SliderControl), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ValueChangedCommandProperty = DependencyProperty.Register(
            "ValueChangedCommand", typeof(ICommand), typeof(SliderControl));

        public static readonly DependencyProperty StateChangedCommandProperty = DependencyProperty.Register(
            "StateChangedCommand", typeof(ICommand), typeof(SliderControl));

        public SliderControl()
        {
            InitializeComponent();
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public ICommand ValueChangedCommand
        {
            get => (ICommand)GetValue(ValueChangedCommandProperty);
            set => SetValue(ValueChangedCommandProperty, value);
        }

        public ICommand StateChangedCommand
        {
            get => (ICommand)GetValue(StateChangedCommandProperty);
            set => SetValue(StateChangedCommandProperty, value);
        }

        /// <summary>
        /// Turns the control back into its button.
        /// </summary>
        public void DeactivateSlider()
        {
            SetButtonMode(true);
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            SetButtonMode(false);
        }

        private void OnSliderReleased(object sender, MouseButtonEventArgs e)
        {
            ValueChangedCommand?.Execute(null);
        }

        private void SetButtonMode(bool isButtonMode)
        {
            button.Visibility = isButtonMode ? Visibility.Visible : Visibility.Collapsed;
            slider.Visibility = isButtonMode ? Visibility.Collapsed : Visibility.Visible;
            StateChangedCommand?.Execute(isButtonMode);
        }
    }
}
