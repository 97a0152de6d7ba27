/*
 * Defines base names for three configuration assets, each paired with a compile-time constant that
 * appends the shared extension.
 */
namespace PM
{
    public class Constants
    {
        private const string assetExtension = ".asset";
        public const string pluginsConfigName = "PluginsConfig";
        /// <summary>
        /// Constant folding yields, for example, "PluginsConfig.asset".
        /// </summary>
        public const string pluginsConfigNameWithExtension = pluginsConfigName + assetExtension;
        
        public const string scriptingDefinesName = "ScriptingDefines";
        public const string scriptingDefinesNameWithExtension = scriptingDefinesName + assetExtension;

        public const string editorConfigName = "EditorConfig";
        public const string editorConfigNameWithExtension = editorConfigName + assetExtension;
    }
}
