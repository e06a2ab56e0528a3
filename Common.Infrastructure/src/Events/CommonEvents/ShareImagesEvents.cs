/*
 * Payload-free Prism events, one for each sharing service.
 */
using Prism.Events;

namespace Common.Infrastructure.Events.CommonEvents.ShareImagesEvents
{
    public class ShareTwitterEvent : PubSubEvent { }

    public class ShareFacebookEvent : PubSubEvent { }
}
