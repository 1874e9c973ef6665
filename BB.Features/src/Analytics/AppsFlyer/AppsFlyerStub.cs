/*
 * An IAppsFlyer that only writes an Analytics info log on initialization. It completes at once and
 * reports an empty AppsFlyer id.
 */
using System.Threading.Tasks;
using BB.Logging;
using Core.Utils;
using JetBrains.Annotations;
using XLog;

namespace BB.Features.Analytics.AppsFlyer
{
    [UsedImplicitly]
    public class AppsFlyerStub : IAppsFlyer
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AppsFlyerStub));

        public string AppsFlyerId { get; } = string.Empty;

        public Task InitializeAsync()
        {
            Log.Info(LogCategory.Analytics, "Initialize");
            return TaskUtils.CompletedTask;
        }
    }
}
