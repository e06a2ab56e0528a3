/*
 * Holds three angle-bracketed placeholder tokens as internal string constants.
 */
namespace Common.Plugin.Constants
{
    internal static class Masks
    {
        internal const string AppName = "<appName>";
        internal const string PluginPath = "<pluginPath>";
        internal const string SpacelessAppName = "<spacelessAppName>";
    }
}
