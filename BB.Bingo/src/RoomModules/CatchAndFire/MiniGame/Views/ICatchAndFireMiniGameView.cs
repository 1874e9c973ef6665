/*
 * Declares the mini-game window, which completes with a Unit result and can be cancelled. It holds
 * a tier content view and an unlock tier view, and each is swapped through an Add method paired
 * with a Remove method that takes no argument.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireMiniGameView
        : IBingoMiniGameView, IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        ICatchAndFireTierContentView TierContentView { get; }
        ICatchAndFireUnlockTierView UnlockTierView { get; }

        void AddTierContent(ICatchAndFireTierContentView contentView);
        void RemoveTierContent();

        void AddUnlockTierView(ICatchAndFireUnlockTierView contentView);
        void RemoveUnlockTierView();
    }
}
