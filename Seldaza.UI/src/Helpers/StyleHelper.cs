using System.Collections.Concurrent;
using Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure.Interfaces;
using Seldaza.UI.Controls.StyleSelector.ViewModels;

namespace Seldaza.UI.Helpers
{
    /// <summary>
    /// The style chosen for each image, by path.
    /// </summary>
    public static class StyleHelper
    {
        private static readonly ConcurrentDictionary<string, StyleViewModel> _styles = new ConcurrentDictionary<string, StyleViewModel>();

        public static void SaveSelectedStyleByImage(IFullImage image, StyleViewModel style)
        {
            if (image == null)
            {
                return;
            }

            _styles[image.OriginalUri.OriginalString] = style;
        }

        /// <summary>
        /// Gives every image the style of the selected one, when it has one.
        /// </summary>
        public static void ApplySelectedStyleToAllImages()
        {
            var selectedImage = AllImages.InstanceGet.GetSelectedFullImage();
            if (selectedImage == null || !_styles.TryGetValue(selectedImage.OriginalUri.OriginalString, out StyleViewModel style))
            {
                return;
            }

            foreach (var image in AllImages.InstanceGet.GetAllFullImages())
            {
                _styles[image.OriginalUri.OriginalString] = style;
            }
        }
    }
}
