/*
 * Declares an info widget with a rewards component, hide and hiding states, and an awaitable show
 * state.
 */
using System.Threading.Tasks;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireInfoWidgetComponent
    {
        IRewardsComponent RewardsComponent { get; }

        void SetHidingState();
        void SetHideState();
        Task SetShowStateAsync();
    }
}
