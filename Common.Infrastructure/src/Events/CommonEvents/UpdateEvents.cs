using Prism.Events;

namespace Common.Infrastructure.Events.CommonEvents.UpdateEvents
{
    public class UpdateFinished : PubSubEvent { }

    /// <summary>
    /// The size of the download in megabytes.
    /// </summary>
    public class LoadingStarted : PubSubEvent<double> { }

    /// <summary>
    /// Whether the installer was downloaded: false when the download failed or was stopped.
    /// </summary>
    public class LoadingFinished : PubSubEvent<bool> { }

    /// <summary>
    /// The megabytes downloaded so far.
    /// </summary>
    public class LoadingProgressChanged : PubSubEvent<double> { }
}
