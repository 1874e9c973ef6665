/*
 * Boost component that extends the boost timer view, toggles boost state, holds a flying corns
 * view, and plays a cancellable boost apply animation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Boosts;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameBoostComponent : IBoostTimerView
    {
        IThanksgivingMiniGameBoosterFlyingCornsView FlyingCornsView { get; set; }

        void SetBoostState(bool isBoosterActive);

        Task ShowBoostApplyAnimationAsync(int value, CancellationToken cancellationToken);
    }
}
