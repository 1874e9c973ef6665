/*
 * Applies a chest info view model to the rules chests display.
 */
namespace BB.Features.Chef.Popup.Rules
{
    internal interface IChefChestsSetupComponent
    {
        void Setup(ChefChestInfoViewModel viewModel);
    }
}
