// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.BoostTooltip {
    /// <summary>
    /// Lifecycle state of the boost tooltip manager: muted, active or paused.
    /// </summary>
    internal enum FtueBoostManagerState {
        Muted,
        Active,
        Paused
    }
}
