/*
 * Day and month order and separator for timestamp names; the year always comes last.
 */
namespace Common.ImageExport.Enums
{
    public enum TimestampEnum
    {
        DDMMYYYY,
        MMDDYYYY,
        DD_MM_YYYY,
        MM_DD_YYYY,
    }
}
