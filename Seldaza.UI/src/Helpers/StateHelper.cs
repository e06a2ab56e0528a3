using System.Collections.Concurrent;
using Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure;

namespace Seldaza.UI.Helpers
{
    /// <summary>
    /// View state shared between the parts: the import-more button's visibility and the strength
    /// chosen for each image, by path.
    /// </summary>
    public static class StateHelper
    {
        private static readonly ConcurrentDictionary<string, double> _processAmounts = new ConcurrentDictionary<string, double>();

        public static bool ImportMoreIsVisible { get; set; }

        public static void AddProcessAmountForImage(string path, double amount)
        {
            _processAmounts[path] = amount;
        }

        /// <summary>
        /// An image with no stored strength is shown at full strength, 1.
        /// </summary>
        public static double GetProcessAmountForImage(string path)
        {
            return _processAmounts.TryGetValue(path, out double amount) ? amount : 1;
        }

        public static void ClearProcessAmountCache()
        {
            _processAmounts.Clear();
        }

        /// <summary>
        /// Applying to all makes sense only with more than one image loaded.
        /// </summary>
        public static bool CanAplyToAll()
        {
            return AllImages.InstanceGet.GetImagesCount() > 1;
        }

        /// <summary>
        /// TIFF counts as RAW here, as it does for the loader's lens correction.
        /// </summary>
        public static bool IsRaw(string extension)
        {
            return ImageFileTypes.IsRaw(extension) || ImageFileTypes.IsTiff(extension);
        }
    }
}
