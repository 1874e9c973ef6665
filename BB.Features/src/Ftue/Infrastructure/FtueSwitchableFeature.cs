using System;

// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.Infrastructure {
    /// <summary>
    /// Flags, so features combine bitwise; None is zero and means no feature.
    /// </summary>
    [Flags]
    public enum FtueSwitchableFeature {
        None = 0,
        DailyBonusAutoOpen = 1 << 0
    }
}
