using System.Collections.Generic;

namespace Common.Plugin
{
    /// <summary>
    /// What the program needs to know of the host plugin it runs for, if any.
    /// </summary>
    public interface IPluginManager
    {
        bool IsPluginMode { get; }
        bool IsMultiImageAllowed { get; }

        /// <summary>
        /// The files of the host's export folder, where results are written in plugin mode.
        /// </summary>
        IEnumerable<string> ImagesFolder { get; }

        /// <summary>
        /// What the host adds to the name of a result file.
        /// </summary>
        string FileExtraName { get; }

        string GetPluginName();
    }
}
