/*
 * Builds showing behaviors for chef popups: the constructor registers a setup step with the base
 * factory that sets default show and hide option flags on each GenericShowingBehavior.
 */
using BB.Features.Rewards.Command;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using static BB.UI.ShowingBehavior.ShowingBehaviorOptions;

namespace BB.Features.Chef.Common;

internal class ChefPopupShowingBehaviorFactory : ShowingBehaviorFactory
{
    public ChefPopupShowingBehaviorFactory(ISetupRewardsComponentCommand setupRewardsComponentCommand) : base(setupRewardsComponentCommand)
    {
        Setup(SetupDefaultOptions);
    }

    private static void SetupDefaultOptions(GenericShowingBehavior behavior)
    {
        behavior.ShowOptions = DeferDelayed | ShowActive;
        behavior.HideOptions = DeferDisable | HideNonVisible;
    }
}
