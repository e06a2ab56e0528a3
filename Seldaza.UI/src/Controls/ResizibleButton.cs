using System.Windows.Controls;

namespace Seldaza.UI.Controls
{
    /// <summary>
    /// The label button of ContentButton, whose width ContentButton animates.
    /// </summary>
    public class ResizibleButton : Button
    {
    }
}
