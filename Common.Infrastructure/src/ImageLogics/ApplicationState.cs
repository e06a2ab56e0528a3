/*
 * One shared instance, reached through Instance, keeps the current mode and version and publishes
 * through EventContainer's aggregator.
 */
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.ApplicationEvents;

namespace Common.Infrastructure.ImageLogics
{
    /// <summary>
    /// The mode and version the program runs in; a change of mode is published as
    /// ApplicationModeChanged.
    /// </summary>
    public class ApplicationState
    {
        /// <summary>
        /// Starts at None, the enum's first member, so setting None first publishes nothing.
        /// </summary>
        private ApplicationModesEnum _currentMode;

        private ApplicationState()
        {
        }

        public static ApplicationState Instance { get; } = new ApplicationState();

        public ApplicationModesEnum CurrentMode
        {
            get { return _currentMode; }
            set
            {
                // Setting the same mode again returns before publishing, so subscribers hear only
                // real changes.
                if (_currentMode == value)
                {
                    return;
                }

                _currentMode = value;
                // The field is set before publishing, so handlers that read CurrentMode see the
                // new value.
                EventContainer.EventInstance.EventAggregator.GetEvent<ApplicationModeChanged>().Publish(value);
            }
        }

        /// <summary>
        /// Unlike the mode, a change of version is not published.
        /// </summary>
        public ApplicationVersion CurrentVersion { get; set; }
    }
}
