/*
 * Bit depth choices, which ParameterConverter turns into 8 or 16 for TIFF.
 */
namespace Common.ImageExport.Enums
{
    public enum DepthEnum
    {
        _8_Bits,
        _16_Bits,
    }
}
