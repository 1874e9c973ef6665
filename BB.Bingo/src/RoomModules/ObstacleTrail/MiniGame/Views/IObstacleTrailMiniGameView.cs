/*
 * The mini-game screen: a bingo mini-game view that completes with a Unit result and exposes one
 * tier content view and one unlock tier view, each swapped through its Add and Remove pair.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailMiniGameView : IBingoMiniGameView, IContentViewWithResult<Unit>
    {
        IObstacleTrailTierContentView TierContentView { get; }
        IObstacleTrailUnlockTierView UnlockTierView { get; }

        void AddTierContent(IObstacleTrailTierContentView contentView);
        void RemoveTierContent();

        void AddUnlockTierView(IObstacleTrailUnlockTierView contentView);
        void RemoveUnlockTierView();
    }
}
