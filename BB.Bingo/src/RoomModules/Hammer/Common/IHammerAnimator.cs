/*
 * Disposable set of awaitable, cancellable Hammer animations. Two move an item or a super item
 * between points in a render container. Four work on the ladder: the dragon flame, special-box
 * rewards, the egg reward and progress reward flights. Each of the four takes a won level index
 * and the ladder component; the dragon-flame and special-box ones also take an IFramePulse.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.Common
{
    interface IHammerAnimator: System.IDisposable
    {
        Task PlayMoveSuperItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode renderView, CancellationToken token);
        Task PlayMoveItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode renderView, CancellationToken token);
        Task PlayDragonFlameLadderIncreaseProgressAnimationAsync(int wonLevelIndex, IHammerDragonComponent dragon, IHammerLadderComponent ladder, IFramePulse framePulse, CancellationToken token);
        Task PlayLadderSpecialBoxRewardsAnimationAsync(int wonLevelIndex, IHammerLadderComponent ladder, ContainerNode toHolder, IFramePulse framePulse, CancellationToken token);
        /// <summary>
        /// Also takes the flames count, the won level model, and both the progress bar model and
        /// its component.
        /// </summary>
        Task PlayEggRewardAnimationAsync(int flamesCount, int wonLevelIndex, HammerMinigameLadderLevelModel wonLevel, HammerProgressBarModel progressModel, IHammerLadderComponent ladder, IHammerProgressBarComponent progressBar, IContentView renderView, CancellationToken token);
        /// <summary>
        /// Also takes the reward amount, whether a promo level is active, and the source and target
        /// holders for the flight.
        /// </summary>
        Task PlayProgressRewardsFlyAnimationAsync(long rewardAmount, int wonLevelIndex, bool isPromoLevelActive, HammerMinigameLadderLevelModel wonLevel, IHammerLadderComponent ladder, AbstractNode fromFlyHolder,
            ContainerNode toFlyHolder, CancellationToken token);
    }
}
