// Stand-in for the imaging engine's save call (Common.Core): it encodes through WPF's codecs.
// Colour profiles are the engine's colour management and are not converted here.
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common.Core.DataModels;
using Common.Core.Enums;

namespace Common.Core
{
    public static class ImageSaver
    {
        /// <summary>
        /// Writes the image to the path: JPEG at the given quality, TIFF at the given depth and
        /// compression, PNG as it is, each at the given resolution.
        /// </summary>
        public static void Save(BitmapSource image, string path, CommonExportParameters parameters)
        {
            BitmapEncoder encoder;
            switch (parameters.Ext)
            {
                case ExportFileTypeEnum.TIFF:
                    encoder = new TiffBitmapEncoder { Compression = GetTiffCompression(parameters.Compression) };
                    image = new FormatConvertedBitmap(image, parameters.ColorDepth == 16 ? PixelFormats.Rgb48 : PixelFormats.Bgr24, null, 0);
                    break;
                case ExportFileTypeEnum.PNG:
                    encoder = new PngBitmapEncoder();
                    break;
                default:
                    encoder = new JpegBitmapEncoder { QualityLevel = (int)parameters.Quality };
                    break;
            }

            encoder.Frames.Add(BitmapFrame.Create(SetResolution(image, parameters.Resolution)));
            using (var stream = File.Create(path))
            {
                encoder.Save(stream);
            }
        }

        private static TiffCompressOption GetTiffCompression(ExportCompressionTypeEnum compression)
        {
            switch (compression)
            {
                case ExportCompressionTypeEnum.LZW:
                    return TiffCompressOption.Lzw;
                case ExportCompressionTypeEnum.PackBits:
                    return TiffCompressOption.Rle;
                default:
                    return TiffCompressOption.None;
            }
        }

        private static BitmapSource SetResolution(BitmapSource image, int dpi)
        {
            int stride = (image.PixelWidth * image.Format.BitsPerPixel + 7) / 8;
            var pixels = new byte[stride * image.PixelHeight];
            image.CopyPixels(pixels, stride, 0);
            return BitmapSource.Create(image.PixelWidth, image.PixelHeight, dpi, dpi, image.Format, image.Palette, pixels, stride);
        }
    }
}
