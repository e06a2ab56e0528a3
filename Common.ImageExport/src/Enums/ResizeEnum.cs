/*
 * Resize modes read by ResizeHelper.GetSize; ORIGINAL leaves the size unchanged.
 */
namespace Common.ImageExport.Enums
{
    public enum ResizeEnum
    {
        ORIGINAL,
        LONG_EDGE,
        SHORT_EDGE,
        DIMENSIONS
    }
}
