using BB.Features.Chef.Popup.Main.Background;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Chef.Popup.Main.Navigation;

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
    }
}
