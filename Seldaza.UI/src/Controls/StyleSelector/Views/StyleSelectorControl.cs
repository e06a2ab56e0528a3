using System.Windows.Controls;

namespace Seldaza.UI.Controls.StyleSelector.Views
{
    /// <summary>
    /// The place of the style selector in the image view. No styles ship, so it shows nothing.
    /// </summary>
    public class StyleSelectorControl : UserControl
    {
    }
}
