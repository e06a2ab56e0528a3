/*
 * Model for the step after updating: it ends updating and reports the application's name and
 * version.
 */
namespace Common.Update.Models.Interfaces
{
    public interface IUpdatedModel
    {
        void FinishUpdating();
        string GetApplicationVersion();
        string GetApplicationName();
    }
}
