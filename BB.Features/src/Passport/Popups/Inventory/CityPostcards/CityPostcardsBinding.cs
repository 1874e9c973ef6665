/*
 * Tells the list to show each CityPostcardViewModel with a CityPostcardTemplateView, and builds
 * those views from a pool so scrolled-off cards are reused.
 */
using BB.Assets;
using BB.Features.Passport.Popups.Inventory.CityPostcards.Models;
using BB.Features.Passport.Popups.Inventory.CityPostcards.Views;
using BB.UI;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using Core.Utils;
using Monosyne.MVC;

namespace BB.Features.Passport.Popups.Inventory.CityPostcards
{
    public class CityPostcardsBinding : DataViewBinding
    {
        public CityPostcardsBinding(IUiFactory uiFactory)
            : base(CreateScrollItemCache(uiFactory))
        {
            // Once this mapping is in place, every postcard model handed to the list gets a pooled
            // template view.
            Bind<CityPostcardViewModel, CityPostcardTemplateView>();
        }

        private static IScrollItemCache CreateScrollItemCache(IUiFactory uiFactory)
        {
            // Postcard views are pooled so paging reuses them instead of building a scene per
            // card.
            var scrollItemCache = new PooledScrollItemCache();
            scrollItemCache.RegisterPool<CityPostcardTemplateView>(
                new ObjectPool<IScrollItem>(
                    () => uiFactory.Create<CityPostcardTemplateView>(true), 12));
            return scrollItemCache;
        }
    }
}
