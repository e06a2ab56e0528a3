/*
 * Compares the server's version string against the entry assembly's version, which is captured
 * once at construction.
 */
using System;
using System.Reflection;

namespace Common.Update.Helpers
{
    public class VersionHelper : IVersionHelper
    {
        private readonly Version _currentAssemblyVersion;

        public VersionHelper()
        {
            _currentAssemblyVersion = Assembly.GetEntryAssembly().GetName().Version;
        }

        public bool IsVersionActual(string version)
        {
            var versionFromHttp = new Version(version);

            return _currentAssemblyVersion.CompareTo(versionFromHttp) < 0;
        }
    }
}
