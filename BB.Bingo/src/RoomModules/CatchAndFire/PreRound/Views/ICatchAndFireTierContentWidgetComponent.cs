/*
 * Declares a widget part that is shown for a tier or hidden, and that returns the reward
 * components of a tier.
 */
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFireTierContentWidgetComponent
    {
        void Show(int tier);
        void Hide();

        IRewardsComponent[] GetRewardsComponents(int tier);
    }
}
