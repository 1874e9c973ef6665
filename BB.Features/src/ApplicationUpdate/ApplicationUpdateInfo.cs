/*
 * Immutable result of an update check. It can only be built through its two factories, which keeps
 * the available flag and the version fields consistent.
 */
namespace BB.Features.ApplicationUpdate
{
    public sealed class ApplicationUpdateInfo
    {
        public bool UpdateAvailable { get; }
        public string AvailableVersionName { get; }
        public int AvailableVersionCode { get; }

        private ApplicationUpdateInfo( bool updateAvailable, string availableVersionName, int availableVersionCode )
        {
            UpdateAvailable = updateAvailable;
            AvailableVersionName = availableVersionName;
            AvailableVersionCode = availableVersionCode;
        }
        
        public static ApplicationUpdateInfo Available( string versionName, int versionCode )
        {
            return new ApplicationUpdateInfo( true, versionName, versionCode );
        }

        public static ApplicationUpdateInfo Unavailable()
        {
            // With no update, the name is null and the code is -1, so callers should read the
            // version fields only when UpdateAvailable is true.
            return new ApplicationUpdateInfo( false, null, -1 );
        }

    }
}
