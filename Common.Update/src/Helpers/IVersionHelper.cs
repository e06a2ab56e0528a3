/*
 * Decides whether a version string is newer than the running application.
 */
namespace Common.Update.Helpers
{
    public interface IVersionHelper
    {
        bool IsVersionActual(string version);
    }
}
