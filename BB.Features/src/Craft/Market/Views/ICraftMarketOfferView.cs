using BB.Features.SaveUpGame.Market.Views;

namespace BB.Features.Craft.Market.Views
{
    /// <summary>
    /// An offer of the Craft market.
    /// </summary>
    internal interface ICraftMarketOfferView : ISaveUpMarketOfferView
    {
    }
}
