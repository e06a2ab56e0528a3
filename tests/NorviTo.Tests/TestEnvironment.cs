using System;
using System.IO;
using System.Threading;
using Common.Infrastructure.Events;
using Common.Infrastructure.Tools;
using Xunit;

// The program's parts are process-wide singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorviTo.Tests
{
    internal static class TestEnvironment
    {
        /// <summary>
        /// The event aggregator keeps the SynchronizationContext of the moment it is made. Made
        /// here without one, UIThread handlers run at once on the publishing thread, as they do
        /// on the program's UI thread.
        /// </summary>
        internal static void UseDirectEventDelivery()
        {
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            _ = EventContainer.EventInstance;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>
        /// Points the user's AppData folder (Mono reads XDG_CONFIG_HOME) at a new empty folder and
        /// returns the program's settings folder in it.
        /// </summary>
        internal static string UseEmptyAppData()
        {
            var appData = Path.Combine(Path.GetTempPath(), "NorviTo.Tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            return Path.Combine(appData, AppTools.GetName());
        }
    }
}
