/*
 * Freeze monitor that can be started, stopped or restarted. It raises FreezeDetected and is itself
 * disposable.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BB.Features.FreezeMonitor {
    public interface IFreezeMonitor : IDisposable {
        event Action FreezeDetected;
        void RestartMonitoring();
        void StopMonitoring();
        IDisposable StartMonitoring();
    }
}
