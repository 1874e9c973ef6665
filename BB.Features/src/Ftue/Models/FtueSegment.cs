// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.Models {
    /// <summary>
    /// Tutorial segment a player is assigned to.
    /// </summary>
    public enum FtueSegment {
        OneRoundTutorial,
        // The segment BB.App's first-time map tutorial checks.
        A
    }
}
