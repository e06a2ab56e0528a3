namespace Seldaza.UI.Controls.StyleSelector.ViewModels
{
    /// <summary>
    /// A style of the style selector, handed on with StyleApply and kept per image by StyleHelper.
    /// </summary>
    public class StyleViewModel
    {
    }
}
