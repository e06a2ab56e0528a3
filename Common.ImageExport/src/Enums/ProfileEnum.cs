/*
 * Color profile choices, which ParameterConverter maps to sRGB, Adobe RGB 1998 or ProPhoto RGB.
 */
namespace Common.ImageExport.Enums
{
    public enum ProfileEnum
    {
        sRGB,
        ADOBE_RGB,
        PROPHOTO_RGB,
    }
}
