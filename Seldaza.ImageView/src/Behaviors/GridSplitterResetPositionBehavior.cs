/*
 * On a double-click of a GridSplitter, this resets the splitter's parent Grid so its first and
 * third columns share the space equally.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Seldaza.ImageView.Behaviors
{
    public class GridSplitterResetPositionBehavior : Behavior<GridSplitter>
    {
        protected override void OnAttached()
        {
            AssociatedObject.PreviewMouseDoubleClick += PreviewMouseDoubleClick;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseDoubleClick -= PreviewMouseDoubleClick;
        }

        private void PreviewMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            SetSplitterToCenter();
        }

        private void SetSplitterToCenter()
        {
            if (!(AssociatedObject.Parent is Grid parent))
            {
                return;
            }

            // Setting both to 1* gives equal halves of the remaining width, replacing any star
            // ratio left by dragging or by the column animator.
            parent.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
            parent.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
        }
    }
}
