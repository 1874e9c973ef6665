/*
 * Accepts a trade offer by reward index or declines it, in both cases under a controller and view
 * context. Accepting yields an accepted-offer view model, while declining yields a plain operation
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;
using Core;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal interface IChefTradeOfferService
    {
        Task<IOperationResult<ChefAcceptedTradeOfferViewModel>> AcceptTradeOfferAsync(
            ControllerBase controller,
            int rewardIndex,
            IViewContext viewContext,
            CancellationToken token
        );

        Task<IOperationResult> DeclineTradeOfferAsync(
            ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token
        );
    }
}
