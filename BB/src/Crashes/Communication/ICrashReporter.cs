/*
 * Sends crash events: a session start with device metadata and a session id, and a crash with its
 * raw log bytes.
 */
using System.Threading.Tasks;
using BB.Crashes.Metadata;

namespace BB.Crashes.Communication
{
    public interface ICrashReporter
    {
        Task ReportSessionStartedAsync(CrashDeviceMetadata device, string sessionId);
        Task ReportCrashAsync(CrashMetadata crash, byte[] crashLog);
    }
}
