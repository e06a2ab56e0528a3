/*
 * Output formats. ExportParameters defaults to JPEG, which is also the converter's fallback.
 */
namespace Common.ImageExport.Enums
{
    public enum FormatEnum
    {
        JPEG,
        TIFF,
        PNG,
    }
}
