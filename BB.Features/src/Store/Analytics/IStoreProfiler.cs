/*
 * Start and stop pairs time store loading and tab loading. Each stop names the tab, and a running
 * measurement can be aborted.
 */
using BB.Features.Store.Models;

namespace BB.Features.Store.Analytics
{
    public interface IStoreProfiler
    {
        void StartStoreLoading();
        void StopStoreLoading(StoreTab tab);
        void StartTabLoading();
        void StopTabLoading(StoreTab tab);
        void AbortLoadingTimeMeasurement();
    }
}
