/*
 * Holds string constants for settings keys; being const, their values are compiled into callers,
 * so changing one needs those callers rebuilt.
 */
namespace GARRILIA.Params
{
    public static class Parameters
    {
        /// <summary>
        /// Each value here repeats its constant's name exactly.
        /// </summary>
        public const string PM_DEBUG_LIMIT = "PM_DEBUG_LIMIT";
        public const string PM_DEBUG_ON = "PM_DEBUG_ON";
        public const string PM_LOG_LEVEL = "PM_LOG_LEVEL";
        public const string PM_GPGS_AUTO_LOGIN = "PM_GPGS_AUTO_LOGIN";

        /// <summary>
        /// These values differ in casing from their names, and FtpUrl's value uses an underscore.
        /// </summary>
        public const string IsLandscape = "isLandscape";
        public const string XmlUpdateInterval_hours = "xmlUpdateInterval_hours";
        public const string AppId = "appId";
        public const string XmlUrl = "xmlUrl";
        public const string FtpUrl = "ftp_url";
    }

}
