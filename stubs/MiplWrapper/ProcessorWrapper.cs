// Stand-in for the imaging engine's processor (MiplWrapper). The engine renders the enhancement;
// this stand-in keeps the layers it is given and renders the base layer unenhanced, scaled to the
// processing size.
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common.Core.MiplModels;
using Size = System.Drawing.Size;

namespace MiplWrapper
{
    public class ProcessorWrapper
    {
        private readonly SortedDictionary<int, MiplImage> _imageLayers = new SortedDictionary<int, MiplImage>();
        private BitmapSource _result;

        public void AddImageLayer(MiplImage image, int layer)
        {
            _imageLayers[layer] = image;
        }

        public void AddAdjustmentLayer(int layer)
        {
        }

        public void AddEffect(MiplImage image, int layer, int index, string effectName)
        {
        }

        public void SetParameterValue(int layer, int index, string name, int value)
        {
        }

        public void UsePreset(string presetPath, MiplImage image, uint layer, bool useColorTemperature)
        {
        }

        public void SetLayerOpacity(uint layer, float opacity)
        {
        }

        /// <summary>
        /// Renders the lowest image layer fitted into the processing size.
        /// </summary>
        public void StartProcessing(Size imageSize, Size processingSize)
        {
            BitmapSource bitmap = null;
            foreach (var layer in _imageLayers.Values)
            {
                bitmap = layer.Bitmap;
                break;
            }
            if (bitmap == null)
            {
                _result = null;
                return;
            }

            var size = processingSize.Width > 0 || processingSize.Height > 0 ? Common.Core.ImageLoader.FitSize(imageSize, processingSize) : imageSize;
            if (size.Width != bitmap.PixelWidth || size.Height != bitmap.PixelHeight)
            {
                bitmap = new TransformedBitmap(bitmap, new ScaleTransform((double)size.Width / bitmap.PixelWidth, (double)size.Height / bitmap.PixelHeight));
            }
            bitmap.Freeze();
            _result = bitmap;
        }

        public BitmapSource GetResultImage()
        {
            return _result;
        }
    }

    /// <summary>
    /// The engine's shut-down; WPF's codecs hold nothing to release.
    /// </summary>
    public static class MiplInit
    {
        public static void TearDown()
        {
        }
    }
}
