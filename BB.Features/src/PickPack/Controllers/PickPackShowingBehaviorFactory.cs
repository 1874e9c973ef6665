/*
 * Builds showing behaviors for pick-pack popups and applies its default settings through the base
 * factory's Setup hook from the constructor.
 */
using BB.Features.Rewards.Command;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;

namespace BB.Features.PickPack.Controllers
{
    internal class PickPackShowingBehaviorFactory : ShowingBehaviorFactory
    {
        public PickPackShowingBehaviorFactory(ISetupRewardsComponentCommand setupRewardsComponentCommand) : base(setupRewardsComponentCommand)
        {
            Setup(SetupDefaultSettings);
        }

        private static void SetupDefaultSettings(GenericShowingBehavior behavior)
        {
            // Showing combines the perform-close, restore-topmost-popup and await-rewards options,
            // while hiding keeps only the topmost-popup restore.
            behavior.ShowOptions = ShowingBehaviorOptions.WithPerformClose | ShowingBehaviorOptions.WithRestoreTopmostPopup | ShowingBehaviorOptions.WithAwaitRewards;
            behavior.HideOptions = ShowingBehaviorOptions.WithRestoreTopmostPopup;
        }
    }
}
