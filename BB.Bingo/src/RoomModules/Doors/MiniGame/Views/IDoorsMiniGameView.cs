/*
 * The Doors mini-game screen, combining the shared mini-game, result, cancel and warning-timer
 * contracts. It exposes the level bar, reward panel and win components plus a chest target node,
 * and handles world views by number through SetWorld, RemoveWorld and an awaitable, cancellable
 * TransitionToWorldAsync.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Validation;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public interface IDoorsMiniGameView : IBingoMiniGameView, IContentViewWithResult<Monosyne.Unit>, ICancallable,
        IWarningTimerView
    {
        IDoorsLevelBarComponent LevelBarComponent { get; }
        IDoorsRewardPanelComponent RewardPanelComponent { get; }
        IDoorsWinComponent WinComponent { get; }
        ContainerNode ChestTargetPlaceholder { get; }

        [ContentUsage(IsEnabled = true)]
        void SetWorld(IDoorsWorldView world, int worldNumber);

        [ContentUsage(IsEnabled = true)]
        void RemoveWorld(IDoorsWorldView world, int worldNumber);

        [ContentUsage(IsScriptable = true)] Task TransitionToWorldAsync(int targetWorldNumber, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Resets the timer without waiting, unlike the awaitable world transition.
        /// </summary>
        void ResetTimer();
    }
}
