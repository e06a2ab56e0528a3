using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.UpdateEvents;

namespace Common.Update.Models
{
    /// <summary>
    /// A step of the update: check, description, download or the note after an update.
    /// </summary>
    public abstract class UpdateStepModel
    {
        /// <summary>
        /// Ends the update: the update window closes and a running download stops.
        /// </summary>
        public void FinishUpdating()
        {
            EventContainer.EventInstance.EventAggregator.GetEvent<UpdateFinished>().Publish();
        }
    }
}
