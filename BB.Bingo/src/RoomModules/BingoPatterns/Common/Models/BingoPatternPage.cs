/*
 * Holds one page of pattern views together with the grid layout control that holds them; both are
 * set once in the constructor.
 */
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views;
using BB.Features.Rewards.UIControls.GridLayout;

namespace BB.Bingo.RoomModules.BingoPatterns.Common.Models
{
    internal class BingoPatternPage
    {
        public readonly IBingoPatternView[] PatternsViews;
        public readonly GridLayoutControl Grid;

        public BingoPatternPage(IBingoPatternView[] patternsViews, GridLayoutControl grid)
        {
            PatternsViews = patternsViews;
            Grid = grid;
        }
    }
}
