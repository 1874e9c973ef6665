/*
 * Declares a click event for the patterns button and the container node that holds pattern
 * content.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.BingoPatterns {
    using System;

    using Monosyne.Scene.V3;

    public interface IBingoPatternsPresentationView {
        event Action PatternsButtonClicked;

        ContainerNode PatternsPlaceholder { get; }
    }
}
