/*
 * Builds the rank view on mobile. The first module-specific factory reporting IsActive wins, and
 * its view is returned unchanged. Otherwise a generic IRankView is spawned through the UI factory
 * and given freshly created item views for the top places.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using System.Linq;

namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal class RankViewFactoryMobile : IRankViewFactory
    {
        private readonly IRankItemViewFactory _rankItemViewFactory;
        private readonly IModuleRankViewMobileFactory[] _moduleRankViewFactories;
        private readonly IUiFactory _uiFactory;

        public RankViewFactoryMobile(IRankItemViewFactory rankItemViewFactory, IModuleRankViewMobileFactory[] moduleRankViewFactories, IUiFactory uiFactory)
        {
            _rankItemViewFactory = rankItemViewFactory;
            _moduleRankViewFactories = moduleRankViewFactories;
            _uiFactory = uiFactory;
        }

        public IRankView Create()
        {
            // The order of the injected array decides which factory wins when several are active.
            var activeModuleRankViewFactory = _moduleRankViewFactories.FirstOrDefault(f => f.IsActive);
            if (activeModuleRankViewFactory != null)
            {
                return activeModuleRankViewFactory.Create();
            }
            
            var rankView = _uiFactory.Create<IRankView>(withSpawn: true);
            var rankItemViews = _rankItemViewFactory.CreateTopViews(RankConstants.TopPlacesCount);
            
            // Handing the items to the view also subscribes their expand buttons to its
            // TopPlaceButtonClicked event.
            rankView.SetTopItemsViews(rankItemViews);
            return rankView;
        }
    }
}
