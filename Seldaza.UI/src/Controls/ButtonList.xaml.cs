using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Seldaza.UI.Controls
{
    /// <summary>
    /// A list of buttons: choosing one runs Command with the selection's event arguments, and the
    /// choice is cleared so the same button can be chosen again.
    /// </summary>
    public partial class ButtonList
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(ButtonList));

        public ButtonList()
        {
            InitializeComponent();
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            Command?.Execute(e);
            SelectedItem = null;
        }
    }
}
