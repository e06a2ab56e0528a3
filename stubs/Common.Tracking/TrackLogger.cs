// Stand-in for the analytics service client (Common.Tracking): it records each event in a local
// log file and sends nothing.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Common.Tracking
{
    public class TrackLogger
    {
        private static readonly object _syncRoot = new object();
        private readonly string _logPath;

        private TrackLogger()
        {
            _logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Common.Tracking", "tracking.log");
        }

        public static TrackLogger Instance { get; } = new TrackLogger();

        /// <summary>
        /// The service client would send the logged events here; the stand-in keeps them and only
        /// makes sure the log's folder exists.
        /// </summary>
        public Task CheckTrackingLog()
        {
            return Task.Run(() => Directory.CreateDirectory(Path.GetDirectoryName(_logPath)));
        }

        internal void Log(string eventName, params object[] values)
        {
            string line = string.Format("{0:O}\t{1}\t{2}", DateTime.Now, eventName, string.Join("\t", values));
            lock (_syncRoot)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_logPath));
                File.AppendAllText(_logPath, line + Environment.NewLine);
            }
        }
    }
}
