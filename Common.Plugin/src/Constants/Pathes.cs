/*
 * Holds a preset file name, plugin folder names, a module path and name templates as internal
 * string constants.
 */
namespace Common.Plugin.Constants
{
    internal static class Pathes
    {
        internal const string PresetXml = "presets.xml";
        /// <summary>
        /// The {0} is a format slot, so "Foo" gives "FooExport.lrplugin".
        /// </summary>
        internal const string PluginTarget = "{0}Export.lrplugin";
        internal const string PluginSource = "SeldazaExport.lrplugin";
        internal const string Modules = "/Adobe/Lightroom/Modules/";
        /// <summary>
        /// Two format slots, so "a" and "b" give "a_b-edit".
        /// </summary>
        internal const string ResultFileTemplate = "{0}_{1}-edit";
    }
}
