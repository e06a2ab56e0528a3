/*
 * The modes ApplicationState.CurrentMode holds; None, first, is its starting value.
 */
namespace Common.Infrastructure.Enums
{
    public enum ApplicationModesEnum
    {
        None,
        Single,
        Multi,
        Soon,
        LicenseFree,
        Edit,
        View,
    }
}
