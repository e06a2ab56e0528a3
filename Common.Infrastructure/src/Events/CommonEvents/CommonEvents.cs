using Prism.Events;

namespace Common.Infrastructure.Events.CommonEvents
{
    /// <summary>
    /// Whether the image view leaves room for the import-more button.
    /// </summary>
    public class ImportMoreVisibilityEvent : PubSubEvent<bool> { }

    /// <summary>
    /// The width of the single image view.
    /// </summary>
    public class SingleImageSizeChanged : PubSubEvent<double> { }
}
