/*
 * Model behind the update description: it exposes the version, the description and the app name,
 * and installs or postpones.
 */
namespace Common.Update.Models.Interfaces
{
    public interface IUpdateDescriptionModel
    {
        string GetUpdateVersion();
        string GetUpdateDecription();
        string GetAppName();

        void InstallUpdate();
        void RemindLater();
    }
}
