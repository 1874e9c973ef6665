/*
 * Declares a factory of animation actions: one plays a last round results popup's rewards from its
 * parameters, and one raises a level progress component's XP by a given amount.
 */
using BB.Features.CityDisconnect.Popups.View;
using BB.Features.RoundResults.View.Components;
using Monosyne.Actions;

namespace BB.Features.CityDisconnect.Popups
{
    public interface ILastRoundResultsPopupAnimationFactory
    {
        AbstractAction CreateRewardsAnimation(ILastRoundResultsPopup popup, LastRoundResultsParameters parameters);
        AbstractAction CreateIncreaseXpAnimation(ILevelProgressRoundResultViewComponent component, long amount);
    }
}
