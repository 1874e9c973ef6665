/*
 * Groups under one interface the tutorial-facing views of the chef popup, drawn from its main page
 * and garden namespaces, so tutorial code can reach each of them through a single dependency.
 * Every member is a get-only property, with no setter or method declared here, so code that holds
 * only this interface can read the views but cannot replace them.
 */
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Chef.Popup.Main.Background;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Main.TiersButton;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    /// <summary>
    /// Read side of the view informers, which set these views.
    /// </summary>
    internal interface IChefViewsProvider
    {
        IChefMainMenuTutorialView Menu { get; }

        IChefCookCollectShareTutorialView CookCollectShareView { get; }

        IChefMainPageBackgroundTutorialView MainPageBackground { get; }

        IChefIngredientsBarTutorialView IngredientsBar { get; }

        IChefGardenButtonTutorialView GardenButton { get; }

        IChefDishTutorialView DishView { get; }

        IChefGardenFieldTutorialView GardenField { get; }

        IChefGardenWateringTutorialView GardenWatering { get; }

        IChefGardenSeedsMenuTutorialView SeedsMenu { get; }

        IChefTiersButtonTutorialView TierButton { get; }
    }
}
