// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.Models {
    /// <summary>
    /// Visual skin used by the tutorial.
    /// </summary>
    public enum FtueSkin {
        Default,
        BingoSong
    }
}
