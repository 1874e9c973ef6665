// ReSharper disable once CheckNamespace
namespace BB.Features.FreezeMonitor {
    /// <summary>
    /// Builds a separate monitor for each parameter set.
    /// </summary>
    public interface IFreezeMonitorFactory {
        IFreezeMonitor Create(FreezeMonitorParameters parameters);
    }
}
