/*
 * Turns the export settings in ExportParameters into a CommonExportParameters object. Convert is
 * the only entry point, and each private helper maps one setting. Format, color profile and
 * resolution are set for every format. Quality is copied only for JPEG, and bit depth and
 * compression only for TIFF. Each mapping falls back to a default for unmatched values: JPEG,
 * sRGB, 24 bits and no compression.
 */
using Common.Core.DataModels;
using Common.Core.Enums;
using Common.ImageExport.DataModels;
using Common.ImageExport.Enums;

namespace Common.ImageExport.Converters
{
    internal class ParameterConverter
    {
        internal static CommonExportParameters Convert(ExportParameters parameters)
        {
            CommonExportParameters commonParameters = new CommonExportParameters()
            {
                Ext = GetFormat(parameters.Format),
                Profile = GetColorProfile(parameters.ColorProfile),
                Resolution = GetDpi(parameters)
            };

            // Quality matters only for JPEG, so for PNG and TIFF it is not set here.
            if (commonParameters.Ext == ExportFileTypeEnum.JPEG)
            {
                commonParameters.Quality = parameters.Quality;
            }

            // Depth and compression are read only for TIFF, and the test uses the already mapped
            // format.
            if (commonParameters.Ext == ExportFileTypeEnum.TIFF)
            {
                commonParameters.ColorDepth = GetDepth(parameters);
                commonParameters.Compression = GetCompression(parameters);
            }

            return commonParameters;
        }

        /// <summary>
        /// Only TIFF and PNG are matched, so JPEG and any other value give JPEG.
        /// </summary>
        private static ExportFileTypeEnum GetFormat(FormatEnum format)
        {
            switch (format)
            {
                case FormatEnum.TIFF:
                    return ExportFileTypeEnum.TIFF;
                case FormatEnum.PNG:
                    return ExportFileTypeEnum.PNG;
                default:
                    return ExportFileTypeEnum.JPEG;
            }
        }

        /// <summary>
        /// Profiles not matched here, sRGB among them, map to SRGB.
        /// </summary>
        private static ColorProfileEnum GetColorProfile(ProfileEnum colorSpace)
        {
            switch (colorSpace)
            {
                case ProfileEnum.ADOBE_RGB:
                    return ColorProfileEnum.ADOBERGB1998;
                case ProfileEnum.PROPHOTO_RGB:
                    return ColorProfileEnum.PROPHOTO_RGB;
                default:
                    return ColorProfileEnum.SRGB;
            }
        }

        /// <summary>
        /// TIFF gets 72 dpi and every other format gets 96.
        /// </summary>
        private static int GetDpi(ExportParameters parameters)
        {
            if (parameters != null && parameters.Format == FormatEnum.TIFF)
            {
                return 72;
            }

            return 96;
        }

        /// <summary>
        /// Only the two named depths are matched; any other value gives 24.
        /// </summary>
        private static int GetDepth(ExportParameters parameters)
        {
            switch (parameters.Depth)
            {
                case DepthEnum._8_Bits:
                    return 8;
                case DepthEnum._16_Bits:
                    return 16;
                default:
                    return 24;
            }
        }

        /// <summary>
        /// NONE and any unmatched value give no compression.
        /// </summary>
        private static ExportCompressionTypeEnum GetCompression(ExportParameters parameters)
        {
            switch (parameters.Compression)
            {
                case CompressionEnum.LZW:
                    return ExportCompressionTypeEnum.LZW;
                case CompressionEnum.PackBits:
                    return ExportCompressionTypeEnum.PackBits;
                default:
                    return ExportCompressionTypeEnum.None;
            }
        }
    }
}
