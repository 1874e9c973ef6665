/*
 * Declares a clickable button that adds or removes an IOneRewardTierView icon and sets its active
 * state.
 */
using System;
using BB.Features.OneReward.Views;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface IOneRewardButtonComponent
    {
        event Action Clicked;

        void SetTierIcon(IOneRewardTierView iconView);
        void RemoveTierIcon(IOneRewardTierView iconView);
        void SetIconState(bool active);
    }
}
