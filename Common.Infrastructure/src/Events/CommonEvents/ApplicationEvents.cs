/*
 * ApplicationState publishes this when CurrentMode takes a new value, carrying that value.
 */
using Common.Infrastructure.Enums;
using Prism.Events;

namespace Common.Infrastructure.Events.CommonEvents.ApplicationEvents
{
    public class ApplicationModeChanged : PubSubEvent<ApplicationModesEnum> { }
}
