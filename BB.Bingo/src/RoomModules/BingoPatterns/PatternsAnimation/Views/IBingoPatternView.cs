/*
 * A single pattern view that marks daubed cells by index and plays its animation for a duration in
 * milliseconds.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views
{
    interface IBingoPatternView : IContentView
    {
        void PlayPatternAnimation(int animationDurationMs);
        void SetDaubCells(int[] cellIndexes);
    }
}
