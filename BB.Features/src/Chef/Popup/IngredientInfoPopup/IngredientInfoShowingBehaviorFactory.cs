/*
 * Builds showing behaviors for the ingredient info popup. Its defaults enable the rewards
 * component setup, block input while showing and hiding, and set scaling limits; the With methods
 * add fade-in or scale-in on top of them.
 */
namespace BB.Features.Chef.Popup.IngredientInfoPopup
{
    using Rewards.Command;
    using UI.ShowingBehavior;
    using UI.ShowingBehavior.Settings;
    using Utils.Showing;
    internal class IngredientInfoShowingBehaviorFactory : ShowingBehaviorFactory
    {
        private const float DefaultMinScale = 0.75f;
        private const float DefaultMaxAspectRatio = 1.7786666f;
        /// <summary>
        /// Defaults are registered first, so later With calls add their flags onto these options
        /// instead of replacing them.
        /// </summary>
        public IngredientInfoShowingBehaviorFactory(ISetupRewardsComponentCommand setupRewardsComponentCommand) : base(setupRewardsComponentCommand)
        {
            Setup(SetupDefaultOptions);
        }

        /// <summary>
        /// Returns this so options can be chained before Create.
        /// </summary>
        public IngredientInfoShowingBehaviorFactory WithFadeIn()
        {
            Setup(b => b.ShowOptions |= ShowingBehaviorOptions.PlayFadeInAnimation);
            return this;
        }

        public IngredientInfoShowingBehaviorFactory WithScaleIn()
        {
            Setup(b => b.ShowOptions |= ShowingBehaviorOptions.PlayScaleInAnimation);
            return this;
        }

        private static void SetupDefaultOptions(GenericShowingBehavior behavior)
        {
            // Assigns the option sets outright; flags from later setups are combined with these.
            behavior.ShowOptions = ShowingBehaviorOptions.RewardsComponentSetup | ShowingBehaviorOptions.DisableInput;
            behavior.HideOptions = ShowingBehaviorOptions.DisableInput;
            behavior.ScalableSettings = new ScalableSettings(DefaultMinScale, maxAspectRatio: DefaultMaxAspectRatio);
        }
    }
}
