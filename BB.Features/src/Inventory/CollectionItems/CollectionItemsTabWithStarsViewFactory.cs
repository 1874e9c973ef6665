/*
 * Builds the collection-items tab view for a city and an inventory mode. It picks how the tab's
 * subheader is shown and, in collecting mode for a city that supports stars, attaches a stars
 * progress view. It then sets the subheader state, collection size and city name on the view.
 * Finally it registers the view with the screen tracker under a name built from the mode and
 * returns it.
 */
using BB.Assets;
using BB.Features.City;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.Stars;
using BB.Features.Stars.Models;
using BB.ScreenTracking;

namespace BB.Features.Inventory.CollectionItems
{
    internal class CollectionItemsTabWithStarsViewFactory : ICollectionItemsTabViewFactory
    {
        private readonly IStarsProgressViewFactory _starsProgressViewFactory;
        private readonly IUiFactory _uiFactory;
        private readonly IScreenTracker _screenTracker;

        public CollectionItemsTabWithStarsViewFactory(IUiFactory uiFactory, IStarsProgressViewFactory starsProgressViewFactory, IScreenTracker screenTracker)
        {
            _uiFactory = uiFactory;
            _starsProgressViewFactory = starsProgressViewFactory;
            _screenTracker = screenTracker;
        }

        /// <summary>
        /// The subheader state depends on mode, star support and size. Collecting mode with stars
        /// and SmallByTier gives Top. Collecting mode with stars and any other size gives
        /// TopAndNotCentered. Collecting mode without stars gives Top. Every other mode gives
        /// Hidden.
        /// </summary>
        public ICollectionItemsTabView Create(InventoryMode mode, ICityFacade cityFacade)
        {
            var collectionItemsTabView = _uiFactory.Create<ICollectionItemsTabView>();
            var collectionSize = cityFacade.Collection.Size;

            SubheaderState subheaderState;

            if (mode == InventoryMode.Collecting)
            {
                if (cityFacade.SupportsStars)
                {
                    subheaderState = collectionSize == CollectionSize.SmallByTier
                        ? SubheaderState.Top
                        : SubheaderState.TopAndNotCentered;

                    // Stars progress is fetched and its view is created only in this branch, so
                    // cities without star support never call GetStarsProgressInfo.
                    StarsProgressInfo starsProgressInfo = cityFacade.GetStarsProgressInfo();

                    var starsProgressView = _starsProgressViewFactory.Create(starsProgressInfo);
                    collectionItemsTabView.WithStarsProgress(starsProgressView);
                }
                else
                {
                    subheaderState = SubheaderState.Top;
                }
            }
            else
            {
                subheaderState = SubheaderState.Hidden;
            }

            collectionItemsTabView
                .WithSubheaderState(subheaderState)
                .WithSize(cityFacade.Collection.Size)
                .WithCityName(cityFacade.City.Name);

            // The screen name is the mode's enum name followed by " Collections". For example,
            // Collecting yields "Collecting Collections".
            _screenTracker.AddScreen(collectionItemsTabView, string.Format("{0} {1}", mode, "Collections"));

            return collectionItemsTabView;
        }
    }
}
