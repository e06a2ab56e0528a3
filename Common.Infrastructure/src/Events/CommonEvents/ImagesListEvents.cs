using Common.Infrastructure.Interfaces;
using Prism.Events;

namespace Common.Infrastructure.Events.CommonEvents.ImagesListEvents
{
    public class SelectedImageChangedEvent : PubSubEvent<IFullImage> { }

    public class ImageAddFinished : PubSubEvent<IFullImage> { }

    public class ImageRemove : PubSubEvent<IFullImage> { }

    public class SessionCleared : PubSubEvent { }

    /// <summary>
    /// The path of the image that could not be loaded.
    /// </summary>
    public class ImageAddFailed : PubSubEvent<string> { }

    public class SingleImageLoaded : PubSubEvent { }
}
