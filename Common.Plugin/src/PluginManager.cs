using System.Collections.Generic;
using System.Linq;

namespace Common.Plugin
{
    /// <summary>
    /// Nothing in this program starts a host plugin, so it always runs standalone: no plugin is
    /// active, any number of images is allowed and the plugin name is empty.
    /// </summary>
    public class PluginManager : IPluginManager
    {
        private PluginManager()
        {
        }

        public static IPluginManager Instance { get; } = new PluginManager();

        public bool IsPluginMode => false;

        public bool IsMultiImageAllowed => true;

        public IEnumerable<string> ImagesFolder => Enumerable.Empty<string>();

        public string FileExtraName => string.Empty;

        public string GetPluginName()
        {
            return string.Empty;
        }
    }
}
