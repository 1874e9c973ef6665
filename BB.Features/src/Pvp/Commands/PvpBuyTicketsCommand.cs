/*
 * Asks the server to buy PvP tickets for the PvP id in the data context. When the response lists
 * no featured items, the store opens on the Credits tab with the PvpBalanceClicked source;
 * otherwise those features are triggered through the featured triggering system. Both paths show
 * their UI in a child of the controller's view context, which is disposed when the method ends.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Pvp.Common;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Communication.Api;
using BB.Features.Pvp.Core.Views;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Features.FeaturedSystem.Triggering;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Commands
{
    internal class PvpBuyTicketsCommand : IPvpBuyTicketsCommand
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IPvpCommunicationService _communicationService;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly IPvpDataContext _dataContext;

        public PvpBuyTicketsCommand(IFeaturedTriggeringSystem featuredTriggeringSystem, IPvpCommunicationService communicationService,
            IOpenStoreCommand openStoreCommand, IOverlayFactory overlayFactory, IPvpDataContext dataContext)
        {
            _openStoreCommand = openStoreCommand;
            _communicationService = communicationService;
            _dataContext = dataContext;
            _featuredTriggeringSystem = featuredTriggeringSystem;
        }

        public async Task ExecuteAsync(ControllerBase controller, CancellationToken token)
        {
            using var childViewContext = controller.ViewContext.CreateChild();
            var operationResult = await _communicationService.BuyTicketsAsync(_dataContext.Id, token);

            // A cancelled call or token ends the command with no UI, before Result is read.
            if (operationResult.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            var model = operationResult.Result;

            // When the purchase returns no features to show, the Credits store tab opens instead.
            if (model.Features.IsNullOrEmpty())
            {
                await _openStoreCommand.ExecuteAsync(controller, StoreTab.Credits,
                    StoreOpeningContext.CreateWithoutContext(StoreSourceType.PvpBalanceClicked), childViewContext);

                return;
            }

            await _featuredTriggeringSystem.TriggerAsync(model.Features, controller, childViewContext);
        }
    }
}
