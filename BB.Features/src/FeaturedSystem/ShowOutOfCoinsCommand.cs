/*
 * Handles running out of coins by first asking the featured triggering system to show something
 * for the slots out-of-coins trigger, and opening the store on its coins tab only if that reports
 * false.
 */
namespace BB.Features.FeaturedSystem{
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Triggering;
    using BB.Features.Store.Commands;
    using BB.Features.Store.Impression;
    using BB.Features.Store.Models;

    public class ShowOutOfCoinsCommand : IShowOutOfCoinsCommand
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IOpenStoreCommand _openStoreCommand;

        public ShowOutOfCoinsCommand(
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IOpenStoreCommand openStoreCommand)
        {
            this._featuredTriggeringSystem = featuredTriggeringSystem;
            this._openStoreCommand = openStoreCommand;
        }

        public async Task ExecuteAsync(
            ControllerBase controller,
            StoreOpeningContext openingContext,
            IViewContext viewContext = null)
        {
            var triggeringResult = await this._featuredTriggeringSystem.TriggerAsync(
                PredefinedTriggeringParams.SlotsOutOfCoins,
                controller);

            // The opening context and the optional view context, null by default, are used only on
            // this fallback path.
            if (!triggeringResult)
            {
                await this._openStoreCommand.ExecuteAsync(controller, StoreTab.Coins, openingContext, viewContext);
            }
        }
    }
}
