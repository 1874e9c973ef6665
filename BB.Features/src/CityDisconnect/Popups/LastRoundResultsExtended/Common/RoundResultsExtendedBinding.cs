/*
 * Tells the results table to show each RoundResultExtendedViewModel with a
 * RoundResultExtendedTemplateView. The card views come from a pooled cache, so scrolled rows reuse
 * existing views.
 */
using BB.Assets;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using Core.Utils;
using Monosyne.MVC;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common
{
    internal class RoundResultsExtendedBinding : DataViewBinding
    {
        /// <summary>
        /// The static helper builds the cache because the base constructor needs it before the body
        /// runs.
        /// </summary>
        public RoundResultsExtendedBinding(IUiFactory uiFactory) : base(CreateScrollItemCache(uiFactory))
        {
            Bind<RoundResultExtendedViewModel, RoundResultExtendedTemplateView>();
        }

        private static IScrollItemCache CreateScrollItemCache(IUiFactory uiFactory)
        {
            var scrollItemCache = new PooledScrollItemCache();

            // This value goes to the ObjectPool together with the factory, which makes new card
            // views through uiFactory.
            var defaultPoolSize = 12;

            scrollItemCache.RegisterPool<RoundResultExtendedTemplateView>
            (
                new ObjectPool<IScrollItem>(() => uiFactory.Create<RoundResultExtendedTemplateView>(true), defaultPoolSize)
            );

            return scrollItemCache;
        }
    }
}
