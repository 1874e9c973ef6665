/*
 * Immutable set of values used to set up crash handling. CrashService.InitializeInternal reads
 * CrashReportsDirectory, for the storage root and this run's subdirectory, and
 * HandleUnmanagedCrashes, for the session placeholder entries. Every field is assigned once in the
 * constructor.
 */
using Core.Storage;

namespace BB.Crashes
{
    public sealed class CrashServiceSettings
    {
        public readonly string ApplicationId;
        public readonly string InstallationId;
        public readonly string EndpointUrl;
        public readonly bool HandleUnmanagedCrashes;
        public readonly int SendRetryCount;
        public readonly IDirectory CrashReportsDirectory;
        

        public CrashServiceSettings(
                string applicationId,
                string installationId,
                string endpointUrl,
                bool handleUnmanagedCrashes,
                int sendRetryCount,
                IDirectory crashReportsDirectory)
        {
            ApplicationId = applicationId;
            InstallationId = installationId;
            EndpointUrl = endpointUrl;
            HandleUnmanagedCrashes = handleUnmanagedCrashes;
            SendRetryCount = sendRetryCount;
            CrashReportsDirectory = crashReportsDirectory;
        }
    }
}
