/*
 * Declares what each plugin exposes: installation checks and actions, setup from arguments, image
 * import and result-path building.
 */
using System.Collections.Generic;

namespace Common.Plugin.Plugins
{
    public interface IPlugin
    {
        string DisplayName { get; set; }
        string ManufacterName { get; set; }
        /// <summary>
        /// This is read-only, unlike the two settable name properties above.
        /// </summary>
        bool IsMultiImageAllowed { get; }
        bool CanInstall();
        bool CanUpdate();
        bool Initialize(IEnumerable<string> arguments);
        bool IsInstalled();
        void Install();
        void Uninstall();
        void ImportImage(string fullFilePath);
        string GetResultPath(List<string> args);
        void SetApplicationPath(string fileName);

    }
}
