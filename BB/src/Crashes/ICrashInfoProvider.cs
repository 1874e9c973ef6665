/*
 * Reports asynchronously whether the app crashed during the previous session.
 */
using System.Threading.Tasks;

namespace BB.Crashes
{
    public interface ICrashInfoProvider
    {
        Task<bool> HasCrashedInLastSessionAsync();
    }
}
