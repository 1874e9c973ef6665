/*
 * Uses the try pattern: reports whether a module info provider was collected and returns it
 * through the out parameter.
 */
namespace BB.Features.Pvp.Core.Modules
{
    internal interface IPvpModuleCollector
    {
        bool TryCollect(out IPvpModuleInfoProvider infoProvider);
    }
}
