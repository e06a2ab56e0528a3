/*
 * TIFF compression choices, which ParameterConverter maps to export compression types.
 */
namespace Common.ImageExport.Enums
{
    public enum CompressionEnum
    {
        NONE,
        LZW,
        PackBits,
    }
}
