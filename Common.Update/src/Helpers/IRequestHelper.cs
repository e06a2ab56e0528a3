/*
 * Contract for fetching the update version, the description and the installer, and for locating
 * the installer.
 */
namespace Common.Update.Helpers
{
    public interface IRequestHelper
    {
        void DownloadApplicationAsync();
        string GetInstallFileName();
        string GetDownloadPath();
        string GetActualVersion();
        string GetUpdateDescription();
    }
}
