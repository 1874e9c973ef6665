// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.Models {
    /// <summary>
    /// Visual skin used by the tutorial.
    /// </summary>
    public enum FtueSkin {
        Default,
        BingoSong,
        // The standalone tutorial's name of the bingo-song skin.
        BingoSongsTown = BingoSong
    }
}
