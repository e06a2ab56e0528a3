using Prism.Events;

namespace Common.Infrastructure.Events
{
    /// <summary>
    /// Holds the one event aggregator of the process. It is made on first use, which the program
    /// does on its UI thread, so UIThread subscribers run there.
    /// </summary>
    public class EventContainer
    {
        private EventContainer()
        {
            EventAggregator = new EventAggregator();
        }

        public static EventContainer EventInstance { get; } = new EventContainer();

        public IEventAggregator EventAggregator { get; }
    }
}
