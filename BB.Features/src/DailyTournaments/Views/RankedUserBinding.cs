/*
 * Maps each tournament user view model to a ranked user row view, and supplies those views from a
 * pooled scroll item cache built once per binding.
 */
using BB.Assets;
using BB.Features.DailyTournaments.Models;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using Core.Utils;
using Monosyne.MVC;

namespace BB.Features.DailyTournaments.Views
{
    internal class RankedUserBinding : DataViewBinding
    {
        /// <summary>
        /// Each ranked user view model is shown by a TournamentRankedUserView taken from a pool.
        /// </summary>
        public RankedUserBinding(IUiFactory uiFactory) : base(null)
        {
            Bind<TournamentUserViewModel, TournamentRankedUserView>();
            Cache = CreateScrollItemCache(uiFactory);
        }

        private static IScrollItemCache CreateScrollItemCache(IUiFactory uiFactory)
        {
            var pooledScrollItemCache = new PooledScrollItemCache();
            // Only TournamentRankedUserView gets a pool here; new instances come from the lambda,
            // which builds each one through the UI factory.
            pooledScrollItemCache.RegisterPool<TournamentRankedUserView>(new ObjectPool<IScrollItem>(() =>
                uiFactory.Create<TournamentRankedUserView>(), 8));
            return pooledScrollItemCache;
        }
    }
}
