/*
 * Builds the trade offer popup for a given popup state and view model inside a view context, and
 * returns the popup wrapped in an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;
using Core;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal interface IChefShowTradeOfferPopupFactory
    {
        Task<IOperationResult<IChefTradeOfferPopup>> CreatePopupAsync(
            ChefTradeOfferPopup.PopupState state,
            ChefTradeOfferViewModel viewModel,
            IViewContext viewContext,
            CancellationToken token
        );
    }
}
