/*
 * Describes a grand reward component with a rewards component, a GrandRewardState that can be read
 * and written, with writes optionally animated, and an on/off blink toggle.
 */
using BB.Features.Views.Components;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal interface IThanksgivingPreRoundGrandRewardComponent
    {
        IRewardsComponent RewardsComponent { get; }

        GrandRewardState GetState();

        void SetState(GrandRewardState state, bool animated);

        void SetBlinkState(bool enabled);
    }
}
