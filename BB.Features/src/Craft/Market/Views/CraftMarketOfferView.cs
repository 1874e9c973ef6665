/*
 * Market offer view for craft; all behavior comes from the shared save-up market offer base view.
 */
using BB.Features.SaveUpGame.Market.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Craft.Market.Views
{
    internal class CraftMarketOfferView: SaveUpMarketOfferViewBase, ICraftMarketOfferView
    {
        public CraftMarketOfferView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
        
    }
}
