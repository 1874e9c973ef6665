/*
 * Feature bar shown as a rank top place; it gives the world point where flying items land and
 * displays the collected bingo count.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views
{
    internal partial interface IPlainTrailRoundFeatureBarView : IRankTopPlaceView
    {
        Vector2D FlyingItemFlyEndWordPosition { get; }
        void SetBingoCount(int count);
    }
}
