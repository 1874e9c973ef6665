/*
 * Builds and configures the card and puzzle tab views of the inventory collection screen for one
 * city. Both methods create the view through the UI factory and pick the subheader placement from
 * the inventory mode, star support and collection size. They attach a stars progress view only for
 * the user's own inventory on star-supporting cities, set the city name, and register the view
 * with the screen tracker before returning it. The card view is also sized by collection size,
 * while the puzzle view gets the current and previous tiers instead. The factory keeps no state
 * between calls beyond its three injected services.
 */
using BB.Assets;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Stars;
using BB.Features.Stars.Models;
using BB.Features.Stars.Views;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.ScreenTracking;
using PackageAttributes;

namespace BB.Features.Inventory.CollectionItems
{
    [Singleton]
    internal class CollectionItemsTabViewFactory : ICollectionItemsTabViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IStarsProgressViewFactory _starsProgressViewFactory;
        private readonly IScreenTracker _screenTracker;

        public CollectionItemsTabViewFactory(IUiFactory uiFactory,
            IStarsProgressViewFactory starsProgressViewFactory,
            IScreenTracker screenTracker)
        {
            _uiFactory = uiFactory;
            _screenTracker = screenTracker;
            _starsProgressViewFactory = starsProgressViewFactory;
        }

        /// <summary>
        /// The caller can read placeholder sizes from the returned view right away, because the
        /// size and subheader are already set here.
        /// </summary>
        public ICollectionCardsTabView CreateCollectionCardsTabView(InventoryMode mode, ICityFacade cityFacade)
        {
            ICollectionCardsTabView view = _uiFactory.Create<ICollectionCardsTabView>(true);
            CollectionSize collectionSize = cityFacade.Collection.Size;
            // User mode with stars centers the subheader for SmallByTier and left-aligns it
            // otherwise; without stars it goes on top; other modes hide it.
            SubheaderState subheaderState = mode == InventoryMode.User
                ? cityFacade.SupportsStars
                    ? collectionSize == CollectionSize.SmallByTier
                        ? SubheaderState.Center
                        : SubheaderState.Left
                    : SubheaderState.Top
                : SubheaderState.Hidden;

            // The stars view is only built for the user's own inventory on cities that support
            // stars.
            if (mode == InventoryMode.User && cityFacade.SupportsStars)
            {
                // Progress is read once at creation; the card tab controller replaces this stars
                // view later when progress is added for the same city.
                StarsProgressInfo progressInfo = cityFacade.GetStarsProgressInfo();
                IStarsProgressView starsProgress = _starsProgressViewFactory.Create(progressInfo);
                view.SetStarsProgressView(starsProgress);
            }

            view.SetSubheaderState(subheaderState);
            // Reads the collection size again from the facade; it is the same value held in
            // collectionSize above.
            view.SetSize(cityFacade.Collection.Size);
            view.SetCityName(cityFacade.City.Name);

            AddScreenToTracker(view, mode);

            return view;
        }

        /// <summary>
        /// Unlike the card view, the puzzle view is never given a collection size; its layout input
        /// is the pair of tiers set below.
        /// </summary>
        public ICollectionPuzzleTabView CreateCollectionPuzzleTabView(InventoryMode mode, ICityFacade cityFacade)
        {
            ICollectionPuzzleTabView view = _uiFactory.Create<ICollectionPuzzleTabView>(true);
            CollectionSize collectionSize = cityFacade.Collection.Size;
            ITiersInfo tiersInfo = cityFacade.TiersInfo;
            // Same rule as the card tab: for example, a user-mode city without stars gets Top
            // whatever its size, and any mode other than User gets Hidden.
            SubheaderState subheaderState = mode == InventoryMode.User
                ? cityFacade.SupportsStars
                    ? collectionSize == CollectionSize.SmallByTier
                        ? SubheaderState.Center
                        : SubheaderState.Left
                    : SubheaderState.Top
                : SubheaderState.Hidden;

            if (mode == InventoryMode.User && cityFacade.SupportsStars)
            {
                StarsProgressInfo progressInfo = cityFacade.GetStarsProgressInfo();
                IStarsProgressView starsProgress = _starsProgressViewFactory.Create(progressInfo);
                view.SetStarsProgressView(starsProgress);
            }

            ITier currentTier = tiersInfo.GetCurrentTier();
            // The previous tier is passed with the current one so the puzzle view can show both.
            ITier previousTier = tiersInfo.GetPreviousTier(currentTier);

            view.SetSubheaderState(subheaderState);
            view.SetCityName(cityFacade.City.Name);
            view.SetCityTiersData(currentTier, previousTier);

            AddScreenToTracker(view, mode);

            return view;
        }

        /// <summary>
        /// For example, InventoryMode.User produces the screen name "User Collections".
        /// </summary>
        private void AddScreenToTracker(IContentView view, InventoryMode inventoryMode)
        {
            // Screens are tracked under the mode name followed by "Collections", so card and
            // puzzle tabs share one screen name per mode.
            _screenTracker.AddScreen(view, $"{inventoryMode} {"Collections"}");
        }
    }
}
