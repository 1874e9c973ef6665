/*
 * Builds the non-mobile rank view. It spawns a generic IRankView through the UI factory, creates
 * item views for the top places count and installs them into the view, which disposes any previous
 * set and subscribes to the new items' buttons.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;

namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal class RankViewFactoryNotMobile : IRankViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IRankItemViewFactory _rankItemViewFactory;
        
        public RankViewFactoryNotMobile(IUiFactory uiFactory, IRankItemViewFactory rankItemViewFactory)
        {
            _uiFactory = uiFactory;
            _rankItemViewFactory = rankItemViewFactory;
        }

        public IRankView Create()
        {
            var rankView = _uiFactory.Create<IRankView>(withSpawn: true);
            var rankItemViews = _rankItemViewFactory.CreateTopViews(RankConstants.TopPlacesCount);
            
            rankView.SetTopItemsViews(rankItemViews);
            return rankView;
        }
    }
}
