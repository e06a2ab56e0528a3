using System.Reflection;
using Common.Infrastructure.Tools;
using Common.Update.Models.Interfaces;
using Common.Update.Properties;

namespace Common.Update.Models
{
    /// <summary>
    /// Tells which version runs after an update.
    /// </summary>
    public class UpdatedModel : UpdateStepModel, IUpdatedModel
    {
        public string GetApplicationVersion()
        {
            return Assembly.GetEntryAssembly().GetName().Version.ToString();
        }

        public string GetApplicationName()
        {
            return AppTools.GetName();
        }

        /// <summary>
        /// True on the first start of a version other than the one that ran before. The running
        /// version is remembered for the next start; the very first start is no update.
        /// </summary>
        internal bool IsFirstStartAfterUpdate()
        {
            if (string.IsNullOrEmpty(Settings.Default.LastVersion))
            {
                Settings.Default.Upgrade();
            }

            var lastVersion = Settings.Default.LastVersion;
            var currentVersion = GetApplicationVersion();
            if (lastVersion == currentVersion)
            {
                return false;
            }

            Settings.Default.LastVersion = currentVersion;
            Settings.Default.Save();
            return !string.IsNullOrEmpty(lastVersion);
        }
    }
}
