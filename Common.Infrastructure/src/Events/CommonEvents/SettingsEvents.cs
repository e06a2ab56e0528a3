/*
 * Prism events for the enhancement switches, each carrying a bool.
 */
using Prism.Events;

namespace Common.Infrastructure.Events.CommonEvents.SettingsEvents
{
    public class AutoLensCorrectionChanged : PubSubEvent<bool> { }

    public class FaceEnhancerChanged : PubSubEvent<bool> { }

    public class EyesEnlargeChanged : PubSubEvent<bool> { }
}
