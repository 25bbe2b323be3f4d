using System;

// ReSharper disable once CheckNamespace
namespace GooglePlayGames
{
    /// <summary>
    /// Version stamp for the plugin.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// The version key of the C++ SDK.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        /// <summary>
        /// The version key for U5.
        /// </summary>
        public const string VersionKeyU5 = "00915";


        /// <summary>
        /// The version int.
        /// </summary>
        public const int VersionInt = 2337;

        /// <summary>
        /// The version string.
        /// </summary>
        public const string VersionString = "0.9.21";

        /// <summary>
        /// The version key.
        /// </summary>
        public const string VersionKey = "00921";

        /// <summary>
        /// Min gms core version code.
        /// </summary>
        public const int MinGmsCoreVersionCode = 0;
    }
}
