namespace Common.Infrastructure.Enums
{
    /// <summary>
    /// PageLogo is the import page and PageSlider the image view.
    /// </summary>
    public enum NavigateModuleNamesEnum
    {
        PageLogo,
        PageSlider,
        Export,
    }
}
