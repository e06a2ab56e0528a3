using Prism.Events;

namespace Common.Infrastructure.Events.CommonEvents.ProgressOperationEvents
{
    /// <summary>
    /// One step of image processing is done.
    /// </summary>
    public class ProgressStatusChanged : PubSubEvent { }
}
