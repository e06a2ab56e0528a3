/*
 * Model contract for the update-check step, which can only end updating.
 */
namespace Common.Update.Models.Interfaces
{
    public interface ICheckUpdateModel
    {
        void FinishUpdating();
    }
}
