// Stand-in for the imaging engine's export enums (Common.Core.Enums).
namespace Common.Core.Enums
{
    public enum ExportFileTypeEnum
    {
        JPEG,
        TIFF,
        PNG,
    }

    public enum ColorProfileEnum
    {
        SRGB,
        ADOBERGB1998,
        PROPHOTO_RGB,
    }

    public enum ExportCompressionTypeEnum
    {
        None,
        LZW,
        PackBits,
    }
}
