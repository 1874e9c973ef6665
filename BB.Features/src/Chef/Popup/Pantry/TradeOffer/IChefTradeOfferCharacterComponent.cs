/*
 * Trade offer character element that appears and disappears through awaitable calls.
 */
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal interface IChefTradeOfferCharacterComponent
    {
        Task ShowAsync();

        Task HideAsync();
    }
}
