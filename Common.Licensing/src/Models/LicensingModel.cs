namespace Common.Licensing.Models
{
    /// <summary>
    /// This program has no activation and makes no key: it always runs as the free version, so
    /// the trial limits apply.
    /// </summary>
    public class LicensingModel
    {
        private LicensingModel()
        {
        }

        public static LicensingModel Instance { get; } = new LicensingModel();

        /// <summary>
        /// Starts licensing for the given host. Without activation the free version starts, so the
        /// program goes on.
        /// </summary>
        public bool Start(string pluginName)
        {
            return true;
        }

        public bool IsFreeVersion()
        {
            return true;
        }
    }
}
