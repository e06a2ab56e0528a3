namespace Common.Infrastructure.Enums
{
    /// <summary>
    /// Express allows one image at a time; Home hides the advanced export settings.
    /// </summary>
    public enum ApplicationVersion
    {
        Express,
        Home,
        ExpressForMobile,
    }
}
