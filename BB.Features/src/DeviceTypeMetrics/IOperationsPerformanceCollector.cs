/*
 * Declares timing sinks for four named operations. Each takes the elapsed time as a double, in
 * milliseconds according to the parameter name.
 */
namespace BB.Features.DeviceTypeMetrics
{
    public interface IOperationsPerformanceCollector
    {
        void CollectStaticDataDeserialized(double elapsedMilliseconds);
        void CollectRemoteResourcesProcessed(double elapsedMilliseconds);
        void CollectRootScopeRegistered(double elapsedMilliseconds);
        void CollectMapSectionsCreated(double elapsedMilliseconds);
    }
}
