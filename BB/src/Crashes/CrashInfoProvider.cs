/*
 * Answers whether the previous session crashed by awaiting the CrashService singleton's task,
 * which completes only once SendReportsAsync has found a fatal crash or has finished.
 */
using System.Threading.Tasks;

namespace BB.Crashes
{
    public sealed class CrashInfoProvider : ICrashInfoProvider
    {
        public async Task<bool> HasCrashedInLastSessionAsync()
        {
            return await CrashService.Current.HasCrashedInLastSessionAsync().ConfigureAwait(false);
        }
    }
}
