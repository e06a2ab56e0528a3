using Prism.Events;

namespace Common.Infrastructure.Events.CommonEvents.UpdateEvents
{
    public class UpdateFinished : PubSubEvent { }

    /// <summary>
    /// The size of the download in megabytes.
    /// </summary>
    public class LoadingStarted : PubSubEvent<double> { }

    public class LoadingFinished : PubSubEvent { }

    /// <summary>
    /// The megabytes downloaded so far.
    /// </summary>
    public class LoadingProgressChanged : PubSubEvent<double> { }
}
