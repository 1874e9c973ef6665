namespace BB.Crashes.Metadata
{
    /// <summary>
    /// Device and build facts for the crash. Most fields are normalized on the receiving side.
    /// </summary>
    public sealed class CrashDeviceMetadata
    {
        /// <summary>
        /// [Required] Client application version number. Normalized when aggregating crashes.
        /// </summary>
        /// <remarks>
        /// Most of the times, it's <c>CFBundleShortVersionString</c> (iOS), <c>versionName</c> (Android), <c>AssemblyFileVersion</c> (UWP).
        /// </remarks>
        public string AppVersion { get; set; }

        /// <summary>
        /// [Required] Client application build number. Normalized when aggregating crashes.
        /// </summary>
        /// <remarks>
        /// Most of the times, it's <c>CFBundleVersion</c> (iOS), <c>versionCode</c> (Android), UNKONWN (UWP).
        /// </remarks>
        public string AppBuild { get; set; }

        /// <summary>
        /// [Required] Client game engine SDK name. Normalized when aggregating crashes.
        /// </summary>
        /// <remarks>
        /// Most of the times this is <c>Unity</c>.
        /// </remarks>
        public string SdkName { get; set; }

        /// <summary>
        /// [Required] Client game engine SDK version. Normalized when aggregating crashes.
        /// </summary>
        public string SdkVersion { get; set; }

        /// <summary>
        /// [Required] Client operating system name (e.g. iOS). Normalized when aggregating crashes.
        /// </summary>
        public string OsName { get; set; }

        /// <summary>
        /// [Required] Client operating system version (e.g. 11.2.1). Normalized when aggregating crashes.
        /// </summary>
        /// <remarks>
        /// Most of the times where we don't have access to full semantic versioning information, it should be less specific than a user's device model.
        /// For example, on iOS, you may see the value 17A878, which is build number, but we transform it to appropriate full semantic version during aggregation.
        /// </remarks>
        public string OsVersion { get; set; }

        /// <summary>
        /// [Required] Client device model. Normalized when aggregating crashes.
        /// </summary>
        /// <remarks>
        /// For example, <c>iPhone 6S</c>, <c>iPad Air 2</c>
        /// </remarks>
        public string Model { get; set; }

        /// <summary>
        /// [Required] Client current culture name e.g. <c>en-US</c>
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// [Required] Client timezone offset in minutes e.g. -180
        /// </summary>
        /// <remarks>
        /// Should not be rounded to hours since it's unix-specific.
        /// </remarks>
        public int TimeZoneOffsetMinutes { get; set; }

        /// <summary>
        /// [Optional] Optional wrapper SDK name e.g. Unity.
        /// Normalized when aggregating crashes.
        /// </summary>
        public string WrapperSdkName { get; set; }

        /// <summary>
        /// [Recomended] OEM name e.g. 'Samsung' or Foxconn. Normalized when aggregating crashes.
        /// </summary>
        public string OemName { get; set; }
    }
}
