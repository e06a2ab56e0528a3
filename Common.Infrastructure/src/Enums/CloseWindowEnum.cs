/*
 * The values carried by the CloseMainWindow navigation event.
 */
namespace Common.Infrastructure.Enums
{
    public enum CloseWindowEnum
    {
        ResetSession,
        Quit,
        StartOver,
    }
}
